/*
 * Asks for a password, checks its length and stores a MurmurHash3 of its ASCII bytes, which the
 * caller reads through Hash after the dialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using static SolroNor.Utils.MurmurHash;

namespace SolroNor.Source.Utils2.Forms
{
    public class FormPasswordHashController : Form
    {
        private long _hash;

        private IContainer components;
        private Label label1;
        private TextBox textBox1;
        private Button buttonApply;
        private CheckBox checkBoxIsSee;

        public FormPasswordHashController()
        {
            InitializeComponent();
            // Applies the checkbox's starting state, so the text is masked from the start unless
            // the box is checked.
            checkBoxIsSeeEventCheckedChanged(null, null);
        }

        /// <summary>
        /// Stays 0 until a password of valid length has been applied.
        /// </summary>
        public long Hash => _hash;

        private void buttonApplyEventClick(object sender, EventArgs e)
        {
            // Accepts 5 to 20 characters inclusive, so 4 is rejected and 20 accepted.
            // Encoding.ASCII turns non-ASCII characters into '?', so such passwords hash the same
            // as with '?'.
            if (textBox1.Text.Length >= 5 && textBox1.Text.Length <= 20)
            {
                var hash = MurmurHash3.Hash(Encoding.ASCII.GetBytes(textBox1.Text), 3718490625u);
                _hash = hash;
                DialogResult = DialogResult.OK;
            }
            else
                MessageBox.Show(SolroNor.FormMain._loc2.GetString("ErrorLengthPassword") , SolroNor.FormMain._loc.GetString("Warning"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void checkBoxIsSeeEventCheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxIsSee.Checked)
                textBox1.PasswordChar = '\0';
            else
                textBox1.PasswordChar = '•';
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormPasswordHashController));
            label1 = new Label();
            textBox1 = new TextBox();
            buttonApply = new Button();
            checkBoxIsSee = new CheckBox();
            SuspendLayout();

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(textBox1, "textBox1");
            textBox1.Name = "textBox1";

            resources.ApplyResources(buttonApply, "buttonApply");
            buttonApply.Name = "buttonApply";
            buttonApply.UseVisualStyleBackColor = true;
            buttonApply.Click += buttonApplyEventClick;

            resources.ApplyResources(checkBoxIsSee, "checkBoxIsSee");
            checkBoxIsSee.Name = "checkBoxIsSee";
            checkBoxIsSee.UseVisualStyleBackColor = true;
            checkBoxIsSee.CheckedChanged += checkBoxIsSeeEventCheckedChanged;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(checkBoxIsSee);
            Controls.Add(buttonApply);
            Controls.Add(textBox1);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormPasswordHashController";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
