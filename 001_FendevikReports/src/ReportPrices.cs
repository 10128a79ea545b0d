namespace Fendevik.Reports
{
    /// <summary>
    /// Класс-наследник запускает форму настройки печати отчета и форму печати с указанным шаблоном
    /// </summary>
    public class ReportPrices: Report
    {
        public ReportPrices()
        {
            ReportName = _loc.GetString("FuelPrices");
            ReportFile = "ReportPrices.mrt";
        }

        protected override ReportCfgForm GetReportConfigForm()
        {
            return new ReportCfgForm();
        }
    }
}
