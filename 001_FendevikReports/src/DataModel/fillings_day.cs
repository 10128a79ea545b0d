/*
 * Maps rows of public.fillings_day for two mapping layers: the DataAnnotations attributes and
 * BLToolkit's TableName, which names the view when FendevikDBReports.Fillings_days calls GetTable.
 * Each row carries an organization, a date, a fuel name, a litre total, and an optional price and
 * sum.
 */
namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Заправки организации, сведённые по дням и топливу (представление fillings_day).
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("fillings_day", Schema = "public")]
    [BLToolkit.DataAccess.TableName("fillings_day")]
    public class fillings_day
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long id { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("id_org")]
        public long id_org { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("fulldate")]
        public System.DateTime fulldate { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("fuel_name")]
        public string fuel_name { get; set; }

        /// <summary>
        /// price and summ are nullable, so they can come back as null; litresum cannot.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("price")]
        public double? price { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("litresum")]
        public double litresum { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("summ")]
        public double? summ { get; set; }
    }
}
