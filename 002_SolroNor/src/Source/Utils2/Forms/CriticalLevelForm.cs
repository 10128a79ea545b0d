/*
 * Edits two low-limit settings held in a DbController: a minimum level and a minimum total volume,
 * of which at most one can be ticked at a time. On Shown the form copies the controller's flags
 * and values into its check boxes and text boxes; ticking a box enables its text box and clears
 * the other box. When the dialog closes with OK, the ticked value is range-checked and, if it
 * passes, GetData writes flags and values back to the controller. A failed check cancels the close
 * so the user can correct the entry, and any other close result leaves the controller untouched.
 */
using SolroNor;
using SolroNor.Data;
using SolroNor.Utils;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    public class CriticalLevelForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label11;
        private Label label3;
        private Label label14;
        private Label label6;
        private Label label1;
        private CheckBox checkBoxLevel;
        public TextBox textBoxLevelMin;
        public TextBox textBoxAllVolumeMin;
        private CheckBox checkBoxFullVolume;
        public Button OKBtn;
        private Button CancelBtn;
        /// <summary>
        /// Shown reads from this instance and an accepted close writes to it, so a replacement must
        /// be assigned before the form is shown.
        /// </summary>
        public DbController Controller = new DbController();

        public CriticalLevelForm()
        {
            InitializeComponent();
        }

        private void textBoxEnable(TextBox textBox1, bool enabled) => textBox1.Enabled = enabled;

        private void checkBoxLevel_CheckedChanged(object sender, EventArgs e)
        {
            textBoxEnable(textBoxLevelMin, checkBoxLevel.Checked);
            // Unticking does nothing to the other box, so both boxes may end up cleared.
            IsCheck(checkBoxLevel, checkBoxFullVolume);
        }

        private void checkBoxFullVolume_CheckedChanged(object sender, EventArgs e)
        {
            textBoxEnable(textBoxAllVolumeMin, checkBoxFullVolume.Checked);
            IsCheck(checkBoxFullVolume, checkBoxLevel);
        }

        /// <summary>
        /// Only a tick spreads to the other box. Clearing check2 raises its own CheckedChanged,
        /// which disables its text box and stops there because check2 is now unticked, so the two
        /// handlers cannot loop.
        /// </summary>
        private void IsCheck(CheckBox check1, CheckBox check2)
        {
            if (check1.Checked)
                check2.Checked = false;
        }
        
        private void CheckParam(bool param, decimal val, CheckBox check, TextBox text)
        {
            if (!param)
                check.Checked = false;
            else
                check.Checked = true;
            // The value is written even when the box stays unticked, so the disabled text box
            // still shows the stored limit.
            text.Text = val.ToString();
        }

        /// <summary>
        /// Usage during of Shown!
        /// </summary>
        private void CriticalLevelForm_Shown(object sender, EventArgs e)
        {
            // Order matters when the controller has both flags set: ticking level clears volume,
            // then ticking volume clears level, so volume ends up as the only ticked box.
            CheckParam(Controller.LevelUse, Controller.LevelLow, checkBoxLevel, textBoxLevelMin);
            CheckParam(Controller.AllVolumeUse, Controller.AllVolumeLow, checkBoxFullVolume, textBoxAllVolumeMin);
        }

        /// <summary>
        /// Usage during of Okay!
        /// </summary>
        private bool ValidateData(bool textBoxMax = false)
        {
            // Only a ticked mode is checked, against 1–6000 for level and 1–100000 for volume, and
            // the first failure stops the rest. A true textBoxMax makes a ticked mode fail with no
            // message.
            if (checkBoxLevel.Checked)
                if (!ValidatePairDataDouble(textBoxLevelMin, textBoxMax, 1, 6000, FormMain._loc2.GetString("LevelRange") + " {0} " + FormMain._loc2.GetString("Till") + " {1}"))
                    return false;
            if (checkBoxFullVolume.Checked)
                if (!ValidatePairDataDouble(textBoxAllVolumeMin, textBoxMax, 1, 100000, FormMain._loc2.GetString("TotalVolumeRange") + " {0} " + FormMain._loc2.GetString("Till") + " {1}"))
                    return false;
            return true;
        }

        /// <summary>
        /// Compares the number in param1 with the one in param2. An equal or higher param1, or text
        /// that fails to parse, shows the BottomLevelExceedsTop message. An empty param2 returns
        /// false with no message.
        /// </summary>
        private bool ValidatePairDataDouble(TextBox param1, string param2, double minValue, double maxValue, string errorMessage)
        {
            try
            {
                if (param2 != "")
                {
                    if (Convert.ToDouble(param1.Text) >= Convert.ToDouble(param2))
                    {
                        param1.Focus();
                        using (new CenterWinDialog(this))
                            MessageBox.Show(FormMain._loc2.GetString("BottomLevelExceedsTop"), FormMain._loc2.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                using (new CenterWinDialog(this))
                    MessageBox.Show(FormMain._loc2.GetString("BottomLevelExceedsTop"), FormMain._loc2.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        private void CriticalLevelForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close with any result other than OK skips both validation and saving.
            if (DialogResult != DialogResult.OK)
                return;
            if (!ValidateData(false))
            {
                // The range message has already been shown, so cancelling keeps the dialog open
                // with the bad field focused.
                e.Cancel = true;
            }
            else
            {
                GetData();
            }
        }

        /// <summary>
        /// Fills {0} and {1} with the bounds, for example 1 and 6000 for level, and always returns
        /// false.
        /// </summary>
        private bool MessageError(double minValue, double maxValue, string errorMessage)
        {
            using (new CenterWinDialog(this))
                MessageBox.Show(string.Format(errorMessage, minValue, maxValue), FormMain._loc2.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }

        /// <summary>
        /// ValidateUtils.ValidateDouble makes the range test. A false result, or an exception from
        /// it, shows the formatted range message.
        /// </summary>
        private bool ValidatePairDataDouble(TextBox param1, bool param2, double minValue, double maxValue, string errorMessage)
        {
            if (param2)
                return false;
            try
            {
                if (!ValidateUtils.ValidateDouble(param1.Text, minValue, maxValue))
                {
                    param1.Focus();
                    MessageError(minValue, maxValue, errorMessage);
                    return false;
                }
            }
            catch (Exception)
            {
                MessageError(minValue, maxValue, errorMessage);
                return false;
            }
            return true;
        }
        
        private bool ValidateData()
        {
            if (checkBoxLevel.Checked)
                if (!ValidatePairDataDouble(textBoxLevelMin, "", 1, 6000, FormMain._loc2.GetString("LevelRange") + " {0} " + FormMain._loc2.GetString("Till") + " {1}"))
                    return false;
            if (checkBoxFullVolume.Checked)
                if (!ValidatePairDataDouble(textBoxAllVolumeMin, "", 1, 100000, FormMain._loc2.GetString("TotalVolumeRange") + " {0} " + FormMain._loc2.GetString("Till") + " {1}"))
                    return false;
            return true;
        }

        /// <summary>
        /// When the box is unticked, the stored value is returned unchanged. When it is ticked,
        /// commas become points before parsing with FormMain.formatInfo.
        /// </summary>
        private decimal SetData(CheckBox check, TextBox text, decimal value) => check.Checked ? Convert.ToDecimal(text.Text.Replace(",", "."), FormMain.formatInfo) : value;

        /// <summary>
        /// Only the checked mode's low value, the one ValidateData checked, is converted; the other
        /// keeps its stored value. Convert.ToDecimal takes a point or a comma, as ValidateUtils
        /// accepts them.
        /// </summary>
        private void GetData()
        {
            Controller.LevelUse = checkBoxLevel.Checked;
            Controller.AllVolumeUse = checkBoxFullVolume.Checked;
            Controller.LevelLow = SetData(checkBoxLevel, textBoxLevelMin, Controller.LevelLow);
            Controller.AllVolumeLow = SetData(checkBoxFullVolume, textBoxAllVolumeMin, Controller.AllVolumeLow);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both text boxes start disabled and take at most 12 characters. OK and Cancel carry their
        /// DialogResult, which closes the modal dialog and lets FormClosing see which one was
        /// pressed.
        /// </summary>
        private void InitializeComponent()
        {
            this.label11 = new Label();
            this.label3 = new Label();
            this.label14 = new Label();
            this.label6 = new Label();
            this.label1 = new Label();
            this.checkBoxLevel = new CheckBox();
            this.textBoxLevelMin = new TextBox();
            this.textBoxAllVolumeMin = new TextBox();
            this.checkBoxFullVolume = new CheckBox();
            this.OKBtn = new Button();
            this.CancelBtn = new Button();
            this.SuspendLayout();
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.label11.ImeMode = ImeMode.NoControl;
            this.label11.Location = new Point(60, 79);
            this.label11.Margin = new Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new Size(147, 25);
            this.label11.TabIndex = 38;
            this.label11.Text = "Уровень, в мм";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.label3.ImeMode = ImeMode.NoControl;
            this.label3.Location = new Point(15, 79);
            this.label3.Margin = new Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(28, 25);
            this.label3.TabIndex = 37;
            this.label3.Text = "1.";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.label14.ImeMode = ImeMode.NoControl;
            this.label14.Location = new Point(60, 128);
            this.label14.Margin = new Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new Size(181, 25);
            this.label14.TabIndex = 41;
            this.label14.Text = "Общий объем, в л";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.label6.ImeMode = ImeMode.NoControl;
            this.label6.Location = new Point(15, 128);
            this.label6.Margin = new Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(28, 25);
            this.label6.TabIndex = 40;
            this.label6.Text = "2.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.label1.ImeMode = ImeMode.NoControl;
            this.label1.Location = new Point(300, 26);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(164, 25);
            this.label1.TabIndex = 42;
            this.label1.Text = "Нижний уровень";
            // 
            // checkBoxLevel
            // 
            this.checkBoxLevel.AutoSize = true;
            this.checkBoxLevel.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.checkBoxLevel.ImeMode = ImeMode.NoControl;
            this.checkBoxLevel.Location = new Point(273, 84);
            this.checkBoxLevel.Margin = new Padding(4, 5, 4, 5);
            this.checkBoxLevel.Name = "checkBoxLevel";
            this.checkBoxLevel.Size = new Size(22, 21);
            this.checkBoxLevel.TabIndex = 43;
            this.checkBoxLevel.UseVisualStyleBackColor = true;
            this.checkBoxLevel.CheckedChanged += new EventHandler(checkBoxLevel_CheckedChanged);
            // 
            // textBoxLevelMin
            // 
            this.textBoxLevelMin.Enabled = false;
            this.textBoxLevelMin.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.textBoxLevelMin.Location = new Point(305, 76);
            this.textBoxLevelMin.Margin = new Padding(4, 5, 4, 5);
            this.textBoxLevelMin.MaxLength = 12;
            this.textBoxLevelMin.Name = "textBoxLevelMin";
            this.textBoxLevelMin.Size = new Size(164, 30);
            this.textBoxLevelMin.TabIndex = 44;
            // 
            // textBoxAllVolumeMin
            // 
            this.textBoxAllVolumeMin.Enabled = false;
            this.textBoxAllVolumeMin.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.textBoxAllVolumeMin.Location = new Point(305, 125);
            this.textBoxAllVolumeMin.Margin = new Padding(4, 5, 4, 5);
            this.textBoxAllVolumeMin.MaxLength = 12;
            this.textBoxAllVolumeMin.Name = "textBoxAllVolumeMin";
            this.textBoxAllVolumeMin.Size = new Size(164, 30);
            this.textBoxAllVolumeMin.TabIndex = 46;
            // 
            // checkBoxFullVolume
            // 
            this.checkBoxFullVolume.AutoSize = true;
            this.checkBoxFullVolume.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.checkBoxFullVolume.ImeMode = ImeMode.NoControl;
            this.checkBoxFullVolume.Location = new Point(273, 128);
            this.checkBoxFullVolume.Margin = new Padding(4, 5, 4, 5);
            this.checkBoxFullVolume.Name = "checkBoxFullVolume";
            this.checkBoxFullVolume.Size = new Size(22, 21);
            this.checkBoxFullVolume.TabIndex = 45;
            this.checkBoxFullVolume.UseVisualStyleBackColor = true;
            this.checkBoxFullVolume.CheckedChanged += new EventHandler(checkBoxFullVolume_CheckedChanged);
            // 
            // OKBtn
            // 
            this.OKBtn.AccessibleDescription = "Apply changes and close the options form.";
            this.OKBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.OKBtn.DialogResult = DialogResult.OK;
            this.OKBtn.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.OKBtn.ImeMode = ImeMode.NoControl;
            this.OKBtn.Location = new Point(156, 169);
            this.OKBtn.Margin = new Padding(4, 5, 4, 5);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new Size(112, 40);
            this.OKBtn.TabIndex = 47;
            this.OKBtn.Text = "OK";
            this.OKBtn.UseVisualStyleBackColor = true;
            // 
            // CancelBtn
            // 
            this.CancelBtn.AccessibleDescription = "Cancel changes and close options form.";
            this.CancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.CancelBtn.ImeMode = ImeMode.NoControl;
            this.CancelBtn.Location = new Point(292, 169);
            this.CancelBtn.Margin = new Padding(4, 5, 4, 5);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(112, 40);
            this.CancelBtn.TabIndex = 48;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // CriticalLevelForm
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(501, 223);
            this.Controls.Add((Control)this.OKBtn);
            this.Controls.Add((Control)this.CancelBtn);
            this.Controls.Add((Control)this.textBoxAllVolumeMin);
            this.Controls.Add((Control)this.checkBoxFullVolume);
            this.Controls.Add((Control)this.checkBoxLevel);
            this.Controls.Add((Control)this.textBoxLevelMin);
            this.Controls.Add((Control)this.label1);
            this.Controls.Add((Control)this.label14);
            this.Controls.Add((Control)this.label6);
            this.Controls.Add((Control)this.label11);
            this.Controls.Add((Control)this.label3);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CriticalLevelForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Критические уровни";
            this.FormClosing += new FormClosingEventHandler(this.CriticalLevelForm_FormClosing);
            this.Shown += new EventHandler(this.CriticalLevelForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
