/*
 * Copies whatever is typed into the absolute-limit combo box into a static property. Because the
 * property is static, the text from the last edited panel is visible to all code without a
 * reference to the panel.
 */
using System;
using System.Windows.Forms;

namespace SolroNor.Source.Config.PanelUserLimit
{
    /// <summary>
    /// Панель абсолютного лимита пользователя (абс. доза)
    /// </summary>
    public partial class UserLimitAbsolut : UserControl
    {
        public UserLimitAbsolut()
        {
            InitializeComponent();
        }

        public static string cbUserAbsolutLimitText { get; set; }

        private void cbUserAbsolutLimit_TextChanged(object sender, EventArgs e)
        {
            cbUserAbsolutLimitText = cbUserAbsolutLimit.Text;
        }
    }
}
