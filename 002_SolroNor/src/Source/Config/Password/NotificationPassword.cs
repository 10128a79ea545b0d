/*
 * Warning dialog that shows one message and an OK button. GetMessage picks the resource string for
 * the given password status, and any status it does not list falls back to the PasswordWorking
 * text. The caption comes from the static Dialogs resources, while the message comes from the
 * ResourceManager passed to the constructor, so the two can come from different resource sets.
 * Status and TypeChange are stored unchanged for code that reads them from the form. The form
 * itself does not use TypeChange.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace SolroNor.Source.Config.Password
{
    /// <summary>
    /// Предупреждение о пароле программы после входа: скоро истекает, истёк или нужно задать новый.
    /// Пароль меняют в окне пользователя (Пользователи - Пароль программы).
    /// </summary>
    public class NotificationPassword : Form
    {
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(NotificationPassword).Assembly);

        private Label labelMessage;
        private Button buttonOk;

        public Passwords.StatusPassword Status { get; }

        /// <summary>
        /// Как будет сменён пароль (Passwords.TypeChangePassword).
        /// </summary>
        public Passwords.TypeChangePassword TypeChange { get; }

        public NotificationPassword(ResourceManager loc, Passwords.StatusPassword status, Passwords.TypeChangePassword typeChange)
        {
            Status = status;
            TypeChange = typeChange;
            Text = _loc.GetString("CAPTION_Warning");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 120);
            labelMessage = new Label { Location = new Point(12, 12), Size = new Size(336, 60), Text = GetMessage(loc, status) };
            // This is the only button. Its DialogResult closes the form, and through AcceptButton,
            // Enter does the same.
            buttonOk = new Button { Location = new Point(270, 84), Size = new Size(78, 26), Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { labelMessage, buttonOk });
            AcceptButton = buttonOk;
        }

        private static string GetMessage(ResourceManager loc, Passwords.StatusPassword status)
        {
            switch (status)
            {
                case Passwords.StatusPassword.ExpiresSoon:
                    return loc.GetString("PasswordExpiresSoon");
                case Passwords.StatusPassword.End:
                    return loc.GetString("PasswordExpired");
                case Passwords.StatusPassword.NewPassword:
                    return loc.GetString("PasswordNewNeeded");
                // Covers every status not listed above.
                default:
                    return loc.GetString("PasswordWorking");
            }
        }
    }
}
