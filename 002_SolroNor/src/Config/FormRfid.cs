using SolroNor.Utils;
using HidLibrary;
using NLog;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace SolroNor.Config
{
    /// <summary>
    /// Чтение метки Mifare USB считывателем (RfidProtocol): опрос раз в 300 мс, найденная метка - в Rfid_UID.
    /// Без считывателя номер метки вводится вручную (hex, 2 знака на байт, до 10 байт).
    /// </summary>
    public class FormRfid : Form
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        //Считыватель на преобразователе STM (Custom HID)
        private const int VendorId = 0x0483;
        private const int ProductId = 0x5750;

        public RFID_Uid Rfid_UID = new RFID_Uid();

        private RfidProtocol _protocol;
        private Timer _timer;
        private Label labelState;
        private TextBox textBoxUid;
        private Button buttonOk;
        private Button buttonCancel;

        public FormRfid()
        {
            InitializeComponent();
        }

        private void FormRfid_Shown(object sender, EventArgs e)
        {
            // Only the first matching reader is used. With none, the timer is never started, so
            // timer_Tick never runs with a null _protocol.
            HidDevice device = HidDevices.Enumerate(VendorId, ProductId).FirstOrDefault();
            if (device == null)
            {
                labelState.Text = "Считыватель не найден. Введите номер метки вручную:";
                return;
            }
            _protocol = new RfidProtocol(device);
            labelState.Text = "Поднесите метку к считывателю";
            // The timer starts only after _protocol is assigned; timer_Tick relies on this order.
            _timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                RFID_Uid uid = _protocol.GetUID();
                // Bsize 0 means no tag was read this tick. The previous Rfid_UID and text stay in
                // place, and polling goes on.
                if (uid.Bsize == 0)
                    return;
                Rfid_UID = uid;
                // Two hex digits per byte: Bsize 4 with bytes 04 A1 2B FF gives "04A12BFF".
                textBoxUid.Text = string.Concat(uid.UidByte.Take(uid.Bsize).Select(b => b.ToString("X2")));
                labelState.Text = "Метка считана";
            }
            catch (RfidProtocolException ex)
            {
                // Stopping the timer keeps the same error from being logged every 300 ms. The
                // number can still be typed by hand.
                _timer.Stop();
                _logger.Error(ex, "FormRfid");
                labelState.Text = ex.Message + " Введите номер метки вручную:";
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string text = textBoxUid.Text.Trim().ToUpperInvariant();
            // The text must be 2 to 20 hex characters with an even length, checked after trimming.
            // For example, "04a12bff" becomes "04A12BFF", which is 4 bytes.
            if (text.Length == 0 || text.Length % 2 != 0 || text.Length > 20
                || !text.All(c => Uri.IsHexDigit(c)))
            {
                MessageBox.Show(this, "Номер метки: от 1 до 10 байт в hex (2 знака на байт).", Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The checks above limit Bsize to at most 10, so the byte cast cannot overflow.
            var uid = new RFID_Uid { Bsize = (byte)(text.Length / 2) };
            for (int i = 0; i < uid.Bsize; i++)
                uid.UidByte[i] = byte.Parse(text.Substring(i * 2, 2), NumberStyles.HexNumber);
            Rfid_UID = uid;
            // Rfid_UID is always rebuilt from the text box, so a tag that was read and then edited
            // by hand is stored as edited.
            DialogResult = DialogResult.OK;
        }

        private void FormRfid_FormClosing(object sender, FormClosingEventArgs e)
        {
            // No tick may run after the form closes.
            _timer.Stop();
        }

        private void InitializeComponent()
        {
            this.labelState = new Label { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(330, 30) };
            this.textBoxUid = new TextBox { Location = new System.Drawing.Point(12, 48), Size = new System.Drawing.Size(330, 20), MaxLength = 20, Name = "textBoxUid" };
            this.buttonOk = new Button { Text = "OK", Location = new System.Drawing.Point(186, 80), Size = new System.Drawing.Size(75, 25), Name = "buttonOk" };
            this.buttonCancel = new Button { Text = "Отмена", Location = new System.Drawing.Point(267, 80), Size = new System.Drawing.Size(75, 25), DialogResult = DialogResult.Cancel };
            this._timer = new Timer { Interval = 300 };
            this._timer.Tick += new EventHandler(this.timer_Tick);
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.Controls.AddRange(new Control[] { labelState, textBoxUid, buttonOk, buttonCancel });
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ClientSize = new System.Drawing.Size(354, 117);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "RFID метка";
            this.Shown += new EventHandler(this.FormRfid_Shown);
            this.FormClosing += new FormClosingEventHandler(this.FormRfid_FormClosing);
        }
    }
}
