namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportLevelMeters: Report
    {
        public ReportLevelMeters()
        {
            ReportName = _loc.GetString("LevelMeters");
            ReportFile = "ReportLevelMeters.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
