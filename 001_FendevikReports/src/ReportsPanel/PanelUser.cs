using System.Collections.Generic;
using System.Windows.Forms;
using Fendevik.Reports.DataModel;

namespace Fendevik.Reports.ReportsPanel
{
    /// <summary>
    /// Выбор контроллеров и пользователей для автоотчета по пользователям
    /// </summary>
    public class PanelUser : UserControl
    {
        private readonly CheckedListBox clbControllers = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        private readonly CheckedListBox clbUsers = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        /// <summary>
        /// Имена фильтров организации и группы контроллеров, сохраняемые с настройкой автоотчета
        /// </summary>
        public string NameOrg = Report._loc.GetString("All");
        public string nameGroup = Report._loc.GetString("All");

        /// <summary>
        /// controllers, users - id сохраненной настройки ("3,7,"); null - отмечено все
        /// </summary>
        public PanelUser(DataAccessManager dbManager, string controllers = null, string users = null)
        {
            Dock = DockStyle.Fill;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.Controls.Add(ReportCfgForm.Group("Контроллеры", clbControllers), 0, 0);
            table.Controls.Add(ReportCfgForm.Group("Пользователи", clbUsers), 1, 0);
            Controls.Add(table);
            ReportCfgForm.Fill(clbControllers, dbManager.GetControllers(ReportCfgForm.idUserAutorizer), c => c.Id + " " + c.Description, c => ReportCfgForm.Saved(controllers, c.Id));
            ReportCfgForm.Fill(clbUsers, dbManager.GetUsers(), u => u.FullName, u => ReportCfgForm.Saved(users, u.Id));
        }

        /// <summary>
        /// Отмеченные контроллеры
        /// </summary>
        public IList<Controller> GetCheckedControllers(DataAccessManager dbManager)
        {
            return ReportCfgForm.Checked<Controller>(clbControllers);
        }

        public IEnumerable<User> GetConfigUser()
        {
            return ReportCfgForm.Checked<User>(clbUsers);
        }
    }
}
