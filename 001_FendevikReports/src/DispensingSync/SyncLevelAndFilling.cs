/*
 * Holds one filling session: the journaled filling amount in hundredths, its date as DateTime
 * ticks, the user, progress states and four level meter slots. SynchronizationFillings fills these
 * fields from journal messages.
 */
using Fendevik.Reports.DispensingSync.LevelMeters;
using System;
using static Fendevik.Reports.DispensingSync.LevelMeters.SyncLevelMeter;

namespace Fendevik.Reports.DispensingSync
{
    public class SyncLevelAndFilling
    {
        public enum StateFilling { No = 0, level_start = 1, filling = 2, Finish = 4 }
        public enum StateItemInList { No = 0, First = 1, Last = 2, Midle = 3 }
        public decimal filling { get; set; }
        public long date { get; set; }
        public StateFilling state;
        public long user { get; set; }
        public long id_Controller { get; set; }
        public long hose { get; set; }
        public StateItemInList itemInList;

        /// <summary>
        /// The four slots get ids 0 to 3. SynchronizationFillings updates each slot separately and
        /// treats a session as complete only when all four are Finish.
        /// </summary>
        public SyncLevelMeter syncLevel_1 = new SyncLevelMeter(0);

        public SyncLevelMeter syncLevel_2 = new SyncLevelMeter(1);

        public SyncLevelMeter syncLevel_3 = new SyncLevelMeter(2);

        public SyncLevelMeter syncLevel_4 = new SyncLevelMeter(3);
        /// <summary>
        /// The stored hundredths in litres, e.g. 12345 gives 123.45; the stored value stays as it is.
        /// </summary>
        public decimal GetFilling()
        {
            return filling / 100;
        }

        public decimal GetLitrelvlmeter()
        {
            return 0;
        }

        public DateTime GetDate()
        {
            // DateTime(long) reads date as ticks, so a value outside DateTime's range throws
            // ArgumentOutOfRangeException.
            return new DateTime(date);
        }
    }
}
