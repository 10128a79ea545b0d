/*
 * Shows live reception and transmission values for three interfaces of one controller, refreshed
 * about once a second. Load starts a BackgroundWorker that opens a protocol session, logs on, and
 * loops querying quality and passing each result through ReportProgress. ProgressChanged runs on
 * the UI thread and writes the values into three fixed grid rows. Closing the form sets
 * _isExitForm, which the worker checks once per loop before logging out and closing the protocol.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Forms
{
    public class FormQualityInterface : Form
    {
        private BackgroundWorker _worker;

        /// <summary>
        /// Written by the UI thread on closing and read by the worker loop.
        /// </summary>
        private bool _isExitForm;
        private DbController _controller;

        private IContainer components;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;

        public FormQualityInterface(DbController controller)
        {
            InitializeComponent();
            _controller = controller;

            // The rows are created here because the progress handler writes into rows 0–2, columns
            // 1 and 2. Column 0 holds the interface number.
            dataGridView1.Rows.Add(new object[] {"1", "", ""});
            dataGridView1.Rows.Add(new object[] { "2", "", "" });
            dataGridView1.Rows.Add(new object[] { "3", "", "" });
        }

        private void FormQualityInterface_Load(object sender, EventArgs e)
        {
            _worker = new BackgroundWorker();
            _worker.DoWork += _worker_DoWork;
            _worker.ProgressChanged += _worker_ProgressChanged;
            _worker.WorkerReportsProgress = true;
            _worker.RunWorkerAsync();
        }

        void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress value 1 marks a quality result in UserState, and other values are ignored.
            if (e.ProgressPercentage == 1)
            {
                try
                {
                    var res = (QualityInterface) e.UserState;
                    dataGridView1.Rows[0].Cells[1].Value = res.Interface1_Reception;
                    dataGridView1.Rows[0].Cells[2].Value = res.Interface1_Transmission;
                    dataGridView1.Rows[1].Cells[1].Value = res.Interface2_Reception;
                    dataGridView1.Rows[1].Cells[2].Value = res.Interface2_Transmission;
                    dataGridView1.Rows[2].Cells[1].Value = res.Interface3_Reception;
                    dataGridView1.Rows[2].Cells[2].Value = res.Interface3_Transmission;
                }
                catch {}
            }
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var protocol = ConnectionReserve_v2.GetProtocol(_controller, new CancellationTokenSource());
            if (protocol == null)
            {
                MessageBox.Show((SolroNor.FormMain._loc2.GetString("ErrorCommand")),
                SolroNor.FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                protocol.Open((byte)_controller.Address);
                protocol.LogonEthernet(_controller.LoginController, _controller.PasswordController);
                protocol.Logon(0);
                // The flag is checked only between iterations, so after closing the worker may
                // still finish one query and a sleep of up to about a second.
                while (!_isExitForm)
                {
                    var sw = new System.Diagnostics.Stopwatch();
                    sw.Start();

                    QualityInterface result;
                    protocol.QualityInterface20_2(out result);
                    _worker.ReportProgress(1, result);

                    sw.Stop();
                    // Keeps each cycle near 1000 ms. A query taking 300 ms is followed by 700 ms
                    // of sleep, and one taking 1000 ms or more gets no sleep.
                    if (sw.ElapsedMilliseconds < 1000)
                        Thread.Sleep((int) (1000 - sw.ElapsedMilliseconds));
                }

                // Reached only when the loop ends through the flag. An exception skips Logout and
                // goes to the catch.
                protocol.Logout();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                // Errors from Close are swallowed so the worker ends quietly.
                try
                {
                    protocol?.Close();
                }
                catch {}
            }
        }

        private void FormQualityInterface_FormClosing(object sender, FormClosingEventArgs e)
        {
            _isExitForm = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormQualityInterface));
            dataGridView1 = new DataGridView();
            Column1 = new DataGridViewTextBoxColumn();
            Column2 = new DataGridViewTextBoxColumn();
            Column3 = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();

            resources.ApplyResources(dataGridView1, "dataGridView1");
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { Column1, Column2, Column3 });
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;

            resources.ApplyResources(Column1, "Column1");
            Column1.Name = "Column1";
            Column1.ReadOnly = true;

            resources.ApplyResources(Column2, "Column2");
            Column2.Name = "Column2";
            Column2.ReadOnly = true;

            resources.ApplyResources(Column3, "Column3");
            Column3.Name = "Column3";
            Column3.ReadOnly = true;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(dataGridView1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormQualityInterface";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosing += FormQualityInterface_FormClosing;
            Load += FormQualityInterface_Load;
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }
    }
}
