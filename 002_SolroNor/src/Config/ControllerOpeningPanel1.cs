/*
 * Shows two drop-down lists, where the button-input list is enabled only while the second button
 * type is chosen.
 */
using System;
using System.Windows.Forms;

namespace SolroNor.Config
{
    public partial class ControllerOpeningPanel : UserControl
    {
        public ControllerOpeningPanel()
        {
            InitializeComponent();
        }

        private void cbButtonType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any other index, such as -1 after the selection is cleared, leaves the input list's
            // state unchanged.
            if (cbButtonType.SelectedIndex == 1)
            {
                cbButtonInput.Enabled = true;
            }
            else if (cbButtonType.SelectedIndex == 0)
            {
                cbButtonInput.Enabled = false;
            }
        }


    }
}
