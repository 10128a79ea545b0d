/*
 * Defines a report with a localized name, a Stimulsoft .mrt template and the default configuration
 * form.
 */
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using DataTable = System.Data.DataTable;

namespace Fendevik.Reports.ReportsModel
{
    public class GraphicsLevelMeters : Report
    {
        public GraphicsLevelMeters()
        {
            ReportName = _loc.GetString("GraphicsLevelMeters");
            ReportFile = "GraphicsLevelMeters.mrt";
        }
        /// <summary>
        /// Each call builds a new form, without report-specific settings.
        /// </summary>
        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }

    }
}
