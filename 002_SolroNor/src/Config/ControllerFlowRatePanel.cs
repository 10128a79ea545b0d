using System.Windows.Forms;
using SolroNor.Source.Utils2.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "Датчик расхода" (v1): поля ControlControllerFlowRate с пунктами, входы датчика и длина импульса
    /// </summary>
    public class ControllerFlowRatePanel : ControlControllerFlowRate
    {
        public ComboBox cbFlowSensorInput1;
        public ComboBox cbFlowSensorInput2;
        public ComboBox cbFlowSensorImpulseLength;

        public ControllerFlowRatePanel()
        {
            cbFlowSensorType.Items.AddRange(new object[] { FormMain._loc.GetString("SC_flowrate_notconnection"), FormMain._loc.GetString("SC_flowrate_impulsonechannel") });
            cbFlowSensorCounterType.Items.AddRange(new object[] { FormMain._loc.GetString("SC_flowrate_countertype1"), FormMain._loc.GetString("SC_flowrate_countertype2") });
            object[] inputs = { FormMain._loc.GetString("SC_external_in1"), FormMain._loc.GetString("SC_external_in2"), FormMain._loc.GetString("SC_external_in3"), FormMain._loc.GetString("SC_external_in4") };
            cbFlowSensorInput1 = Row(this, "Вход датчика 1", new ComboBox(), inputs);
            cbFlowSensorInput2 = Row(this, "Вход датчика 2", new ComboBox(), inputs);
            cbFlowSensorImpulseLength = Row(this, "Длина импульса, мс", new ComboBox());
        }
    }
}
