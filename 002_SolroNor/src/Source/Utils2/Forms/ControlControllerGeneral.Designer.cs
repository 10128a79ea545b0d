using SolroNor.Properties;
using System;

namespace SolroNor.Source.Utils2.Forms
{
    partial class ControlControllerGeneral
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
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
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlControllerGeneral));
            this.cbModeIntakeFuel = new System.Windows.Forms.CheckBox();
            this.labelModeIntakeFuel = new System.Windows.Forms.Label();
            this.buttonUpdateLinkType = new System.Windows.Forms.Button();
            this.cbConnectionLinkType = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.comboBoxModeWork = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBoxRfid = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxOrg = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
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
            this.buttonOpenLinks = new System.Windows.Forms.Button();
            this.btnParamCardReader = new System.Windows.Forms.Button();
            this.checkBoxOn2IndAndKey = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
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
            // comboBoxModeWork
            // 
            this.comboBoxModeWork.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxModeWork, "comboBoxModeWork");
            this.comboBoxModeWork.FormattingEnabled = true;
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
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonOpenLinks
            // 
            resources.ApplyResources(this.buttonOpenLinks, "buttonOpenLinks");
            this.buttonOpenLinks.Name = "buttonOpenLinks";
            this.buttonOpenLinks.UseVisualStyleBackColor = true;
            this.buttonOpenLinks.Click += new System.EventHandler(this.buttonOpenLinks_Click);
            // 
            // btnParamCardReader
            // 
            resources.ApplyResources(this.btnParamCardReader, "btnParamCardReader");
            this.btnParamCardReader.Image = global::SolroNor.Properties.Resources.Settings;
            this.btnParamCardReader.Name = "btnParamCardReader";
            this.btnParamCardReader.UseVisualStyleBackColor = true;
            this.btnParamCardReader.Click += new System.EventHandler(this.btnParamCardReader_Click);
            // 
            // checkBoxOn2IndAndKey
            // 
            resources.ApplyResources(this.checkBoxOn2IndAndKey, "checkBoxOn2IndAndKey");
            this.checkBoxOn2IndAndKey.Name = "checkBoxOn2IndAndKey";
            this.checkBoxOn2IndAndKey.UseVisualStyleBackColor = true;
            // 
            // ControlControllerGeneral
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxOn2IndAndKey);
            this.Controls.Add(this.btnParamCardReader);
            this.Controls.Add(this.buttonOpenLinks);
            this.Controls.Add(this.cbModeIntakeFuel);
            this.Controls.Add(this.labelModeIntakeFuel);
            this.Controls.Add(this.buttonUpdateLinkType);
            this.Controls.Add(this.cbConnectionLinkType);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.comboBoxModeWork);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.comboBoxRfid);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.comboBoxOrg);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbInStopMode);
            this.Controls.Add(this.comboBoxGroup);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbGeneralAddress);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbGeneralNotScanning);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbGeneralDescription);
            this.Controls.Add(this.label1);
            this.Name = "ControlControllerGeneral";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.CheckBox cbModeIntakeFuel;
        private System.Windows.Forms.Label labelModeIntakeFuel;
        private System.Windows.Forms.Button buttonUpdateLinkType;
        public System.Windows.Forms.ComboBox cbConnectionLinkType;
        private System.Windows.Forms.Label label13;
        public System.Windows.Forms.ComboBox comboBoxModeWork;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.ComboBox comboBoxRfid;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.ComboBox comboBoxOrg;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.CheckBox cbInStopMode;
        public System.Windows.Forms.ComboBox comboBoxGroup;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label lbGeneralAddress;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.CheckBox cbGeneralNotScanning;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox tbGeneralDescription;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOpenLinks;
        private System.Windows.Forms.Button btnParamCardReader;
        public System.Windows.Forms.Label label6;
        public System.Windows.Forms.CheckBox checkBoxOn2IndAndKey;

        public delegate void SetUpdateController(SolroNor.Data.DbController controller);
        public event SetUpdateController UpdateController;

        public String ApiKey
        {
            get;
            set;
        }

        public String TerminalInfo
        {
            get;
            set;
        }

        bool load = true;
        private SolroNor.Data.LinkDAManager _data;
        private System.Collections.Generic.List<SolroNor.Data.FendevikDbLinkType> _listLinksShown;
        private SolroNor.Data.DbController _Controller;
    }
}
