using System.Windows.Forms;

namespace WizardUpdater.Control
{
    /// <summary>
    /// Информационная страница мастера: всё её содержимое лежит на panel.
    /// </summary>
    public class WizardInfoPage : WizardPage
    {
        protected Panel panel;

        public WizardInfoPage()
        {
            panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.Name = "panel";
            Controls.Add(panel);
        }
    }
}
