using System;
using System.Linq;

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

        /// <summary>
        /// Пересчет остатков организаций: остаток счета каждой организации по ее операциям записывается в базу.
        /// </summary>
        public static void RecalcOrganizations()
        {
            using (var db = new SolroNor.Data.FendevikDB())
            {
                foreach (var organization in db.Organizations.Where(o => o.IsDeleted == 1).ToList())
                {
                    SolroNor.Data.DataAccessFactory.Instance.AccountManager.GetTotalOrganizationBalance(organization, true);
                    db.Update(organization);
                }
            }
        }
    }

    /// <summary>
    /// Организация в списке цен контроллера (групповая команда 120/14).
    /// </summary>
    public class OrganizationPrice
    {
        public long Id;
    }
}
