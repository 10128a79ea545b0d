/*
 * Maps rows of public.controllers for report selection: id, description, deleted flag, group id
 * and organization id are columns, while Checked and GroupName exist only in memory.
 */
namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Контроллер для отчётов (таблица controllers). GroupName заполняется из группы контроллеров.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("controllers", Schema = "public")]
    public class Controller
    {
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool Checked { get; set; }

        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("description")]
        public string Description { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("deleted")]
        public long Deleted { get; set; }

        /// <summary>
        /// Holds only the key of a group_controllers row; the readable name is not mapped here and
        /// must be copied into GroupName separately.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("id_group")]
        public long GroupID { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string GroupName { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("id_organization")]
        public long Id_org { get; set; }
    }
}
