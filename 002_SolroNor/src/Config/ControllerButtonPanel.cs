using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "Кнопка Пуск/Стоп" (v1; в v2 ControlControllerButton): пуск от кнопки, режим пуска,
    /// показ уровнемера, тип, вход и длительность нажатия кнопки
    /// </summary>
    public class ControllerButtonPanel : UserControl
    {
        public CheckBox checkBox1;
        public Label labelTypeButtonRun;
        public ComboBox comboBoxTypeButtonRun;
        public CheckBox checkBoxViewLevelMeter;
        public GroupBox groupBoxTypeButton;
        public ComboBox cbButtonType;
        public Label label1;
        public ComboBox cbButtonInput;
        public Label label3;
        public ComboBox cbButtonDuration;
        public TextBox textBox1;

        public ControllerButtonPanel()
        {
            checkBox1 = Row(this, null, new CheckBox() { Text = "Пуск от кнопки" });
            labelTypeButtonRun = new Label() { Text = "Режим пуска" };
            comboBoxTypeButtonRun = Row(this, labelTypeButtonRun, new ComboBox(), new object[0]);
            checkBoxViewLevelMeter = Row(this, null, new CheckBox() { Text = "Показывать уровнемер" });
            groupBoxTypeButton = new GroupBox();
            cbButtonType = Row(groupBoxTypeButton, "Тип кнопки", new ComboBox(), new object[] { "Нормально разомкнутая", "Нормально замкнутая" });
            Group(this, groupBoxTypeButton, "Тип кнопки");
            label1 = new Label() { Text = "Вход" };
            cbButtonInput = Row(this, label1, new ComboBox(), new object[] { "Вход 1", "Вход 2", "Вход 3", "Вход 4" });
            label3 = new Label() { Text = "Длительность нажатия, с" };
            cbButtonDuration = Row(this, label3, new ComboBox(), Numbers(0, 10));
            textBox1 = Row(this, null, new TextBox() { ReadOnly = true, Multiline = true, Height = 40, Text = "Кнопка подключается к выбранному входу контроллера" });
            textBox1.Width = 430;
        }
    }
}
