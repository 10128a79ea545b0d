/*
 * Shows a controller's pump summator readings in a read-only grid. Controller must be assigned
 * before the window loads, because the Load handler uses its description for the title and its Id
 * for GetSummators. GetSummators opens its own database context, loads the readings newest first
 * and pairs each one with the controller's filling at or before that reading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source.Data;

namespace SolroNor.Source
{
    /// <summary>
    /// Показания сумматоров ТРК контроллера (trk_summator), каждое с заправкой, к которой оно относится.
    /// </summary>
    public class FormViewSummator : Form
    {
        private DataGridView _grid;

        public FormViewSummator()
        {
            Text = "Суммарные показания";
            ClientSize = new Size(760, 400);
            StartPosition = FormStartPosition.CenterParent;
            _grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            Controls.Add(_grid);
            Load += FormViewSummatorEventLoad;
        }

        /// <summary>
        /// Контроллер, показания которого выводятся; задается до показа окна.
        /// </summary>
        public DbController Controller { get; set; }

        private void FormViewSummatorEventLoad(object sender, EventArgs e)
        {
            Text = Text + " - " + Controller.Description;
            // The grid builds its columns from the properties of TrkSummatorView, so the names
            // below must match those property names for the lookup to find the columns.
            _grid.DataSource = GetSummators(Controller.Id);
            foreach (string hidden in new[] { "IndexTrk", "Summator", "DateRead", "VolumeFill", "DateFill" })
                _grid.Columns[hidden].Visible = false;
        }

        /// <summary>
        /// Показания по убыванию даты чтения; заправка - последняя заправка контроллера не позже чтения
        /// (VolumeFill = -1, если ее нет).
        /// </summary>
        public static List<TrkSummatorView> GetSummators(long idController)
        {
            using (FendevikDB db = new FendevikDB())
            {
                var list = new List<TrkSummatorView>();
                // ToList loads all readings before the loop, so each filling lookup below runs as
                // a separate query.
                foreach (FendevikDbTrkSummator s in db.Summators.Where(s => s.IdController == idController).OrderByDescending(s => s.DateRead).ToList())
                {
                    // Example: with fillings at 40, 90 and 120, a reading at 100 gets the one at
                    // 90, and a reading at 30 gets none.
                    DbFillings fill = db.Fillings.Where(f => f.IdController == idController && f.DateFilling <= s.DateRead)
                        .OrderByDescending(f => f.DateFilling).FirstOrDefault();
                    list.Add(new TrkSummatorView
                    {
                        Id = s.Id,
                        IndexTrk = s.IndexTrk,
                        Summator = s.Summator,
                        DateRead = s.DateRead,
                        IdFill = fill != null ? fill.Id : 0,
                        VolumeFill = fill != null ? fill.Litre : -1,
                        DateFill = fill != null ? fill.DateFilling : 0
                    });
                }
                return list;
            }
        }
    }
}
