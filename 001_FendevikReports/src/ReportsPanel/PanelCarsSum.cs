using System.Collections.Generic;
using System.Windows.Forms;
using Fendevik.Reports.DataModel;

namespace Fendevik.Reports.ReportsPanel
{
    /// <summary>
    /// Выбор контроллеров и транспортных средств для автоотчета по ТС
    /// </summary>
    public class PanelCarsSum : UserControl
    {
        private readonly CheckedListBox clbControllers = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        private readonly CheckedListBox clbCars = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        /// <summary>
        /// Имена фильтров организации и группы контроллеров, сохраняемые с настройкой автоотчета
        /// </summary>
        public string NameOrg = Report._loc.GetString("All");
        /// <summary>
        /// Both fields start as the localized "All" text, and nothing in this class changes them.
        /// </summary>
        public string nameGroup = Report._loc.GetString("All");

        /// <summary>
        /// controllers, cars - id сохраненной настройки ("3,7,"); null - отмечено все
        /// </summary>
        public PanelCarsSum(DataAccessManager dbManager, string controllers = null, string cars = null)
        {
            // Fill docking lets the panel take the form area left by the top and bottom bars.
            Dock = DockStyle.Fill;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.Controls.Add(ReportCfgForm.Group("Контроллеры", clbControllers), 0, 0);
            table.Controls.Add(ReportCfgForm.Group("Транспортные средства", clbCars), 1, 0);
            Controls.Add(table);
            // Only controllers visible to the logged-in user are listed. With null saved lists,
            // Saved checks every row.
            ReportCfgForm.Fill(clbControllers, dbManager.GetControllers(ReportCfgForm.idUserAutorizer), c => c.Id + " " + c.Description, c => ReportCfgForm.Saved(controllers, c.Id));
            ReportCfgForm.Fill(clbCars, dbManager.GetCars(), c => c.Number + " " + c.Model, c => ReportCfgForm.Saved(cars, c.Id));
        }

        /// <summary>
        /// Отмеченные контроллеры
        /// </summary>
        public IList<Controller> GetCheckedControllers(DataAccessManager dbManager)
        {
            return ReportCfgForm.Checked<Controller>(clbControllers);
        }

        public IEnumerable<Car> GetConfigCars()
        {
            // This returns the checked cars as a new list each time.
            return ReportCfgForm.Checked<Car>(clbCars);
        }
    }
}
