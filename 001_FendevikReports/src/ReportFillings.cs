namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportFillings: Report
    {
        public ReportFillings()
        {
            ReportName = _loc.GetString("FuelIssuance");
            ReportFile = "ReportFillings.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
