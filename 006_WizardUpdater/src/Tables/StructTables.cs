/*
 * Exposes each table name used by the DDL builders as a read-only string property whose value is
 * the same text as its name. The properties hold no state, and each access yields the same
 * literal, so callers can refer to tables without repeating raw strings.
 */
namespace WizardUpdater.Tables
{
    public class StructTables
    {
        /// <summary>
        /// The property name and the returned text are separate. Renaming a property changes only
        /// the C# identifier, not the table name it returns.
        /// </summary>
        public string accounttransactions => "accounttransactions";
        public string cars => "cars";
        public string cars_limit => "cars_limit";
        public string cars_limit2 => "cars_limit2";
        public string controller_dates => "controller_dates";
        public string controllers => "controllers";
        public string event_data => "event_data";
        public string fillings => "fillings";
        public string gsm_modem_logger => "gsm_modem_logger";
        public string journal_read_params => "journal_read_params";
        public string level_meters_data => "level_meters_data";
        public string oildepots => "oildepots";
        public string organizations => "organizations";
        public string plan_fillings => "plan_fillings";
        public string plan_group_fillings => "plan_group_fillings";
        public string plan_tank_fillings => "plan_tank_fillings";
        public string pourings => "pourings";
        public string pourings2 => "pourings2";
        public string sections => "sections";
        public string tanks => "tanks";
        public string trk_summator => "trk_summator";
        public string users => "users";
        public string users_limit => "users_limit";
        public string users_limit2 => "users_limit2";


        public StructTables() { }


        }
}
