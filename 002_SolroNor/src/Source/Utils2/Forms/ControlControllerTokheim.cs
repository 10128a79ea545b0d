using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Параметры ТРК Tokheim (v2): тип, подтип, адреса и виды топлива двух рукавов;
    /// пункты видов топлива добавляет окно настройки
    /// </summary>
    public class ControlControllerTokheim : UserControl
    {
        public ComboBox cbTypeTPK;
        public ComboBox cbSubTypeTRK;
        public NumericUpDown numericUpDownAddressSleeve1;
        public NumericUpDown numericUpDownAddressSleeve2;
        public ComboBox cbFuelType1;
        public ComboBox cbFuelType2;

        public ControlControllerTokheim()
        {
            cbTypeTPK = Row(this, "Тип ТРК", new ComboBox(), new object[] { "Не подключена", "Tokheim" });
            cbSubTypeTRK = Row(this, "Подтип ТРК", new ComboBox(), new object[] { "Один рукав", "Два рукава" });
            numericUpDownAddressSleeve1 = Row(this, "Адрес рукава 1", new NumericUpDown() { Maximum = 255 });
            cbFuelType1 = Row(this, "Вид топлива 1", new ComboBox(), new object[0]);
            numericUpDownAddressSleeve2 = Row(this, "Адрес рукава 2", new NumericUpDown() { Maximum = 255 });
            cbFuelType2 = Row(this, "Вид топлива 2", new ComboBox(), new object[0]);
        }
    }
}
