namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Заправка с днём заправки (представление fillings_day).
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("fillings_day", Schema = "public")]
    public class fillings_day
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("id_org")]
        public long? id_org { get; set; }
    }
}
