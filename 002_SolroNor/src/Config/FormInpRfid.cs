using SolroNor.Properties;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SolroNor.Config
{
    /// <summary>
    /// Номер карты для поиска пользователя: ввод вручную или чтение считывателем (тип считывателя - Settings.RfidType),
    /// в том же виде, что хранится в RfidKey (hex, верхний регистр).
    /// </summary>
    public class FormInpRfid : Form
    {
        public string CardUid { get; private set; }

        private Label labelNumber;
        private TextBox textBoxRfid;
        private Button buttonRead;
        private Button buttonOk;
        private Button buttonCancel;

        public FormInpRfid()
        {
            InitializeComponent();
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            if (Settings.Default.RfidType == 0)
            {
                FormRfid fRfid = new FormRfid();
                if (fRfid.ShowDialog(this) == DialogResult.OK && fRfid.Rfid_UID.Bsize != 0)
                {
                    StringBuilder rfid = new StringBuilder(fRfid.Rfid_UID.Bsize * 2);
                    for (int i = 0; i < fRfid.Rfid_UID.Bsize; i++)
                        rfid.AppendFormat("{0:X2}", fRfid.Rfid_UID.UidByte[i]);
                    textBoxRfid.Text = rfid.ToString();
                }
                return;
            }
            FormRfidEnMarine fEm = new FormRfidEnMarine();
            if (fEm.ShowDialog(this) == DialogResult.OK)
                textBoxRfid.Text = Convert.ToUInt32(fEm.textBoxRfidNumber.Text).ToString("X8");
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string text = textBoxRfid.Text.Trim().ToUpperInvariant();
            if (text.Length == 0 || !text.All(c => Uri.IsHexDigit(c)))
            {
                MessageBox.Show(this, "Номер карты: знаки 0-9, A-F.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            CardUid = text;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.labelNumber = new Label { Text = "Номер карты:", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(250, 20) };
            this.textBoxRfid = new TextBox { Location = new System.Drawing.Point(12, 36), Size = new System.Drawing.Size(220, 20), MaxLength = 20, Name = "textBoxRfid" };
            this.buttonRead = new Button { Text = "...", Location = new System.Drawing.Point(238, 34), Size = new System.Drawing.Size(30, 23), Name = "buttonRead" };
            this.buttonOk = new Button { Text = "OK", Location = new System.Drawing.Point(112, 68), Size = new System.Drawing.Size(75, 25), Name = "buttonOk" };
            this.buttonCancel = new Button { Text = "Отмена", Location = new System.Drawing.Point(193, 68), Size = new System.Drawing.Size(75, 25), DialogResult = DialogResult.Cancel };
            this.buttonRead.Click += new EventHandler(this.buttonRead_Click);
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.Controls.AddRange(new Control[] { labelNumber, textBoxRfid, buttonRead, buttonOk, buttonCancel });
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ClientSize = new System.Drawing.Size(280, 105);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Поиск по карте";
        }
    }
}
