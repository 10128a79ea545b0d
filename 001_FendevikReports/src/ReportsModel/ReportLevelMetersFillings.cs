/*
 * Defines a report whose localized name key and .mrt template file both differ from the class
 * name.
 */
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using DataTable = System.Data.DataTable;

namespace Fendevik.Reports.ReportsModel
{
    public class ReportLevelMetersFillings : Report
    {
        public ReportLevelMetersFillings()
        {
            ReportName = _loc.GetString("SyncFillingAndLevelMetersData");
            ReportFile = "ReportLevelMetersAndFillings.mrt";
        }
        /// <summary>
        /// Returns a new default form per call.
        /// </summary>
        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }

    }
}
