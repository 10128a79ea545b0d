namespace SolroNor.Source.Config
{
    using System.Resources;

    partial class FormLinkParams
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolroNor.Source.Config.FormLinkParams));
            this.groupComPort = new System.Windows.Forms.GroupBox();
            this.labelComPort = new System.Windows.Forms.Label();
            this.comPortComboBox = new System.Windows.Forms.ComboBox();
            this.btnUpdateComport = new System.Windows.Forms.Button();
            this.btnSaveLink = new System.Windows.Forms.Button();
            this.cbTypeLink = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupServer = new System.Windows.Forms.GroupBox();
            this.textBoxServerPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxServerUser = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxServerPort = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxServer = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.listBoxLinks = new System.Windows.Forms.ListBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonDeleteLink = new System.Windows.Forms.Button();
            this.buttonEditLink = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.groupUsage = new System.Windows.Forms.GroupBox();
            this.labelUsage = new System.Windows.Forms.Label();
            this.tipUsage = new System.Windows.Forms.ToolTip(this.components);
            this.groupComPort.SuspendLayout();
            this.groupServer.SuspendLayout();
            this.groupUsage.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupComPort
            // 
            resources.ApplyResources(this.groupComPort, "groupComPort");
            this.groupComPort.Controls.Add(this.labelComPort);
            this.groupComPort.Controls.Add(this.comPortComboBox);
            this.groupComPort.Controls.Add(this.btnUpdateComport);
            this.groupComPort.Name = "groupComPort";
            this.groupComPort.TabStop = false;
            this.tipUsage.SetToolTip(this.groupComPort, resources.GetString("groupComPort.ToolTip"));
            // 
            // labelComPort
            // 
            resources.ApplyResources(this.labelComPort, "labelComPort");
            this.labelComPort.Name = "labelComPort";
            this.tipUsage.SetToolTip(this.labelComPort, resources.GetString("labelComPort.ToolTip"));
            // 
            // comPortComboBox
            // 
            resources.ApplyResources(this.comPortComboBox, "comPortComboBox");
            this.comPortComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comPortComboBox.FormattingEnabled = true;
            this.comPortComboBox.Name = "comPortComboBox";
            this.tipUsage.SetToolTip(this.comPortComboBox, resources.GetString("comPortComboBox.ToolTip"));
            this.comPortComboBox.SelectedIndexChanged += new System.EventHandler(this.comPortComboBox_SelectedIndexChanged);
            // 
            // btnUpdateComport
            // 
            resources.ApplyResources(this.btnUpdateComport, "btnUpdateComport");
            this.btnUpdateComport.Name = "btnUpdateComport";
            this.tipUsage.SetToolTip(this.btnUpdateComport, resources.GetString("btnUpdateComport.ToolTip"));
            this.btnUpdateComport.UseVisualStyleBackColor = true;
            this.btnUpdateComport.Click += new System.EventHandler(this.btnUpdateComport_Click);
            // 
            // btnSaveLink
            // 
            resources.ApplyResources(this.btnSaveLink, "btnSaveLink");
            this.btnSaveLink.Name = "btnSaveLink";
            this.tipUsage.SetToolTip(this.btnSaveLink, resources.GetString("btnSaveLink.ToolTip"));
            this.btnSaveLink.UseVisualStyleBackColor = true;
            this.btnSaveLink.Click += new System.EventHandler(this.btnSaveLink_Click);
            // 
            // cbTypeLink
            // 
            resources.ApplyResources(this.cbTypeLink, "cbTypeLink");
            this.cbTypeLink.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypeLink.FormattingEnabled = true;
            this.cbTypeLink.Items.AddRange(new object[] {
            resources.GetString("cbTypeLink.Items"),
            resources.GetString("cbTypeLink.Items1")});
            this.cbTypeLink.Name = "cbTypeLink";
            this.tipUsage.SetToolTip(this.cbTypeLink, resources.GetString("cbTypeLink.ToolTip"));
            this.cbTypeLink.SelectedIndexChanged += new System.EventHandler(this.cbTypeLink_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.tipUsage.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // groupServer
            // 
            resources.ApplyResources(this.groupServer, "groupServer");
            this.groupServer.Controls.Add(this.textBoxServerPassword);
            this.groupServer.Controls.Add(this.label3);
            this.groupServer.Controls.Add(this.textBoxServerUser);
            this.groupServer.Controls.Add(this.label2);
            this.groupServer.Controls.Add(this.textBoxServerPort);
            this.groupServer.Controls.Add(this.label5);
            this.groupServer.Controls.Add(this.textBoxServer);
            this.groupServer.Controls.Add(this.label6);
            this.groupServer.Name = "groupServer";
            this.groupServer.TabStop = false;
            this.tipUsage.SetToolTip(this.groupServer, resources.GetString("groupServer.ToolTip"));
            // 
            // textBoxServerPassword
            // 
            resources.ApplyResources(this.textBoxServerPassword, "textBoxServerPassword");
            this.textBoxServerPassword.Name = "textBoxServerPassword";
            this.tipUsage.SetToolTip(this.textBoxServerPassword, resources.GetString("textBoxServerPassword.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.tipUsage.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // textBoxServerUser
            // 
            resources.ApplyResources(this.textBoxServerUser, "textBoxServerUser");
            this.textBoxServerUser.Name = "textBoxServerUser";
            this.tipUsage.SetToolTip(this.textBoxServerUser, resources.GetString("textBoxServerUser.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.tipUsage.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // textBoxServerPort
            // 
            resources.ApplyResources(this.textBoxServerPort, "textBoxServerPort");
            this.textBoxServerPort.Name = "textBoxServerPort";
            this.tipUsage.SetToolTip(this.textBoxServerPort, resources.GetString("textBoxServerPort.ToolTip"));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.tipUsage.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // textBoxServer
            // 
            resources.ApplyResources(this.textBoxServer, "textBoxServer");
            this.textBoxServer.Name = "textBoxServer";
            this.tipUsage.SetToolTip(this.textBoxServer, resources.GetString("textBoxServer.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.tipUsage.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // listBoxLinks
            // 
            resources.ApplyResources(this.listBoxLinks, "listBoxLinks");
            this.listBoxLinks.FormattingEnabled = true;
            this.listBoxLinks.Name = "listBoxLinks";
            this.tipUsage.SetToolTip(this.listBoxLinks, resources.GetString("listBoxLinks.ToolTip"));
            this.listBoxLinks.SelectedIndexChanged += new System.EventHandler(this.listBoxLinks_SelectedIndexChanged);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.tipUsage.SetToolTip(this.buttonOk, resources.GetString("buttonOk.ToolTip"));
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.tipUsage.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonDeleteLink
            // 
            resources.ApplyResources(this.buttonDeleteLink, "buttonDeleteLink");
            this.buttonDeleteLink.Name = "buttonDeleteLink";
            this.tipUsage.SetToolTip(this.buttonDeleteLink, resources.GetString("buttonDeleteLink.ToolTip"));
            this.buttonDeleteLink.UseVisualStyleBackColor = true;
            this.buttonDeleteLink.Click += new System.EventHandler(this.buttonDeleteLink_Click);
            // 
            // buttonEditLink
            // 
            resources.ApplyResources(this.buttonEditLink, "buttonEditLink");
            this.buttonEditLink.Name = "buttonEditLink";
            this.tipUsage.SetToolTip(this.buttonEditLink, resources.GetString("buttonEditLink.ToolTip"));
            this.buttonEditLink.UseVisualStyleBackColor = true;
            this.buttonEditLink.Click += new System.EventHandler(this.buttonEditLink_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.tipUsage.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.tipUsage.SetToolTip(this.textBoxName, resources.GetString("textBoxName.ToolTip"));
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.tipUsage.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // groupUsage
            // 
            resources.ApplyResources(this.groupUsage, "groupUsage");
            this.groupUsage.Controls.Add(this.labelUsage);
            this.groupUsage.Name = "groupUsage";
            this.groupUsage.TabStop = false;
            this.tipUsage.SetToolTip(this.groupUsage, resources.GetString("groupUsage.ToolTip"));
            // 
            // labelUsage
            // 
            resources.ApplyResources(this.labelUsage, "labelUsage");
            this.labelUsage.Name = "labelUsage";
            this.tipUsage.SetToolTip(this.labelUsage, resources.GetString("labelUsage.ToolTip"));
            // 
            // FormLinkParams
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupUsage);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonEditLink);
            this.Controls.Add(this.buttonDeleteLink);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.listBoxLinks);
            this.Controls.Add(this.groupComPort);
            this.Controls.Add(this.btnSaveLink);
            this.Controls.Add(this.cbTypeLink);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupServer);
            this.Name = "FormLinkParams";
            this.ShowIcon = false;
            this.tipUsage.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.groupComPort.ResumeLayout(false);
            this.groupServer.ResumeLayout(false);
            this.groupServer.PerformLayout();
            this.groupUsage.ResumeLayout(false);
            this.groupUsage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupComPort;
        public System.Windows.Forms.Label labelComPort;
        private System.Windows.Forms.Button btnSaveLink;
        private System.Windows.Forms.Button btnUpdateComport;
        public System.Windows.Forms.ComboBox comPortComboBox;
        public System.Windows.Forms.ComboBox cbTypeLink;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupServer;
        public System.Windows.Forms.TextBox textBoxServerPassword;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox textBoxServerUser;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox textBoxServerPort;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox textBoxServer;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ListBox listBoxLinks;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonDeleteLink;
        private System.Windows.Forms.Button buttonEditLink;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Button buttonAdd;

        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormLinkParams).Assembly);

        private System.Windows.Forms.GroupBox groupUsage;
        private System.Windows.Forms.Label labelUsage;
        private System.Windows.Forms.ToolTip tipUsage;

    }
}
