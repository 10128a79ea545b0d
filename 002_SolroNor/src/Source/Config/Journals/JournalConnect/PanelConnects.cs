/*
 * Lists a controller's connections for the given period in a read-only grid, one row per record
 * with its time, CSQ and error code; the data is read once, when the control is built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NLog;
using SolroNor.Source.Data;

namespace SolroNor.Source.Config.Journals.JournalConnect {
    /// <summary>
    /// Список подключений контроллера за период (log_connects): дата, уровень сигнала CSQ, код ошибки.
    /// </summary>
    public class PanelConnects : UserControl {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly DataGridView dataGridViewConnects = new DataGridView();

        public PanelConnects(long dateStart, long dateEnd, long idController, int width, int height) {
            Width = width;
            Height = height;
            dataGridViewConnects.Dock = DockStyle.Fill;
            dataGridViewConnects.ReadOnly = true;
            dataGridViewConnects.AllowUserToAddRows = false;
            dataGridViewConnects.RowHeadersVisible = false;
            dataGridViewConnects.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // The date header comes from the main form's resources; the other two headers are
            // fixed text.
            dataGridViewConnects.Columns.Add("DateTimeConnect", FormMain._loc.GetString("DateTime"));
            dataGridViewConnects.Columns.Add("CSQ", "CSQ");
            dataGridViewConnects.Columns.Add("ErrorConnect", "Ошибка");
            Controls.Add(dataGridViewConnects);
            try {
                List<FendevikDbJournalConnect> list = FendevikDAJournalConnect.GetJournalConnects(dateStart, dateEnd, idController);
                // The time is added as text, so the cell holds a string rather than a date.
                foreach (var connect in list)
                    dataGridViewConnects.Rows.Add(connect.DateTimeConnect.ToString(), connect.CSQ, connect.ErrorConnect);
            } catch (Exception ex) {
                // Read errors are only logged; rows already added remain.
                _logger.Error(ex, "Журнал подключений контроллера id={0}", idController);
            }
        }
    }
}
