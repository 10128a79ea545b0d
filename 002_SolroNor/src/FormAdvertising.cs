/*
 * A fixed-size dialog laid out in code. The constructor takes the caption and body text from
 * localized resources, places one label and one OK button, and closes with DialogResult.OK.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace SolroNor
{
    /// <summary>
    /// Реклама оборудования и программ (показывается при запуске примерно один раз из одиннадцати).
    /// </summary>
    public class FormAdvertising : Form
    {
        /// <summary>
        /// Static and shared by every instance; GetString looks names up in the SolroNor.Dialogs
        /// resources of this assembly for the current UI culture.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormAdvertising).Assembly);

        private Label labelText;
        private Button buttonOk;

        public FormAdvertising()
        {
            Text = _loc.GetString("AdvertisingCaption");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(400, 140);
            labelText = new Label { Location = new Point(12, 12), Size = new Size(376, 80), Text = _loc.GetString("AdvertisingText") };
            // Setting DialogResult on the button makes ShowDialog return OK with no click handler;
            // AcceptButton below also maps Enter to it.
            buttonOk = new Button { Location = new Point(310, 104), Size = new Size(78, 26), Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { labelText, buttonOk });
            AcceptButton = buttonOk;
        }
    }
}
