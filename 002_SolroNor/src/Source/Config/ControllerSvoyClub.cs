using System.Windows.Forms;
using SolroNor.Data;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Страница "SvoyClub" (v1; в v2 ControlControllerSvoyClub): вид топлива, его код и цена, номер точки
    /// обслуживания, серверы и порты, валюта, тайм-ауты и настройки интерфейса пользователя.
    /// Пункты вида топлива добавляет окно настройки.
    /// </summary>
    public class ControllerSvoyClub : UserControl
    {
        public DbController controller;
        public ComboBox comboBoxFuelType;
        public Label labelCode;
        public Label labelPrice;
        public TextBox textBoxNumberTochkaUse;
        public TextBox textBoxIpAdress1;
        public NumericUpDown numericUpDownPort1;
        public TextBox textBoxIpAdress2;
        public NumericUpDown numericUpDownPort2;
        public ComboBox comboBoxCurrency;
        public NumericUpDown numericUpDownTimeoutConnection;
        public NumericUpDown numericUpDownTimeoutShowError;
        public CheckedListBox checkedListBoxSettingsInterfaceUser;

        public ControllerSvoyClub()
        {
            // Starts with no items; fuel types are filled in by the settings window.
            comboBoxFuelType = Row(this, "Вид топлива", new ComboBox(), new object[0]);
            // Caption-less rows: the code and price of the chosen fuel are shown in these labels.
            labelCode = Row(this, null, new Label());
            labelPrice = Row(this, null, new Label());
            textBoxNumberTochkaUse = Row(this, "Номер точки обслуживания", new TextBox());
            textBoxIpAdress1 = Row(this, "Сервер 1", new TextBox());
            // 65535 is the highest TCP/UDP port number.
            numericUpDownPort1 = Row(this, "Порт 1", new NumericUpDown() { Maximum = 65535 });
            textBoxIpAdress2 = Row(this, "Сервер 2", new TextBox());
            numericUpDownPort2 = Row(this, "Порт 2", new NumericUpDown() { Maximum = 65535 });
            comboBoxCurrency = Row(this, "Валюта", new ComboBox(), new object[] { "Рубль", "Доллар США", "Евро" });
            // Timeouts are in seconds per the caption, limited to 0..255.
            numericUpDownTimeoutConnection = Row(this, "Тайм-аут связи, с", new NumericUpDown() { Maximum = 255 });
            numericUpDownTimeoutShowError = Row(this, "Показ ошибки, с", new NumericUpDown() { Maximum = 255 });
            checkedListBoxSettingsInterfaceUser = Row(this, "Интерфейс пользователя", new CheckedListBox() { Width = 200, Height = 60 });
            // Item order here is the order the checked indexes refer to.
            checkedListBoxSettingsInterfaceUser.Items.AddRange(new object[] { "Показывать баланс", "Показывать цену", "Печать чека" });
        }
    }
}
