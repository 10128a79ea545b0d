namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportPouringsControllers: Report
    {
        public ReportPouringsControllers()
        {
            ReportName = _loc.GetString("PouringsControllers");
            ReportFile = "ReportPouringsControllers.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
