using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Config
{
    /// <summary>
    /// Параметры ТРК "токовая петля" (v1): тип, подтип, адреса и виды топлива четырёх рукавов.
    /// Пункты видов топлива и последний подтип добавляет окно настройки.
    /// </summary>
    public class ControllerSmartTRK : UserControl
    {
        public ComboBox cbTypeTPK;
        public ComboBox cbSubTypeTRK;
        public ComboBox cbAddress1;
        public ComboBox cbAddress2;
        public ComboBox cbAddress3;
        public ComboBox cbAddress4;
        public ComboBox cbFuelType1;
        public ComboBox cbFuelType2;
        public ComboBox cbFuelType3;
        public ComboBox cbFuelType4;

        public ControllerSmartTRK()
        {
            cbTypeTPK = Row(this, "Тип ТРК", new ComboBox(), new object[] { "Не подключена", "Токовая петля" });
            cbSubTypeTRK = Row(this, "Подтип ТРК", new ComboBox(), new object[] { "Подтип 0", "Подтип 1", "Подтип 2", "Подтип 3", "Подтип 4" });
            cbAddress1 = Row(this, "Адрес 1", new ComboBox());
            cbFuelType1 = Row(this, "Вид топлива 1", new ComboBox(), new object[0]);
            cbAddress2 = Row(this, "Адрес 2", new ComboBox());
            cbFuelType2 = Row(this, "Вид топлива 2", new ComboBox(), new object[0]);
            cbAddress3 = Row(this, "Адрес 3", new ComboBox());
            cbFuelType3 = Row(this, "Вид топлива 3", new ComboBox(), new object[0]);
            cbAddress4 = Row(this, "Адрес 4", new ComboBox());
            cbFuelType4 = Row(this, "Вид топлива 4", new ComboBox(), new object[0]);
        }
    }
}
