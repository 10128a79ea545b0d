/*
 * Builds the account-transaction journal for a single organisation from DB.AccountTransactions,
 * newest first. Only rows with nonzero IsDeleted and a matching IdOrg are included, and each row
 * is reduced to its date, sum and comment. Rows can be read one page at a time or for a date
 * range.
 */
using SolroNor;
using SolroNor.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace SolroNor.Source.Config.Jornal {
    public class TransactionJornal : BaseJornal
    {
        public TransactionJornal(long idOrg, FendevikDB db, System.Resources.ResourceManager locDialogs)
            : base(idOrg, db, locDialogs)
        {
        }

        /// <summary>
        /// Skips whole pages before taking one. For example, page 2 with a page size of 20 skips 40
        /// rows and returns rows 41 to 60.
        /// </summary>
        public override IList GetData(int pageNum, int pageSize)
        {
            return (from c in DB.AccountTransactions
                    where c.IsDeleted != 0 && c.IdOrg == this.IdOrg
                    orderby c.DateAdd descending
                    select new RefillJornalItem
                    {
                        DateAdd = c.DateAdd,
                        Sum = c.Sum,
                        Comment = c.Comment
                    })
                .Skip(pageNum * pageSize)
                .Take(pageSize).ToList();
        }

        public override int GetDataCount()
        {
            // Uses the same filter as GetData, so the count agrees with the pages. The ordering
            // has no effect on the count.
            return (from c in DB.AccountTransactions
                    where c.IsDeleted != 0 && c.IdOrg == this.IdOrg
                    orderby c.DateAdd descending
                    select c).Count();
        }

        public override string GetJornalName()
        {
            return _formName.GetString("JournalAccountReplenishment");
        }

        /// <summary>
        /// DateAdd is compared with the Ticks of both bounds, so it is stored as ticks. Both ends
        /// of the range are inclusive, and no paging is applied.
        /// </summary>
        public override IList GetData(DateTime fromDate, DateTime toDate)
        {
            return (from c in DB.AccountTransactions
                    where c.IsDeleted != 0 && c.IdOrg == this.IdOrg &&
                          c.DateAdd >= fromDate.Ticks && c.DateAdd <= toDate.Ticks
                    orderby c.DateAdd descending
                    select new RefillJornalItem
                    {
                        DateAdd = c.DateAdd,
                        Sum = c.Sum,
                        Comment = c.Comment,
                    }).ToList();
        }
    }
}
