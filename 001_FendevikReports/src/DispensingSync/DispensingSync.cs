/*
 * Describes a row of the fuel_dispensing_synchronization table and turns a group of filling
 * sessions into such a row. CreateDispensingSync collapses the group into one record, and
 * AddDispensingSync copies that record onto a FendevikDBFuelDispensingSync and inserts it through
 * a FendevikDBReports connection opened for that call. Neither method reads the instance it is
 * called on, so a caller creates an empty DispensingSync just to call them and passes the created
 * record back in.
 */
using Fendevik.Reports.FendevikDB;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using BLToolkit.Data.Linq;
using NLog;
using SolroNor.Data;

namespace Fendevik.Reports.DispensingSync
{
    [Table("fuel_dispensing_synchronization")]
    public class DispensingSync
    {
        [Key]
        [Column("id")]
        public long Id { get; set; }

        [Column("date_time")]
        public long DateTime { get; set; }

        [Column("id_controller")]
        public long IdController { get; set; }

        [Column("litre_lvl_meter")]
        public decimal Litrelvlmeter { get; set; }

        [Column("litre_journal")]
        public decimal Litrejournal { get; set; }

        [Column("iduser")]
        public long Iduser { get; set; }

        public void AddDispensingSync(DispensingSync structDispensing)
        {
            using (var dataBase = new FendevikDBReports())
            {
                var _stateField = new FendevikDBFuelDispensingSync();
                _stateField.DateTime = structDispensing.DateTime;
                _stateField.Id_controller = structDispensing.IdController;
                _stateField.Litrelvlmeter = structDispensing.Litrelvlmeter;
                _stateField.Litrejournal = structDispensing.Litrejournal;
                _stateField.Iduser = structDispensing.Iduser;
                // Id is not copied onto the row before the insert. The int that Insert returns is
                // stored only on the local row object, so structDispensing.Id keeps whatever value
                // it had.
                int id = dataBase.Insert(_stateField);
                _stateField.Id = id;
            }
        }
        /// <summary>
        /// The fields come from different entries of the group. DateTime and Iduser are taken from
        /// the first entry whose date or user is nonzero, so First throws InvalidOperationException
        /// when no entry has one.
        /// </summary>
        public DispensingSync CreateDispensingSync(List<SyncLevelAndFilling> syncLevelAndFilling, long id_controller)
        {
            // Litrejournal sums the raw filling values, which are in hundredths, and divides once:
            // fillings 5000 and 2550 give 7550 / 100 = 75.50.
            var _dispensingSync = new DispensingSync
            {
                DateTime = syncLevelAndFilling.Where(c => c.date != 0).Select(c => c.date).First(),
                IdController = id_controller,
                Litrelvlmeter = SumlevelMeters(syncLevelAndFilling),
                Litrejournal = syncLevelAndFilling.Sum(c => c.filling) / 100,
                Iduser = syncLevelAndFilling.Where(c => c.user != 0).Select(c => c.user).First()

            };
            return _dispensingSync;
        }

        /// <summary>
        /// For each entry and each of its four meter slots, adds the drop level_start - level_end.
        /// A slot counts only if haslevelMeter is set and both readings are nonzero. An empty list
        /// gives 0.
        /// </summary>
        private decimal SumlevelMeters(List<SyncLevelAndFilling> syncLevelAndFilling)
        {
            decimal result = 0;

            for (int i = 0; i < syncLevelAndFilling.Count; i++)
            {
                // Example: start 1200 and end 1150 add 50, while start 1200 with end 0 adds
                // nothing.
                if (syncLevelAndFilling[i].syncLevel_1.haslevelMeter & syncLevelAndFilling[i].syncLevel_1.level_start != 0 &
                    syncLevelAndFilling[i].syncLevel_1.level_end != 0)
                {
                    result += syncLevelAndFilling[i].syncLevel_1.level_start - syncLevelAndFilling[i].syncLevel_1.level_end;
                }
                if (syncLevelAndFilling[i].syncLevel_2.haslevelMeter & syncLevelAndFilling[i].syncLevel_2.level_start != 0 &
                    syncLevelAndFilling[i].syncLevel_2.level_end != 0)
                {
                    result += syncLevelAndFilling[i].syncLevel_2.level_start - syncLevelAndFilling[i].syncLevel_2.level_end;
                }
                if (syncLevelAndFilling[i].syncLevel_3.haslevelMeter & syncLevelAndFilling[i].syncLevel_3.level_start != 0 &
                    syncLevelAndFilling[i].syncLevel_3.level_end != 0)
                {
                    result += syncLevelAndFilling[i].syncLevel_3.level_start - syncLevelAndFilling[i].syncLevel_3.level_end;
                }
                if (syncLevelAndFilling[i].syncLevel_4.haslevelMeter & syncLevelAndFilling[i].syncLevel_4.level_start != 0 &
                    syncLevelAndFilling[i].syncLevel_4.level_end != 0)
                {
                    result += syncLevelAndFilling[i].syncLevel_4.level_start - syncLevelAndFilling[i].syncLevel_4.level_end;
                }
            }

            return result;
        }
    }
}
