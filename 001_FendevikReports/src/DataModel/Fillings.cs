/*
 * Maps only the id and date_time columns of public.fillings; the time stays a raw long, so callers
 * convert it themselves.
 */
namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Заправка (таблица fillings); дата в ticks.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("fillings", Schema = "public")]
    public class Fillings
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("date_time")]
        public long DateFilling { get; set; }
    }
}
