/*
 * Maps one row of the BLToolkit table "sections" to a mutable object with one property per column,
 * where each row is one section of a tank. The constructor seeds default alarm limits. Of the
 * eight "Use" switches, it turns on only the fill pair (90 and 10). SectionCriticalLevel copies
 * the 24 limit-and-switch columns into and out of this type. Clone gives callers a detached copy
 * that they can edit before saving.
 */
using BLToolkit.Mapping;
using BLToolkit.DataAccess;

namespace SolroNor.Data
{
    [TableName("sections")]
    public class DbTankSections
    {
        /// <summary>
        /// Makes a shallow copy through MemberwiseClone. Every member is a number, a bool or a
        /// string, so the copy shares only string references. Callers must cast the returned object
        /// back to DbTankSections.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Columns that are not assigned here stay at the CLR default of 0: Id, IdTank,
        /// IdTableCalibration, PeakVolume, FuelBalance, FuelBalanceController, DateReadController,
        /// VolumeLowInvoice and IndexOfSection.
        /// </summary>
        public DbTankSections()
        {
            IdLevelMeter = 0;
            // The fuel type starts at 1, not 0. This is the only foreign key that gets a non-zero
            // default.
            IdFuelType = 1;
            Height2 = 0;
            LevelHeightLow = 0;
            LevelHeightUp = 0;
            VolumeLow = 0;
            VolumeUp = 0;
            Volume = 0;
            // A fixed default label, which the caller can overwrite with the section's own
            // description.
            Description = "Секция";
            Note = string.Empty;
            LevelUp = 0;
            LevelLow = 0;
            LevelUse = false;
            TemperatureUp = 0;
            TemperatureLow = 0;
            TemperatureUse = false;
            // With these defaults, a new section checks only the fill pair: FillUp is 90, FillLow
            // is 10 and FillUse is true. The other seven "Use" flags stay false.
            FillUp = 90;
            FillLow = 10;
            FillUse = true;
            AllVolumeUp = 0;
            AllVolumeLow = 0;
            AllVolumeUse = false;
            MassUp = 0;
            MassLow = 0;
            MassUse = false;
            DensityLow = 0;
            DensityUp = 0;
            DensityUse = false;
            FuelVolumeLow = 0;
            FuelVolumeUp = 0;
            FuelVolumeUse = false;
            LevelWaterLow = 0;
            LevelWaterUp = 0;
            LevelWaterUse = false;
            ControlLevel = 0;
            // A freshly built object carries 1 in the "deleted" column. A row inserted straight
            // from new DbTankSections() keeps 1 unless the caller sets IsDeleted first.
            IsDeleted = 1;
            DateDelete = 0;
            VolumeDelta = 0;            
        }

        /// <summary>
        /// PrimaryKey marks the row key. NonUpdatable keeps BLToolkit from writing this column in
        /// updates, so changing Id in code does not change the stored key.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable]
        public long Id { get; set; }

        [MapField("id_tank"), NotNull]
        public long IdTank { get; set; }

        /// <summary>
        /// The property name differs from the column "id_fuels_type". Queries written by hand must
        /// use the column name.
        /// </summary>
        [MapField("id_fuels_type"), NotNull]
        public long IdFuelType { get; set; }

        /// <summary>
        /// This property has no NotNull attribute, unlike most numeric columns here.
        /// IdTableCalibration, Description, Note and IndexOfSection also lack it.
        /// </summary>
        [MapField("id_level_meter")]
        public long IdLevelMeter { get; set; }
        /// <summary>
        /// The property name Height2 maps to the plain column "height".
        /// </summary>
        [MapField("height"), NotNull]
        public double Height2 { get; set; }

        [MapField("level_height_low"), NotNull]
        public double LevelHeightLow { get; set; }

        [MapField("level_height_up"), NotNull]
        public double LevelHeightUp { get; set; }

        [MapField("volume_low"), NotNull]
        public double VolumeLow { get; set; }

        [MapField("volume_up"), NotNull]
        public double VolumeUp { get; set; }

        [MapField("volume"), NotNull]
        public double Volume { get; set; }

        [MapField("id_calibration")]
        public long IdTableCalibration { get; set; }

        [MapField("description")]
        public string Description { get; set; }

        [MapField("note")]
        public string Note { get; set; }

        [MapField("level_up"), NotNull]
        public double LevelUp { get; set; }

        [MapField("level_low"), NotNull]
        public double LevelLow { get; set; }

        [MapField("level_use"), NotNull]
        public bool LevelUse { get; set; }

        [MapField("temperature_up"), NotNull]
        public double TemperatureUp { get; set; }

        [MapField("temperature_low"), NotNull]
        public double TemperatureLow { get; set; }

        [MapField("temperature_use"), NotNull]
        public bool TemperatureUse { get; set; }

        [MapField("fill_up"), NotNull]
        public double FillUp { get; set; }

        [MapField("fill_low"), NotNull]
        public double FillLow { get; set; }

        [MapField("fill_use"), NotNull]
        public bool FillUse { get; set; }

        [MapField("all_volume_up"), NotNull]
        public double AllVolumeUp { get; set; }

        [MapField("all_volume_low"), NotNull]
        public double AllVolumeLow { get; set; }

        [MapField("all_volume_use"), NotNull]
        public bool AllVolumeUse { get; set; }

        [MapField("mass_up"), NotNull]
        public double MassUp { get; set; }

        [MapField("mass_low"), NotNull]
        public double MassLow { get; set; }

        [MapField("mass_use"), NotNull]
        public bool MassUse { get; set; }

        [MapField("density_low"), NotNull]
        public double DensityLow { get; set; }

        [MapField("density_up"), NotNull]
        public double DensityUp { get; set; }

        [MapField("density_use"), NotNull]
        public bool DensityUse { get; set; }

        [MapField("fuel_volume_low"), NotNull]
        public double FuelVolumeLow { get; set; }

        [MapField("fuel_volume_up"), NotNull]
        public double FuelVolumeUp { get; set; }

        [MapField("fuel_volume_use"), NotNull]
        public bool FuelVolumeUse { get; set; }

        [MapField("level_water_low"), NotNull]
        public double LevelWaterLow { get; set; }

        [MapField("level_water_up"), NotNull]
        public double LevelWaterUp { get; set; }

        [MapField("level_water_use"), NotNull]
        public bool LevelWaterUse { get; set; }

        /// <summary>
        /// Stored as a long, not a bool, even though the matching "Use" limits in this class are
        /// bools.
        /// </summary>
        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        [MapField("date_delete"), NotNull]
        public long DateDelete { get; set; }

        [MapField("control_level"), NotNull]
        public long ControlLevel { get; set; }

        [MapField("peak_volume"), NotNull]
        public double PeakVolume { get; set; }

        [MapField("fuel_balance"), NotNull]
        public double FuelBalance { get; set; }

        [MapField("fuel_balance_controller"), NotNull]
        public double FuelBalanceController { get; set; }

        [MapField("date_read_controller"), NotNull]
        public long DateReadController { get; set; }

        [MapField("volume_low_invoice"), NotNull]
        public long VolumeLowInvoice { get; set; }

        [MapField("volume_delta"), NotNull]
        public long VolumeDelta { get; set; }

        /// <summary>
        /// The property name IndexOfSection maps to the column "number_section".
        /// </summary>
        [MapField("number_section")]
        public long IndexOfSection { get; set; }

    }
}
