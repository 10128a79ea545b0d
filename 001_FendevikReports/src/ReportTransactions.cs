namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportTransactions: Report
    {
        public ReportTransactions()
        {
            ReportName = _loc.GetString("MoneySupplies");
            ReportFile = "ReportTransactions.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
