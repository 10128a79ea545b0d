/*
 * Maps rows of the auto_report_config table in the public schema to objects through data
 * annotation attributes. Each property is tied to the column named in its Column attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SolroNor.AutoReports.ModelsConfig
{
    [Table("auto_report_config", Schema = "public")]
    public class ModelConfig
    {
        [Key]
        [Column("id")]
        public long Id { get; set; }

        [Column("report_type_config")]
        public Int64 TypeReports { get; set; }

        [Column("report_name_config")]
        public String NameConfig { get; set; }

        /// <summary>
        /// Unlike Id and TypeReports, the id_* columns map to strings. Among the filter columns,
        /// only IdFilterSum is an integer.
        /// </summary>
        [Column("id_controllers")]
        public String ControllersID { get; set; }

        [Column("id_users")]    
        public String UsersID { get; set; }

        [Column("id_cars")]     
        public String CarsID { get; set; }

        [Column("id_orgs")]
        public String OrgsID { get; set; }

        [Column("id_org_sum")]     
        public String OrgSum { get; set; }

        [Column("id_filter_sum")]
        public int IdFilterSum { get; set; }

        [Column("id_org_transaction")]
        public String OrgIDTransaction { get; set; }

    }



}
