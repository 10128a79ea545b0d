namespace SolroNor.Source.Utils2.Forms
{
    partial class FormConfigController_v2
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfigController_v2));
            this.OptionPanelContainer = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listBoxGroup = new System.Windows.Forms.ListBox();
            this.OptionsPanelPath = new System.Windows.Forms.Label();
            this.CatHeader = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.OptionPanelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // OptionPanelContainer
            // 
            resources.ApplyResources(this.OptionPanelContainer, "OptionPanelContainer");
            this.OptionPanelContainer.Controls.Add(this.panel1);
            this.OptionPanelContainer.Controls.Add(this.listBoxGroup);
            this.OptionPanelContainer.Name = "OptionPanelContainer";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // listBoxGroup
            // 
            resources.ApplyResources(this.listBoxGroup, "listBoxGroup");
            this.listBoxGroup.FormattingEnabled = true;
            this.listBoxGroup.Name = "listBoxGroup";
            this.listBoxGroup.SelectedIndexChanged += new System.EventHandler(this.listBoxGroup_SelectedIndexChanged);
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
            // CatHeader
            // 
            resources.ApplyResources(this.CatHeader, "CatHeader");
            this.CatHeader.AutoEllipsis = true;
            this.CatHeader.BackColor = System.Drawing.SystemColors.ControlLight;
            this.CatHeader.ForeColor = System.Drawing.SystemColors.ControlText;
            this.CatHeader.Name = "CatHeader";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSaveEventClick);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // FormConfigController_v2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.OptionPanelContainer);
            this.Controls.Add(this.OptionsPanelPath);
            this.Controls.Add(this.CatHeader);
            this.Name = "FormConfigController_v2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormConfigController_v2EventLoad);
            this.OptionPanelContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel OptionPanelContainer;
        private System.Windows.Forms.ListBox listBoxGroup;
        private System.Windows.Forms.Label OptionsPanelPath;
        private System.Windows.Forms.Label CatHeader;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button button2;
    }
}
