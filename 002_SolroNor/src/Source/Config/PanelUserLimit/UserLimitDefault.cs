/*
 * Mirrors the user day and month combo boxes into static properties on each text change, storing
 * "0" when the text equals the localized string under key "Unlim".
 */
using System;
using System.Windows.Forms;
using SolroNor;

namespace SolroNor.Source.Config.PanelUserLimit
{
    /// <summary>
    /// Панель общего лимита пользователя (день, месяц)
    /// </summary>
    public partial class UserLimitDefault : UserControl
    {
        public UserLimitDefault()
        {
            InitializeComponent();
        }

        public static string cbUserDayLimitText { get; set; }
        public static string cbUserMonthLimitText { get; set; }

        private void cbUserDayLimit_TextChanged(object sender, EventArgs e)
        {
            // The comparison uses the current localization, so the unlimited entry maps to "0";
            // any other text, empty included, is copied as typed.
            if (cbUserDayLimit.Text == FormMain._loc.GetString("Unlim"))
            {
                cbUserDayLimitText = "0";
            }
            else
            {
                cbUserDayLimitText = cbUserDayLimit.Text;
            }
        }

        private void cbUserMonthLimit_TextChanged(object sender, EventArgs e)
        {
            // Same mapping as the day box: the unlimited entry becomes "0", anything else passes
            // through unchanged.
            if (cbUserMonthLimit.Text == FormMain._loc.GetString("Unlim"))
            {
                cbUserMonthLimitText = "0";
            }
            else
            {
                cbUserMonthLimitText = cbUserMonthLimit.Text;
            }
        }
        
    }
}
