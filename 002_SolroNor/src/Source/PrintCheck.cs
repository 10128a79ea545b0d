/*
 * Builds a plain-text receipt for one fuel filling, encodes it in the caller's code page and sends
 * the raw bytes to the named printer through RawPrinterHelper. PrinterName, CompanyName and
 * AzsName must be set before Print; empty header fields are skipped.
 */
using SolroNor.Data;
using System;
using System.Drawing.Printing;
using System.Text;

namespace SolroNor.Source
{
    class PrintCheck
    {
        public Boolean Print(ListFillings filling, int codepage, out int errorPrint)
        {
            string check = "\r\n";
            bool isInfo = false;
            if (CompanyName != string.Empty)
            {
                check = check + CompanyName + "\r\n";
                isInfo = true;
            }
            if (AzsName != string.Empty)
            {
                check = check + AzsName + "\r\n";
                isInfo = true;
            }

            // The blank separator line appears only when at least one header line was written.
            if (isInfo)
                check += "\r\n";


            check = check + "N док : " + filling.FillingId.ToString() + "\r\n";           
            check = check + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + "\r\n";
            check = check + "\r\n";

            check = check + "Топливо - " + filling.IdFuel + "\r\n";
            check = check + filling.UserName + "\r\n";
            check = check + "Заправлено - " + filling.Litre + " Л\r\n";
            check = check + filling.DateFilling + "\r\n";
            check = check + "\r\n";
            check = check + "\r\nКарта - " + filling.CardId + "\r\n";

            check += "\r\n";
            check += "\r\n";
            check += "\r\n";
            check += "\r\n";
            check += "\r\n";
            check += "\r\n";
            // An unsupported codepage makes GetEncoding throw before anything reaches the printer.
            var bytes = Encoding.GetEncoding(codepage).GetBytes(check);
            int ErrorCode;
            var s = RawPrinterHelper.SendArrayToPrinter(PrinterName, bytes, out ErrorCode);
            // errorPrint is copied before the second send, so it reports only the receipt's error
            // code; the second send's outcome is ignored.
            errorPrint = ErrorCode;
            if (s)
            {
                // Sent only after the receipt send succeeded.
                Byte[] OpenCashdrawerCommand = new Byte[] { 27, 105 };

                RawPrinterHelper.SendArrayToPrinter(this.PrinterName, OpenCashdrawerCommand, out ErrorCode);
            }
            return s;
        }

        public String PrinterName = String.Empty;
        public String CompanyName = String.Empty;
        public String AzsName = String.Empty;
    }
}
