using System;

namespace SolroNor.Utils.Protocol
{
    /// <summary>
    /// Организация в контроллере (групповые команды 120/15, 120/16): id, лимит, резерв, код ошибки записи.
    /// </summary>
    public class Organisation
    {
        public UInt32 id;
        public decimal limit;
        public UInt32 reserv;
        public byte code_error;
    }

    /// <summary>
    /// Организация в списке цен контроллера (групповая команда 120/14).
    /// </summary>
    public class OrganizationPrice
    {
        public long Id;
    }
}
