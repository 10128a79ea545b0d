namespace SolroNor.Source.Config.FillingComputer
{
    partial class ControlFillingControllerOne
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlFillingControllerOne));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxDozeFilling = new System.Windows.Forms.TextBox();
            this.textBoxDozeSet = new System.Windows.Forms.TextBox();
            this.textBoxFuelType = new System.Windows.Forms.TextBox();
            this.textBoxController = new System.Windows.Forms.TextBox();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.textBoxDozeFilling, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDozeSet, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxFuelType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxController, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnStartStop, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 4, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.EventMouseClick);
            // 
            // textBoxDozeFilling
            // 
            resources.ApplyResources(this.textBoxDozeFilling, "textBoxDozeFilling");
            this.textBoxDozeFilling.BackColor = System.Drawing.Color.White;
            this.textBoxDozeFilling.Name = "textBoxDozeFilling";
            this.textBoxDozeFilling.ReadOnly = true;
            this.textBoxDozeFilling.MouseClick += new System.Windows.Forms.MouseEventHandler(this.EventMouseClick);
            // 
            // textBoxDozeSet
            // 
            resources.ApplyResources(this.textBoxDozeSet, "textBoxDozeSet");
            this.textBoxDozeSet.BackColor = System.Drawing.Color.White;
            this.textBoxDozeSet.Name = "textBoxDozeSet";
            this.textBoxDozeSet.ReadOnly = true;
            this.textBoxDozeSet.MouseClick += new System.Windows.Forms.MouseEventHandler(this.EventMouseClick);
            // 
            // textBoxFuelType
            // 
            resources.ApplyResources(this.textBoxFuelType, "textBoxFuelType");
            this.textBoxFuelType.BackColor = System.Drawing.Color.White;
            this.textBoxFuelType.Name = "textBoxFuelType";
            this.textBoxFuelType.ReadOnly = true;
            this.textBoxFuelType.MouseClick += new System.Windows.Forms.MouseEventHandler(this.EventMouseClick);
            // 
            // textBoxController
            // 
            resources.ApplyResources(this.textBoxController, "textBoxController");
            this.textBoxController.BackColor = System.Drawing.Color.White;
            this.textBoxController.Name = "textBoxController";
            this.textBoxController.ReadOnly = true;
            this.textBoxController.MouseClick += new System.Windows.Forms.MouseEventHandler(this.EventMouseClick);
            // 
            // btnStartStop
            // 
            resources.ApplyResources(this.btnStartStop, "btnStartStop");
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.UseVisualStyleBackColor = true;
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStopEventClick);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Lime;
            this.label1.Name = "label1";
            this.label1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.EventMouseClick);
            // 
            // ControlFillingControllerOne
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ControlFillingControllerOne";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox textBoxDozeSet;
        private System.Windows.Forms.TextBox textBoxFuelType;
        private System.Windows.Forms.TextBox textBoxController;
        private System.Windows.Forms.TextBox textBoxDozeFilling;
        private System.Windows.Forms.Button btnStartStop;
        private System.Windows.Forms.Label label1;
    }
}
