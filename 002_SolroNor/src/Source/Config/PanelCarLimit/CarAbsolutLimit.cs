/*
 * Copies the combo box text into a static property on each edit, so code elsewhere reads the
 * choice without holding this control.
 */
using System;
using System.Windows.Forms;

namespace SolroNor.Source.Config.PanelCarLimit
{
    /// <summary>
    /// Панель абсолютного лимита лимита машины (абс. доза)
    /// </summary>
    public partial class CarAbsolutLimit : UserControl
    {
        public CarAbsolutLimit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by every instance and stays null until TextChanged fires; the last edited
        /// instance wins.
        /// </summary>
        public static string cbCarAbsolutLimitText { get; set; }

        private void cbUserAbsolutLimit_TextChanged(object sender, EventArgs e)
        {
            cbCarAbsolutLimitText = cbUserAbsolutLimit.Text;
        }
    }
}
