using SolroNor.Source.Utils2.Forms;

namespace SolroNor.Config
{
    /// <summary>
    /// Страница "Принтер чеков" (v1): те же поля, что у ControlControllerPrintCheck
    /// </summary>
    public class ControllerPrinterPanel : ControlControllerPrintCheck
    {
    }
}
