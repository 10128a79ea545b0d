/*
 * Shows program run records from MonitoringRunSoftware in a read-only, full-row-select grid. The
 * form and the grid are built in the constructor, and the table is read only when the form loads.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Какие компьютеры запускали программу, с каким IP и какой версией, когда в последний раз
    /// (записи monitoring_run_software, которые FormMain.MonitoringSoftware пишет при каждом запуске).
    /// </summary>
    public class MonitoringVersionSoftware : Form
    {
        /// <summary>
        /// The window title comes from the Dialogs resources and the error text from the Errors
        /// resources.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(MonitoringVersionSoftware).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(MonitoringVersionSoftware).Assembly);

        private DataGridView dataGridViewRuns;
        /// <summary>
        /// Holds the list of wrapped records; the grid is bound to it only after the list has been
        /// loaded.
        /// </summary>
        private BindingSource bindingSourceRuns;

        public MonitoringVersionSoftware()
        {
            Text = _loc.GetString("MonitoringVersionSoftware");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(760, 400);
            bindingSourceRuns = new BindingSource();
            dataGridViewRuns = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            Controls.Add(dataGridViewRuns);
            Load += MonitoringVersionSoftware_Load;
        }

        /// <summary>
        /// Последние запуски сверху.
        /// </summary>
        private void MonitoringVersionSoftware_Load(object sender, EventArgs e)
        {
            try
            {
                using (FendevikDB db = new FendevikDB())
                {
                    // The first ToList runs the sorted query before each record is wrapped in
                    // ListJournalMonitoringSoftwareRun, so the wrapping happens in memory, and the
                    // second ToList finishes it while the connection is still open.
                    bindingSourceRuns.DataSource = db.MonitoringRunSoftware
                        .OrderByDescending(c => c.DateTimeEndRun)
                        .ToList()
                        .Select(c => new ListJournalMonitoringSoftwareRun(c))
                        .ToList();
                }
                dataGridViewRuns.DataSource = bindingSourceRuns;
            }
            catch (Exception ex)
            {
                // On failure the grid stays unbound, and the user sees the read-error text
                // followed by the exception message.
                AppNotificationManager.Instance.ShowError(_loc2.GetString("DBTableReadError") + "\r\n" + ex.Message, ex, this);
            }
        }
    }
}
