namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportFillingsByOrgSum: Report
    {
        public ReportFillingsByOrgSum()
        {
            ReportName = _loc.GetString("TotalIssuanceByOrgsPeriod");
            ReportFile = "ReportFillingsByOrgSum.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
