/*
 * Lets the user choose a controller type from a drop-down, writes it to the device and stores it
 * in the database. The load handler builds the list from five resource entries, adds a sixth when
 * the firmware is 3.5.0 or later, and preselects the stored type. The click handler opens a
 * protocol session by address, logs on over Ethernet and then with level 0, and sends the selected
 * index. On success it saves that index into ControllerInfo, and it reboots instead of logging out
 * when the device asks for a reload. Controller and ControllerInfo must be set before the form
 * loads, because both handlers read them.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Data;
using SolroNor.Utils;
using SolroNor.Source.Utils2.Protocol;

namespace SolroNor.Source.Utils2.Forms
{
    public class FormInstallSettingsController_v2 : Form
    {
        private DbController _controller;
        private FendevikDbControllerInfo _controllerInfo;

        private IContainer components;
        private Label label2;
        private Button btnSetHadrwareConfig;
        private ComboBox cbTypeController;

        /// <summary>
        /// Used only by the click handler to save the changed ControllerInfo.
        /// </summary>
        private readonly FendevikDB _db = new FendevikDB();

        public FormInstallSettingsController_v2()
        {
            InitializeComponent();
        }

        public FendevikDbControllerInfo ControllerInfo
        {
            get => _controllerInfo;
            set => _controllerInfo = value;
        }

        public DbController Controller
        {
            get => _controller;
            set => _controller = value;
        }

        private void btnSetHadrwareConfig_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.OK, so a modal form still closes with OK
            // on this and the other early returns.
            if (cbTypeController.SelectedIndex == -1) return;

            FendevikProtocol_v2 protocol = null;
            var isError = false;
            try
            {
                protocol = ConnectionReserve_v2.GetProtocol(_controller, new CancellationTokenSource());
                if (protocol == null)
                {
                    MessageBox.Show(SolroNor.FormMain._loc2.GetString("ErrorCommand"),
                        SolroNor.FormMain._loc.GetString("Warning"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                protocol.Open((byte)_controller.Address);
                protocol.LogonEthernet(_controller.LoginController, _controller.PasswordController);
                protocol.Logon(0);
                var isReload = false;
                // The list index itself is sent and saved as the type, so the item order must
                // match the values the device and database expect. If the call returns false,
                // nothing is saved, but the code still logs out and shows the info message below.
                if (protocol.SetConfigurationTrk(cbTypeController.SelectedIndex, out isReload))
                {
                    _controllerInfo.ControllerType = cbTypeController.SelectedIndex;
                    _db.Update(_controllerInfo);
                    if (isReload)
                    {
                        // Returning here skips Logout and the info message, but the finally block
                        // still closes the protocol.
                        protocol.Reboot(1);
                        return;
                    }
                }

                protocol.Logout();
            }
            catch (Exception ex)
            {
                var msg = SolroNor.FormMain._loc2.GetString("ErrorResetSettingsController") + "\r\n" + ex.Message;

                SolroNor.FormMain._logger.Error(ex, msg);

                using (new CenterWinDialog(this))
                {
                    MessageBox.Show(msg, SolroNor.FormMain._loc2.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                isError = true;
            }
            finally
            {
                // Runs on every path, including the early and reboot returns; the null check
                // covers GetProtocol throwing or returning null.
                protocol?.Close();
            }

            if (!isError)
            {
                MessageBox.Show(SolroNor.FormMain._loc2.GetString("ErrorNoCommand") + "\r\n" + 
                    SolroNor.FormMain._loc2.GetString("ErrorNoCommand2") ,
                    SolroNor.FormMain._loc2.GetString("CAPTION_Info"), MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
            else
                DialogResult = DialogResult.Cancel;
        }

        private void FormInstallSettingsController_v2EventLoad(object sender, EventArgs e)
        {
            // The firmware string must parse as a Version. Parts compare numerically, so "3.10.2"
            // >= "3.5.0" because 10 > 5.
            var ver = new Version(_controller.FirmwareVersionString);
            if (ver >= new Version("3.5.0"))
                cbTypeController.Items.Add("Smart GO");

            try
            {
                // A stored type with no matching item throws and is swallowed, leaving nothing
                // selected. For example, type 5 on firmware below 3.5.0 has only indices 0–4, and
                // the button then does nothing.
                cbTypeController.SelectedIndex = (int)_controllerInfo.ControllerType;
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormInstallSettingsController_v2));
            label2 = new Label();
            btnSetHadrwareConfig = new Button();
            cbTypeController = new ComboBox();
            SuspendLayout();

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            btnSetHadrwareConfig.DialogResult = DialogResult.OK;
            resources.ApplyResources(btnSetHadrwareConfig, "btnSetHadrwareConfig");
            btnSetHadrwareConfig.Name = "btnSetHadrwareConfig";
            btnSetHadrwareConfig.UseVisualStyleBackColor = true;
            btnSetHadrwareConfig.Click += btnSetHadrwareConfig_Click;

            cbTypeController.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTypeController.FormattingEnabled = true;
            cbTypeController.Items.AddRange(new object[]
            {
                resources.GetString("cbTypeController.Items"),
                resources.GetString("cbTypeController.Items1"),
                resources.GetString("cbTypeController.Items2"),
                resources.GetString("cbTypeController.Items3"),
                resources.GetString("cbTypeController.Items4")
            });
            resources.ApplyResources(cbTypeController, "cbTypeController");
            cbTypeController.Name = "cbTypeController";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label2);
            Controls.Add(btnSetHadrwareConfig);
            Controls.Add(cbTypeController);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormInstallSettingsController_v2";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += FormInstallSettingsController_v2EventLoad;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
