using System.Collections.Generic;
using System.Windows.Forms;
using Fendevik.Reports.DataModel;

namespace Fendevik.Reports.ReportsPanel
{
    /// <summary>
    /// Выбор организаций для автоотчета по поступлениям денежных средств
    /// </summary>
    public class PanelPrice : UserControl
    {
        private readonly CheckedListBox clbOrgs = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };

        /// <summary>
        /// orgs - id сохраненной настройки ("3,7,"); null - отмечено все
        /// </summary>
        public PanelPrice(DataAccessManager dbManager, string orgs = null)
        {
            Dock = DockStyle.Fill;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 1 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.Controls.Add(ReportCfgForm.Group("Организации", clbOrgs), 0, 0);
            Controls.Add(table);
            ReportCfgForm.Fill(clbOrgs, dbManager.GetOrgs(), o => o.ShortName, o => ReportCfgForm.Saved(orgs, o.Id));
        }

        public IEnumerable<Organization> GetConfigOrgs()
        {
            return ReportCfgForm.Checked<Organization>(clbOrgs);
        }
    }
}
