/*
 * Names the summing periods as string constants; ReportCfg defaults to Day.
 */
namespace Fendevik.Reports
{
    public class ReportSumPeriods
    {
        public static string Day = "Day";
        public static string Month = "Month";
        public static string Year = "Year";
    }
}
