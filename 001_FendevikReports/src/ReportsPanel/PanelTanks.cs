using System.Collections.Generic;
using System.Windows.Forms;
using Fendevik.Reports.DataModel;

namespace Fendevik.Reports.ReportsPanel
{
    /// <summary>
    /// Выбор резервуаров для автоотчета по поставкам топлива
    /// </summary>
    public class PanelTanks : UserControl
    {
        private readonly CheckedListBox clbTanks = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill };

        /// <summary>
        /// tanks - id сохраненной настройки ("3,7,"); null - отмечено все
        /// </summary>
        public PanelTanks(DataAccessManager dbManager, string tanks = null)
        {
            Dock = DockStyle.Fill;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 1 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.Controls.Add(ReportCfgForm.Group("Резервуары", clbTanks), 0, 0);
            Controls.Add(table);
            ReportCfgForm.Fill(clbTanks, dbManager.GetTanks(), t => t.Description, t => ReportCfgForm.Saved(tanks, t.Id));
        }

        public IEnumerable<Tank> GetCheckedTanks()
        {
            return ReportCfgForm.Checked<Tank>(clbTanks);
        }
    }
}
