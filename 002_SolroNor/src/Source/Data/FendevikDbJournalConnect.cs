/*
 * Records and reads controller connection log entries in the log_connects table.
 * FendevikDbJournalConnect maps one row, and FendevikDAJournalConnect wraps writing and reading
 * it. Insert builds a record from its arguments. GetJournalConnects filters by time window and
 * controller and returns a materialised list, so no context outlives the call.
 */
using SolroNor.Data;
using BLToolkit.Data.Linq;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SolroNor.Source.Data
{
    [TableName("log_connects")]
    public class FendevikDbJournalConnect
    {
        public FendevikDbJournalConnect()
        {
            IdController = 0L;
            DateConnect = 0L;
            CSQ = -95;
            ErrorConnect = 0L;
        }

        [MapField("id")]
        [PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// Автомат от которого сообщение пришло
        /// </summary>
        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// Дата и время события
        /// </summary>
        [MapField("date_time"), NotNull]
        public long DateConnect { get; set; }

        [MapField("csq"), NotNull]
        public long CSQ { get; set; }

        [MapField("err"), NotNull]
        public long ErrorConnect { get; set; }

        /// <summary>
        /// Treats the stored long as DateTime ticks, and MapIgnore keeps this property out of the
        /// table mapping. A DateConnect of 0 yields DateTime.MinValue, while a negative value
        /// throws when read.
        /// </summary>
        [MapIgnore]
        public DateTime DateTimeConnect => new DateTime(DateConnect);
    }

    /// <summary>
    /// Static helpers that each open and dispose their own FendevikDB context per call.
    /// </summary>
    public class FendevikDAJournalConnect
    {
        /// <summary>
        /// Добавить запись в БД
        /// </summary>
        public static void Insert(long _id_controller, long _CSQ, long _errorConnect, long _dateTime)
        {
            using (FendevikDB _bd = new FendevikDB())
            {
                // The arguments arrive as controller, CSQ, error, then date, which differs from
                // the property order. A caller that passes the timestamp second would store it as
                // CSQ.
                FendevikDbJournalConnect _journal = new FendevikDbJournalConnect();

                _journal.IdController = _id_controller;
                _journal.DateConnect = _dateTime;
                _journal.CSQ = _CSQ;
                _journal.ErrorConnect = _errorConnect;

                _bd.Insert(_journal);
            }
        }

        /// <summary>
        /// Получить записи журнала событий
        /// </summary>
        /// <param name="DateStart">Дата время С</param>
        /// <param name="DateEnd">Дата время По</param>
        public static List<FendevikDbJournalConnect> GetJournalConnects(long DateStart, long DateEnd, long idController)
        {
            using (FendevikDB _bd = new FendevikDB())
            {
                // Both time bounds are inclusive raw long comparisons: with DateStart 100 and
                // DateEnd 200, rows at 100 and 200 are both returned. Rows whose CSQ is 128 are
                // excluded, and results are ordered by Id rather than by date. ToList runs inside
                // the using block so the query executes before the context is disposed.
                return (from log in _bd.LogConnects
                        where DateStart <= log.DateConnect && DateEnd >= log.DateConnect && log.IdController == idController && 128 != log.CSQ
                        orderby log.Id
                        select log).ToList();
            }
        }
    }
}
