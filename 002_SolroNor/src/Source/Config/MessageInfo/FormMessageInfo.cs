/*
 * Shows a message in a window: TextTitle is the window caption, and TextBody is the read-only,
 * vertically scrolling text box that fills the window.
 */
using System.Windows.Forms;

namespace SolroNor.Source.Config.MessageInfo
{
    /// <summary>
    /// Окно информационного сообщения (MessageInfoFendevikShow): заголовок в шапке окна, текст сообщения в поле.
    /// </summary>
    class FormMessageInfo : Form
    {
        private TextBox textBoxBody;

        public string TextTitle
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Usable only after the constructor has run, since the text box is created in
        /// InitializeComponent.
        /// </summary>
        public string TextBody
        {
            get { return textBoxBody.Text; }
            set { textBoxBody.Text = value; }
        }

        public FormMessageInfo()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBoxBody = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBoxBody
            // 
            this.textBoxBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxBody.Multiline = true;
            this.textBoxBody.Name = "textBoxBody";
            this.textBoxBody.ReadOnly = true;
            this.textBoxBody.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // FormMessageInfo
            // 
            this.ClientSize = new System.Drawing.Size(420, 240);
            this.Controls.Add(this.textBoxBody);
            this.Name = "FormMessageInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Сообщение";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
