namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportFillingsMass: Report
    {
        public ReportFillingsMass()
        {
            ReportName = _loc.GetString("FuelIssuanceMass");
            ReportFile = "ReportFillingsMass.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
