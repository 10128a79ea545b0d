/*
 * Maps one row of the tanks table through BLToolkit attributes, with column captions taken from
 * LocDisplayName. The constructor gives a new tank non-null texts and marks it as existing and
 * visible. OrganizationString is MapIgnore and only carries text for display. Clone returns a
 * shallow copy.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Резервуар. Флаг удаления: 1 - существует, 0 - удалён.
    /// </summary>
    [TableName("tanks")]
    public class DbTanks
    {
        /// <summary>
        /// Defaults are set here so a new, unsaved tank already has non-null Description and Note
        /// and IsDeleted = 1, which by the class's rule means the tank exists.
        /// </summary>
        public DbTanks()
        {
            Description = string.Empty;
            Note = string.Empty;
            IsDeleted = 1;
            Visible = 1;
        }

        /// <summary>
        /// Id is the key and is kept out of updates.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, LocDisplayName("ID")]
        public long Id { get; set; }

        [MapField("description"), LocDisplayName("Description")]
        public string Description { get; set; }

        [MapField("section_count"), NotNull, LocDisplayName("SectionCount")]
        public int SectionCount { get; set; }

        [MapField("note"), LocDisplayName("Note")]
        public string Note { get; set; }

        [MapField("id_organization"), NotNull]
        public long IdOrganization { get; set; }

        /// <summary>
        /// Latitude and Longitude are decimal here, while DbOilDepots maps the same columns as
        /// double.
        /// </summary>
        [MapField("latitude"), NotNull, LocDisplayName("Latitude")]
        public decimal Latitude { get; set; }

        [MapField("longitude"), NotNull, LocDisplayName("Longitude")]
        public decimal Longitude { get; set; }

        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        /// <summary>
        /// Дата удаления в ticks
        /// </summary>
        [MapField("date_delete"), NotNull]
        public long DateDelete { get; set; }

        [MapField("extern_code"), NotNull]
        public long ExternCode { get; set; }

        /// <summary>
        /// Резервуарный парк (group_tanks), null - вне парка
        /// </summary>
        [MapField("id_group")]
        public long? IdGroup { get; set; }

        /// <summary>
        /// 1 - показывать в списке
        /// </summary>
        [MapField("visible"), NotNull]
        public int Visible { get; set; }

        /// <summary>
        /// OrganizationString is never loaded or saved, so it stays null until code sets it.
        /// </summary>
        [MapIgnore]
        public string OrganizationString { get; set; }

        /// <summary>
        /// Every property is a value type, a nullable long or a string, so the shallow
        /// MemberwiseClone copy is independent of the original; the result must be cast back to
        /// DbTanks.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
