namespace SolroNor.Source.Config.Tank
{
    partial class TankCommonPanel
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
            this.components = new System.ComponentModel.Container();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelNote = new System.Windows.Forms.Label();
            this.textBoxNote = new System.Windows.Forms.TextBox();
            this.labelLatitude = new System.Windows.Forms.Label();
            this.textBoxLatitude = new System.Windows.Forms.TextBox();
            this.labelLongitude = new System.Windows.Forms.Label();
            this.textBoxLongitude = new System.Windows.Forms.TextBox();
            this.labelOrg = new System.Windows.Forms.Label();
            this.comboBoxOrg = new System.Windows.Forms.ComboBox();
            this.labelGroup = new System.Windows.Forms.Label();
            this.comboBoxGroup = new System.Windows.Forms.ComboBox();
            this.bsGroups = new System.Windows.Forms.BindingSource(this.components);
            this.labelExternCode = new System.Windows.Forms.Label();
            this.tbExternCode = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.bsGroups)).BeginInit();
            this.SuspendLayout();
            // 
            // labels and fields, one row each
            // 
            this.labelName.Text = "Наименование";
            this.labelNote.Text = "Примечание";
            this.labelLatitude.Text = "Широта";
            this.labelLongitude.Text = "Долгота";
            this.labelOrg.Text = "Организация";
            this.labelGroup.Text = "Резервуарный парк";
            this.labelExternCode.Text = "Внешний код";
            System.Windows.Forms.Label[] labels = { this.labelName, this.labelNote, this.labelLatitude, this.labelLongitude, this.labelOrg, this.labelGroup, this.labelExternCode };
            System.Windows.Forms.Control[] fields = { this.textBoxName, this.textBoxNote, this.textBoxLatitude, this.textBoxLongitude, this.comboBoxOrg, this.comboBoxGroup, this.tbExternCode };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Location = new System.Drawing.Point(10, 14 + i * 30);
                labels[i].Size = new System.Drawing.Size(140, 20);
                fields[i].Location = new System.Drawing.Point(160, 10 + i * 30);
                fields[i].Size = new System.Drawing.Size(260, 22);
                this.Controls.Add(labels[i]);
                this.Controls.Add(fields[i]);
            }
            this.textBoxName.Name = "textBoxName";
            this.textBoxNote.Name = "textBoxNote";
            this.textBoxLatitude.Name = "textBoxLatitude";
            this.textBoxLongitude.Name = "textBoxLongitude";
            this.comboBoxOrg.Name = "comboBoxOrg";
            this.comboBoxOrg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup.Name = "comboBoxGroup";
            this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup.DataSource = this.bsGroups;
            this.comboBoxGroup.DisplayMember = "Name";
            this.comboBoxGroup.ValueMember = "Id";
            this.tbExternCode.Name = "tbExternCode";
            // 
            // TankCommonPanel
            // 
            this.Name = "TankCommonPanel";
            this.Size = new System.Drawing.Size(440, 230);
            ((System.ComponentModel.ISupportInitialize)(this.bsGroups)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelName;
        public System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelNote;
        public System.Windows.Forms.TextBox textBoxNote;
        private System.Windows.Forms.Label labelLatitude;
        public System.Windows.Forms.TextBox textBoxLatitude;
        private System.Windows.Forms.Label labelLongitude;
        public System.Windows.Forms.TextBox textBoxLongitude;
        private System.Windows.Forms.Label labelOrg;
        public System.Windows.Forms.ComboBox comboBoxOrg;
        private System.Windows.Forms.Label labelGroup;
        public System.Windows.Forms.ComboBox comboBoxGroup;
        public System.Windows.Forms.BindingSource bsGroups;
        private System.Windows.Forms.Label labelExternCode;
        public System.Windows.Forms.TextBox tbExternCode;
    }
}
