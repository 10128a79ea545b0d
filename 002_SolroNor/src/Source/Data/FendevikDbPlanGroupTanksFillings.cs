/*
 * Maps one planned filling for a group of tanks in plan_group_fillings and keeps two display
 * strings in step with the stored values. Setting DateTimePlan reformats DateTimePlanString.
 * Setting IdFuelType queries the fuel type table through a new FendevikDB context to rebuild
 * FuelString. Both strings are MapIgnore, so only these setters fill them.
 */
using SolroNor.Data;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System;
using System.ComponentModel;
using System.Linq;

namespace SolroNor.Source.Data
{
    [TableName("plan_group_fillings")]
    public class FendevikDbPlanGroupTanksFillings
    {
        public FendevikDbPlanGroupTanksFillings()
        {
        }

        /// <summary>
        /// Backing fields exist so that the setters can refresh the matching display string each
        /// time a value is assigned.
        /// </summary>
        private long _dateTimePlan;
        private long _idFuel;

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapIgnore]
        [LocDisplayName("StartDate")]
        public string DateTimePlanString { get; set; }

        [MapField("litre"), NotNull]
        [LocDisplayName("PlannedConsumptL")]
        public decimal LitrePlan { get; set; }

        [MapIgnore]
        [DisplayName("Fuel")]
        public string FuelString { get; set; }

        #region Для наследования

        /// <summary>
        /// Дата и время для плана выполнения заправки
        /// </summary>
        [MapField("date_time"), NotNull]
        public long DateTimePlan
        {
            get
            {
                return _dateTimePlan;
            }
            set
            {
                _dateTimePlan = value;
                UpdateLastDateString(_dateTimePlan);
            }
        }

        /// <summary>
        /// ID группы резервуаров
        /// </summary>
        [MapField("id_group_tank"), NotNull]
        public long IdGroupTank { get; set; }

        [MapField("id_fuel_type"), NotNull]
        public long IdFuelType
        {
            get
            {
                return _idFuel;
            }
            set
            {
                _idFuel = value;

                // Every assignment runs a database lookup, so filling many objects costs one
                // context and query per object.
                UpdateFuelString(_idFuel);
            }
        }

        private void UpdateFuelString(long idFuel)
        {
            using (FendevikDB db = new FendevikDB())
            {
                var fl = db.FuelsType.Where(c => c.Id == idFuel);
                // The fallback text remains when no fuel type has this id. Count and each First
                // call run separate queries on the same filter. A match with ShortName A and
                // LongName B yields "A (B)".
                FuelString = "не известно";
                if (fl.Count() != 0)
                {
                    FuelString = fl.First().ShortName + " (" + fl.First().LongName + ")";
                }
            }
        }

        private void UpdateLastDateString(long newDate)
        {
            // Zero means no date. Any other value is read as DateTime ticks and shown as the short
            // date followed by the long time in the current culture.
            if (newDate == 0)
            {
                DateTimePlanString = "неизвестно";
                return;
            }
            else
            {
                DateTime dt = new DateTime(newDate);
                DateTimePlanString = dt.ToShortDateString() + " " + dt.ToLongTimeString();
            }
        }

        #endregion Для наследования
    }
}
