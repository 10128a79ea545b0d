/*
 * Maps rows of the public.cars table to objects for report selection lists. Key, number, model,
 * limits, deleted flag and organization id come from columns; Checked and OrganizationName are
 * NotMapped, so they exist only in memory and are filled by the code that builds a list.
 */
namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Автомобиль для отчётов (таблица cars). Checked - отметка в списке выбора.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("cars", Schema = "public")]
    public class Car
    {
        /// <summary>
        /// Not a column, so a car read from the table starts with Checked false.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool Checked { get; set; }

        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("number")]
        public string Number { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("model")]
        public string Model { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("day_limit")]
        public long DayLimit { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("month_limit")]
        public long MonthLimit { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("deleted")]
        public long Deleted { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("id_org")]
        public long IdOrg { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string OrganizationName { get; set; }
    }
}
