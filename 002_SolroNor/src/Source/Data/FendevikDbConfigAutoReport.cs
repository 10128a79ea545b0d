/*
 * Maps one row of auto_report_config. Each row is a saved configuration for an automatic report: a
 * report type, a name, and several filter selections stored as text columns. The constructor gives
 * every NotNull string column an empty value and sets the type and sum filter to zero. A freshly
 * created object can therefore be inserted before every field has been chosen. Id is the primary
 * key and is marked NonUpdatable, so BLToolkit leaves it out of updates.
 */
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using System.ComponentModel;

namespace SolroNor.Source.Data
{
    [TableName("auto_report_config")]
    public class FendevikDbConfigAutoReport
    {
        public FendevikDbConfigAutoReport()
        {
            // Zero selects the first report variant listed on TypeReports, so a new configuration
            // defaults to that report until changed.
            TypeReports = 0;
            NameConfig = string.Empty;
            ControllersID = string.Empty;
            UsersID = "";
            CarsID = "";
            OrgsID = "";
            OrgSum = "";
            OrgIDTransaction = "";
            NameOrgFilter = "";
            NameGroupFilter = "";
            IdFilterSum = 0;
            TanksID = "";
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// Варианты конетнта отчёта:
        /// 0 - Общий по организациям
        /// 1 - Сум автомобилю
        /// 2 - Сум д\с
        /// 3 - Сум по топливу\водителю
        /// 4 - Сум по организациям
        /// 5 - Сум отчёт по топливному резервуару
        /// 6 - Дозы за период
        /// </summary>
        [MapField("report_type_config"), NotNull, DisplayName("Report_Type_Config")]
        public long TypeReports { get; set; }

        /// <summary>
        /// Имя конфига
        /// </summary>
        [MapField("report_name_config"), NotNull, DisplayName("Report_Name_Config")]
        public string NameConfig { get; set; }

        /// <summary>
        /// The controller selection is held as one text column rather than a numeric key. The user,
        /// car, organisation and tank columns below are stored the same way.
        /// </summary>
        [MapField("id_controllers"), NotNull, DisplayName("Id_Controllers")]
        public string ControllersID { get; set; }

        [MapField("id_users"), NotNull, DisplayName("Id_Users")]
        public string UsersID { get; set; }

        [MapField("id_cars"), NotNull, DisplayName("Id_Cars")]
        public string CarsID { get; set; }

        [MapField("id_orgs"), NotNull, DisplayName("Id_Orgs")]
        public string OrgsID { get; set; }

        [MapField("id_org_sum"), NotNull, DisplayName("Id_Orgs_Sum")]
        public string OrgSum { get; set; }

        [MapField("id_org_transaction"), NotNull, DisplayName("Id_Org_Transaction")]
        public string OrgIDTransaction { get; set; }

        [MapField("name_filter_org"), NotNull, DisplayName("Name_Filter_Org")]
        public string NameOrgFilter { get; set; }

        [MapField("name_filter_group"), NotNull, DisplayName("Name_Filter_Group")]
        public string NameGroupFilter { get; set; }

        /// <summary>
        /// IdFilterSum and IdOrgConfig are int rather than long and carry no NotNull attribute.
        /// IdOrgConfig and Is_All are not set in the constructor and start at the language default
        /// of zero.
        /// </summary>
        [MapField("id_filter_sum"), DisplayName("Id_Filter_Sum")]
        public int IdFilterSum { get; set; }

        [MapField("id_org_config"), DisplayName("Id_Org_Config")]
        public int IdOrgConfig { get; set; }

        [MapField("is_all"), NotNull, DisplayName("Is_All")]
        public long Is_All { get; set; }

        [MapField("id_tanks"), NotNull, DisplayName("Id_tanks")]
        public string TanksID { get; set; }
    }
}
