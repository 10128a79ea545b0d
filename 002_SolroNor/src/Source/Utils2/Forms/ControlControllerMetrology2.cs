using System.Windows.Forms;
using static SolroNor.Config.ConfigPanelRows;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "Метрология" цифровых контроллеров (v2): только сумматор
    /// </summary>
    public class ControlControllerMetrology2 : UserControl
    {
        public TextBox textBoxSummator;

        public ControlControllerMetrology2()
        {
            textBoxSummator = Row(this, "Сумматор", new TextBox() { ReadOnly = true });
        }
    }
}
