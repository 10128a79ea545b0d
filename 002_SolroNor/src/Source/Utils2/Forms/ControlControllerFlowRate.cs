/*
 * Flow-sensor settings panel that, on a change of sensor type, shows the address field only for
 * the type matching the localized SC_flowrate_type5 string, then passes the new index to
 * FlowSensorTypeEvent.
 */
using System;
using SolroNor;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms {
    public partial class ControlControllerFlowRate : UserControl {
        public ControlControllerFlowRate() {
            InitializeComponent();
        }
        private void cbFlowSensorTypeEventSelectedIndexChanged(object sender, EventArgs e) {
            // Visibility is only updated while a subscriber is attached.
            if (FlowSensorTypeEvent != null) {
                String str = FormMain._loc.GetString("SC_flowrate_type5");
                String s = cbFlowSensorType.SelectedItem.ToString();
                // The match is on displayed text, so it follows the current localization.
                if (str == s) {
                    label3.Visible = true;
                    numericUpDownAddressFlowrate.Visible = true;
                }
                else {
                    label3.Visible = false;
                    numericUpDownAddressFlowrate.Visible = false;
                }
                FlowSensorTypeEvent(cbFlowSensorType.SelectedIndex);
            }
        }
    }
}
