using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Параметры ТРК SmartGO (v1): адрес и вид топлива; тип, подтип, число партий и рукавов только для показа.
    /// Пункты вида топлива добавляет окно настройки.
    /// </summary>
    public class ControllerSmartGOTRK : UserControl
    {
        public NumericUpDown numericUpDownAddress;
        public TextBox textBoxType;
        public TextBox textBoxSupType;
        public TextBox textBoxCountParty;
        public TextBox textBoxCountSleeves;
        public ComboBox cbFuelType1;

        public ControllerSmartGOTRK()
        {
            numericUpDownAddress = Row(this, "Адрес ТРК", new NumericUpDown() { Maximum = 255 });
            cbFuelType1 = Row(this, "Вид топлива", new ComboBox(), new object[0]);
            textBoxType = Row(this, "Тип ТРК", new TextBox() { ReadOnly = true });
            textBoxSupType = Row(this, "Подтип ТРК", new TextBox() { ReadOnly = true });
            textBoxCountParty = Row(this, "Число партий", new TextBox() { ReadOnly = true });
            textBoxCountSleeves = Row(this, "Число рукавов", new TextBox() { ReadOnly = true });
        }
    }
}
