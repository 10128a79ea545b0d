namespace SolroNor.Source.Config.Tank
{
    partial class TankSectionPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.label1 = new System.Windows.Forms.Label();
            this.label1.Text = "Наименование";
            this.label1.Location = new System.Drawing.Point(10, 14);
            this.label1.Size = new System.Drawing.Size(160, 20);
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Location = new System.Drawing.Point(180, 10);
            this.textBoxDescription.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxDescription);
            this.label2 = new System.Windows.Forms.Label();
            this.label2.Text = "Примечание";
            this.label2.Location = new System.Drawing.Point(10, 42);
            this.label2.Size = new System.Drawing.Size(160, 20);
            this.textBoxNote = new System.Windows.Forms.TextBox();
            this.textBoxNote.Name = "textBoxNote";
            this.textBoxNote.Location = new System.Drawing.Point(180, 38);
            this.textBoxNote.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxNote);
            this.label3 = new System.Windows.Forms.Label();
            this.label3.Text = "Вид топлива";
            this.label3.Location = new System.Drawing.Point(10, 70);
            this.label3.Size = new System.Drawing.Size(160, 20);
            this.comboBoxFuel = new System.Windows.Forms.ComboBox();
            this.comboBoxFuel.Name = "comboBoxFuel";
            this.comboBoxFuel.Location = new System.Drawing.Point(180, 66);
            this.comboBoxFuel.Size = new System.Drawing.Size(260, 22);
            this.comboBoxFuel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxFuel);
            this.label4 = new System.Windows.Forms.Label();
            this.label4.Text = "Уровнемер";
            this.label4.Location = new System.Drawing.Point(10, 98);
            this.label4.Size = new System.Drawing.Size(160, 20);
            this.comboBoxLevelMeter = new System.Windows.Forms.ComboBox();
            this.comboBoxLevelMeter.Name = "comboBoxLevelMeter";
            this.comboBoxLevelMeter.Location = new System.Drawing.Point(180, 94);
            this.comboBoxLevelMeter.Size = new System.Drawing.Size(260, 22);
            this.comboBoxLevelMeter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxLevelMeter);
            this.label5 = new System.Windows.Forms.Label();
            this.label5.Text = "Высота, мм";
            this.label5.Location = new System.Drawing.Point(10, 126);
            this.label5.Size = new System.Drawing.Size(160, 20);
            this.textBoxHeight = new System.Windows.Forms.TextBox();
            this.textBoxHeight.Name = "textBoxHeight";
            this.textBoxHeight.Location = new System.Drawing.Point(180, 122);
            this.textBoxHeight.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxHeight);
            this.label6 = new System.Windows.Forms.Label();
            this.label6.Text = "Мин. уровень, мм";
            this.label6.Location = new System.Drawing.Point(10, 154);
            this.label6.Size = new System.Drawing.Size(160, 20);
            this.textBoxLevelMin = new System.Windows.Forms.TextBox();
            this.textBoxLevelMin.Name = "textBoxLevelMin";
            this.textBoxLevelMin.Location = new System.Drawing.Point(180, 150);
            this.textBoxLevelMin.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxLevelMin);
            this.label7 = new System.Windows.Forms.Label();
            this.label7.Text = "Макс. уровень, мм";
            this.label7.Location = new System.Drawing.Point(10, 182);
            this.label7.Size = new System.Drawing.Size(160, 20);
            this.textBoxLevelMax = new System.Windows.Forms.TextBox();
            this.textBoxLevelMax.Name = "textBoxLevelMax";
            this.textBoxLevelMax.Location = new System.Drawing.Point(180, 178);
            this.textBoxLevelMax.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxLevelMax);
            this.label8 = new System.Windows.Forms.Label();
            this.label8.Text = "Мин. объём, л";
            this.label8.Location = new System.Drawing.Point(10, 210);
            this.label8.Size = new System.Drawing.Size(160, 20);
            this.textBoxVolumeMin = new System.Windows.Forms.TextBox();
            this.textBoxVolumeMin.Name = "textBoxVolumeMin";
            this.textBoxVolumeMin.Location = new System.Drawing.Point(180, 206);
            this.textBoxVolumeMin.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.textBoxVolumeMin);
            this.label9 = new System.Windows.Forms.Label();
            this.label9.Text = "Макс. объём, л";
            this.label9.Location = new System.Drawing.Point(10, 238);
            this.label9.Size = new System.Drawing.Size(160, 20);
            this.textBoxVolumeMax = new System.Windows.Forms.TextBox();
            this.textBoxVolumeMax.Name = "textBoxVolumeMax";
            this.textBoxVolumeMax.Location = new System.Drawing.Point(180, 234);
            this.textBoxVolumeMax.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.textBoxVolumeMax);
            this.label10 = new System.Windows.Forms.Label();
            this.label10.Text = "Полный объём, л";
            this.label10.Location = new System.Drawing.Point(10, 266);
            this.label10.Size = new System.Drawing.Size(160, 20);
            this.textBoxVolumFull = new System.Windows.Forms.TextBox();
            this.textBoxVolumFull.Name = "textBoxVolumFull";
            this.textBoxVolumFull.Location = new System.Drawing.Point(180, 262);
            this.textBoxVolumFull.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.textBoxVolumFull);
            this.label11 = new System.Windows.Forms.Label();
            this.label11.Text = "Пиковый расход, л";
            this.label11.Location = new System.Drawing.Point(10, 294);
            this.label11.Size = new System.Drawing.Size(160, 20);
            this.textBoxPeackVolume = new System.Windows.Forms.TextBox();
            this.textBoxPeackVolume.Name = "textBoxPeackVolume";
            this.textBoxPeackVolume.Location = new System.Drawing.Point(180, 290);
            this.textBoxPeackVolume.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.textBoxPeackVolume);
            this.label12 = new System.Windows.Forms.Label();
            this.label12.Text = "Мин. объём по ТТН, л";
            this.label12.Location = new System.Drawing.Point(10, 322);
            this.label12.Size = new System.Drawing.Size(160, 20);
            this.textBoxVolumeMinInvoice = new System.Windows.Forms.TextBox();
            this.textBoxVolumeMinInvoice.Name = "textBoxVolumeMinInvoice";
            this.textBoxVolumeMinInvoice.Location = new System.Drawing.Point(180, 318);
            this.textBoxVolumeMinInvoice.Size = new System.Drawing.Size(260, 22);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.textBoxVolumeMinInvoice);
            // 
            // TankSectionPanel
            // 
            this.Name = "TankSectionPanel";
            this.Size = new System.Drawing.Size(460, 350);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox textBoxNote;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox comboBoxFuel;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox comboBoxLevelMeter;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox textBoxHeight;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox textBoxLevelMin;
        private System.Windows.Forms.Label label7;
        public System.Windows.Forms.TextBox textBoxLevelMax;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.TextBox textBoxVolumeMin;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.TextBox textBoxVolumeMax;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.TextBox textBoxVolumFull;
        private System.Windows.Forms.Label label11;
        public System.Windows.Forms.TextBox textBoxPeackVolume;
        private System.Windows.Forms.Label label12;
        public System.Windows.Forms.TextBox textBoxVolumeMinInvoice;
    }
}
