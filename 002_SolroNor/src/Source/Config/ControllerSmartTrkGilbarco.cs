using SolroNor.Source.Utils2.Forms;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Параметры ТРК Gilbarco (v1): те же поля, что у ControlControllerSmartGilbarco
    /// </summary>
    public class ControllerSmartTrkGilbarco : ControlControllerSmartGilbarco
    {
    }
}
