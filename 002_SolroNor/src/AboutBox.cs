using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SolroNor
{
    /// <summary>
    /// О программе: название, версия программы и версии на сайте (если известны).
    /// </summary>
    public class AboutBox : Form
    {
        private Label labelProduct;
        private Label labelVersion;
        private Label labelSite;
        private Button okButton;

        /// <summary>
        /// Версии ПО и оборудования с сайта; null - не проверялись.
        /// </summary>
        public FormMain.FendevikSite SiteFendevik { get; set; }

        public AboutBox()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Text = FormMain._loc.GetString("About");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 150);
            labelProduct = new Label { Location = new Point(12, 12), AutoSize = true, Font = new Font(Font, FontStyle.Bold), Text = LocStrings.GetStringFormNames("Soft Name") };
            labelVersion = new Label { Location = new Point(12, 40), AutoSize = true, Text = FormMain._loc.GetString("Version") + " " + assembly.GetName().Version };
            labelSite = new Label { Location = new Point(12, 64), AutoSize = true };
            okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(270, 112), Size = new Size(78, 26) };
            Controls.AddRange(new Control[] { labelProduct, labelVersion, labelSite, okButton });
            AcceptButton = okButton;
            Load += AboutBox_Load;
        }

        private void AboutBox_Load(object sender, EventArgs e)
        {
            if (SiteFendevik != null && SiteFendevik.Version_PO != "")
            {
                labelSite.Text = FormMain._loc.GetString("VersionOnSite") + " " + SiteFendevik.Version_PO;
            }
        }
    }
}
