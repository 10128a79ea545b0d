using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "GSM модем" (v1; в v2 ControlControllerModem): точка доступа, сервер, пароль
    /// перезапуска по SMS, логин и пароль контроллера на сервере
    /// </summary>
    public class ControllerModemPanel : UserControl
    {
        public CheckBox checkBoxModemUse;
        public GroupBox groupBox1;
        public TextBox textBoxAPN;
        public TextBox textBoxUser;
        public TextBox textBoxPassword;
        public TextBox textBoxServer;
        public TextBox textBoxServerPort;
        public CheckBox checkBoxIsPwdSMSRestart;
        public Label LabelPassword;
        public TextBox textBoxPwdSMSRestart;
        public GroupBox groupBox3;
        public TextBox textBoxControllerLogin;
        public TextBox textBoxControllerPassword;

        public ControllerModemPanel()
        {
            checkBoxModemUse = Row(this, null, new CheckBox() { Text = "Использовать модем" });
            groupBox1 = new GroupBox();
            textBoxAPN = Row(groupBox1, "Точка доступа (APN)", new TextBox());
            textBoxUser = Row(groupBox1, "Пользователь", new TextBox());
            textBoxPassword = Row(groupBox1, "Пароль", new TextBox());
            textBoxServer = Row(groupBox1, "Сервер", new TextBox());
            textBoxServerPort = Row(groupBox1, "Порт", new TextBox());
            checkBoxIsPwdSMSRestart = Row(groupBox1, null, new CheckBox() { Text = "Перезапуск по SMS" });
            LabelPassword = new Label() { Text = "Пароль SMS" };
            textBoxPwdSMSRestart = Row(groupBox1, LabelPassword, new TextBox());
            Group(this, groupBox1, "GPRS");
            groupBox3 = new GroupBox();
            textBoxControllerLogin = Row(groupBox3, "Логин контроллера", new TextBox());
            textBoxControllerPassword = Row(groupBox3, "Пароль контроллера", new TextBox());
            Group(this, groupBox3, "Сервер");
        }
    }
}
