namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportFillingsByUserSum: Report
    {
        public ReportFillingsByUserSum()
        {
            ReportName = _loc.GetString("TotalIssuanceByUsers");
            ReportFile = "ReportFillingsByUserSum.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
