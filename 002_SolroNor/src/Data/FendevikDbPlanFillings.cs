/*
 * Maps one plan_fillings row, bound to columns only through BLToolkit attributes: the planned
 * litres of one fuel type for an organisation at a point in time. The litres are a decimal, so
 * fractional amounts are kept exactly.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// План заправок организации по типу топлива.
    /// </summary>
    [TableName("plan_fillings")]
    public class FendevikDbPlanFillings
    {
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_org"), NotNull]
        public long IdOrg { get; set; }

        /// <summary>
        /// Дата плана в ticks
        /// </summary>
        [MapField("date_time"), NotNull]
        public long DateTimePlan { get; set; }

        [MapField("litre"), NotNull]
        public decimal LitrePlan { get; set; }

        [MapField("id_fuel_type"), NotNull]
        public long IdFuelType { get; set; }
    }
}
