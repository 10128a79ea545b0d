/*
 * Sends a byte array to a named Windows printer as one raw print job through the spooler API: open
 * the printer, start a document and a page, write the bytes, then end the page, end the document
 * and close the printer. Each stage that started is ended even when a later one fails, and the
 * first failing call's Win32 code is returned through errorCode.
 */
using System;
using System.Runtime.InteropServices;

namespace SolroNor.Source
{
    /// <summary>
    /// Отправка байтов на принтер чеков напрямую (RAW) через спулер Windows (winspool.drv).
    /// </summary>
    static class RawPrinterHelper
    {
        /// <summary>
        /// Fields follow the DOC_INFO_1 layout that StartDocPrinter expects at level 1; a null
        /// pOutputFile sends the job to the printer rather than to a file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DOCINFO
        {
            [MarshalAs(UnmanagedType.LPWStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPWStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPWStr)] public string pDataType;
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the failure code of these calls; the W
        /// entry points take UTF-16 strings.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool OpenPrinter(string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFO di);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// true - все байты записаны; иначе errorCode - код ошибки Win32 (для Win32Exception).
        /// </summary>
        public static bool SendArrayToPrinter(string printerName, byte[] bytes, out int errorCode)
        {
            errorCode = 0;
            bool success = false;
            if (!OpenPrinter(printerName, out IntPtr hPrinter, IntPtr.Zero))
            {
                errorCode = Marshal.GetLastWin32Error();
                return false;
            }
            // The RAW data type makes the spooler pass the bytes to the device without driver
            // rendering.
            if (StartDocPrinter(hPrinter, 1, new DOCINFO { pDocName = "SolroNor check", pDataType = "RAW" }))
            {
                if (StartPagePrinter(hPrinter))
                {
                    // Success needs both a true return and a full write: writing 10 of 12 bytes
                    // still returns false.
                    success = WritePrinter(hPrinter, bytes, bytes.Length, out int written) && written == bytes.Length;
                    // Код ошибки берётся сразу, пока его не затёрли следующие вызовы.
                    if (!success) errorCode = Marshal.GetLastWin32Error();
                    EndPagePrinter(hPrinter);
                }
                else errorCode = Marshal.GetLastWin32Error();
                EndDocPrinter(hPrinter);
            }
            else errorCode = Marshal.GetLastWin32Error();
            ClosePrinter(hPrinter);
            return success;
        }
    }
}
