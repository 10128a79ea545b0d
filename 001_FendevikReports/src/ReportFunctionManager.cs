/*
 * Static helpers for report expressions. Two turn a stored tick count into a DateTime or its
 * default string. The other two unpack a 16-bit field scaled by 10000 from a single long.
 */
namespace Fendevik.Reports
{
    using System;
    // Directories
    using System.Windows.Forms;
    using System.Net.Security;
    using System.Data.Entity;
    using BLToolkit.Data.Linq;
    using BLToolkit.Data;
    
    
    public class ReportFunctionManager
    {
        public static DateTime LongToDateTime(long val)
        {
            DateTime dt = new DateTime(val);
            return dt;
        }
        public static string LongToDateTimeStr(long val)
        {
            DateTime dt = new DateTime(val);
            return dt.ToString();
        }

        // расчет скорректированного обьема после(до) коректировок торгового работника
        public static double ConvOldCountChangeK(long val)
        {
            double res = 0;

            // Keeps bits 0 to 15, so the result lies between 0 and 6.5535. For example, 0x00032710
            // keeps 0x2710 = 10000, which gives 1.0.
            res = (Convert.ToDouble(val & 0x0000FFFF)) / 10000;
            return res;
        }
        public static double ConvNewCountChangeK(long val)
        {
            double res = 0;

            // Takes bits 16 to 31 of the same packed value. For 0x00032710 this is 3, which gives
            // 0.0003.
            res = (Convert.ToDouble((val >> 16) & 0x0000FFFF)) / 10000;
            return res;
        }
    }
}
