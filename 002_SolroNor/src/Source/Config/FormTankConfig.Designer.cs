namespace SolroNor.Source.Config
{
    partial class FormTankConfig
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTankConfig));
            this.OptionsFormSplit = new System.Windows.Forms.SplitContainer();
            this.UserTreePanel = new System.Windows.Forms.Panel();
            this.listBoxGroup = new System.Windows.Forms.ListBox();
            this.CatHeaderPanel = new System.Windows.Forms.Panel();
            this.CatHeader = new System.Windows.Forms.Label();
            this.OptionsSplitContainer = new System.Windows.Forms.SplitContainer();
            this.OptionPanelContainer = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OptionsPanelPath = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.OptionsFormSplit)).BeginInit();
            this.OptionsFormSplit.Panel1.SuspendLayout();
            this.OptionsFormSplit.Panel2.SuspendLayout();
            this.OptionsFormSplit.SuspendLayout();
            this.UserTreePanel.SuspendLayout();
            this.CatHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OptionsSplitContainer)).BeginInit();
            this.OptionsSplitContainer.Panel1.SuspendLayout();
            this.OptionsSplitContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // OptionsFormSplit
            // 
            resources.ApplyResources(this.OptionsFormSplit, "OptionsFormSplit");
            this.OptionsFormSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.OptionsFormSplit.Name = "OptionsFormSplit";
            // 
            // OptionsFormSplit.Panel1
            // 
            this.OptionsFormSplit.Panel1.Controls.Add(this.UserTreePanel);
            this.OptionsFormSplit.Panel1.Controls.Add(this.CatHeaderPanel);
            // 
            // OptionsFormSplit.Panel2
            // 
            this.OptionsFormSplit.Panel2.Controls.Add(this.OptionsSplitContainer);
            this.OptionsFormSplit.Panel2.Controls.Add(this.panel1);
            this.OptionsFormSplit.Panel2.Controls.Add(this.OptionsPanelPath);
            this.OptionsFormSplit.Panel2.Controls.Add(this.label2);
            // 
            // UserTreePanel
            // 
            this.UserTreePanel.Controls.Add(this.listBoxGroup);
            resources.ApplyResources(this.UserTreePanel, "UserTreePanel");
            this.UserTreePanel.Name = "UserTreePanel";
            // 
            // listBoxGroup
            // 
            resources.ApplyResources(this.listBoxGroup, "listBoxGroup");
            this.listBoxGroup.FormattingEnabled = true;
            this.listBoxGroup.Name = "listBoxGroup";
            this.listBoxGroup.SelectedIndexChanged += new System.EventHandler(this.listBoxGroup_SelectedIndexChanged);
            // 
            // CatHeaderPanel
            // 
            this.CatHeaderPanel.Controls.Add(this.CatHeader);
            resources.ApplyResources(this.CatHeaderPanel, "CatHeaderPanel");
            this.CatHeaderPanel.Name = "CatHeaderPanel";
            // 
            // CatHeader
            // 
            resources.ApplyResources(this.CatHeader, "CatHeader");
            this.CatHeader.AutoEllipsis = true;
            this.CatHeader.BackColor = System.Drawing.SystemColors.ControlLight;
            this.CatHeader.ForeColor = System.Drawing.SystemColors.ControlText;
            this.CatHeader.Name = "CatHeader";
            // 
            // OptionsSplitContainer
            // 
            resources.ApplyResources(this.OptionsSplitContainer, "OptionsSplitContainer");
            this.OptionsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.OptionsSplitContainer.Name = "OptionsSplitContainer";
            // 
            // OptionsSplitContainer.Panel1
            // 
            this.OptionsSplitContainer.Panel1.Controls.Add(this.OptionPanelContainer);
            // 
            // OptionPanelContainer
            // 
            resources.ApplyResources(this.OptionPanelContainer, "OptionPanelContainer");
            this.OptionPanelContainer.Name = "OptionPanelContainer";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.OKBtn);
            this.panel1.Controls.Add(this.CancelBtn);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // OKBtn
            // 
            resources.ApplyResources(this.OKBtn, "OKBtn");
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OptionsPanelPath
            // 
            resources.ApplyResources(this.OptionsPanelPath, "OptionsPanelPath");
            this.OptionsPanelPath.AutoEllipsis = true;
            this.OptionsPanelPath.BackColor = System.Drawing.SystemColors.Highlight;
            this.OptionsPanelPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.OptionsPanelPath.ForeColor = System.Drawing.SystemColors.Info;
            this.OptionsPanelPath.Name = "OptionsPanelPath";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // FormTankConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.OptionsFormSplit);
            this.Name = "FormTankConfig";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTankConfig_FormClosing);
            this.Load += new System.EventHandler(this.FormTankConfig_Load);
            this.Shown += new System.EventHandler(this.FormTankConfig_Shown);
            this.OptionsFormSplit.Panel1.ResumeLayout(false);
            this.OptionsFormSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OptionsFormSplit)).EndInit();
            this.OptionsFormSplit.ResumeLayout(false);
            this.UserTreePanel.ResumeLayout(false);
            this.CatHeaderPanel.ResumeLayout(false);
            this.OptionsSplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OptionsSplitContainer)).EndInit();
            this.OptionsSplitContainer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel OptionPanelContainer;
        private System.Windows.Forms.Panel UserTreePanel;
        private System.Windows.Forms.ListBox listBoxGroup;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer OptionsFormSplit;
        private System.Windows.Forms.Panel CatHeaderPanel;
        private System.Windows.Forms.Label CatHeader;
        private System.Windows.Forms.SplitContainer OptionsSplitContainer;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Label OptionsPanelPath;
    }
}
