/*
 * Maps one row of the accounttransactions table through BLToolkit attributes, so reading and
 * writing a top-up of an organisation's account goes through the mapper with no code of its own.
 * Sum is a decimal amount, and IdOrg links the entry to its organisation.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Пополнение (операция) лицевого счёта организации.
    /// </summary>
    [TableName("accounttransactions")]
    public class FendevikDbAccountTransactions
    {
        /// <summary>
        /// The primary key is NonUpdatable, so the mapper leaves it out of the columns it writes on
        /// update.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_org"), NotNull]
        public long IdOrg { get; set; }

        [MapField("comment")]
        public string Comment { get; set; }

        [MapField("sum"), NotNull]
        public decimal Sum { get; set; }

        /// <summary>
        /// 1 - действует, 0 - удалена
        /// </summary>
        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        /// <summary>
        /// Дата операции в ticks
        /// </summary>
        [MapField("date_add"), NotNull]
        public long DateAdd { get; set; }

        [MapField("date_delete"), NotNull]
        public long DateDelete { get; set; }

        [MapField("date_change_config"), NotNull]
        public long DateChangeConfig { get; set; }
    }
}
