using SolroNor.Source.Utils2.Forms;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "Выдача топлива" (v1): те же поля, что у ControlControllerFilling
    /// </summary>
    public class ControllerFillingPanel : ControlControllerFilling
    {
    }
}
