/*
 * Sends a hand-built raw request to a controller and shows the decoded reply. The request is the
 * first byte of the first hex box, the first byte of the second, then every byte of the third. It
 * is sent through Test with the numeric value, and the checkbox decides whether to log out
 * afterwards. A static counter tracks open instances, and TaskAutoUpdater.LockAllControllers stays
 * true while any instance is open. The constructor increments the counter and FormClosing
 * decrements it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Source.Config.AutoUpdaterInsertion;
using SolroNor.Source.Utils2.Function;
using SolroNor.Source.Utils2.Protocol;

namespace SolroNor.Source.Utils2.Forms
{
    public class FormTest : Form
    {
        private DbController _controller;
        /// <summary>
        /// Shared by all instances. Each constructor adds one and each FormClosing removes one.
        /// </summary>
        public static int CountFormTest = 0;

        private IContainer components;
        private Label label1;
        private TextBox textBox1;
        private TextBox textBox2;
        private Label label2;
        private TextBox textBox3;
        private Button button1;
        private Label label3;
        private TextBox textBox4;
        private Label label4;
        private NumericUpDown numericUpDown1;
        private CheckBox checkBox1;

        public FormTest()
        {
            InitializeComponent();

            CountFormTest++;
            TaskAutoUpdater.LockAllControllers = true;
        }

        public DbController Controller
        {
            get => _controller;
            set => _controller = value;
        }

        private readonly FendevikDB _db = new FendevikDB();

        private void button1_Click(object sender, EventArgs e)
        {
            FendevikProtocol_v2 protocol = null;
            try
            {
                var request = new byte[2];
                try
                {
                    var hexCmd1 = new Hex(textBox1.Text);
                    var byteCmd1 = hexCmd1.ToBytes();

                    var hexCmd2 = new Hex(textBox2.Text);
                    var byteCmd2 = hexCmd2.ToBytes();

                    var hexCmd3 = new Hex(textBox3.Text);
                    var byteCmd3 = hexCmd3.ToBytes();

                    // If the three boxes yield {0x01}, {0xA2} and {0x03, 0x04}, the request is
                    // {0x01, 0xA2, 0x03, 0x04}. Extra bytes from the first two boxes are dropped.
                    request = byteCmd3 == null ? new byte[2] : new byte[2 + byteCmd3.Length];

                    request[0] = byteCmd1[0];
                    request[1] = byteCmd2[0];

                    if (byteCmd3 != null)
                        Array.Copy(byteCmd3, 0, request, 2, byteCmd3.Length);
                }
                catch
                {
                    MessageBox.Show(SolroNor.FormMain._loc2.GetString("ErrorTestHex"));
                    return;
                }

                protocol = ConnectionReserve_v2.GetProtocol(_controller, new System.Threading.CancellationTokenSource());
                if (protocol == null)
                {
                    MessageBox.Show((SolroNor.FormMain._loc2.GetString("ErrorCommand")),
                        SolroNor.FormMain._loc.GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                protocol.Open((byte)_controller.Address);
                protocol.LogonEthernet(_controller.LoginController, _controller.PasswordController);
                protocol.Logon(0);
                // The designer limits this value to 0–2048 in steps of 16, starting at 16.
                var packet = protocol.Test(request, Convert.ToInt32(numericUpDown1.Value));
                textBox4.Text = protocol.GetData(packet);

                // Checked by default. When unchecked, the session skips Logout but is still closed
                // in finally.
                if (checkBox1.Checked)
                    protocol.Logout();
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                SolroNor.FormMain._logger.Error(ex, msg);

                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(msg, SolroNor.FormMain._loc2.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                protocol?.Close();
            }
        }

        private void FormTestEventFormClosing(object sender, FormClosingEventArgs e)
        {
            CountFormTest--;
            // Clears the lock only when the last open instance closes. The <= 0 check also covers
            // a count that has dropped below zero.
            if (CountFormTest <= 0)
            {
                TaskAutoUpdater.LockAllControllers = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormTest));
            label1 = new Label();
            textBox1 = new TextBox();
            textBox2 = new TextBox();
            label2 = new Label();
            textBox3 = new TextBox();
            button1 = new Button();
            label3 = new Label();
            textBox4 = new TextBox();
            label4 = new Label();
            numericUpDown1 = new NumericUpDown();
            checkBox1 = new CheckBox();
            ((ISupportInitialize)numericUpDown1).BeginInit();
            SuspendLayout();

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(textBox1, "textBox1");
            textBox1.Name = "textBox1";

            resources.ApplyResources(textBox2, "textBox2");
            textBox2.Name = "textBox2";

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            resources.ApplyResources(textBox3, "textBox3");
            textBox3.Name = "textBox3";

            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;

            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            resources.ApplyResources(textBox4, "textBox4");
            textBox4.Name = "textBox4";

            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";

            resources.ApplyResources(numericUpDown1, "numericUpDown1");
            numericUpDown1.Increment = 16;
            numericUpDown1.Maximum = 2048;
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Value = 16;

            resources.ApplyResources(checkBox1, "checkBox1");
            checkBox1.Checked = true;
            checkBox1.CheckState = CheckState.Checked;
            checkBox1.Name = "checkBox1";
            checkBox1.UseVisualStyleBackColor = true;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(checkBox1);
            Controls.Add(numericUpDown1);
            Controls.Add(label4);
            Controls.Add(textBox4);
            Controls.Add(label3);
            Controls.Add(button1);
            Controls.Add(textBox3);
            Controls.Add(label2);
            Controls.Add(textBox2);
            Controls.Add(textBox1);
            Controls.Add(label1);
            Name = "FormTest";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosing += FormTestEventFormClosing;
            ((ISupportInitialize)numericUpDown1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
