/*
 * Carries receipt printer settings between a printer record and an 89-byte packed block. The block
 * holds the printer type, two header lines, a footer and four UInt32 parameters. SetFromDatabase
 * replaces null text with empty strings, and SetInDatabase copies every field back unchanged.
 * ToArray and FromBytes produce and parse the byte image in declaration order.
 */
using System;
using System.Runtime.InteropServices;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Принтер чеков в блоке настроек (протоколы 5.0 и выше): тип, два заголовка и подвал чека, четыре параметра. Весь блок протокола 5.0/11.0 с заголовком укладывается в 416, которые ждёт GetSettingsController.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ControllerSettingsPrinterCheck
    {
        /// <summary>
        /// With Pack = 1 the offsets are Type 0, Header1 1, Header2 25, Footer 49 and Param1 to
        /// Param4 from 73 to 85.
        /// </summary>
        public Byte Type;
                /// <summary>
                /// Each text field occupies 24 bytes inline, including a terminating zero, and
                /// longer text is cut to fit.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)] public String Header1;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)] public String Header2;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)] public String Footer;
        public UInt32 Param1;
        public UInt32 Param2;
        public UInt32 Param3;
        public UInt32 Param4;

        /// <summary>
        /// The Type and Param casts run unchecked by default, so a wider integer source keeps only
        /// its low bits.
        /// </summary>
        public void SetFromDatabase(FendevikDbPrinter printer)
        {
            Type = (Byte)(printer.Type);
            Header1 = printer.Header1 ?? String.Empty;
            Header2 = printer.Header2 ?? String.Empty;
            Footer = printer.Footer ?? String.Empty;
            Param1 = (UInt32)(printer.Param1);
            Param2 = (UInt32)(printer.Param2);
            Param3 = (UInt32)(printer.Param3);
            Param4 = (UInt32)(printer.Param4);
        }

        /// <summary>
        /// The strings return as read from the fixed fields, ending at the first zero byte.
        /// </summary>
        public void SetInDatabase(ref FendevikDbPrinter printer)
        {
            printer.Type = Type;
            printer.Header1 = Header1;
            printer.Header2 = Header2;
            printer.Footer = Footer;
            printer.Param1 = Param1;
            printer.Param2 = Param2;
            printer.Param3 = Param3;
            printer.Param4 = Param4;
        }

        /// <summary>
        /// Pinning holds the buffer in place while the marshaler writes, and the handle is freed in
        /// every case.
        /// </summary>
        public Byte[] ToArray()
        {
            Byte[] data = new Byte[Marshal.SizeOf(typeof(ControllerSettingsPrinterCheck))];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(this, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return data;
        }

        /// <summary>
        /// data must hold at least 89 bytes; any bytes after that are ignored.
        /// </summary>
        public static ControllerSettingsPrinterCheck FromBytes(Byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (ControllerSettingsPrinterCheck)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(ControllerSettingsPrinterCheck));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
