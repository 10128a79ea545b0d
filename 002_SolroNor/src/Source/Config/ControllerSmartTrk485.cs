using SolroNor.Source.Utils2.Forms;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Параметры ТРК RS-485 (v1): те же поля, что у ControlControllerSmart485
    /// </summary>
    public class ControllerSmartTrk485 : ControlControllerSmart485
    {
    }
}
