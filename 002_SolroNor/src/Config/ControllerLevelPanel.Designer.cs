namespace SolroNor.Config
{
    partial class ControllerLevelPanel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cbLevel1;
        public System.Windows.Forms.ComboBox cbLevelAddress1;
        public System.Windows.Forms.ComboBox cbLevelAddress4;
        public System.Windows.Forms.ComboBox cbLevel4;
        public System.Windows.Forms.ComboBox cbLevelAddress3;
        public System.Windows.Forms.ComboBox cbLevel3;
        public System.Windows.Forms.ComboBox cbLevelAddress2;
        public System.Windows.Forms.ComboBox cbLevel2;
        private System.Windows.Forms.Button buttonParamLm4;
        private System.Windows.Forms.Button buttonParamLm3;
        private System.Windows.Forms.Button buttonParamLm2;
        private System.Windows.Forms.Button buttonParamLm1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button buttonParamLmG1;
        private System.Windows.Forms.Button buttonParamLmG4;
        private System.Windows.Forms.Button buttonParamLmG3;
        private System.Windows.Forms.Button buttonParamLmG2;
        public System.Windows.Forms.ComboBox cbTypeControl;
        public System.Windows.Forms.Button btnConfigCritical;
        public System.Windows.Forms.Label label11;
        public System.Windows.Forms.NumericUpDown numericUpDownValueTimer;
        public System.Windows.Forms.CheckBox checkBoxTimer;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControllerLevelPanel));
            this.cbLevel1 = new System.Windows.Forms.ComboBox();
            this.cbLevelAddress1 = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numericUpDownValueTimer = new System.Windows.Forms.NumericUpDown();
            this.checkBoxTimer = new System.Windows.Forms.CheckBox();
            this.btnConfigCritical = new System.Windows.Forms.Button();
            this.cbTypeControl = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.buttonParamLmG4 = new System.Windows.Forms.Button();
            this.buttonParamLm4 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cbLevelAddress4 = new System.Windows.Forms.ComboBox();
            this.cbLevel4 = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.buttonParamLmG3 = new System.Windows.Forms.Button();
            this.buttonParamLm3 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cbLevelAddress3 = new System.Windows.Forms.ComboBox();
            this.cbLevel3 = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.buttonParamLmG2 = new System.Windows.Forms.Button();
            this.buttonParamLm2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbLevelAddress2 = new System.Windows.Forms.ComboBox();
            this.cbLevel2 = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonParamLmG1 = new System.Windows.Forms.Button();
            this.buttonParamLm1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownValueTimer)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbLevel1
            // 
            resources.ApplyResources(this.cbLevel1, "cbLevel1");
            this.cbLevel1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLevel1.FormattingEnabled = true;
            this.cbLevel1.Items.AddRange(new object[] {
            resources.GetString("cbLevel1.Items"),
            resources.GetString("cbLevel1.Items1"),
            resources.GetString("cbLevel1.Items2")});
            this.cbLevel1.Name = "cbLevel1";
            this.toolTip1.SetToolTip(this.cbLevel1, resources.GetString("cbLevel1.ToolTip"));
            this.cbLevel1.SelectedIndexChanged += new System.EventHandler(this.cbLevel1_SelectedIndexChanged);
            // 
            // cbLevelAddress1
            // 
            resources.ApplyResources(this.cbLevelAddress1, "cbLevelAddress1");
            this.cbLevelAddress1.FormattingEnabled = true;
            this.cbLevelAddress1.Items.AddRange(new object[] {
            resources.GetString("cbLevelAddress1.Items"),
            resources.GetString("cbLevelAddress1.Items1"),
            resources.GetString("cbLevelAddress1.Items2"),
            resources.GetString("cbLevelAddress1.Items3"),
            resources.GetString("cbLevelAddress1.Items4"),
            resources.GetString("cbLevelAddress1.Items5"),
            resources.GetString("cbLevelAddress1.Items6"),
            resources.GetString("cbLevelAddress1.Items7"),
            resources.GetString("cbLevelAddress1.Items8"),
            resources.GetString("cbLevelAddress1.Items9")});
            this.cbLevelAddress1.Name = "cbLevelAddress1";
            this.toolTip1.SetToolTip(this.cbLevelAddress1, resources.GetString("cbLevelAddress1.ToolTip"));
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.numericUpDownValueTimer);
            this.groupBox1.Controls.Add(this.checkBoxTimer);
            this.groupBox1.Controls.Add(this.btnConfigCritical);
            this.groupBox1.Controls.Add(this.cbTypeControl);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            // 
            // numericUpDownValueTimer
            // 
            resources.ApplyResources(this.numericUpDownValueTimer, "numericUpDownValueTimer");
            this.numericUpDownValueTimer.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.numericUpDownValueTimer.Name = "numericUpDownValueTimer";
            this.toolTip1.SetToolTip(this.numericUpDownValueTimer, resources.GetString("numericUpDownValueTimer.ToolTip"));
            // 
            // checkBoxTimer
            // 
            resources.ApplyResources(this.checkBoxTimer, "checkBoxTimer");
            this.checkBoxTimer.Name = "checkBoxTimer";
            this.toolTip1.SetToolTip(this.checkBoxTimer, resources.GetString("checkBoxTimer.ToolTip"));
            this.checkBoxTimer.UseVisualStyleBackColor = true;
            this.checkBoxTimer.CheckedChanged += new System.EventHandler(this.checkBoxTimerEventCheckedChnaged);
            // 
            // btnConfigCritical
            // 
            resources.ApplyResources(this.btnConfigCritical, "btnConfigCritical");
            this.btnConfigCritical.Name = "btnConfigCritical";
            this.toolTip1.SetToolTip(this.btnConfigCritical, resources.GetString("btnConfigCritical.ToolTip"));
            this.btnConfigCritical.UseVisualStyleBackColor = true;
            this.btnConfigCritical.Click += new System.EventHandler(this.btnConfigCritical_Click);
            // 
            // cbTypeControl
            // 
            resources.ApplyResources(this.cbTypeControl, "cbTypeControl");
            this.cbTypeControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypeControl.FormattingEnabled = true;
            this.cbTypeControl.Items.AddRange(new object[] {
            resources.GetString("cbTypeControl.Items"),
            resources.GetString("cbTypeControl.Items1"),
            resources.GetString("cbTypeControl.Items2"),
            resources.GetString("cbTypeControl.Items3")});
            this.cbTypeControl.Name = "cbTypeControl";
            this.toolTip1.SetToolTip(this.cbTypeControl, resources.GetString("cbTypeControl.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.toolTip1.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.buttonParamLmG4);
            this.groupBox5.Controls.Add(this.buttonParamLm4);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Controls.Add(this.cbLevelAddress4);
            this.groupBox5.Controls.Add(this.cbLevel4);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBox5, resources.GetString("groupBox5.ToolTip"));
            // 
            // buttonParamLmG4
            // 
            resources.ApplyResources(this.buttonParamLmG4, "buttonParamLmG4");
            this.buttonParamLmG4.Image = global::SolroNor.Properties.Resources.File_40x40;
            this.buttonParamLmG4.Name = "buttonParamLmG4";
            this.toolTip1.SetToolTip(this.buttonParamLmG4, resources.GetString("buttonParamLmG4.ToolTip"));
            this.buttonParamLmG4.UseVisualStyleBackColor = true;
            this.buttonParamLmG4.Click += new System.EventHandler(this.buttonParamLmG4_Click);
            // 
            // buttonParamLm4
            // 
            resources.ApplyResources(this.buttonParamLm4, "buttonParamLm4");
            this.buttonParamLm4.Image = global::SolroNor.Properties.Resources.Settings_40x40;
            this.buttonParamLm4.Name = "buttonParamLm4";
            this.toolTip1.SetToolTip(this.buttonParamLm4, resources.GetString("buttonParamLm4.ToolTip"));
            this.buttonParamLm4.UseVisualStyleBackColor = true;
            this.buttonParamLm4.Click += new System.EventHandler(this.button4_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.toolTip1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // cbLevelAddress4
            // 
            resources.ApplyResources(this.cbLevelAddress4, "cbLevelAddress4");
            this.cbLevelAddress4.FormattingEnabled = true;
            this.cbLevelAddress4.Items.AddRange(new object[] {
            resources.GetString("cbLevelAddress4.Items"),
            resources.GetString("cbLevelAddress4.Items1"),
            resources.GetString("cbLevelAddress4.Items2"),
            resources.GetString("cbLevelAddress4.Items3"),
            resources.GetString("cbLevelAddress4.Items4"),
            resources.GetString("cbLevelAddress4.Items5"),
            resources.GetString("cbLevelAddress4.Items6"),
            resources.GetString("cbLevelAddress4.Items7"),
            resources.GetString("cbLevelAddress4.Items8"),
            resources.GetString("cbLevelAddress4.Items9")});
            this.cbLevelAddress4.Name = "cbLevelAddress4";
            this.toolTip1.SetToolTip(this.cbLevelAddress4, resources.GetString("cbLevelAddress4.ToolTip"));
            // 
            // cbLevel4
            // 
            resources.ApplyResources(this.cbLevel4, "cbLevel4");
            this.cbLevel4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLevel4.FormattingEnabled = true;
            this.cbLevel4.Items.AddRange(new object[] {
            resources.GetString("cbLevel4.Items"),
            resources.GetString("cbLevel4.Items1"),
            resources.GetString("cbLevel4.Items2")});
            this.cbLevel4.Name = "cbLevel4";
            this.toolTip1.SetToolTip(this.cbLevel4, resources.GetString("cbLevel4.ToolTip"));
            this.cbLevel4.SelectedIndexChanged += new System.EventHandler(this.cbLevel4_SelectedIndexChanged);
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.buttonParamLmG3);
            this.groupBox4.Controls.Add(this.buttonParamLm3);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.cbLevelAddress3);
            this.groupBox4.Controls.Add(this.cbLevel3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBox4, resources.GetString("groupBox4.ToolTip"));
            // 
            // buttonParamLmG3
            // 
            resources.ApplyResources(this.buttonParamLmG3, "buttonParamLmG3");
            this.buttonParamLmG3.Image = global::SolroNor.Properties.Resources.File_40x40;
            this.buttonParamLmG3.Name = "buttonParamLmG3";
            this.toolTip1.SetToolTip(this.buttonParamLmG3, resources.GetString("buttonParamLmG3.ToolTip"));
            this.buttonParamLmG3.UseVisualStyleBackColor = true;
            this.buttonParamLmG3.Click += new System.EventHandler(this.buttonParamLmG3_Click);
            // 
            // buttonParamLm3
            // 
            resources.ApplyResources(this.buttonParamLm3, "buttonParamLm3");
            this.buttonParamLm3.Image = global::SolroNor.Properties.Resources.Settings_40x40;
            this.buttonParamLm3.Name = "buttonParamLm3";
            this.toolTip1.SetToolTip(this.buttonParamLm3, resources.GetString("buttonParamLm3.ToolTip"));
            this.buttonParamLm3.UseVisualStyleBackColor = true;
            this.buttonParamLm3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // cbLevelAddress3
            // 
            resources.ApplyResources(this.cbLevelAddress3, "cbLevelAddress3");
            this.cbLevelAddress3.FormattingEnabled = true;
            this.cbLevelAddress3.Items.AddRange(new object[] {
            resources.GetString("cbLevelAddress3.Items"),
            resources.GetString("cbLevelAddress3.Items1"),
            resources.GetString("cbLevelAddress3.Items2"),
            resources.GetString("cbLevelAddress3.Items3"),
            resources.GetString("cbLevelAddress3.Items4"),
            resources.GetString("cbLevelAddress3.Items5"),
            resources.GetString("cbLevelAddress3.Items6"),
            resources.GetString("cbLevelAddress3.Items7"),
            resources.GetString("cbLevelAddress3.Items8"),
            resources.GetString("cbLevelAddress3.Items9")});
            this.cbLevelAddress3.Name = "cbLevelAddress3";
            this.toolTip1.SetToolTip(this.cbLevelAddress3, resources.GetString("cbLevelAddress3.ToolTip"));
            // 
            // cbLevel3
            // 
            resources.ApplyResources(this.cbLevel3, "cbLevel3");
            this.cbLevel3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLevel3.FormattingEnabled = true;
            this.cbLevel3.Items.AddRange(new object[] {
            resources.GetString("cbLevel3.Items"),
            resources.GetString("cbLevel3.Items1"),
            resources.GetString("cbLevel3.Items2")});
            this.cbLevel3.Name = "cbLevel3";
            this.toolTip1.SetToolTip(this.cbLevel3, resources.GetString("cbLevel3.ToolTip"));
            this.cbLevel3.SelectedIndexChanged += new System.EventHandler(this.cbLevel3_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.buttonParamLmG2);
            this.groupBox3.Controls.Add(this.buttonParamLm2);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.cbLevelAddress2);
            this.groupBox3.Controls.Add(this.cbLevel2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBox3, resources.GetString("groupBox3.ToolTip"));
            // 
            // buttonParamLmG2
            // 
            resources.ApplyResources(this.buttonParamLmG2, "buttonParamLmG2");
            this.buttonParamLmG2.Image = global::SolroNor.Properties.Resources.File_40x40;
            this.buttonParamLmG2.Name = "buttonParamLmG2";
            this.toolTip1.SetToolTip(this.buttonParamLmG2, resources.GetString("buttonParamLmG2.ToolTip"));
            this.buttonParamLmG2.UseVisualStyleBackColor = true;
            this.buttonParamLmG2.Click += new System.EventHandler(this.buttonParamLmG2_Click);
            // 
            // buttonParamLm2
            // 
            resources.ApplyResources(this.buttonParamLm2, "buttonParamLm2");
            this.buttonParamLm2.Image = global::SolroNor.Properties.Resources.Settings_40x40;
            this.buttonParamLm2.Name = "buttonParamLm2";
            this.toolTip1.SetToolTip(this.buttonParamLm2, resources.GetString("buttonParamLm2.ToolTip"));
            this.buttonParamLm2.UseVisualStyleBackColor = true;
            this.buttonParamLm2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // cbLevelAddress2
            // 
            resources.ApplyResources(this.cbLevelAddress2, "cbLevelAddress2");
            this.cbLevelAddress2.FormattingEnabled = true;
            this.cbLevelAddress2.Items.AddRange(new object[] {
            resources.GetString("cbLevelAddress2.Items"),
            resources.GetString("cbLevelAddress2.Items1"),
            resources.GetString("cbLevelAddress2.Items2"),
            resources.GetString("cbLevelAddress2.Items3"),
            resources.GetString("cbLevelAddress2.Items4"),
            resources.GetString("cbLevelAddress2.Items5"),
            resources.GetString("cbLevelAddress2.Items6"),
            resources.GetString("cbLevelAddress2.Items7"),
            resources.GetString("cbLevelAddress2.Items8"),
            resources.GetString("cbLevelAddress2.Items9")});
            this.cbLevelAddress2.Name = "cbLevelAddress2";
            this.toolTip1.SetToolTip(this.cbLevelAddress2, resources.GetString("cbLevelAddress2.ToolTip"));
            // 
            // cbLevel2
            // 
            resources.ApplyResources(this.cbLevel2, "cbLevel2");
            this.cbLevel2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLevel2.FormattingEnabled = true;
            this.cbLevel2.Items.AddRange(new object[] {
            resources.GetString("cbLevel2.Items"),
            resources.GetString("cbLevel2.Items1"),
            resources.GetString("cbLevel2.Items2")});
            this.cbLevel2.Name = "cbLevel2";
            this.toolTip1.SetToolTip(this.cbLevel2, resources.GetString("cbLevel2.ToolTip"));
            this.cbLevel2.SelectedIndexChanged += new System.EventHandler(this.cbLevel2_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.buttonParamLmG1);
            this.groupBox2.Controls.Add(this.buttonParamLm1);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.cbLevelAddress1);
            this.groupBox2.Controls.Add(this.cbLevel1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBox2, resources.GetString("groupBox2.ToolTip"));
            // 
            // buttonParamLmG1
            // 
            resources.ApplyResources(this.buttonParamLmG1, "buttonParamLmG1");
            this.buttonParamLmG1.Image = global::SolroNor.Properties.Resources.File_40x40;
            this.buttonParamLmG1.Name = "buttonParamLmG1";
            this.toolTip1.SetToolTip(this.buttonParamLmG1, resources.GetString("buttonParamLmG1.ToolTip"));
            this.buttonParamLmG1.UseVisualStyleBackColor = true;
            this.buttonParamLmG1.Click += new System.EventHandler(this.buttonParamLmG1_Click);
            // 
            // buttonParamLm1
            // 
            resources.ApplyResources(this.buttonParamLm1, "buttonParamLm1");
            this.buttonParamLm1.Image = global::SolroNor.Properties.Resources.Settings_40x40;
            this.buttonParamLm1.Name = "buttonParamLm1";
            this.toolTip1.SetToolTip(this.buttonParamLm1, resources.GetString("buttonParamLm1.ToolTip"));
            this.buttonParamLm1.UseVisualStyleBackColor = true;
            this.buttonParamLm1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // ControllerLevelPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "ControllerLevelPanel";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.ControllerLevelPanel_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownValueTimer)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
