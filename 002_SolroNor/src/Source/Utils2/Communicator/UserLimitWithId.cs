using System;
using SolroNor.Source.Utils2.Structs;

namespace SolroNor.Source.Utils2.Communicator
{
    /// <summary>
    /// Лимит для записи вместе с id пользователя (или машины): по id после записи находится строка
    /// связи с контроллером, у которой сбрасывается NeedWrite.
    /// </summary>
    public class UserLimitWithId
    {
        public UInt32 ID;
        public UserLimit_v2 limit;

        public UserLimitWithId(UInt32 id, UserLimit_v2 limit)
        {
            ID = id;
            this.limit = limit;
        }
    }
}
