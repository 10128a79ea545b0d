namespace SolroNor.Source.Utils2.Forms
{
    partial class FormAboutController_v2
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
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAboutController_v2));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label23 = new System.Windows.Forms.Label();
            this.textBoxIP = new System.Windows.Forms.TextBox();
            this.textBoxIDInDatabase = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.textBoxVersionLoader = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.textBoxVolt = new System.Windows.Forms.TextBox();
            this.textBoxBS = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.textBoxDateTimeAssembly = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.textBoxVersionStructConfig = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxMaxCountJournalMessage = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxMaxCountUsers = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxMaxCountOrgs = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxVersionProtocol = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxHardwareController = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxVersionController = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxIDController = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBoxFramTotalVolume = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxFramType = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textBoxFlashTotalVolume = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxFlashType = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxGSMVersionInsertion = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxGSMType = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.textBoxInterfacePanel = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.textBoxInterfacePanelHardware = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxInterfacePanelFirmware = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.textBoxTypeModule = new System.Windows.Forms.TextBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label23);
            this.tabPage1.Controls.Add(this.textBoxIP);
            this.tabPage1.Controls.Add(this.textBoxIDInDatabase);
            this.tabPage1.Controls.Add(this.label22);
            this.tabPage1.Controls.Add(this.textBoxVersionLoader);
            this.tabPage1.Controls.Add(this.label20);
            this.tabPage1.Controls.Add(this.label19);
            this.tabPage1.Controls.Add(this.textBoxVolt);
            this.tabPage1.Controls.Add(this.textBoxBS);
            this.tabPage1.Controls.Add(this.label18);
            this.tabPage1.Controls.Add(this.textBoxDateTimeAssembly);
            this.tabPage1.Controls.Add(this.label17);
            this.tabPage1.Controls.Add(this.textBoxVersionStructConfig);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.textBoxMaxCountJournalMessage);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.textBoxMaxCountUsers);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.textBoxMaxCountOrgs);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.textBoxVersionProtocol);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.textBoxHardwareController);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.textBoxVersionController);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.textBoxIDController);
            this.tabPage1.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // textBoxIP
            // 
            resources.ApplyResources(this.textBoxIP, "textBoxIP");
            this.textBoxIP.Name = "textBoxIP";
            this.textBoxIP.ReadOnly = true;
            // 
            // textBoxIDInDatabase
            // 
            resources.ApplyResources(this.textBoxIDInDatabase, "textBoxIDInDatabase");
            this.textBoxIDInDatabase.Name = "textBoxIDInDatabase";
            this.textBoxIDInDatabase.ReadOnly = true;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // textBoxVersionLoader
            // 
            resources.ApplyResources(this.textBoxVersionLoader, "textBoxVersionLoader");
            this.textBoxVersionLoader.Name = "textBoxVersionLoader";
            this.textBoxVersionLoader.ReadOnly = true;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // textBoxVolt
            // 
            resources.ApplyResources(this.textBoxVolt, "textBoxVolt");
            this.textBoxVolt.Name = "textBoxVolt";
            this.textBoxVolt.ReadOnly = true;
            // 
            // textBoxBS
            // 
            resources.ApplyResources(this.textBoxBS, "textBoxBS");
            this.textBoxBS.Name = "textBoxBS";
            this.textBoxBS.ReadOnly = true;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // textBoxDateTimeAssembly
            // 
            resources.ApplyResources(this.textBoxDateTimeAssembly, "textBoxDateTimeAssembly");
            this.textBoxDateTimeAssembly.Name = "textBoxDateTimeAssembly";
            this.textBoxDateTimeAssembly.ReadOnly = true;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // textBoxVersionStructConfig
            // 
            resources.ApplyResources(this.textBoxVersionStructConfig, "textBoxVersionStructConfig");
            this.textBoxVersionStructConfig.Name = "textBoxVersionStructConfig";
            this.textBoxVersionStructConfig.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // textBoxMaxCountJournalMessage
            // 
            resources.ApplyResources(this.textBoxMaxCountJournalMessage, "textBoxMaxCountJournalMessage");
            this.textBoxMaxCountJournalMessage.Name = "textBoxMaxCountJournalMessage";
            this.textBoxMaxCountJournalMessage.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textBoxMaxCountUsers
            // 
            resources.ApplyResources(this.textBoxMaxCountUsers, "textBoxMaxCountUsers");
            this.textBoxMaxCountUsers.Name = "textBoxMaxCountUsers";
            this.textBoxMaxCountUsers.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBoxMaxCountOrgs
            // 
            resources.ApplyResources(this.textBoxMaxCountOrgs, "textBoxMaxCountOrgs");
            this.textBoxMaxCountOrgs.Name = "textBoxMaxCountOrgs";
            this.textBoxMaxCountOrgs.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxVersionProtocol
            // 
            resources.ApplyResources(this.textBoxVersionProtocol, "textBoxVersionProtocol");
            this.textBoxVersionProtocol.Name = "textBoxVersionProtocol";
            this.textBoxVersionProtocol.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxHardwareController
            // 
            resources.ApplyResources(this.textBoxHardwareController, "textBoxHardwareController");
            this.textBoxHardwareController.Name = "textBoxHardwareController";
            this.textBoxHardwareController.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxVersionController
            // 
            resources.ApplyResources(this.textBoxVersionController, "textBoxVersionController");
            this.textBoxVersionController.Name = "textBoxVersionController";
            this.textBoxVersionController.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxIDController
            // 
            resources.ApplyResources(this.textBoxIDController, "textBoxIDController");
            this.textBoxIDController.Name = "textBoxIDController";
            this.textBoxIDController.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.textBoxFramTotalVolume);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.textBoxFramType);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // textBoxFramTotalVolume
            // 
            resources.ApplyResources(this.textBoxFramTotalVolume, "textBoxFramTotalVolume");
            this.textBoxFramTotalVolume.Name = "textBoxFramTotalVolume";
            this.textBoxFramTotalVolume.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // textBoxFramType
            // 
            resources.ApplyResources(this.textBoxFramType, "textBoxFramType");
            this.textBoxFramType.Name = "textBoxFramType";
            this.textBoxFramType.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.textBoxFlashTotalVolume);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.textBoxFlashType);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // textBoxFlashTotalVolume
            // 
            resources.ApplyResources(this.textBoxFlashTotalVolume, "textBoxFlashTotalVolume");
            this.textBoxFlashTotalVolume.Name = "textBoxFlashTotalVolume";
            this.textBoxFlashTotalVolume.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // textBoxFlashType
            // 
            resources.ApplyResources(this.textBoxFlashType, "textBoxFlashType");
            this.textBoxFlashType.Name = "textBoxFlashType";
            this.textBoxFlashType.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.textBoxGSMVersionInsertion);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.textBoxGSMType);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // textBoxGSMVersionInsertion
            // 
            resources.ApplyResources(this.textBoxGSMVersionInsertion, "textBoxGSMVersionInsertion");
            this.textBoxGSMVersionInsertion.Name = "textBoxGSMVersionInsertion";
            this.textBoxGSMVersionInsertion.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBoxGSMType
            // 
            resources.ApplyResources(this.textBoxGSMType, "textBoxGSMType");
            this.textBoxGSMType.Name = "textBoxGSMType";
            this.textBoxGSMType.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.textBoxTypeModule);
            this.tabPage3.Controls.Add(this.label24);
            this.tabPage3.Controls.Add(this.listBox1);
            this.tabPage3.Controls.Add(this.textBoxInterfacePanel);
            this.tabPage3.Controls.Add(this.label21);
            this.tabPage3.Controls.Add(this.textBoxInterfacePanelHardware);
            this.tabPage3.Controls.Add(this.label16);
            this.tabPage3.Controls.Add(this.textBoxInterfacePanelFirmware);
            this.tabPage3.Controls.Add(this.label15);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // textBoxInterfacePanel
            // 
            resources.ApplyResources(this.textBoxInterfacePanel, "textBoxInterfacePanel");
            this.textBoxInterfacePanel.Name = "textBoxInterfacePanel";
            this.textBoxInterfacePanel.ReadOnly = true;
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // textBoxInterfacePanelHardware
            // 
            resources.ApplyResources(this.textBoxInterfacePanelHardware, "textBoxInterfacePanelHardware");
            this.textBoxInterfacePanelHardware.Name = "textBoxInterfacePanelHardware";
            this.textBoxInterfacePanelHardware.ReadOnly = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // textBoxInterfacePanelFirmware
            // 
            resources.ApplyResources(this.textBoxInterfacePanelFirmware, "textBoxInterfacePanelFirmware");
            this.textBoxInterfacePanelFirmware.Name = "textBoxInterfacePanelFirmware";
            this.textBoxInterfacePanelFirmware.ReadOnly = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // textBoxTypeModule
            // 
            resources.ApplyResources(this.textBoxTypeModule, "textBoxTypeModule");
            this.textBoxTypeModule.Name = "textBoxTypeModule";
            this.textBoxTypeModule.ReadOnly = true;
            // 
            // FormAboutController_v2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormAboutController_v2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormAboutController_v2EventLoad);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TextBox textBoxVersionController;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxIDController;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxHardwareController;
        private System.Windows.Forms.TextBox textBoxVersionStructConfig;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxMaxCountJournalMessage;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxMaxCountUsers;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxMaxCountOrgs;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxVersionProtocol;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox textBoxFramTotalVolume;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxFramType;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox textBoxFlashTotalVolume;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBoxFlashType;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBoxGSMVersionInsertion;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxGSMType;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxInterfacePanelHardware;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBoxInterfacePanelFirmware;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textBoxDateTimeAssembly;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox textBoxBS;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textBoxVolt;
        private System.Windows.Forms.TextBox textBoxVersionLoader;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBoxInterfacePanel;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.TextBox textBoxIDInDatabase;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox textBoxIP;
        private System.Windows.Forms.TextBox textBoxTypeModule;
        private System.Windows.Forms.Label label24;
    }
}
