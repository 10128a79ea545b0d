/*
 * Read-only error list: the caller fills the public textBoxError, which fills the whole window,
 * scrolls both ways and never wraps lines.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Список ошибок (загрузка из Excel): строки в textBoxError, только чтение.
    /// </summary>
    public class FormShowListError : Form
    {
        public TextBox textBoxError;

        public FormShowListError()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            textBoxError = new TextBox { Name = "textBoxError", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            Controls.Add(textBoxError);
            ClientSize = new Size(520, 320);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Ошибки";
        }
    }
}
