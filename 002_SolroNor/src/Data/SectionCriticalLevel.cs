/*
 * Carries the alarm limits of one tank section apart from its database row. There are eight
 * measured quantities, and each has a pair of limits plus a "Use" switch, 24 values in all.
 * FromDbTankSections fills this object from a DbTankSections, and ToDbTankSections writes the same
 * 24 values back into an existing row object. Columns outside these groups, such as ids, volumes
 * or IsDeleted, are neither read nor touched, so a round trip changes only the limits. Only
 * MassUse carries a mapping attribute here.
 */
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    public class SectionCriticalLevel
    {
        public double LevelUp { get; set; }
        public double LevelLow { get; set; }
        public bool LevelUse { get; set; }

        public double TemperatureUp { get; set; }
        public double TemperatureLow { get; set; }
        public bool TemperatureUse { get; set; }

        public double FillUp{ get; set; }
        public double FillLow { get; set; }
        public bool FillUse { get; set; }

        public double AllVolumeUp { get; set; }
        public double AllVolumeLow { get; set; }
        public bool AllVolumeUse { get; set; }

        public double MassUp { get; set; }
        public double MassLow { get; set; }

        /// <summary>
        /// This is the one property in the class with MapField and NotNull. The other 23 have no
        /// mapping attributes.
        /// </summary>
        [MapField("mass_use"), NotNull]
        public bool MassUse { get; set; }

        public double DensityLow { get; set; }
        public double DensityUp { get; set; }
        public bool DensityUse { get; set; }

        public double FuelVolumeLow { get; set; }
        public double FuelVolumeUp { get; set; }
        public bool FuelVolumeUse { get; set; }

        public double LevelWaterLow { get; set; }
        public double LevelWaterUp { get; set; }
        public bool LevelWaterUse { get; set; }

        /// <summary>
        /// Overwrites the 24 limit fields of the given row object in place and returns nothing. The
        /// caller must still save that object through the data layer. A null argument throws
        /// NullReferenceException on the first assignment. For example, if FillUse is false here,
        /// the row's fill check is turned off even when its constructor default was true.
        /// </summary>
        public void ToDbTankSections(DbTankSections dbSection)
        {
            dbSection.LevelUp = LevelUp;
            dbSection.LevelLow = LevelLow;
            dbSection.LevelUse = LevelUse;

            dbSection.TemperatureUp = TemperatureUp;
            dbSection.TemperatureLow = TemperatureLow;
            dbSection.TemperatureUse = TemperatureUse;

            dbSection.FillUp= FillUp;
            dbSection.FillLow = FillLow;
            dbSection.FillUse = FillUse;

            dbSection.AllVolumeUp = AllVolumeUp;
            dbSection.AllVolumeLow = AllVolumeLow;
            dbSection.AllVolumeUse = AllVolumeUse;

            dbSection.MassUp = MassUp;
            dbSection.MassLow = MassLow;
            dbSection.MassUse = MassUse;

            dbSection.DensityLow = DensityLow;
            dbSection.DensityUp = DensityUp;
            dbSection.DensityUse = DensityUse;

            dbSection.FuelVolumeLow = FuelVolumeLow;
            dbSection.FuelVolumeUp= FuelVolumeUp;
            dbSection.FuelVolumeUse = FuelVolumeUse;

            dbSection.LevelWaterLow = LevelWaterLow;
            dbSection.LevelWaterUp = LevelWaterUp;
            dbSection.LevelWaterUse = LevelWaterUse;
        }

        /// <summary>
        /// Copies the 24 limit fields from the row into this object, in the same grouping that
        /// ToDbTankSections uses. Reading a freshly constructed DbTankSections gives FillUp 90,
        /// FillLow 10 and FillUse true, and all other values are zero or false. A null argument
        /// throws NullReferenceException.
        /// </summary>
        public void FromDbTankSections(DbTankSections dbSection)
        {
            LevelUp = dbSection.LevelUp;
            LevelLow = dbSection.LevelLow;
            LevelUse = dbSection.LevelUse;

            TemperatureUp = dbSection.TemperatureUp;
            TemperatureLow = dbSection.TemperatureLow;
            TemperatureUse = dbSection.TemperatureUse;

            FillUp = dbSection.FillUp;
            FillLow = dbSection.FillLow;
            FillUse = dbSection.FillUse;

            AllVolumeUp = dbSection.AllVolumeUp;
            AllVolumeLow = dbSection.AllVolumeLow;
            AllVolumeUse = dbSection.AllVolumeUse;

            MassUp = dbSection.MassUp;
            MassLow = dbSection.MassLow;
            MassUse = dbSection.MassUse;

            DensityLow = dbSection.DensityLow;
            DensityUp = dbSection.DensityUp;
            DensityUse = dbSection.DensityUse;

            FuelVolumeLow = dbSection.FuelVolumeLow;
            FuelVolumeUp = dbSection.FuelVolumeUp;
            FuelVolumeUse = dbSection.FuelVolumeUse;

            LevelWaterLow = dbSection.LevelWaterLow;
            LevelWaterUp = dbSection.LevelWaterUp;
            LevelWaterUse = dbSection.LevelWaterUse;
        }
    }
}
