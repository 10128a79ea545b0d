namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportFillingsByUsers: Report
    {
        public ReportFillingsByUsers()
        {
            ReportName = _loc.GetString("FuelIssuanceByUsers");
            ReportFile = "ReportFillingsByUsers.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
