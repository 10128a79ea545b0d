namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportFillingsNoGroup: Report
    {
        public ReportFillingsNoGroup()
        {
            // The title is looked up by resource key. ReportFile names the Stimulsoft template to
            // print.
            ReportName = _loc.GetString("FillingsNoGroup");
            ReportFile = "ReportFillingsNoGroup.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
