using System.Collections.Generic;
using System.Windows.Forms;
using Fendevik.Reports.DataModel;

namespace Fendevik.Reports.ReportsPanel
{
    /// <summary>
    /// Выбор контроллеров и организаций для автоотчетов по организациям
    /// </summary>
    public class PanelOrgs : UserControl
    {
        private readonly CheckedListBox clbControllers = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        private readonly CheckedListBox clbOrgs = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };
        /// <summary>
        /// Имя фильтра группы контроллеров, сохраняемое с настройкой автоотчета
        /// </summary>
        public string nameGroup = Report._loc.GetString("All");

        /// <summary>
        /// controllers, orgs - id сохраненной настройки ("3,7,"); null - отмечено все
        /// </summary>
        public PanelOrgs(DataAccessManager dbManager, string controllers = null, string orgs = null)
        {
            Dock = DockStyle.Fill;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.Controls.Add(ReportCfgForm.Group("Контроллеры", clbControllers), 0, 0);
            table.Controls.Add(ReportCfgForm.Group("Организации", clbOrgs), 1, 0);
            Controls.Add(table);
            ReportCfgForm.Fill(clbControllers, dbManager.GetControllers(ReportCfgForm.idUserAutorizer), c => c.Id + " " + c.Description, c => ReportCfgForm.Saved(controllers, c.Id));
            ReportCfgForm.Fill(clbOrgs, dbManager.GetOrgs(), o => o.ShortName, o => ReportCfgForm.Saved(orgs, o.Id));
        }

        /// <summary>
        /// Отмеченные контроллеры
        /// </summary>
        public IList<Controller> GetCheckedControllers(DataAccessManager dbManager)
        {
            return ReportCfgForm.Checked<Controller>(clbControllers);
        }

        public IEnumerable<Organization> GetConfigOrgs()
        {
            return ReportCfgForm.Checked<Organization>(clbOrgs);
        }
    }
}
