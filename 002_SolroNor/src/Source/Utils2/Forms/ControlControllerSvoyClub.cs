using SolroNor.Data;
using SolroNor.Source.Config;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "SvoyClub" (v2): та же страница, что ControllerSvoyClub (v1)
    /// </summary>
    public class ControlControllerSvoyClub : ControllerSvoyClub
    {
        public DbController Controller;
    }
}
