/*
 * Dialog window showing a caption, a read-only rich-text message and two buttons whose
 * DialogResult values, Yes and No, become the dialog's result. Its position is restored from the
 * InformationFormLocation setting on load and saved back on close, unless Shift is held at that
 * moment.
 */
using System.Drawing;
using System.Windows.Forms;
using SolroNor;

namespace SolroNor
{
    public class InformationForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private PictureBox pictureBox1;
        private Panel panel1;
        private RichTextBox richTextBox1;
        private Panel panel2;
        private Button button2;
        private Button button1;

        public string Caption
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        /// <summary>
        /// Gets and sets the body as RTF markup, not plain text; the RichTextBox rejects a value
        /// that is not valid RTF with an ArgumentException.
        /// </summary>
        public string Message
        {
            get { return richTextBox1.Rtf; }
            set { richTextBox1.Rtf = value; }
        }

        /// <summary>
        /// Changes only the caption; button1 still closes the dialog with Yes and button2 with No,
        /// whatever texts are set.
        /// </summary>
        public string YesText
        {
            get { return button1.Text; }
            set { button1.Text = value; }
        }

        public string NoText
        {
            get { return button2.Text; }
            set { button2.Text = value; }
        }

        public InformationForm()
        {
            InitializeComponent();
        }

        private void InformationForm_Load(object sender, System.EventArgs e)
        {
            // Holding Shift while the form loads ignores the saved position and places the window
            // at (0, 0).
            if ((ModifierKeys & Keys.Shift) == 0)
            {
                var windowSize = Properties.Settings.Default.InformationFormLocation;
                this.RestoreWindowSettings(windowSize);
            }
            else
            {
                Point location = new Point(0, 0);
                this.Location = location;
            }
        }

        private void InformationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With Shift held at close the position is not saved, so the previously stored
            // location stays in the setting.
            if ((ModifierKeys & Keys.Shift) == 0)
            {
                this.SaveWindowSettings("InformationFormLocation");
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (InformationForm));
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Name = "panel1";
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Name = "panel2";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.DialogResult = System.Windows.Forms.DialogResult.No;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // InformationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InformationForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InformationForm_FormClosing);
            this.Load += new System.EventHandler(this.InformationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
