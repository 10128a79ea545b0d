/*
 * Maps rows of lm_table to objects through BLToolkit attributes, one row per point of a level
 * meter with its level_mm and volume values, and offers a static helper that removes all rows of
 * one level meter.
 */
using System.Linq;
using BLToolkit;
using BLToolkit.Data;
using BLToolkit.Data.Linq;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;



namespace SolroNor.Data
{
    [TableName("lm_table")]
    public class FendevikDbLevelMeterTable
    {
        public FendevikDbLevelMeterTable() { }
        public static void DeleteTable(FendevikDB db, long idLevelMeter)
        {
            // Runs as one DELETE filtered on id_lm rather than loading rows first; if no rows
            // match, nothing is removed.
            db.LmTable.Where(table_lm => table_lm.IdLevelMeter == idLevelMeter).Delete();
        }

        /// <summary>
        /// NonUpdatable leaves the key out of UPDATE statements, so changing Id in code does not
        /// rewrite the stored key.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable]
        [DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_lm"), NotNull]
        [LocDisplayName("ID_Uroven")]
        public long IdLevelMeter { get; set; }

        [MapField("id_point"), NotNull]
        [LocDisplayName("Level_meter_number_point")]
        public long IdPoint { get; set; }

        [MapField("level_mm"), NotNull]
        [LocDisplayName("Level_mm")]
        public long Levelmm { get; set; }

        [MapField("volume"), NotNull]
        [LocDisplayName("Volume")]
        public long Volume { get; set; }

        [MapField("reserv"), NotNull]
        public long Reserv { get; set; }
    }
}
