/*
 * Grid page with one row per communication record of a tank, showing the controller and up to four
 * sleeve numbers. Load reads the records ordered by Id and keeps them in _comms. Save copies the
 * cells back by row index and updates each record, so it relies on the rows keeping the order Load
 * gave them. SetCountSection hides the unused sleeve columns and also decides which values Save
 * keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using NLog;

namespace SolroNor.Source.Config.Tank
{
    /// <summary>
    /// Страница "Связь": контроллеры, связанные с резервуаром (communication), и номер рукава
    /// (с 1, 0 - нет) для каждой секции. Save записывает изменённые номера рукавов.
    /// </summary>
    public partial class TankCommunication : UserControl
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        private List<FendevikDbCommunication> _comms = new List<FendevikDbCommunication>();
        /// <summary>
        /// Until SetCountSection is called, only section 1 counts when saving.
        /// </summary>
        private int _countSection = 1;

        public TankCommunication()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Столбцы рукавов показываются только для существующих секций.
        /// </summary>
        public void SetCountSection(int count)
        {
            _countSection = count;
            // The grid has exactly four sleeve columns. A count above 4 shows all of them, and 0
            // or less hides all of them.
            for (int i = 0; i < 4; i++)
                dataGridViewComm.Columns["Section" + (i + 1)].Visible = i < count;
        }

        /// <summary>
        /// Declared with new, so it hides the inherited Load event for callers that use this type.
        /// </summary>
        public new void Load(long idTank)
        {
            dataGridViewComm.Rows.Clear();
            using (var db = new FendevikDB())
            {
                _comms = db.Communication.Where(c => c.IDTank == idTank).OrderBy(c => c.Id).ToList();
                foreach (var c in _comms)
                {
                    // When no controller row matches, the row shows the controller Id as text.
                    var ctrl = db.Controllers.FirstOrDefault(x => x.Id == c.IDController);
                    dataGridViewComm.Rows.Add(ctrl == null ? c.IDController.ToString() : ctrl.Description,
                        c.Section1_Sleeve, c.Section2_Sleeve, c.Section3_Sleeve, c.Section4_Sleeve);
                }
            }
        }

        public void Save()
        {
            try
            {
                using (var db = new FendevikDB())
                {
                    // Row i belongs to _comms[i], because Load added rows in the same order and
                    // the grid allows no added or deleted rows.
                    for (int i = 0; i < _comms.Count; i++)
                    {
                        var cells = dataGridViewComm.Rows[i].Cells;
                        // A null cell converts to 0, meaning no sleeve. Text that is not a number
                        // throws and ends up in the catch below.
                        _comms[i].Section1_Sleeve = Convert.ToInt32(cells["Section1"].Value);
                        // Sleeves of hidden sections are saved as 0 whatever the cell holds. For
                        // example, with a count of 2, Section3 and Section4 become 0.
                        _comms[i].Section2_Sleeve = _countSection >= 2 ? Convert.ToInt32(cells["Section2"].Value) : 0;
                        _comms[i].Section3_Sleeve = _countSection >= 3 ? Convert.ToInt32(cells["Section3"].Value) : 0;
                        _comms[i].Section4_Sleeve = _countSection >= 4 ? Convert.ToInt32(cells["Section4"].Value) : 0;
                        db.Update(_comms[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is only logged, and the caller gets no sign that the save did not
                // happen.
                _logger.Error(ex, "Связь резервуара с контроллерами не сохранена");
            }
        }
    }
}
