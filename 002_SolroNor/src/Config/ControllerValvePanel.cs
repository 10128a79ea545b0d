using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "Клапаны" (v1): отсечной клапан и клапан снижения расхода, их выходы и тип управления
    /// </summary>
    public class ControllerValvePanel : UserControl
    {
        public ComboBox cbValveGate;
        public ComboBox cbValveGateControl;
        public ComboBox cbValveGateControlType;
        public ComboBox cbValveDecrease;
        public ComboBox cbValveDecreaseControl;
        public ComboBox cbValveDecreaseControlType;

        public ControllerValvePanel()
        {
            object[] use = { FormMain._loc.GetString("SC_valve_notconnection"), FormMain._loc.GetString("SC_valve_connection") };
            object[] outputs = { "Выход 1", "Выход 2", "Выход 3", "Выход 4" };
            object[] types = { "Нормально закрытый", "Нормально открытый" };
            GroupBox gate = new GroupBox();
            cbValveGate = Row(gate, "Отсечной клапан", new ComboBox(), use);
            cbValveGateControl = Row(gate, "Выход", new ComboBox(), outputs);
            cbValveGateControlType = Row(gate, "Тип", new ComboBox(), types);
            Group(this, gate, "Отсечной клапан");
            GroupBox decrease = new GroupBox();
            cbValveDecrease = Row(decrease, "Клапан снижения расхода", new ComboBox(), use);
            cbValveDecreaseControl = Row(decrease, "Выход", new ComboBox(), outputs);
            cbValveDecreaseControlType = Row(decrease, "Тип", new ComboBox(), types);
            Group(this, decrease, "Клапан снижения расхода");
        }
    }
}
