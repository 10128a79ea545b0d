using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "Внешние входы" (v2): назначение четырёх входов (пункты добавляет окно настройки)
    /// и длительность нажатия кнопки
    /// </summary>
    public class ControlControllerOpening : UserControl
    {
        public ComboBox comboBox_external_type_in1;
        public ComboBox comboBox_external_type_in2;
        public ComboBox comboBox_external_type_in3;
        public ComboBox comboBox_external_type_in4;
        public NumericUpDown cbButtonDuration;
        /// <summary>
        /// Длительность нажатия кнопки, как она записана в базе
        /// </summary>
        public int DBValueDurationButton;

        public ControlControllerOpening()
        {
            comboBox_external_type_in1 = Row(this, "Вход 1", new ComboBox(), new object[0]);
            comboBox_external_type_in2 = Row(this, "Вход 2", new ComboBox(), new object[0]);
            comboBox_external_type_in3 = Row(this, "Вход 3", new ComboBox(), new object[0]);
            comboBox_external_type_in4 = Row(this, "Вход 4", new ComboBox(), new object[0]);
            cbButtonDuration = Row(this, "Длительность нажатия кнопки, с", new NumericUpDown() { Maximum = 255 });
        }
    }
}
