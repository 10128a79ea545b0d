/*
 * Maps one row of fuel_dispensing_synchronization. Each row pairs a controller, a user and a
 * timestamp with two litre figures: one from the level meter and one from the journal.
 */
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.ComponentModel;

namespace SolroNor.Source.Data
{
    [TableName("fuel_dispensing_synchronization")]
    public class FendevikDBFuelDispensingSync
    {
        /// <summary>
        /// Every mapped column except Id gets an explicit zero here, the same value the language
        /// default would already give.
        /// </summary>
        public FendevikDBFuelDispensingSync()
        {
            DateTime = 0L;
            Id_controller = 0L;
            Litrejournal = 0;
            Litrelvlmeter = 0;
            Iduser = 0L;
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("date_time"), DisplayName("Date_time")]
        public long DateTime { get; set; }

        [MapField("id_controller"), DisplayName("Id_controller")]
        public long Id_controller { get; set; }

        [MapField("litre_lvl_meter"), DisplayName("Litre_lvl_meter")]
        public decimal Litrelvlmeter { get; set; }

        [MapField("litre_journal"), DisplayName("Litre_Journal")]
        public decimal Litrejournal { get; set; }

        [MapField("iduser"), DisplayName("Id_user")]
        public long Iduser { get; set; }
    }
}
