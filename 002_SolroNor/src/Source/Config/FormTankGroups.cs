/*
 * Edits tank groups. The grid is filled from TankGroups sorted by name, and _groups keeps the same
 * records in the same order, so a grid row index is also an index into _groups. Adding, deleting
 * and renaming in a cell each open their own FendevikDB and write at once. Adding and deleting
 * also log the user action and reload the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using NLog;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Резервуарные парки (group_tanks): добавление, переименование в таблице и удаление.
    /// Резервуар выбирает свой парк на странице "Общие" окна резервуара.
    /// </summary>
    public partial class FormTankGroups : Form
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Cache of the groups shown in the grid, replaced on every reload; grid row i is
        /// _groups[i].
        /// </summary>
        private List<FendevikDbGroupTanks> _groups = new List<FendevikDbGroupTanks>();

        public FormTankGroups()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reloads from the database and rebuilds the rows; call it after any change so the grid
        /// and _groups stay aligned.
        /// </summary>
        private void UpdateDataGridView()
        {
            using (var db = new FendevikDB())
                _groups = db.TankGroups.OrderBy(g => g.Name).ToList();
            dataGridViewGroups.Rows.Clear();
            foreach (var g in _groups)
                dataGridViewGroups.Rows.Add(g.Name);
        }

        private void FormTankGroups_Shown(object sender, EventArgs e)
        {
            UpdateDataGridView();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            var group = new FendevikDbGroupTanks { Name = textBoxName.Text.Trim() };
            // A blank or whitespace-only name adds nothing.
            if (group.Name.Length == 0) return;
            using (var db = new FendevikDB())
                db.Insert(group);
            FendevikDbLogActionUser.Insert(string.Format(FormMain._locAction.GetString("GroupTanksInsert"), group.Name));
            textBoxName.Clear();
            UpdateDataGridView();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dataGridViewGroups.CurrentRow == null) return;
            var group = _groups[dataGridViewGroups.CurrentRow.Index];
            if (MessageBox.Show(group.Name, FormMain._loc.GetString("Question"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;
            // The tank update runs before the group delete, in the same connection, so no tank
            // keeps an IdGroup pointing at a removed row.
            using (var db = new FendevikDB())
            {
                // Резервуары парка остаются, но вне парка.
                db.Tanks.Where(t => t.IdGroup == group.Id).Set(t => t.IdGroup, (long?)null).Update();
                db.TankGroups.Where(g => g.Id == group.Id).Delete();
            }
            FendevikDbLogActionUser.Insert(string.Format(FormMain._locAction.GetString("GroupTanksDelete"), group.Name));
            UpdateDataGridView();
        }

        private void dataGridViewGroups_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            var name = Convert.ToString(dataGridViewGroups.Rows[e.RowIndex].Cells[0].Value).Trim();
            // An emptied cell is not saved; the reload puts the stored name back.
            if (name.Length == 0) { UpdateDataGridView(); return; }
            var group = _groups[e.RowIndex];
            group.Name = name;
            using (var db = new FendevikDB())
                db.Update(group);
        }
    }
}
