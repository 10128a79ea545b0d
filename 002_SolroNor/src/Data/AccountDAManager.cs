using System.Linq;

namespace SolroNor.Data
{
    /// <summary>
    /// Счёт организации: остаток - сумма её действующих операций по счёту (accounttransactions).
    /// Работает на подключении, которое ему дали.
    /// </summary>
    public class AccountDAManager
    {
        private FendevikDB _db;

        public AccountDAManager(FendevikDB db)
        {
            _db = db;
        }

        public decimal GetTotalOrganizationBalance(long idOrg)
        {
            return _db.AccountTransactions.Where(c => c.IdOrg == idOrg && c.IsDeleted != 0).Sum(c => (decimal?)c.Sum) ?? 0;
        }

        /// <summary>
        /// Остаток текстом; setToOrganization - записать его и в организацию (AccountSum, AcountState).
        /// </summary>
        public string GetTotalOrganizationBalance(FendevikDbOrganizations organization, bool setToOrganization)
        {
            decimal sum = GetTotalOrganizationBalance(organization.Id);
            string state = sum.ToString("0.00");
            if (setToOrganization)
            {
                organization.AccountSum = sum;
                organization.AcountState = state;
            }
            return state;
        }
    }
}
