namespace SolroNor.Source.Utils2.Forms
{
    partial class ControlControllerSmartGilbarco
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.NumericUpDown numericUpDownParties2;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.NumericUpDown numericUpDownParties1;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.NumericUpDown numericUpDownCountTypeFuels;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox comboBoxParties;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox cbFuelType5;
        private System.Windows.Forms.Label labelTypeFuel5;
        public System.Windows.Forms.ComboBox cbFuelType6;
        private System.Windows.Forms.Label labelTypeFuel6;
        public System.Windows.Forms.ComboBox cbFuelType4;
        private System.Windows.Forms.Label labelTypeFuel4;
        public System.Windows.Forms.ComboBox cbFuelType3;
        private System.Windows.Forms.Label labelTypeFuel3;
        public System.Windows.Forms.ComboBox cbFuelType2;
        public System.Windows.Forms.ComboBox cbFuelType1;
        private System.Windows.Forms.Label labelTypeFuel2;
        private System.Windows.Forms.Label labelTypeFuel1;
        public System.Windows.Forms.ComboBox cbSubTypeTRK;
        public System.Windows.Forms.ComboBox cbTypeTPK;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label label1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlControllerSmartGilbarco));
            this.numericUpDownParties2 = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.numericUpDownParties1 = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDownCountTypeFuels = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxParties = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbFuelType5 = new System.Windows.Forms.ComboBox();
            this.labelTypeFuel5 = new System.Windows.Forms.Label();
            this.cbFuelType6 = new System.Windows.Forms.ComboBox();
            this.labelTypeFuel6 = new System.Windows.Forms.Label();
            this.cbFuelType4 = new System.Windows.Forms.ComboBox();
            this.labelTypeFuel4 = new System.Windows.Forms.Label();
            this.cbFuelType3 = new System.Windows.Forms.ComboBox();
            this.labelTypeFuel3 = new System.Windows.Forms.Label();
            this.cbFuelType2 = new System.Windows.Forms.ComboBox();
            this.cbFuelType1 = new System.Windows.Forms.ComboBox();
            this.labelTypeFuel2 = new System.Windows.Forms.Label();
            this.labelTypeFuel1 = new System.Windows.Forms.Label();
            this.cbSubTypeTRK = new System.Windows.Forms.ComboBox();
            this.cbTypeTPK = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownParties2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownParties1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCountTypeFuels)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDownParties2
            // 
			resources.ApplyResources(this.numericUpDownParties2, "numericUpDownParties2");
            this.numericUpDownParties2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownParties2.Name = "numericUpDownParties2";
            this.numericUpDownParties2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // numericUpDownParties1
            // 
            resources.ApplyResources(this.numericUpDownParties1, "numericUpDownParties1");
            this.numericUpDownParties1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownParties1.Name = "numericUpDownParties1";
            this.numericUpDownParties1.Value = new decimal(new int[] {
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
            // numericUpDownCountTypeFuels
            // 
            resources.ApplyResources(this.numericUpDownCountTypeFuels, "numericUpDownCountTypeFuels");
            this.numericUpDownCountTypeFuels.Maximum = new decimal(new int[] {
            6,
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
            // cbFuelType5
            // 
            this.cbFuelType5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbFuelType5, "cbFuelType5");
            this.cbFuelType5.FormattingEnabled = true;
            this.cbFuelType5.Name = "cbFuelType5";
            // 
            // labelTypeFuel5
            // 
            resources.ApplyResources(this.labelTypeFuel5, "labelTypeFuel5");
            this.labelTypeFuel5.Name = "labelTypeFuel5";
            // 
            // cbFuelType6
            // 
            this.cbFuelType6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbFuelType6, "cbFuelType6");
            this.cbFuelType6.FormattingEnabled = true;
            this.cbFuelType6.Name = "cbFuelType6";
            // 
            // labelTypeFuel6
            // 
            resources.ApplyResources(this.labelTypeFuel6, "labelTypeFuel6");
            this.labelTypeFuel6.Name = "labelTypeFuel6";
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
            // cbSubTypeTRK
            // 
            this.cbSubTypeTRK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbSubTypeTRK, "cbSubTypeTRK");
            this.cbSubTypeTRK.FormattingEnabled = true;
            this.cbSubTypeTRK.Items.AddRange(new object[] {
            resources.GetString("cbSubTypeTRK.Items")});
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
            // labelSpeed
            // 
            resources.ApplyResources(this.labelSpeed, "labelSpeed");
            this.labelSpeed.Name = "labelSpeed";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ControlControllerSmartGilbarco
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDownParties2);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.numericUpDownParties1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numericUpDownCountTypeFuels);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxParties);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbFuelType5);
            this.Controls.Add(this.labelTypeFuel5);
            this.Controls.Add(this.cbFuelType6);
            this.Controls.Add(this.labelTypeFuel6);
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
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.label1);
            this.Name = "ControlControllerSmartGilbarco";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownParties2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownParties1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCountTypeFuels)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
