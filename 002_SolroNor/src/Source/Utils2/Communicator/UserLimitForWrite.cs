using System.Collections.Generic;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Communicator
{
    /// <summary>
    /// Блок подряд идущих лимитов для одной команды записи 18.5 (не больше 120): первый номер в контроллере и лимиты с id пользователя.
    /// </summary>
    public class UserLimitForWrite
    {
        public int Start;
        public List<UserLimitWithId> ListUserLimits = new List<UserLimitWithId>();
    }
}
