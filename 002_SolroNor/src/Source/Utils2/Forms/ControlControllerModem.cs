using SolroNor.Config;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "Модем" (v2): та же страница, что ControllerModemPanel (v1)
    /// </summary>
    public class ControlControllerModem : ControllerModemPanel
    {
    }
}
