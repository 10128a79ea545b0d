/*
 * Defines a report with a localized name, the ReportSyncTable.mrt template and the default
 * configuration form.
 */
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using DataTable = System.Data.DataTable;

namespace Fendevik.Reports.ReportsModel
{
    public class ReportSyncLevelMetersFillings : Report
    {
        public ReportSyncLevelMetersFillings()
        {
            ReportName = _loc.GetString("SynchronizationFillings");
            ReportFile = "ReportSyncTable.mrt";
        }
        /// <summary>
        /// Returns a new, unmodified ReportCfgForm per call.
        /// </summary>
        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }

    }
}
