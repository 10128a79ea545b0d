using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Остатки лимитов автомобиля (общие для всех контроллеров).
    /// </summary>
    [TableName("cars_limit2")]
    public class FendevikDbCarsLimit2
    {
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_car"), NotNull]
        public long IdCar { get; set; }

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
        /// Дата чтения в ticks
        /// </summary>
        [MapField("date_read"), NotNull]
        public long DateRead { get; set; }

        /// <summary>
        /// Частично ли вычитан лимит на контроллер
        /// </summary>
        [MapField("limit_changed"), NotNull]
        public long LimitChanged { get; set; }

        /// <summary>
        /// 0 - месячный лимит, 1 - абсолютный
        /// </summary>
        [MapField("type_limit"), NotNull]
        public int TypeLimit { get; set; }

        [MapField("absolut_limit"), NotNull]
        public decimal AbsolutLimit { get; set; }
    }
}
