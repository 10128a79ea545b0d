/*
 * Maps public.group_controllers rows to an id and a name, the name behind the GroupID that
 * Controller keeps.
 */
namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Группа контроллеров (таблица group_controllers).
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("group_controllers", Schema = "public")]
    public class ControllersGroup
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("name")]
        public string Name { get; set; }
    }
}
