namespace SolroNor.Source.Config
{
    partial class FormLevelMeterOmnicommParams
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.label1 = new System.Windows.Forms.Label();
            this.label1.Text = "Задержка после налива, с";
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Size = new System.Drawing.Size(200, 20);
            this.numericDelayAfterFilling = new System.Windows.Forms.NumericUpDown();
            this.numericDelayAfterFilling.Name = "numericDelayAfterFilling";
            this.numericDelayAfterFilling.Location = new System.Drawing.Point(220, 12);
            this.numericDelayAfterFilling.Size = new System.Drawing.Size(100, 22);
            this.numericDelayAfterFilling.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericDelayAfterFilling);
            this.label2 = new System.Windows.Forms.Label();
            this.label2.Text = "Снижение объёма, л";
            this.label2.Location = new System.Drawing.Point(12, 46);
            this.label2.Size = new System.Drawing.Size(200, 20);
            this.numericVolumeDown = new System.Windows.Forms.NumericUpDown();
            this.numericVolumeDown.Name = "numericVolumeDown";
            this.numericVolumeDown.Location = new System.Drawing.Point(220, 42);
            this.numericVolumeDown.Size = new System.Drawing.Size(100, 22);
            this.numericVolumeDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericVolumeDown);
            this.label3 = new System.Windows.Forms.Label();
            this.label3.Text = "Снижение уровня, мм";
            this.label3.Location = new System.Drawing.Point(12, 76);
            this.label3.Size = new System.Drawing.Size(200, 20);
            this.numericLevelDown = new System.Windows.Forms.NumericUpDown();
            this.numericLevelDown.Name = "numericLevelDown";
            this.numericLevelDown.Location = new System.Drawing.Point(220, 72);
            this.numericLevelDown.Size = new System.Drawing.Size(100, 22);
            this.numericLevelDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numericLevelDown);
            this.label4 = new System.Windows.Forms.Label();
            this.label4.Text = "Изменение плотности";
            this.label4.Location = new System.Drawing.Point(12, 106);
            this.label4.Size = new System.Drawing.Size(200, 20);
            this.numericDestinyChange = new System.Windows.Forms.NumericUpDown();
            this.numericDestinyChange.Name = "numericDestinyChange";
            this.numericDestinyChange.Location = new System.Drawing.Point(220, 102);
            this.numericDestinyChange.Size = new System.Drawing.Size(100, 22);
            this.numericDestinyChange.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.Controls.Add(this.label4);
            this.Controls.Add(this.numericDestinyChange);
            this.label5 = new System.Windows.Forms.Label();
            this.label5.Text = "Изменение температуры";
            this.label5.Location = new System.Drawing.Point(12, 136);
            this.label5.Size = new System.Drawing.Size(200, 20);
            this.numericTemperatureChange = new System.Windows.Forms.NumericUpDown();
            this.numericTemperatureChange.Name = "numericTemperatureChange";
            this.numericTemperatureChange.Location = new System.Drawing.Point(220, 132);
            this.numericTemperatureChange.Size = new System.Drawing.Size(100, 22);
            this.numericTemperatureChange.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numericTemperatureChange);
            this.label6 = new System.Windows.Forms.Label();
            this.label6.Text = "Изменение уровня воды, мм";
            this.label6.Location = new System.Drawing.Point(12, 166);
            this.label6.Size = new System.Drawing.Size(200, 20);
            this.numericWaterLevelChange = new System.Windows.Forms.NumericUpDown();
            this.numericWaterLevelChange.Name = "numericWaterLevelChange";
            this.numericWaterLevelChange.Location = new System.Drawing.Point(220, 162);
            this.numericWaterLevelChange.Size = new System.Drawing.Size(100, 22);
            this.numericWaterLevelChange.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.Controls.Add(this.label6);
            this.Controls.Add(this.numericWaterLevelChange);
            this.OKBtn = new System.Windows.Forms.Button();
            this.OKBtn.Location = new System.Drawing.Point(150, 200);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(80, 26);
            this.OKBtn.Text = "ОК";
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            this.CancelBtn = new System.Windows.Forms.Button();
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(240, 200);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(80, 26);
            this.CancelBtn.Text = "Отмена";
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.CancelBtn);
            // 
            // FormLevelMeterOmnicommParams
            // 
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(340, 240);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLevelMeterOmnicommParams";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Параметры уровнемера";
            this.Load += new System.EventHandler(this.FormLevelMeterOmnicommParams_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericDelayAfterFilling;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericVolumeDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericLevelDown;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericDestinyChange;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericTemperatureChange;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numericWaterLevelChange;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button CancelBtn;
    }
}
