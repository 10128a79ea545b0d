using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "Клапан" (v2): отсечной клапан и клапан снижения расхода; пункты добавляет окно настройки
    /// </summary>
    public class ControlControllerValve : UserControl
    {
        public ComboBox cbValveGate;
        public ComboBox cbValveDecrease;

        public ControlControllerValve()
        {
            cbValveGate = Row(this, "Отсечной клапан", new ComboBox(), new object[0]);
            cbValveDecrease = Row(this, "Клапан снижения расхода", new ComboBox(), new object[0]);
        }
    }
}
