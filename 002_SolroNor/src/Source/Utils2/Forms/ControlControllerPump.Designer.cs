namespace SolroNor.Source.Utils2.Forms
{
    partial class ControlControllerPump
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlControllerPump));
            this.cbControlPumpOutput = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.cbControlPumpDelayOn = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBoxGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbControlPumpOutput
            // 
            resources.ApplyResources(this.cbControlPumpOutput, "cbControlPumpOutput");
            this.cbControlPumpOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbControlPumpOutput.FormattingEnabled = true;
            this.cbControlPumpOutput.Name = "cbControlPumpOutput";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBoxGeneral
            // 
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Controls.Add(this.cbControlPumpDelayOn);
            this.groupBoxGeneral.Controls.Add(this.label3);
            this.groupBoxGeneral.Controls.Add(this.cbControlPumpOutput);
            this.groupBoxGeneral.Controls.Add(this.label1);
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // cbControlPumpDelayOn
            // 
            resources.ApplyResources(this.cbControlPumpDelayOn, "cbControlPumpDelayOn");
            this.cbControlPumpDelayOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbControlPumpDelayOn.FormattingEnabled = true;
            this.cbControlPumpDelayOn.Name = "cbControlPumpDelayOn";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ControlControllerPump
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxGeneral);
            this.Name = "ControlControllerPump";
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.ComboBox cbControlPumpOutput;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        public System.Windows.Forms.ComboBox cbControlPumpDelayOn;
        private System.Windows.Forms.Label label3;
    }
}
