using System;
using System.Linq;
using System.Windows.Forms;

namespace SolroNor.Config
{
    /// <summary>
    /// Ввод номера карты EM-Marine: 10 цифр, как напечатано на карте (считыватель работает как клавиатура).
    /// </summary>
    public class FormRfidEnMarine : Form
    {
        public TextBox textBoxRfidNumber;
        private Label labelNumber;
        private Button buttonOk;
        private Button buttonCancel;

        public FormRfidEnMarine()
        {
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            uint number;
            // Ten digits is not enough; the value must also fit in uint. "5000000000" is rejected
            // because it exceeds 4294967295.
            if (textBoxRfidNumber.TextLength != 10 || !textBoxRfidNumber.Text.All(char.IsDigit)
                || !uint.TryParse(textBoxRfidNumber.Text, out number))
            {
                MessageBox.Show(this, "Номер карты: 10 цифр.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The parsed number is not kept. The caller reads textBoxRfidNumber, which is public
            // for this reason.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.labelNumber = new Label { Text = "Номер карты (10 цифр):", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(250, 20) };
            this.textBoxRfidNumber = new TextBox { Location = new System.Drawing.Point(12, 36), Size = new System.Drawing.Size(250, 20), MaxLength = 10, Name = "textBoxRfidNumber" };
            this.buttonOk = new Button { Text = "OK", Location = new System.Drawing.Point(106, 68), Size = new System.Drawing.Size(75, 25), Name = "buttonOk" };
            this.buttonCancel = new Button { Text = "Отмена", Location = new System.Drawing.Point(187, 68), Size = new System.Drawing.Size(75, 25), DialogResult = DialogResult.Cancel };
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.Controls.AddRange(new Control[] { labelNumber, textBoxRfidNumber, buttonOk, buttonCancel });
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ClientSize = new System.Drawing.Size(274, 105);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Карта EM-Marine";
        }
    }
}
