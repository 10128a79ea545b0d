/*
 * Maps one organizations row for BLToolkit and carries extra values the mapper ignores: the
 * account state text, the account sum and the formatted change date. The DateChangeConfig setter
 * keeps DateChangeConfigString in step with the stored ticks whenever it is assigned, including
 * when the mapper loads a row.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Организация (клиент). Даты в ticks, флаг удаления: 1 - существует, 0 - удалена.
    /// </summary>
    [TableName("organizations")]
    public class FendevikDbOrganizations
    {
        /// <summary>
        /// New organisations start with empty names, which satisfies the NotNull columns, and with
        /// IsDeleted = 1, meaning the record exists.
        /// </summary>
        public FendevikDbOrganizations()
        {
            Name = string.Empty;
            ShortName = string.Empty;
            IsDeleted = 1;
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("name"), NotNull]
        public string Name { get; set; }

        [MapField("short_name"), NotNull]
        public string ShortName { get; set; }

        [MapField("inn")]
        public string Inn { get; set; }

        [MapField("kpp")]
        public string Kpp { get; set; }

        [MapField("contacts")]
        public string Сontacts { get; set; }

        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        [MapField("date_add"), NotNull]
        public long DateAdd { get; set; }

        [MapField("date_delete"), NotNull]
        public long DateDelete { get; set; }

        [MapIgnore]
        public string DateChangeConfigString { get; set; }

        /// <summary>
        /// Порог остатка на счёте
        /// </summary>
        [MapField("acount_limit"), NotNull]
        public decimal AcountLimit { get; set; }

        /// <summary>
        /// Остаток на счёте, считается по операциям и заправкам
        /// </summary>
        [MapIgnore]
        public string AcountState { get; set; }

        /// <summary>
        /// This is not a column; the mapper neither reads nor writes it, so it holds only what code
        /// assigns.
        /// </summary>
        [MapIgnore]
        public decimal AccountSum { get; set; }

        /// <summary>
        /// 1 - абсолютный лимит не задан (без ограничения), 0 - задан Limit_Absolut
        /// </summary>
        [MapField("type_limit"), NotNull]
        public int Type_limit { get; set; }

        /// <summary>
        /// It only has meaning when Type_limit is 0; with 1 there is no absolute limit.
        /// </summary>
        [MapField("limit_absolut"), NotNull]
        public long Limit_Absolut { get; set; }

        /// <summary>
        /// Израсходовано из абсолютного лимита
        /// </summary>
        [MapField("balance_limit"), NotNull]
        public long Balance_limit { get; set; }

        [MapField("extern_code"), NotNull]
        public long ExternCode { get; set; }

        protected long _dateChangeConfig;

        [MapField("date_change_config"), NotNull]
        public long DateChangeConfig
        {
            get { return _dateChangeConfig; }
            set
            {
                _dateChangeConfig = value;
                // Zero gives an empty string; any other value is read as ticks and shown as a
                // short date, a space and a long time in the current culture.
                DateChangeConfigString = value == 0 ? string.Empty : new DateTime(value).ToShortDateString() + " " + new DateTime(value).ToLongTimeString();
            }
        }
    }
}
