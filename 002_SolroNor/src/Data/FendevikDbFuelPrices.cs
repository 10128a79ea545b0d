/*
 * Maps a fuelprices row: the price of one fuel type (IdFuelType) for an organisation, stored as a
 * double, with the deleted flag and change date kept as plain numeric columns. FuelTypeName is not
 * a column, so the mapper never fills it.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Цена топлива для организации (IdOrg = 0 - цена по умолчанию) с даты DateAdd (ticks).
    /// </summary>
    [TableName("fuelprices")]
    public class FendevikDbFuelPrices
    {
        /// <summary>
        /// New prices start with IsDeleted = 1, the value the other tables here use for an existing
        /// record.
        /// </summary>
        public FendevikDbFuelPrices()
        {
            IsDeleted = 1;
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_org"), NotNull]
        public long IdOrg { get; set; }

        [MapField("id_fueltype"), NotNull]
        public long IdFuelType { get; set; }

        [MapIgnore]
        public string FuelTypeName { get; set; }

        [MapField("price"), NotNull]
        public double Price { get; set; }

        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        [MapField("date_add"), NotNull]
        public long DateAdd { get; set; }

        [MapField("date_change_config"), NotNull]
        public long DateChangeConfig { get; set; }
    }
}
