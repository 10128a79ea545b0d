using System.Windows.Forms;
using SolroNor.Source.Utils2.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "Насос" (v1): поля ControlControllerPump с пунктами и тип управления насосом
    /// </summary>
    public class ControllerPumpPanel : ControlControllerPump
    {
        public ComboBox cbControlPumpType;

        public ControllerPumpPanel()
        {
            cbControlPumpOutput.Items.AddRange(new object[] { FormMain._loc.GetString("SC_pump_exit1"), FormMain._loc.GetString("SC_pump_rele1") });
            cbControlPumpDelayOn.Items.AddRange(Numbers(0, 10));
            cbControlPumpType = Row(this, "Тип управления", new ComboBox(), new object[] { "Потенциальный", "Импульсный" });
        }
    }
}
