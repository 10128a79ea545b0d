/*
 * Holds one level meter slot of a filling session: its start and end readings, a progress state,
 * and an id fixed by the constructor and exposed read-only.
 */
namespace Fendevik.Reports.DispensingSync.LevelMeters
{
    public class SyncLevelMeter
    {
        public enum StateLevelMeter { No = 0, level_start = 1, Finish = 4 }
        public bool haslevelMeter = false;
        private long _id_LevelMeter { get; set; }
        public decimal level_start { get; set; }
        public decimal level_end { get; set; }
        public StateLevelMeter state;
        public long id_LevelMeter
        {
            get { return _id_LevelMeter; }
        }
        public SyncLevelMeter(long id)
        {
            _id_LevelMeter = id;
        }
    }
}
