using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Config
{
    public partial class FormConfigController
    {
        private IContainer components;
        private Label OptionsPanelPath;
        private Button CancelBtn;
        private Panel CatTreePanel;
        private ListBox listBoxGroup;
        private SplitContainer OptionsFormSplit;
        private Panel CatHeaderPanel;
        private Label CatHeader;
        public Button OKBtn;
        private SplitContainer OptionsSplitContainer;
        private Panel OptionPanelContainer;
        private Button button1;
        private Button button2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (FormConfigController));
            this.OptionsFormSplit = new SplitContainer();
            this.CatTreePanel = new Panel();
            this.listBoxGroup = new ListBox();
            this.CatHeaderPanel = new Panel();
            this.CatHeader = new Label();
            this.OptionsSplitContainer = new SplitContainer();
            this.OptionPanelContainer = new Panel();
            this.button1 = new Button();
            this.button2 = new Button();
            this.OKBtn = new Button();
            this.CancelBtn = new Button();
            this.OptionsPanelPath = new Label();
            ((ISupportInitialize) this.OptionsFormSplit).BeginInit();
            this.OptionsFormSplit.Panel1.SuspendLayout();
            this.OptionsFormSplit.Panel2.SuspendLayout();
            this.OptionsFormSplit.SuspendLayout();
            this.CatTreePanel.SuspendLayout();
            this.CatHeaderPanel.SuspendLayout();
            ((ISupportInitialize) this.OptionsSplitContainer).BeginInit();
            this.OptionsSplitContainer.Panel1.SuspendLayout();
            this.OptionsSplitContainer.Panel2.SuspendLayout();
            this.OptionsSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // OptionsFormSplit
            // 
            resources.ApplyResources(this.OptionsFormSplit, "OptionsFormSplit");
            this.OptionsFormSplit.FixedPanel = FixedPanel.Panel1;
            this.OptionsFormSplit.Name = "OptionsFormSplit";
            this.OptionsFormSplit.Panel1.Controls.Add(this.CatTreePanel);
            this.OptionsFormSplit.Panel1.Controls.Add(this.CatHeaderPanel);
            this.OptionsFormSplit.Panel2.Controls.Add(this.OptionsSplitContainer);
            this.OptionsFormSplit.Panel2.Controls.Add(this.OptionsPanelPath);
            // 
            // CatTreePanel
            // 
            this.CatTreePanel.Controls.Add(this.listBoxGroup);
            resources.ApplyResources(this.CatTreePanel, "CatTreePanel");
            this.CatTreePanel.Name = "CatTreePanel";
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
            this.CatHeader.BackColor = SystemColors.ControlLight;
            this.CatHeader.ForeColor = SystemColors.ControlText;
            this.CatHeader.Name = "CatHeader";
            // 
            // OptionsSplitContainer
            // 
            this.OptionsSplitContainer.FixedPanel = FixedPanel.Panel2;
            resources.ApplyResources(this.OptionsSplitContainer, "OptionsSplitContainer");
            this.OptionsSplitContainer.Name = "OptionsSplitContainer";
            this.OptionsSplitContainer.Panel1.Controls.Add(this.OptionPanelContainer);
            this.OptionsSplitContainer.Panel2.Controls.Add(this.button1);
            this.OptionsSplitContainer.Panel2.Controls.Add(this.button2);
            this.OptionsSplitContainer.Panel2.Controls.Add(this.OKBtn);
            this.OptionsSplitContainer.Panel2.Controls.Add(this.CancelBtn);
            // 
            // OptionPanelContainer
            // 
            resources.ApplyResources(this.OptionPanelContainer, "OptionPanelContainer");
            this.OptionPanelContainer.Name = "OptionPanelContainer";
            // 
            // button1
            // 
            this.button1.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // OKBtn
            // 
            resources.ApplyResources(this.OKBtn, "OKBtn");
            this.OKBtn.DialogResult = DialogResult.OK;
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.UseVisualStyleBackColor = true;
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OptionsPanelPath
            // 
            resources.ApplyResources(this.OptionsPanelPath, "OptionsPanelPath");
            this.OptionsPanelPath.AutoEllipsis = true;
            this.OptionsPanelPath.BackColor = SystemColors.Highlight;
            this.OptionsPanelPath.BorderStyle = BorderStyle.FixedSingle;
            this.OptionsPanelPath.ForeColor = SystemColors.Info;
            this.OptionsPanelPath.Name = "OptionsPanelPath";
            // 
            // FormConfigController
            // 
            this.AcceptButton = this.OKBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.OptionsFormSplit);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConfigController";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.FormConfigController_FormClosing);
            this.Load += new System.EventHandler(this.FormConfigController_Load);
            this.Shown += new System.EventHandler(this.FormConfigController_Shown);
            this.OptionsFormSplit.Panel1.ResumeLayout(false);
            this.OptionsFormSplit.Panel2.ResumeLayout(false);
            ((ISupportInitialize) this.OptionsFormSplit).EndInit();
            this.OptionsFormSplit.ResumeLayout(false);
            this.CatTreePanel.ResumeLayout(false);
            this.CatHeaderPanel.ResumeLayout(false);
            this.OptionsSplitContainer.Panel1.ResumeLayout(false);
            this.OptionsSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize) this.OptionsSplitContainer).EndInit();
            this.OptionsSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
