namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Заправка с месяцем заправки (представление fillings_month).
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("fillings_month", Schema = "public")]
    public class fillings_month
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("id_org")]
        public long? id_org { get; set; }
    }
}
