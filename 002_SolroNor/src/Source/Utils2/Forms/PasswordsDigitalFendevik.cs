using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Пароль доступа для записи метрологии цифрового контроллера.
    /// </summary>
    public class AuthorizeDigitalFendevik : Form
    {
        private readonly TextBox textBoxPassword;

        public AuthorizeDigitalFendevik()
        {
            // Build must run first because it sets the title, size and buttons. Each Add after it
            // places one more field below.
            textBoxPassword = DigitalFendevikDialog.Build(this, "Авторизация", "Пароль");
        }

        public string Password => textBoxPassword.Text;
    }

    /// <summary>
    /// Смена пароля доступа цифрового контроллера.
    /// </summary>
    public class ChangePasswordFendevikDigital : Form
    {
        private readonly TextBox textBoxCurrent;
        private readonly TextBox textBoxNew;

        public ChangePasswordFendevikDigital()
        {
            textBoxCurrent = DigitalFendevikDialog.Build(this, "Смена пароля", "Текущий пароль");
            // Build leaves the height at 45, and the first Add puts its field at top 10 and grows
            // the height to 75. This second field goes at top 40 and makes the height 105. The
            // bottom-anchored buttons move down with the height.
            textBoxNew = DigitalFendevikDialog.Add(this, "Новый пароль", true);
        }

        public string PasswordCurrent => textBoxCurrent.Text;

        public string PasswordNew => textBoxNew.Text;
    }

    /// <summary>
    /// Сброс пароля доступа цифрового контроллера: новый пароль и ключ сброса (16 байт hex) к сервисному коду.
    /// </summary>
    public class ResetPasswordDigitalFendevik : Form
    {
        private readonly TextBox textBoxNew;
        private readonly TextBox textBoxKey;

        public ResetPasswordDigitalFendevik()
        {
            textBoxNew = DigitalFendevikDialog.Build(this, "Сброс пароля", "Новый пароль");
            // The key is not masked, so the 32 hex digits can be checked by eye.
            textBoxKey = DigitalFendevikDialog.Add(this, "Ключ (hex)", false);
            FormClosing += (s, e) =>
            {
                // Only OK is checked. Cancel closes the dialog without a valid key, and OK with an
                // invalid key keeps it open.
                if (DialogResult == DialogResult.OK && ArrayServiceCode == null)
                {
                    MessageBox.Show(FormMain._loc.GetString("DigitalInvalidKey"), FormMain._loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
            };
        }

        public string PasswordNew => textBoxNew.Text;

        /// <summary>
        /// 16 байт ключа из hex (пробелы допускаются); null - ключ неверный.
        /// </summary>
        public byte[] ArrayServiceCode
        {
            get
            {
                // The text is parsed again on every read. Spaces are dropped, so "0A 1B ..." and
                // "0A1B..." both pass, but any other separator makes the length differ from 32.
                string hex = textBoxKey.Text.Replace(" ", "");
                if (hex.Length != 32) return null;
                byte[] code = new byte[16];
                for (int i = 0; i < 16; i++)
                    if (!byte.TryParse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, null, out code[i])) return null;
                return code;
            }
        }
    }

    /// <summary>
    /// Общая разметка окон паролей: поля ввода одно под другим, OK и Отмена внизу.
    /// </summary>
    internal static class DigitalFendevikDialog
    {
        internal static TextBox Build(Form form, string title, string label)
        {
            form.Text = title;
            form.ClientSize = new Size(320, 45);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Left = 154, Top = 10 };
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Width = 75, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Left = 235, Top = 10 };
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return Add(form, label, true);
        }

        internal static TextBox Add(Form form, string label, bool password)
        {
            int top = form.ClientSize.Height - 35;
            // The width stays at 320 and each field adds 30 to the height.
            form.ClientSize = new Size(320, form.ClientSize.Height + 30);
            form.Controls.Add(new Label { Text = label, Left = 10, Top = top + 3, Width = 130 });
            TextBox box = new TextBox { Left = 145, Top = top, Width = 165 };
            if (password) box.PasswordChar = '•';
            form.Controls.Add(box);
            return box;
        }
    }
}
