/*
 * Mirrors the day and month combo boxes into two static properties on every text change, as raw
 * unparsed text shared across all instances.
 */
using System;
using System.Windows.Forms;
using SolroNor;

namespace SolroNor.Source.Config.PanelCarLimit
{
    /// <summary>
    /// Панель общего лимита машины (день, месяц) машины
    /// </summary>
    public partial class CarLimitDefault : UserControl
    {
        public CarLimitDefault()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each stays null until its own box raises TextChanged, and later edits in any instance
        /// overwrite it.
        /// </summary>
        public static string cbCarDayLimitText { get; set; }
        public static string cbCarMonthLimitText { get; set; }

        private void cbCarDayLimit_TextChanged(object sender, EventArgs e)
        {
            cbCarDayLimitText = cbCarDayLimit.Text;
        }

        private void cbCarMonthLimit_TextChanged(object sender, EventArgs e)
        {
            cbCarMonthLimitText = cbCarMonthLimit.Text;
        }
    }
}
