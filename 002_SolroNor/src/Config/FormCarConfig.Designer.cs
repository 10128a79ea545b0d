namespace SolroNor.Config
{
  partial class FormCarConfig
  {
    private System.ComponentModel.IContainer components;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCarConfig));
      this.OptionsSplitContainer = new System.Windows.Forms.SplitContainer();
      this.OptionPanelContainer = new System.Windows.Forms.Panel();
      this.OKBtn = new System.Windows.Forms.Button();
      this.CancelBtn = new System.Windows.Forms.Button();
      this.OptionsFormSplit = new System.Windows.Forms.SplitContainer();
      this.UserTreePanel = new System.Windows.Forms.Panel();
      this.listBoxGroup = new System.Windows.Forms.ListBox();
      this.CatHeaderPanel = new System.Windows.Forms.Panel();
      this.CatHeader = new System.Windows.Forms.Label();
      this.OptionsPanelPath = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.OptionsSplitContainer)).BeginInit();
      this.OptionsSplitContainer.Panel1.SuspendLayout();
      this.OptionsSplitContainer.Panel2.SuspendLayout();
      this.OptionsSplitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.OptionsFormSplit)).BeginInit();
      this.OptionsFormSplit.Panel1.SuspendLayout();
      this.OptionsFormSplit.Panel2.SuspendLayout();
      this.OptionsFormSplit.SuspendLayout();
      this.UserTreePanel.SuspendLayout();
      this.CatHeaderPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // OptionsSplitContainer
      // 
      resources.ApplyResources(this.OptionsSplitContainer, "OptionsSplitContainer");
      this.OptionsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.OptionsSplitContainer.Name = "OptionsSplitContainer";
      // 
      // OptionsSplitContainer.Panel1
      // 
      resources.ApplyResources(this.OptionsSplitContainer.Panel1, "OptionsSplitContainer.Panel1");
      this.OptionsSplitContainer.Panel1.Controls.Add(this.OptionPanelContainer);
      // 
      // OptionsSplitContainer.Panel2
      // 
      resources.ApplyResources(this.OptionsSplitContainer.Panel2, "OptionsSplitContainer.Panel2");
      this.OptionsSplitContainer.Panel2.Controls.Add(this.OKBtn);
      this.OptionsSplitContainer.Panel2.Controls.Add(this.CancelBtn);
      // 
      // OptionPanelContainer
      // 
      resources.ApplyResources(this.OptionPanelContainer, "OptionPanelContainer");
      this.OptionPanelContainer.Name = "OptionPanelContainer";
      // 
      // OKBtn
      // 
      resources.ApplyResources(this.OKBtn, "OKBtn");
      this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.OKBtn.Name = "OKBtn";
      this.OKBtn.UseVisualStyleBackColor = true;
      // 
      // CancelBtn
      // 
      resources.ApplyResources(this.CancelBtn, "CancelBtn");
      this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CancelBtn.Name = "CancelBtn";
      this.CancelBtn.UseVisualStyleBackColor = true;
      // 
      // OptionsFormSplit
      // 
      resources.ApplyResources(this.OptionsFormSplit, "OptionsFormSplit");
      this.OptionsFormSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.OptionsFormSplit.Name = "OptionsFormSplit";
      // 
      // OptionsFormSplit.Panel1
      // 
      resources.ApplyResources(this.OptionsFormSplit.Panel1, "OptionsFormSplit.Panel1");
      this.OptionsFormSplit.Panel1.Controls.Add(this.UserTreePanel);
      this.OptionsFormSplit.Panel1.Controls.Add(this.CatHeaderPanel);
      // 
      // OptionsFormSplit.Panel2
      // 
      resources.ApplyResources(this.OptionsFormSplit.Panel2, "OptionsFormSplit.Panel2");
      this.OptionsFormSplit.Panel2.Controls.Add(this.OptionsSplitContainer);
      this.OptionsFormSplit.Panel2.Controls.Add(this.OptionsPanelPath);
      // 
      // UserTreePanel
      // 
      resources.ApplyResources(this.UserTreePanel, "UserTreePanel");
      this.UserTreePanel.Controls.Add(this.listBoxGroup);
      this.UserTreePanel.Name = "UserTreePanel";
      // 
      // listBoxGroup
      // 
      resources.ApplyResources(this.listBoxGroup, "listBoxGroup");
      this.listBoxGroup.FormattingEnabled = true;
      this.listBoxGroup.Items.AddRange(new object[] {
            resources.GetString("listBoxGroup.Items"),
            resources.GetString("listBoxGroup.Items1"),
            resources.GetString("listBoxGroup.Items2")});
      this.listBoxGroup.Name = "listBoxGroup";
      this.listBoxGroup.SelectedIndexChanged += new System.EventHandler(this.listBoxGroup_SelectedIndexChanged);
      // 
      // CatHeaderPanel
      // 
      resources.ApplyResources(this.CatHeaderPanel, "CatHeaderPanel");
      this.CatHeaderPanel.Controls.Add(this.CatHeader);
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
      // OptionsPanelPath
      // 
      resources.ApplyResources(this.OptionsPanelPath, "OptionsPanelPath");
      this.OptionsPanelPath.AutoEllipsis = true;
      this.OptionsPanelPath.BackColor = System.Drawing.SystemColors.Highlight;
      this.OptionsPanelPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.OptionsPanelPath.ForeColor = System.Drawing.SystemColors.Info;
      this.OptionsPanelPath.Name = "OptionsPanelPath";
      // 
      // FormCarConfig
      // 
      this.AcceptButton = this.OKBtn;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.CancelBtn;
      this.Controls.Add(this.OptionsFormSplit);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormCarConfig";
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCarConfig_FormClosing);
      this.Load += new System.EventHandler(this.FormCarConfig_Load);
      this.Shown += new System.EventHandler(this.FormCarConfig_Shown);
      this.OptionsSplitContainer.Panel1.ResumeLayout(false);
      this.OptionsSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.OptionsSplitContainer)).EndInit();
      this.OptionsSplitContainer.ResumeLayout(false);
      this.OptionsFormSplit.Panel1.ResumeLayout(false);
      this.OptionsFormSplit.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.OptionsFormSplit)).EndInit();
      this.OptionsFormSplit.ResumeLayout(false);
      this.UserTreePanel.ResumeLayout(false);
      this.CatHeaderPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.SplitContainer OptionsSplitContainer;
    private System.Windows.Forms.Panel OptionPanelContainer;
    public System.Windows.Forms.Button OKBtn;
    private System.Windows.Forms.Label OptionsPanelPath;
    private System.Windows.Forms.Button CancelBtn;
    private System.Windows.Forms.ListBox listBoxGroup;
    private System.Windows.Forms.SplitContainer OptionsFormSplit;
    private System.Windows.Forms.Panel UserTreePanel;
    private System.Windows.Forms.Panel CatHeaderPanel;
    private System.Windows.Forms.Label CatHeader;
  }
}
