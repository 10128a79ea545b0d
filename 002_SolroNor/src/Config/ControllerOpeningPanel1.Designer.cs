namespace SolroNor.Config
{
    partial class ControllerOpeningPanel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cbButtonInput;
        public System.Windows.Forms.ComboBox cbButtonType;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControllerOpeningPanel));
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.cbButtonType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbButtonInput = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBoxGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxGeneral
            // 
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Controls.Add(this.cbButtonType);
            this.groupBoxGeneral.Controls.Add(this.label1);
            this.groupBoxGeneral.Controls.Add(this.cbButtonInput);
            this.groupBoxGeneral.Controls.Add(this.label3);
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // cbButtonType
            // 
            resources.ApplyResources(this.cbButtonType, "cbButtonType");
            this.cbButtonType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbButtonType.FormattingEnabled = true;
            this.cbButtonType.Items.AddRange(new object[] {
            resources.GetString("cbButtonType.Items"),
            resources.GetString("cbButtonType.Items1")});
            this.cbButtonType.Name = "cbButtonType";
            this.cbButtonType.SelectedIndexChanged += new System.EventHandler(this.cbButtonType_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbButtonInput
            // 
            resources.ApplyResources(this.cbButtonInput, "cbButtonInput");
            this.cbButtonInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbButtonInput.FormattingEnabled = true;
            this.cbButtonInput.Items.AddRange(new object[] {
            resources.GetString("cbButtonInput.Items"),
            resources.GetString("cbButtonInput.Items1"),
            resources.GetString("cbButtonInput.Items2")});
            this.cbButtonInput.Name = "cbButtonInput";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ControllerOpeningPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxGeneral);
            this.Name = "ControllerOpeningPanel";
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
