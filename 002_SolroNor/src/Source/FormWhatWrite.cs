/*
 * Dialog that shows four write options of a ControllerSyncConfig as check boxes and builds a new
 * config from them. A Disabled option stays greyed out, so it comes back Disabled unchanged, and
 * WriteOnlyLimits, which has no box, is copied through.
 */
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Source
{
    /// <summary>
    /// Выбор того, что записать в контроллер. Флажок с Disabled в ControllerSyncConfig недоступен;
    /// GetWhatWrite возвращает выбор оператора (FormMain.WriteController).
    /// </summary>
    public class FormWhatWrite : Form
    {
        private readonly ControllerSyncConfig _syncConfig;
        private CheckBox checkBoxConfig;
        private CheckBox checkBoxTime;
        private CheckBox checkBoxUsers;
        private CheckBox checkBoxLmTables;
        private Button buttonOK;
        private Button buttonCancel;

        public FormWhatWrite(ControllerSyncConfig syncConfig, DbController controller)
        {
            _syncConfig = syncConfig;
            InitializeComponent();
            // Appended after InitializeComponent, which sets the base title and would otherwise
            // overwrite it.
            Text += " " + controller.Id;
            SetCheckBox(checkBoxConfig, syncConfig.ControllerConfig);
            SetCheckBox(checkBoxTime, syncConfig.SyncTime);
            SetCheckBox(checkBoxUsers, syncConfig.SyncUsersLimits);
            SetCheckBox(checkBoxLmTables, syncConfig.WriteLmTables);
        }

        /// <summary>
        /// True gives a checked box, False an unchecked one, and Disabled an unchecked box the
        /// operator cannot change.
        /// </summary>
        private static void SetCheckBox(CheckBox box, ControllerSyncConfig.CheckBox value)
        {
            box.Checked = value == ControllerSyncConfig.CheckBox.True;
            box.Enabled = value != ControllerSyncConfig.CheckBox.Disabled;
        }

        private static ControllerSyncConfig.CheckBox GetCheckBox(CheckBox box)
        {
            // A disabled box is reported as Disabled whatever its checked state, which keeps the
            // round trip with SetCheckBox exact.
            if (!box.Enabled) return ControllerSyncConfig.CheckBox.Disabled;
            return box.Checked ? ControllerSyncConfig.CheckBox.True : ControllerSyncConfig.CheckBox.False;
        }

        /// <summary>
        /// Выбор оператора; WriteOnlyLimits переносится из переданной конфигурации
        /// </summary>
        public ControllerSyncConfig GetWhatWrite()
        {
            ControllerSyncConfig result = new ControllerSyncConfig();
            result.ControllerConfig = GetCheckBox(checkBoxConfig);
            result.SyncTime = GetCheckBox(checkBoxTime);
            result.SyncUsersLimits = GetCheckBox(checkBoxUsers);
            result.WriteLmTables = GetCheckBox(checkBoxLmTables);
            result.WriteOnlyLimits = _syncConfig.WriteOnlyLimits;
            return result;
        }

        /// <summary>
        /// Lays out the four boxes and the OK/Cancel buttons. Their DialogResult values close the
        /// dialog, and AcceptButton and CancelButton bind them to Enter and Escape.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxConfig = new CheckBox();
            this.checkBoxTime = new CheckBox();
            this.checkBoxUsers = new CheckBox();
            this.checkBoxLmTables = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.checkBoxConfig.AutoSize = true;
            this.checkBoxConfig.Location = new System.Drawing.Point(12, 12);
            this.checkBoxConfig.Text = "Конфигурация контроллера";
            this.checkBoxTime.AutoSize = true;
            this.checkBoxTime.Location = new System.Drawing.Point(12, 38);
            this.checkBoxTime.Text = "Синхронизация времени";
            this.checkBoxUsers.AutoSize = true;
            this.checkBoxUsers.Location = new System.Drawing.Point(12, 64);
            this.checkBoxUsers.Text = "Пользователи и лимиты";
            this.checkBoxLmTables.AutoSize = true;
            this.checkBoxLmTables.Location = new System.Drawing.Point(12, 90);
            this.checkBoxLmTables.Text = "Калибровочные таблицы";
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(90, 124);
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(171, 124);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Отмена";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(260, 160);
            this.Controls.AddRange(new Control[] { this.checkBoxConfig, this.checkBoxTime, this.checkBoxUsers, this.checkBoxLmTables, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Записать в контроллер";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
