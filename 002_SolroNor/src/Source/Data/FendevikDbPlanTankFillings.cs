/*
 * Maps one planned filling for a single tank in plan_tank_fillings, and derives two display
 * strings from the stored values. The DateTimePlan setter rebuilds DateTimePlanString from the
 * tick value. The IdFuelType setter opens its own FendevikDB context and looks up the fuel type to
 * rebuild FuelString. Both display properties are MapIgnore and are only filled through these
 * setters.
 */
using SolroNor.Data;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System;
using System.ComponentModel;
using System.Linq;

namespace SolroNor.Source.Data
{
    [TableName("plan_tank_fillings")]
    public class FendevikDbPlanTankFillings
    {
        public FendevikDbPlanTankFillings()
        {
        }

        /// <summary>
        /// These fields back the two properties whose setters also refresh a display string, so
        /// they cannot be plain auto-properties.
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
        [LocDisplayName("Fuel")]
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
        /// ID резервуара
        /// </summary>
        [MapField("id_tank"), NotNull]
        public long IdTank { get; set; }

        /// <summary>
        /// ID Вида топлива
        /// </summary>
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

                // Each time IdFuelType is assigned, a context is opened and a fuel type query runs
                // before the setter returns.
                UpdateFuelString(_idFuel);
            }
        }

        private void UpdateFuelString(long idFuel)
        {
            using (FendevikDB db = new FendevikDB())
            {
                var fl = db.FuelsType.Where(c => c.Id == idFuel);
                // The default text is kept when the id matches no fuel type. Count runs one query
                // and each First runs another. ShortName A with LongName B becomes "A (B)".
                FuelString = "не известно";
                if (fl.Count() != 0)
                {
                    FuelString = fl.First().ShortName + " (" + fl.First().LongName + ")";
                }
            }
        }

        private void UpdateLastDateString(long newDate)
        {
            // A value of 0 is shown as unknown. Any other value is treated as DateTime ticks and
            // formatted as short date plus long time using the current culture.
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
