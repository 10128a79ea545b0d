using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Остатки лимитов автомобиля, прочитанные из контроллера.
    /// </summary>
    [TableName("cars_limit")]
    public class FendevikDbCarsLimit
    {
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_car"), NotNull]
        public long IdCar { get; set; }

        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        [MapField("limit_month"), NotNull]
        public decimal LimitMonth { get; set; }

        [MapField("limit_day"), NotNull]
        public decimal LimitDay { get; set; }

        /// <summary>
        /// Дата последней заправки в ticks
        /// </summary>
        [MapField("date_last_filling"), NotNull]
        public long DateLastFilling { get; set; }

        /// <summary>
        /// Дата чтения из контроллера в ticks
        /// </summary>
        [MapField("date_read"), NotNull]
        public long DateRead { get; set; }
    }
}
