using System.Collections.Generic;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Communicator
{
    /// <summary>
    /// Блок подряд идущих организаций для одной команды записи 19.3 (не больше 150): первый номер в контроллере и записи.
    /// </summary>
    public class OrgLimitForWrite
    {
        public int Start;
        public List<OrganizationConfig_v2> ListOrgsLimits = new List<OrganizationConfig_v2>();
    }
}
