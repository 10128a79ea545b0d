using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "Метрология" (v1; в v2 ControlControllerMetrology): импульсов на литр, поправочный
    /// коэффициент, число его изменений и сумматор (показ только)
    /// </summary>
    public class ControllerMetrologPanel : UserControl
    {
        public Label label1;
        public ComboBox cbImpulseOnLitr;
        public Label label2;
        public ComboBox cbAdjustingFactor;
        public Label labelCountChangeK;
        public TextBox textBoxCountChangeK;
        public Label label3;
        public TextBox textBoxSummator;

        public ControllerMetrologPanel()
        {
            label1 = new Label() { Text = "Импульсов на литр" };
            cbImpulseOnLitr = Row(this, label1, new ComboBox());
            label2 = new Label() { Text = "Поправочный коэффициент" };
            cbAdjustingFactor = Row(this, label2, new ComboBox());
            labelCountChangeK = new Label() { Text = "Изменений коэффициента" };
            textBoxCountChangeK = Row(this, labelCountChangeK, new TextBox() { ReadOnly = true });
            label3 = new Label() { Text = "Сумматор", Visible = false };
            textBoxSummator = Row(this, label3, new TextBox() { ReadOnly = true, Visible = false });
        }
    }
}
