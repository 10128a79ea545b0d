namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportFillingsSum: Report
    {
        public ReportFillingsSum()
        {
            ReportName = _loc.GetString("TotalIssuance");
            ReportFile = "ReportFillingsSum.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
