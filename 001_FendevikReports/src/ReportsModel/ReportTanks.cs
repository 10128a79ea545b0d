/*
 * Defines a report with a localized name, the ReportIntakeFuel.mrt template and a plain
 * configuration form.
 */
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using DataTable = System.Data.DataTable;

namespace Fendevik.Reports.ReportsModel
{
    public class ReportTanks : Report
    {
        public ReportTanks()
        {
            ReportName = _loc.GetString("InTankFuelByPeriod");
            ReportFile = "ReportIntakeFuel.mrt";
        }
        /// <summary>
        /// Each call returns a new, unmodified form.
        /// </summary>
        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }

    }
}
