/*
 * Logon dialog that stays open until the input passes its checks, and then closes with OK. For
 * AuthenticationUsersType 0 or 1, a user must be picked in cbUserList, and the password is checked
 * against the stored hash unless NoPassword is set. For any other type, the trimmed, non-empty
 * text of textBoxLogin is required and is saved in Login. All controls are built in the
 * constructor, and cbUserList is public and is not filled by this class. Each failed check shows
 * its message in labelError and leaves the form open.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using SolroNor.Data;

namespace SolroNor.Source.Config.Password
{
    /// <summary>
    /// Вход в программу. Список пользователей из БД и пароль (AuthenticationUsersType 0 и 1)
    /// или имя входа (остальные типы). Пароль сверяется с хешем пароля программы пользователя
    /// (MurmurHash3, как его записывает UserGeneralPanel); незаданный пароль (0) - только пустой ввод.
    /// </summary>
    public class FormLogon : Form
    {
        /// <summary>
        /// Captions and labels come from the Dialogs resources, and error messages come from the
        /// Errors resources.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormLogon).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormLogon).Assembly);
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        public ComboBox cbUserList;
        public TextBox textBoxLogin;
        public TextBox tbPassword;
        private Label labelUser;
        private Label labelPassword;
        private Label labelError;
        private Button buttonOk;
        private Button buttonCancel;

        /// <summary>
        /// Имена пользователей в порядке cbUserList.
        /// </summary>
        public string[] ListUsers { get; set; }

        /// <summary>
        /// Организация первого пользователя (0 - нет).
        /// </summary>
        public long IdOrg { get; set; }

        /// <summary>
        /// Введённое имя входа (режим имени входа).
        /// </summary>
        public string Login { get; private set; }

        public FormLogon()
        {
            Text = _loc.GetString("LogonCaption");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(340, 150);
            labelUser = new Label { Location = new Point(12, 15), AutoSize = true, Text = _loc.GetString("LogonUser") };
            cbUserList = new ComboBox { Location = new Point(100, 12), Width = 225, DropDownStyle = ComboBoxStyle.DropDownList };
            // Placed exactly over cbUserList and hidden. This class never makes it visible.
            textBoxLogin = new TextBox { Location = new Point(100, 12), Width = 225, Visible = false };
            labelPassword = new Label { Location = new Point(12, 48), AutoSize = true, Text = _loc.GetString("LogonPassword") };
            tbPassword = new TextBox { Location = new Point(100, 45), Width = 225, UseSystemPasswordChar = true };
            labelError = new Label { Location = new Point(12, 78), Size = new Size(316, 30), ForeColor = Color.Red };
            buttonOk = new Button { Location = new Point(166, 112), Size = new Size(78, 26), Text = _loc.GetString("LogonEnter") };
            // Cancel closes the dialog through its DialogResult, so none of the OK checks run.
            buttonCancel = new Button { Location = new Point(250, 112), Size = new Size(78, 26), Text = _loc.GetString("Cancel"), DialogResult = DialogResult.Cancel };
            buttonOk.Click += buttonOk_Click;
            Controls.AddRange(new Control[] { labelUser, cbUserList, textBoxLogin, labelPassword, tbPassword, labelError, buttonOk, buttonCancel });
            // Enter runs buttonOk_Click as well, so it goes through the same checks as a click.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Each attempt starts with an empty message, so a previous error does not stay on
            // screen.
            labelError.Text = string.Empty;
            // Only types 0 and 1 use the user list and password. Any other value switches to the
            // login-name branch.
            if (Properties.Settings.Default.AuthenticationUsersType == 0 || Properties.Settings.Default.AuthenticationUsersType == 1)
            {
                if (cbUserList.SelectedIndex < 0)
                {
                    labelError.Text = _loc2.GetString("LogonUserNotSelected");
                    return;
                }
                // With NoPassword set, the password field is ignored, but a user still has to be
                // selected.
                if (!Properties.Settings.Default.NoPassword && !CheckPassword(cbUserList.Text, tbPassword.Text))
                {
                    _logger.Warn("Неверный пароль пользователя {0}", cbUserList.Text);
                    labelError.Text = _loc2.GetString("LogonWrongPassword");
                    // Selecting the wrong password means the next typed text replaces it.
                    tbPassword.SelectAll();
                    tbPassword.Focus();
                    return;
                }
            }
            else
            {
                // Login is assigned before the check, so it holds the trimmed text even when the
                // attempt fails. For example, "  " becomes "" and is rejected.
                Login = textBoxLogin.Text.Trim();
                if (Login.Length == 0)
                {
                    labelError.Text = _loc2.GetString("LogonEmptyLogin");
                    return;
                }
            }
            // Setting DialogResult closes the modal form. Every earlier return leaves it open.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Пароль верен, если его хеш равен хешу пользователя; пароль не задан (0) - верен только пустой.
        /// </summary>
        private static bool CheckPassword(string fullName, string password)
        {
            // The user is looked up by the text shown in the combo box, and element 1 of the
            // returned array is the stored hash.
            long stored = DbUsers.GetPasswordUser(fullName)[1];
            // A stored value of 0 means no password, so only empty input passes. For example,
            // stored 0 with input "abc" fails.
            if (stored == 0)
                return password.Length == 0;
            // The input is hashed as ASCII bytes with this fixed seed. Changing either one would
            // make every stored hash stop matching.
            return stored == SolroNor.Utils.MurmurHash.MurmurHash3.Hash(Encoding.ASCII.GetBytes(password), 2538058380u);
        }
    }
}
