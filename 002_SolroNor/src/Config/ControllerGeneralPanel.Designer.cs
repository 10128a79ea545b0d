namespace SolroNor.Config
{
    partial class ControllerGeneralPanel
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControllerGeneralPanel));
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.comboBoxInterfacePanel = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbModeIntakeFuel = new System.Windows.Forms.CheckBox();
            this.labelModeIntakeFuel = new System.Windows.Forms.Label();
            this.buttonUpdateLinkType = new System.Windows.Forms.Button();
            this.buttonOpenLinks = new System.Windows.Forms.Button();
            this.cbConnectionLinkType = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btnParamCardReader = new System.Windows.Forms.Button();
            this.tbExternCode = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.comboBoxModeWork = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBoxRfid = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxOrg = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbModeFilling = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbInStopMode = new System.Windows.Forms.CheckBox();
            this.comboBoxGroup = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lbGeneralAddress = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbGeneralNotScanning = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbGeneralDescription = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Controls.Add(this.comboBoxInterfacePanel);
            this.groupBoxGeneral.Controls.Add(this.label12);
            this.groupBoxGeneral.Controls.Add(this.cbModeIntakeFuel);
            this.groupBoxGeneral.Controls.Add(this.labelModeIntakeFuel);
            this.groupBoxGeneral.Controls.Add(this.buttonUpdateLinkType);
            this.groupBoxGeneral.Controls.Add(this.buttonOpenLinks);
            this.groupBoxGeneral.Controls.Add(this.cbConnectionLinkType);
            this.groupBoxGeneral.Controls.Add(this.label13);
            this.groupBoxGeneral.Controls.Add(this.btnParamCardReader);
            this.groupBoxGeneral.Controls.Add(this.tbExternCode);
            this.groupBoxGeneral.Controls.Add(this.label11);
            this.groupBoxGeneral.Controls.Add(this.comboBoxModeWork);
            this.groupBoxGeneral.Controls.Add(this.label10);
            this.groupBoxGeneral.Controls.Add(this.comboBoxRfid);
            this.groupBoxGeneral.Controls.Add(this.label9);
            this.groupBoxGeneral.Controls.Add(this.comboBoxOrg);
            this.groupBoxGeneral.Controls.Add(this.label8);
            this.groupBoxGeneral.Controls.Add(this.cbModeFilling);
            this.groupBoxGeneral.Controls.Add(this.label7);
            this.groupBoxGeneral.Controls.Add(this.label6);
            this.groupBoxGeneral.Controls.Add(this.cbInStopMode);
            this.groupBoxGeneral.Controls.Add(this.comboBoxGroup);
            this.groupBoxGeneral.Controls.Add(this.label3);
            this.groupBoxGeneral.Controls.Add(this.lbGeneralAddress);
            this.groupBoxGeneral.Controls.Add(this.label4);
            this.groupBoxGeneral.Controls.Add(this.cbGeneralNotScanning);
            this.groupBoxGeneral.Controls.Add(this.label2);
            this.groupBoxGeneral.Controls.Add(this.tbGeneralDescription);
            this.groupBoxGeneral.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // comboBoxInterfacePanel
            // 
            this.comboBoxInterfacePanel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxInterfacePanel, "comboBoxInterfacePanel");
            this.comboBoxInterfacePanel.FormattingEnabled = true;
            this.comboBoxInterfacePanel.Items.AddRange(new object[] {
            resources.GetString("comboBoxInterfacePanel.Items"),
            resources.GetString("comboBoxInterfacePanel.Items1")});
            this.comboBoxInterfacePanel.Name = "comboBoxInterfacePanel";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // cbModeIntakeFuel
            // 
            resources.ApplyResources(this.cbModeIntakeFuel, "cbModeIntakeFuel");
            this.cbModeIntakeFuel.Name = "cbModeIntakeFuel";
            this.cbModeIntakeFuel.UseVisualStyleBackColor = true;
            // 
            // labelModeIntakeFuel
            // 
            resources.ApplyResources(this.labelModeIntakeFuel, "labelModeIntakeFuel");
            this.labelModeIntakeFuel.Name = "labelModeIntakeFuel";
            // 
            // buttonUpdateLinkType
            // 
            this.buttonUpdateLinkType.BackgroundImage = global::SolroNor.Properties.Resources.Refresh_24x24;
            resources.ApplyResources(this.buttonUpdateLinkType, "buttonUpdateLinkType");
            this.buttonUpdateLinkType.Name = "buttonUpdateLinkType";
            this.buttonUpdateLinkType.UseVisualStyleBackColor = true;
            this.buttonUpdateLinkType.Click += new System.EventHandler(this.buttonUpdateLinkTypeEventClick);
            // 
            // buttonOpenLinks
            // 
            resources.ApplyResources(this.buttonOpenLinks, "buttonOpenLinks");
            this.buttonOpenLinks.Name = "buttonOpenLinks";
            this.buttonOpenLinks.UseVisualStyleBackColor = true;
            this.buttonOpenLinks.Click += new System.EventHandler(this.buttonOpenLinks_Click);
            // 
            // cbConnectionLinkType
            // 
            resources.ApplyResources(this.cbConnectionLinkType, "cbConnectionLinkType");
            this.cbConnectionLinkType.FormattingEnabled = true;
            this.cbConnectionLinkType.Name = "cbConnectionLinkType";
            this.cbConnectionLinkType.SelectedIndexChanged += new System.EventHandler(this.cbConnectionLinkType_SelectedIndexChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // btnParamCardReader
            // 
            resources.ApplyResources(this.btnParamCardReader, "btnParamCardReader");
            this.btnParamCardReader.Image = global::SolroNor.Properties.Resources.Settings;
            this.btnParamCardReader.Name = "btnParamCardReader";
            this.btnParamCardReader.UseVisualStyleBackColor = true;
            this.btnParamCardReader.Click += new System.EventHandler(this.btnParamCardReader_Click);
            // 
            // tbExternCode
            // 
            resources.ApplyResources(this.tbExternCode, "tbExternCode");
            this.tbExternCode.Name = "tbExternCode";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // comboBoxModeWork
            // 
            this.comboBoxModeWork.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxModeWork, "comboBoxModeWork");
            this.comboBoxModeWork.FormattingEnabled = true;
            this.comboBoxModeWork.Items.AddRange(new object[] {
            resources.GetString("comboBoxModeWork.Items"),
            resources.GetString("comboBoxModeWork.Items1"),
            resources.GetString("comboBoxModeWork.Items2")});
            this.comboBoxModeWork.Name = "comboBoxModeWork";
            this.comboBoxModeWork.SelectedIndexChanged += new System.EventHandler(this.comboBoxModeWork_SelectedIndexChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // comboBoxRfid
            // 
            this.comboBoxRfid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxRfid, "comboBoxRfid");
            this.comboBoxRfid.FormattingEnabled = true;
            this.comboBoxRfid.Items.AddRange(new object[] {
            resources.GetString("comboBoxRfid.Items"),
            resources.GetString("comboBoxRfid.Items1"),
            resources.GetString("comboBoxRfid.Items2"),
            resources.GetString("comboBoxRfid.Items3")});
            this.comboBoxRfid.Name = "comboBoxRfid";
            this.comboBoxRfid.SelectedIndexChanged += new System.EventHandler(this.comboBoxRfid_SelectedIndexChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // comboBoxOrg
            // 
            this.comboBoxOrg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxOrg, "comboBoxOrg");
            this.comboBoxOrg.FormattingEnabled = true;
            this.comboBoxOrg.Name = "comboBoxOrg";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // cbModeFilling
            // 
            resources.ApplyResources(this.cbModeFilling, "cbModeFilling");
            this.cbModeFilling.Name = "cbModeFilling";
            this.cbModeFilling.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cbInStopMode
            // 
            resources.ApplyResources(this.cbInStopMode, "cbInStopMode");
            this.cbInStopMode.Name = "cbInStopMode";
            this.cbInStopMode.UseVisualStyleBackColor = true;
            // 
            // comboBoxGroup
            // 
            this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxGroup, "comboBoxGroup");
            this.comboBoxGroup.FormattingEnabled = true;
            this.comboBoxGroup.Name = "comboBoxGroup";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lbGeneralAddress
            // 
            resources.ApplyResources(this.lbGeneralAddress, "lbGeneralAddress");
            this.lbGeneralAddress.Name = "lbGeneralAddress";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbGeneralNotScanning
            // 
            resources.ApplyResources(this.cbGeneralNotScanning, "cbGeneralNotScanning");
            this.cbGeneralNotScanning.Name = "cbGeneralNotScanning";
            this.cbGeneralNotScanning.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbGeneralDescription
            // 
            resources.ApplyResources(this.tbGeneralDescription, "tbGeneralDescription");
            this.tbGeneralDescription.Name = "tbGeneralDescription";
            this.tbGeneralDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbGeneralDescription_KeyPress);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ControllerGeneralPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxGeneral);
            this.Name = "ControllerGeneralPanel";
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.TextBox tbGeneralDescription;
        public System.Windows.Forms.CheckBox cbGeneralNotScanning;
        public System.Windows.Forms.Label lbGeneralAddress;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox comboBoxGroup;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.CheckBox cbInStopMode;
        public System.Windows.Forms.CheckBox cbModeFilling;
        private System.Windows.Forms.Label label7;
        public System.Windows.Forms.ComboBox comboBoxOrg;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.ComboBox comboBoxRfid;
        public System.Windows.Forms.ComboBox comboBoxModeWork;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.TextBox tbExternCode;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnParamCardReader;
        public System.Windows.Forms.ComboBox cbConnectionLinkType;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button buttonOpenLinks;
        private System.Windows.Forms.Button buttonUpdateLinkType;
        public System.Windows.Forms.CheckBox cbModeIntakeFuel;
        private System.Windows.Forms.Label labelModeIntakeFuel;
        public System.Windows.Forms.ComboBox comboBoxInterfacePanel;
        public System.Windows.Forms.Label label12;
    }
}
