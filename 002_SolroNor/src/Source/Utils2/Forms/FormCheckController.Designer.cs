namespace SolroNor.Source.Utils2.Forms
{
    partial class FormCheckController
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCheckController));
            this.checkBoxOut3 = new System.Windows.Forms.CheckBox();
            this.checkBoxOut2 = new System.Windows.Forms.CheckBox();
            this.checkBoxOut1 = new System.Windows.Forms.CheckBox();
            this.checkBoxInp4 = new System.Windows.Forms.CheckBox();
            this.checkBoxInp3 = new System.Windows.Forms.CheckBox();
            this.checkBoxInp2 = new System.Windows.Forms.CheckBox();
            this.checkBoxInp1 = new System.Windows.Forms.CheckBox();
            this.checkBoxInp7 = new System.Windows.Forms.CheckBox();
            this.checkBoxInp6 = new System.Windows.Forms.CheckBox();
            this.checkBoxInp5 = new System.Windows.Forms.CheckBox();
            this.checkBoxOut4 = new System.Windows.Forms.CheckBox();
            this.checkBoxOut5 = new System.Windows.Forms.CheckBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxModemK = new System.Windows.Forms.TextBox();
            this.textBoxModemF = new System.Windows.Forms.TextBox();
            this.textBoxModemA = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxOut3
            // 
            resources.ApplyResources(this.checkBoxOut3, "checkBoxOut3");
            this.checkBoxOut3.Name = "checkBoxOut3";
            this.checkBoxOut3.UseVisualStyleBackColor = true;
            // 
            // checkBoxOut2
            // 
            resources.ApplyResources(this.checkBoxOut2, "checkBoxOut2");
            this.checkBoxOut2.Name = "checkBoxOut2";
            this.checkBoxOut2.UseVisualStyleBackColor = true;
            // 
            // checkBoxOut1
            // 
            resources.ApplyResources(this.checkBoxOut1, "checkBoxOut1");
            this.checkBoxOut1.Name = "checkBoxOut1";
            this.checkBoxOut1.UseVisualStyleBackColor = true;
            // 
            // checkBoxInp4
            // 
            resources.ApplyResources(this.checkBoxInp4, "checkBoxInp4");
            this.checkBoxInp4.Name = "checkBoxInp4";
            this.checkBoxInp4.UseVisualStyleBackColor = true;
            this.checkBoxInp4.CheckedChanged += new System.EventHandler(this.EventCheckedChanged);
            // 
            // checkBoxInp3
            // 
            resources.ApplyResources(this.checkBoxInp3, "checkBoxInp3");
            this.checkBoxInp3.Name = "checkBoxInp3";
            this.checkBoxInp3.UseVisualStyleBackColor = true;
            this.checkBoxInp3.CheckedChanged += new System.EventHandler(this.EventCheckedChanged);
            // 
            // checkBoxInp2
            // 
            resources.ApplyResources(this.checkBoxInp2, "checkBoxInp2");
            this.checkBoxInp2.Name = "checkBoxInp2";
            this.checkBoxInp2.UseVisualStyleBackColor = true;
            this.checkBoxInp2.CheckedChanged += new System.EventHandler(this.EventCheckedChanged);
            // 
            // checkBoxInp1
            // 
            resources.ApplyResources(this.checkBoxInp1, "checkBoxInp1");
            this.checkBoxInp1.Name = "checkBoxInp1";
            this.checkBoxInp1.UseVisualStyleBackColor = true;
            this.checkBoxInp1.CheckedChanged += new System.EventHandler(this.EventCheckedChanged);
            // 
            // checkBoxInp7
            // 
            resources.ApplyResources(this.checkBoxInp7, "checkBoxInp7");
            this.checkBoxInp7.Name = "checkBoxInp7";
            this.checkBoxInp7.UseVisualStyleBackColor = true;
            this.checkBoxInp7.CheckedChanged += new System.EventHandler(this.EventCheckedChanged);
            // 
            // checkBoxInp6
            // 
            resources.ApplyResources(this.checkBoxInp6, "checkBoxInp6");
            this.checkBoxInp6.Name = "checkBoxInp6";
            this.checkBoxInp6.UseVisualStyleBackColor = true;
            this.checkBoxInp6.CheckedChanged += new System.EventHandler(this.EventCheckedChanged);
            // 
            // checkBoxInp5
            // 
            resources.ApplyResources(this.checkBoxInp5, "checkBoxInp5");
            this.checkBoxInp5.Name = "checkBoxInp5";
            this.checkBoxInp5.UseVisualStyleBackColor = true;
            this.checkBoxInp5.CheckedChanged += new System.EventHandler(this.EventCheckedChanged);
            // 
            // checkBoxOut4
            // 
            resources.ApplyResources(this.checkBoxOut4, "checkBoxOut4");
            this.checkBoxOut4.Name = "checkBoxOut4";
            this.checkBoxOut4.UseVisualStyleBackColor = true;
            // 
            // checkBoxOut5
            // 
            resources.ApplyResources(this.checkBoxOut5, "checkBoxOut5");
            this.checkBoxOut5.Name = "checkBoxOut5";
            this.checkBoxOut5.UseVisualStyleBackColor = true;
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Name = "listBox1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.textBoxModemK);
            this.groupBox1.Controls.Add(this.textBoxModemF);
            this.groupBox1.Controls.Add(this.textBoxModemA);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // textBoxModemK
            // 
            resources.ApplyResources(this.textBoxModemK, "textBoxModemK");
            this.textBoxModemK.BackColor = System.Drawing.Color.White;
            this.textBoxModemK.Name = "textBoxModemK";
            // 
            // textBoxModemF
            // 
            resources.ApplyResources(this.textBoxModemF, "textBoxModemF");
            this.textBoxModemF.BackColor = System.Drawing.Color.White;
            this.textBoxModemF.Name = "textBoxModemF";
            // 
            // textBoxModemA
            // 
            resources.ApplyResources(this.textBoxModemA, "textBoxModemA");
            this.textBoxModemA.BackColor = System.Drawing.Color.White;
            this.textBoxModemA.Name = "textBoxModemA";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // FormCheckController
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.checkBoxOut5);
            this.Controls.Add(this.checkBoxOut4);
            this.Controls.Add(this.checkBoxInp7);
            this.Controls.Add(this.checkBoxInp6);
            this.Controls.Add(this.checkBoxInp5);
            this.Controls.Add(this.checkBoxOut3);
            this.Controls.Add(this.checkBoxOut2);
            this.Controls.Add(this.checkBoxOut1);
            this.Controls.Add(this.checkBoxInp4);
            this.Controls.Add(this.checkBoxInp3);
            this.Controls.Add(this.checkBoxInp2);
            this.Controls.Add(this.checkBoxInp1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCheckController";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCheckController_FormClosing);
            this.Load += new System.EventHandler(this.FormCheckController_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxOut3;
        private System.Windows.Forms.CheckBox checkBoxOut2;
        private System.Windows.Forms.CheckBox checkBoxOut1;
        private System.Windows.Forms.CheckBox checkBoxInp4;
        private System.Windows.Forms.CheckBox checkBoxInp3;
        private System.Windows.Forms.CheckBox checkBoxInp2;
        private System.Windows.Forms.CheckBox checkBoxInp1;
        private System.Windows.Forms.CheckBox checkBoxInp7;
        private System.Windows.Forms.CheckBox checkBoxInp6;
        private System.Windows.Forms.CheckBox checkBoxInp5;
        private System.Windows.Forms.CheckBox checkBoxOut4;
        private System.Windows.Forms.CheckBox checkBoxOut5;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBoxModemK;
        private System.Windows.Forms.TextBox textBoxModemF;
        private System.Windows.Forms.TextBox textBoxModemA;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
