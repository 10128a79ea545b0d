namespace SolroNor.Source.Utils2.Forms
{
    partial class ControlControllerSmart
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlControllerSmart));
            this.cbSubTypeTRK = new System.Windows.Forms.ComboBox();
            this.cbTypeTPK = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownAddress2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownAddress1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownCountTypeFuels = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxParties = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbFuelType4 = new System.Windows.Forms.ComboBox();
            this.labelTypeFuel4 = new System.Windows.Forms.Label();
            this.cbFuelType3 = new System.Windows.Forms.ComboBox();
            this.labelTypeFuel3 = new System.Windows.Forms.Label();
            this.cbFuelType2 = new System.Windows.Forms.ComboBox();
            this.cbFuelType1 = new System.Windows.Forms.ComboBox();
            this.labelTypeFuel2 = new System.Windows.Forms.Label();
            this.labelTypeFuel1 = new System.Windows.Forms.Label();
            this.checkBoxGerkon = new System.Windows.Forms.CheckBox();
            this.checkBoxButtonStart = new System.Windows.Forms.CheckBox();
            this.numericUpDownAddress4 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownAddress3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownAddress8 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownAddress7 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownAddress6 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownAddress5 = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCountTypeFuels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress5)).BeginInit();
            this.SuspendLayout();
            // 
            // cbSubTypeTRK
            // 
            this.cbSubTypeTRK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbSubTypeTRK, "cbSubTypeTRK");
            this.cbSubTypeTRK.FormattingEnabled = true;
            this.cbSubTypeTRK.Items.AddRange(new object[] {
            resources.GetString("cbSubTypeTRK.Items"),
            resources.GetString("cbSubTypeTRK.Items1"),
            resources.GetString("cbSubTypeTRK.Items2"),
            resources.GetString("cbSubTypeTRK.Items3"),
            resources.GetString("cbSubTypeTRK.Items4"),
            resources.GetString("cbSubTypeTRK.Items5")});
            this.cbSubTypeTRK.Name = "cbSubTypeTRK";
            this.cbSubTypeTRK.SelectedIndexChanged += new System.EventHandler(this.cbSubTypeTRK_SelectedIndexChanged);
            // 
            // cbTypeTPK
            // 
            this.cbTypeTPK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbTypeTPK, "cbTypeTPK");
            this.cbTypeTPK.FormattingEnabled = true;
            this.cbTypeTPK.Items.AddRange(new object[] {
            resources.GetString("cbTypeTPK.Items"),
            resources.GetString("cbTypeTPK.Items1")});
            this.cbTypeTPK.Name = "cbTypeTPK";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numericUpDownAddress2
            // 
            resources.ApplyResources(this.numericUpDownAddress2, "numericUpDownAddress2");
            this.numericUpDownAddress2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddress2.Name = "numericUpDownAddress2";
            this.numericUpDownAddress2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownAddress1
            // 
            resources.ApplyResources(this.numericUpDownAddress1, "numericUpDownAddress1");
            this.numericUpDownAddress1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddress1.Name = "numericUpDownAddress1";
            this.numericUpDownAddress1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownCountTypeFuels
            // 
            resources.ApplyResources(this.numericUpDownCountTypeFuels, "numericUpDownCountTypeFuels");
            this.numericUpDownCountTypeFuels.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numericUpDownCountTypeFuels.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownCountTypeFuels.Name = "numericUpDownCountTypeFuels";
            this.numericUpDownCountTypeFuels.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownCountTypeFuels.ValueChanged += new System.EventHandler(this.numericUpDownCountTypeFuelsEventValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxParties
            // 
            this.comboBoxParties.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParties.FormattingEnabled = true;
            this.comboBoxParties.Items.AddRange(new object[] {
            resources.GetString("comboBoxParties.Items"),
            resources.GetString("comboBoxParties.Items1")});
            resources.ApplyResources(this.comboBoxParties, "comboBoxParties");
            this.comboBoxParties.Name = "comboBoxParties";
            this.comboBoxParties.SelectedIndexChanged += new System.EventHandler(this.comboBoxPartiesEventSelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbFuelType4
            // 
            this.cbFuelType4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbFuelType4, "cbFuelType4");
            this.cbFuelType4.FormattingEnabled = true;
            this.cbFuelType4.Name = "cbFuelType4";
            // 
            // labelTypeFuel4
            // 
            resources.ApplyResources(this.labelTypeFuel4, "labelTypeFuel4");
            this.labelTypeFuel4.Name = "labelTypeFuel4";
            // 
            // cbFuelType3
            // 
            this.cbFuelType3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbFuelType3, "cbFuelType3");
            this.cbFuelType3.FormattingEnabled = true;
            this.cbFuelType3.Name = "cbFuelType3";
            // 
            // labelTypeFuel3
            // 
            resources.ApplyResources(this.labelTypeFuel3, "labelTypeFuel3");
            this.labelTypeFuel3.Name = "labelTypeFuel3";
            // 
            // cbFuelType2
            // 
            this.cbFuelType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbFuelType2, "cbFuelType2");
            this.cbFuelType2.FormattingEnabled = true;
            this.cbFuelType2.Name = "cbFuelType2";
            // 
            // cbFuelType1
            // 
            this.cbFuelType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbFuelType1, "cbFuelType1");
            this.cbFuelType1.FormattingEnabled = true;
            this.cbFuelType1.Name = "cbFuelType1";
            // 
            // labelTypeFuel2
            // 
            resources.ApplyResources(this.labelTypeFuel2, "labelTypeFuel2");
            this.labelTypeFuel2.Name = "labelTypeFuel2";
            // 
            // labelTypeFuel1
            // 
            resources.ApplyResources(this.labelTypeFuel1, "labelTypeFuel1");
            this.labelTypeFuel1.Name = "labelTypeFuel1";
            // 
            // checkBoxGerkon
            // 
            resources.ApplyResources(this.checkBoxGerkon, "checkBoxGerkon");
            this.checkBoxGerkon.Name = "checkBoxGerkon";
            this.checkBoxGerkon.UseVisualStyleBackColor = true;
            // 
            // checkBoxButtonStart
            // 
            resources.ApplyResources(this.checkBoxButtonStart, "checkBoxButtonStart");
            this.checkBoxButtonStart.Name = "checkBoxButtonStart";
            this.checkBoxButtonStart.UseVisualStyleBackColor = true;
            // 
            // numericUpDownAddress4
            // 
            resources.ApplyResources(this.numericUpDownAddress4, "numericUpDownAddress4");
            this.numericUpDownAddress4.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddress4.Name = "numericUpDownAddress4";
            this.numericUpDownAddress4.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownAddress3
            // 
            resources.ApplyResources(this.numericUpDownAddress3, "numericUpDownAddress3");
            this.numericUpDownAddress3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddress3.Name = "numericUpDownAddress3";
            this.numericUpDownAddress3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownAddress8
            // 
            resources.ApplyResources(this.numericUpDownAddress8, "numericUpDownAddress8");
            this.numericUpDownAddress8.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddress8.Name = "numericUpDownAddress8";
            this.numericUpDownAddress8.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownAddress7
            // 
            resources.ApplyResources(this.numericUpDownAddress7, "numericUpDownAddress7");
            this.numericUpDownAddress7.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddress7.Name = "numericUpDownAddress7";
            this.numericUpDownAddress7.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownAddress6
            // 
            resources.ApplyResources(this.numericUpDownAddress6, "numericUpDownAddress6");
            this.numericUpDownAddress6.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddress6.Name = "numericUpDownAddress6";
            this.numericUpDownAddress6.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDownAddress5
            // 
            resources.ApplyResources(this.numericUpDownAddress5, "numericUpDownAddress5");
            this.numericUpDownAddress5.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddress5.Name = "numericUpDownAddress5";
            this.numericUpDownAddress5.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // ControlControllerSmart
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numericUpDownAddress8);
            this.Controls.Add(this.numericUpDownAddress7);
            this.Controls.Add(this.numericUpDownAddress6);
            this.Controls.Add(this.numericUpDownAddress5);
            this.Controls.Add(this.numericUpDownAddress4);
            this.Controls.Add(this.numericUpDownAddress3);
            this.Controls.Add(this.checkBoxButtonStart);
            this.Controls.Add(this.checkBoxGerkon);
            this.Controls.Add(this.numericUpDownAddress2);
            this.Controls.Add(this.numericUpDownAddress1);
            this.Controls.Add(this.numericUpDownCountTypeFuels);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxParties);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbFuelType4);
            this.Controls.Add(this.labelTypeFuel4);
            this.Controls.Add(this.cbFuelType3);
            this.Controls.Add(this.labelTypeFuel3);
            this.Controls.Add(this.cbFuelType2);
            this.Controls.Add(this.cbFuelType1);
            this.Controls.Add(this.labelTypeFuel2);
            this.Controls.Add(this.labelTypeFuel1);
            this.Controls.Add(this.cbSubTypeTRK);
            this.Controls.Add(this.cbTypeTPK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "ControlControllerSmart";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCountTypeFuels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress5)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.ComboBox cbSubTypeTRK;
        public System.Windows.Forms.ComboBox cbTypeTPK;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.NumericUpDown numericUpDownAddress2;
        public System.Windows.Forms.NumericUpDown numericUpDownAddress1;
        public System.Windows.Forms.NumericUpDown numericUpDownCountTypeFuels;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox comboBoxParties;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox cbFuelType4;
        private System.Windows.Forms.Label labelTypeFuel4;
        public System.Windows.Forms.ComboBox cbFuelType3;
        private System.Windows.Forms.Label labelTypeFuel3;
        public System.Windows.Forms.ComboBox cbFuelType2;
        public System.Windows.Forms.ComboBox cbFuelType1;
        private System.Windows.Forms.Label labelTypeFuel2;
        private System.Windows.Forms.Label labelTypeFuel1;
        public System.Windows.Forms.CheckBox checkBoxGerkon;
        public System.Windows.Forms.CheckBox checkBoxButtonStart;
        public System.Windows.Forms.NumericUpDown numericUpDownAddress4;
        public System.Windows.Forms.NumericUpDown numericUpDownAddress3;
        public System.Windows.Forms.NumericUpDown numericUpDownAddress8;
        public System.Windows.Forms.NumericUpDown numericUpDownAddress7;
        public System.Windows.Forms.NumericUpDown numericUpDownAddress6;
        public System.Windows.Forms.NumericUpDown numericUpDownAddress5;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
    }
}
