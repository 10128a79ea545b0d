using System.Linq;
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
    public partial class Organisation
    {
        /// <summary>
        /// Пересчет остатков организаций: остаток счета каждой организации по ее операциям записывается в базу.
        /// </summary>
        public static void RecalcOrganizations()
        {
            using (var db = new FendevikDB())
            {
                foreach (var organization in db.Organizations.Where(o => o.IsDeleted == 1).ToList())
                {
                    DataAccessFactory.Instance.AccountManager.GetTotalOrganizationBalance(organization, true);
                    db.Update(organization);
                }
            }
        }
    }
}
