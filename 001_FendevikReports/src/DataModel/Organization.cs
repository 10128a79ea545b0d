/*
 * Maps public.organizations rows: full and short name, INN and KPP codes, deleted flag and logo
 * path. Checked is kept only in memory for selection lists.
 */
namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Организация для отчётов (таблица organizations). Checked - отметка в списке выбора.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("organizations", Schema = "public")]
    public class Organization
    {
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool Checked { get; set; }

        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }

        /// <summary>
        /// Holds the full name; the report settings form labels organizations by ShortName instead.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("name")]
        public string Name { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("short_name")]
        public string ShortName { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("inn")]
        public string Inn { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("kpp")]
        public string Kpp { get; set; }

        /// <summary>
        /// Despite its name, this is a long deleted column like those on Car, Controller and User,
        /// not a bool.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("deleted")]
        public long IsDeleted { get; set; }

        /// <summary>
        /// Путь к логотипу организации для шапки отчётов
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("report_logo_path")]
        public string ReportLogoPath { get; set; }
    }
}
