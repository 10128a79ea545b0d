/*
 * Maps one row of the oildepots table. Deletion is a flag plus a tick-count date, so deleted
 * depots stay in the table and any query has to filter on IsDeleted itself.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Нефтебаза (склад ГСМ) - строка таблицы oildepots.
    /// </summary>
    [TableName("oildepots")]
    public class DbOilDepots
    {
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// Name and Description carry no NotNull, so a loaded row may hold null in either.
        /// </summary>
        [MapField("name")]
        public string Name { get; set; }

        [MapField("description")]
        public string Description { get; set; }

        /// <summary>
        /// Coordinates are double here, while DbTanks maps the same latitude and longitude columns
        /// as decimal.
        /// </summary>
        [MapField("latitude")]
        public double Latitude { get; set; }

        [MapField("longitude")]
        public double Longitude { get; set; }

        /// <summary>
        /// 1 - существует, 0 - удалена
        /// </summary>
        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        /// <summary>
        /// Дата удаления в ticks
        /// </summary>
        [MapField("date_delete"), NotNull]
        public long DateDelete { get; set; }
    }
}
