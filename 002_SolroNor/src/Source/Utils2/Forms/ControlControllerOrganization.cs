using SolroNor.Config;

namespace SolroNor.Source.Utils2.Forms
{
    /// <summary>
    /// Вкладка "Организации" (v2): та же страница, что ControllerOrganizations (v1)
    /// </summary>
    public class ControlControllerOrganization : ControllerOrganizations
    {
    }
}
