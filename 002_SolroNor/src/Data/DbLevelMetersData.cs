/*
 * Maps one row of the level_meters_data table through BLToolkit attributes: each MapField binds a
 * property to a column, and NotNull marks the columns that take no null. Every reading is stored
 * as a value column plus a bool column beside it that says whether the value may be trusted. The
 * id column is the key and is kept out of updates. IndexOnController is MapIgnore, so it exists
 * only in memory and is never read from or written to the table.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Показания уровнемера. Время измерения - в ticks, у каждого значения есть признак достоверности.
    /// </summary>
    [TableName("level_meters_data")]
    public class DbLevelMetersData
    {
        /// <summary>
        /// PrimaryKey makes Id the column that identifies the row, and NonUpdatable keeps it out of
        /// the columns written on update, so changing Id in memory does not move the stored row.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_level_meter"), NotNull]
        public long IdLevelMeter { get; set; }

        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        [MapField("id_user"), NotNull]
        public long IdUser { get; set; }

        /// <summary>
        /// Время измерения в ticks
        /// </summary>
        [MapField("date_time"), NotNull]
        public long DateMeasure { get; set; }

        /// <summary>
        /// Level and every float reading after it is followed by a bool column of the same name
        /// with a _valid suffix, and the two are read as a pair.
        /// </summary>
        [MapField("level"), NotNull]
        public float Level { get; set; }

        [MapField("level_valid"), NotNull]
        public bool LevelValid { get; set; }

        [MapField("temperature"), NotNull]
        public float Temperature { get; set; }

        [MapField("temperature_valid"), NotNull]
        public bool TemperatureValid { get; set; }

        [MapField("fill"), NotNull]
        public float Fill { get; set; }

        [MapField("fill_valid"), NotNull]
        public bool FillValid { get; set; }

        [MapField("all_volume"), NotNull]
        public float AllVolume { get; set; }

        [MapField("all_volume_valid"), NotNull]
        public bool AllVolumeValid { get; set; }

        [MapField("mass"), NotNull]
        public float Mass { get; set; }

        [MapField("mass_valid"), NotNull]
        public bool MassValid { get; set; }

        [MapField("density"), NotNull]
        public float Density { get; set; }

        [MapField("density_valid"), NotNull]
        public bool DensityValid { get; set; }

        [MapField("fuel_volume"), NotNull]
        public float FuelVolume { get; set; }

        [MapField("fuel_volume_valid"), NotNull]
        public bool FuelVolumeValid { get; set; }

        [MapField("level_water"), NotNull]
        public float LevelWater { get; set; }

        [MapField("level_water_valid"), NotNull]
        public bool LevelWaterValid { get; set; }

        /// <summary>
        /// LevelCritical is a long while the other readings are float, so it holds a whole-number
        /// state rather than a measured quantity.
        /// </summary>
        [MapField("level_critical"), NotNull]
        public long LevelCritical { get; set; }

        [MapField("level_critical_valid"), NotNull]
        public bool LevelCriticalValid { get; set; }

        /// <summary>
        /// Источник показаний: 0 - чтение уровнемеров, 1 - журнал, 2 - журнал при отпуске топлива
        /// </summary>
        [MapField("data_from"), NotNull]
        public long DataFrom { get; set; }

        /// <summary>
        /// Номер уровнемера на контроллере, по нему ищется IdLevelMeter
        /// </summary>
        [MapIgnore]
        public long IndexOnController { get; set; }
    }
}
