/*
 * Builds two drop-down lists for pump output and switch-on delay inside a group box; no code
 * beyond layout setup.
 */
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    public partial class ControlControllerPump : UserControl
    {
        public ControlControllerPump()
        {
            InitializeComponent();
        }
    }
}
