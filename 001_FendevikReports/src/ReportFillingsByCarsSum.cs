namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportFillingsByCarsSum: Report
    {
        public ReportFillingsByCarsSum()
        {
            ReportName = _loc.GetString("TotalIssuanceByCars");
            ReportFile = "ReportFillingsByCarsSum.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
