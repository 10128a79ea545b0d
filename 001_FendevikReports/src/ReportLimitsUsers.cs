namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportLimitsUsers: Report
    {
        public ReportLimitsUsers()
        {
            ReportName = _loc.GetString("ReportLimitsUsers");
            // The template file name reads ReportLimitUsers, which differs from this class name.
            ReportFile = "ReportLimitUsers.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
