using System;
using System.Windows.Forms;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// управление печатью чеков на контроллере (например SK1-21F)
    /// </summary>
    public partial class ControlControllerPrintCheck : UserControl
    {
        /// <summary>
        /// делегат передающий тип принтера на контроллере
        /// </summary>
        /// <param name="index"></param>
        public delegate void cbPrinterCheckTypeDelegate(int index);

        /// <summary>
        /// делегат при выборе типа принтера печати чеков
        /// </summary>
        public event cbPrinterCheckTypeDelegate PrinterCheckTypeEvent;

        public ControlControllerPrintCheck()
        {
            InitializeComponent();
        }

        /// <summary>
        /// включить\выключить панель данных принтера на контроллере
        /// </summary>
        /// <param name="flag"></param>
        void EnablePanelPrinter(bool flag)
        {
            // The type combo box is left enabled so the choice can be changed back.
            textBoxHeader1.Enabled = flag;
            textBoxHeader2.Enabled = flag;
            textBoxFooter.Enabled = flag;
        }

        /// <summary>
        /// при выборе типа принтера печати чеков
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Subscribers get the index before the header and footer boxes are toggled.
            if (PrinterCheckTypeEvent != null)
            {
                PrinterCheckTypeEvent(comboBoxType.SelectedIndex);
            }

            // Index 0 disables the header and footer boxes; any other index, including -1 with no
            // selection, enables them.
            if (comboBoxType.SelectedIndex == 0)
                EnablePanelPrinter(false);
            else
                EnablePanelPrinter(true);
        }
    }
}
