/*
 * Maps one row of the fillings table. DeleteTwoFillings removes repeated fillings by running raw
 * SQL on the shared FendevikDBConnection connection instead of going through the mapper.
 */
using System.Data.Common;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using SolroNor.Source.Data;

namespace SolroNor.Data
{
    [TableName("fillings")]
    public class DbFillings
    {
        public DbFillings() { }

        [MapField("id"), PrimaryKey, NonUpdatable]
        public long Id { get; set; }

        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        [MapField("id_user"), NotNull]
        public long IdUser { get; set; }

        /// <summary>
        /// With NullValue(0L), a NULL id_car reads as 0 and a 0 is written back as NULL.
        /// </summary>
        [MapField("id_car"), NullValue(0L)]
        public long IdCar { get; set; }

        [MapField("id_fuel"), NotNull]
        public long IdFuel { get; set; }

        [MapField("date_time"), NotNull]
        public long DateFilling { get; set; }

        [MapField("litre"), NotNull]
        public double Litre { get; set; }

        [MapField("impulse"), NotNull]
        public long Impulse { get; set; }

        [MapField("impulse_count"), NotNull]
        public long ImpulsePerLitre { get; set; }

        [MapField("adjusting_factor"), NotNull]
        public long AdjustingFactor { get; set; }

        [MapField("fill_dosimeter"), NotNull]
        public long FillDosimeter { get; set; }

        [MapField("power_off"), NotNull]
        public long PowerOff { get; set; }
             
        [MapField("id_tank"), NotNull]
        public long IdTank { get; set; }

        [MapField("count_error_link"), NotNull]
        public long CountErrorLink { get; set; }

        [MapField("state_end"), NotNull]
        public long StateEnd { get; set; }

        [MapField("level_data_start"), NotNull]
        public long LevelDataStart { get; set; }

        [MapField("level_data_end"), NotNull]
        public long LevelDataEnd { get; set; }

        [MapField("trk_error"), NotNull]
        public int TrkError { get; set; }

        [MapField("sleeve"), NotNull]
        public int Sleeve { get; set; }

        [MapField("is_check_video"), NotNull]
        public int IsCheckVideo { get; set; }

        [MapField("id_video"), NotNull]
        public long IdVideo { get; set; }

        /// <summary>
        /// Uses PostgreSQL's DELETE ... USING self-join. Among rows with equal date_time,
        /// id_controller and litre, only the lowest id survives. If ids 5, 9 and 12 match on those
        /// columns, 9 and 12 are deleted and 2 is returned. The shared connection is used as it is,
        /// so it must already be open.
        /// </summary>
        public static int DeleteTwoFillings()
        {
            DbCommand cmd = FendevikDBConnection.Connection.CreateCommand();
            cmd.CommandText = "DELETE FROM fillings a USING fillings b WHERE a.id > b.id AND a.date_time = b.date_time AND a.id_controller = b.id_controller AND a.litre = b.litre";
            return cmd.ExecuteNonQuery();
        }
    }



}
