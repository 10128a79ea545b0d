using SolroNor.Config;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "Метрология" (v2): та же страница, что ControllerMetrologPanel (v1)
    /// </summary>
    public class ControlControllerMetrology : ControllerMetrologPanel
    {
        public ControlControllerMetrology()
        {
            // В v2 сумматор показывается всегда
            label3.Visible = true;
            textBoxSummator.Visible = true;
        }
    }
}
