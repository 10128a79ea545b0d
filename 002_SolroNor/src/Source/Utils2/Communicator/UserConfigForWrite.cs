using System.Collections.Generic;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Communicator
{
    /// <summary>
    /// Блок подряд идущих записей пользователей для одной команды записи 18.4 (не больше 20): первый номер в контроллере и записи.
    /// </summary>
    public class UserConfigForWrite
    {
        public int Start;
        public List<UserConfig_v2> ListUserConfig = new List<UserConfig_v2>();
    }
}
