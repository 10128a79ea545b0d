/*
 * Recovers from a PostgreSQL missing-table error by running the matching CREATE statement.
 * SolutionCreateTable checks the error text for the given table, picks the DDL from CreateTables
 * by comparing the table name against the StructTables fields, and hands it to CreateTable.
 * CreateTable executes it on the connection held by ParametersPostgreSQL.Instance. Failures are
 * rethrown to the caller.
 */
using System;
using WizardUpdater.Args;
using WizardUpdater.Tables;
using Npgsql;

namespace WizardUpdater.Exceptions
{
    class NotExist
    {
        /// <summary>
        /// Source of the DDL strings used by the if-chain below.
        /// </summary>
        private CreateTables Tables = new CreateTables();

        /// <summary>
        /// Message must equal the undefined-table text exactly, e.g. for table cars it must read
        /// 42P01: relation "cars" does not exist. Any other message, or a name matching no
        /// StructTables field, does nothing. The chain stops at the first field equal to table, so
        /// if two fields hold the same name, the earlier one wins.
        /// </summary>
        public void SolutionCreateTable(string Message, string table, StructTables structTables)
        {
            try
            {
                if (Message == "42P01: relation \"" + table + "\" does not exist")
                {
                    if (table == structTables.accounttransactions) { CreateTable(Tables.Create_accounttransactions()); }
                    else if (table == structTables.cars) { CreateTable(Tables.CreateCars()); }
                    else if (table == structTables.cars_limit) { CreateTable(Tables.CreateCarsLimit()); }
                    else if (table == structTables.cars_limit2) { CreateTable(Tables.CreateCarsLimit2()); }
                    else if (table == structTables.controllers) { CreateTable(Tables.CreateControllers()); }
                    else if (table == structTables.controller_dates) { CreateTable(Tables.CreateController_dates()); }
                    else if (table == structTables.event_data) { CreateTable(Tables.CreateEventData()); }
                    else if (table == structTables.fillings) { CreateTable(Tables.CreateFillings()); }
                    else if (table == structTables.gsm_modem_logger) { CreateTable(Tables.CreateGsmModemLogger()); }
                    else if (table == structTables.journal_read_params) { CreateTable(Tables.CreateJournalReadParams()); }
                    else if (table == structTables.level_meters_data) { CreateTable(Tables.CreateLevelMetersData()); }
                    else if (table == structTables.oildepots) { CreateTable(Tables.CreateOildepots()); }
                    else if (table == structTables.organizations) { CreateTable(Tables.CreateOrganizations()); }
                    else if (table == structTables.plan_fillings) { CreateTable(Tables.CreatePlanFillings()); }
                    else if (table == structTables.plan_group_fillings) { CreateTable(Tables.CreatePlanGroupFillings()); }
                    else if (table == structTables.plan_tank_fillings) { CreateTable(Tables.CreatePlanTankFillings()); }
                    else if (table == structTables.pourings) { CreateTable(Tables.CreatePourings()); }
                    else if (table == structTables.pourings2) { CreateTable(Tables.CreatePourings2()); }
                    else if (table == structTables.sections) { CreateTable(Tables.CreateSections()); }
                    else if (table == structTables.tanks) { CreateTable(Tables.CreateTank()); }
                    else if (table == structTables.trk_summator) { CreateTable(Tables.CreateTrkSummator()); }
                    else if (table == structTables.users) { CreateTable(Tables.CreateUsers()); }
                    else if (table == structTables.users_limit) { CreateTable(Tables.CreateUsersLimit()); }
                    else if (table == structTables.users_limit2) { CreateTable(Tables.CreateUsersLimit2()); }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns true on success and never returns false; every error reaches the caller as an
        /// exception.
        /// </summary>
        private bool CreateTable(string Command)
        {
            try
            {
                // The return value is ignored; the call only runs before _connection is read for
                // the command.
                ParametersPostgreSQL.Instance.GetCurrentVersion();
                NpgsqlCommand cmdDDL = new NpgsqlCommand(Command, ParametersPostgreSQL.Instance._connection);
                // Runs the CREATE statement; the row count that ExecuteNonQuery returns is not
                // used for DDL.
                cmdDDL.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
