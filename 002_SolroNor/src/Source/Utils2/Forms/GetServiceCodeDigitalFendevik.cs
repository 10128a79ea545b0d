/*
 * Shows a byte array as text in a small top-most dialog with no icon, no taskbar entry and no
 * minimize or maximize buttons. The constructor builds the resource-driven controls first, then
 * wraps the bytes in a Hex object and puts its string form into the single text box.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    public class GetServiceCodeDigitalFendevik : Form
    {
        public GetServiceCodeDigitalFendevik(byte[] HexArray)
        {
            InitializeComponent();
            // This must follow InitializeComponent, because textBox1 is only created there and is
            // null before it.
            SolroNor.Source.Utils2.Function.Hex h = new SolroNor.Source.Utils2.Function.Hex(HexArray);
            textBox1.Text = h.ToString();
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;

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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetServiceCodeDigitalFendevik));
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // textBox1
            //
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            //
            // GetServiceCodeDigitalFendevik
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetServiceCodeDigitalFendevik";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
