/*
 * Brings a PostgreSQL schema up to date by running SQL scripts embedded in the assembly over the
 * connection held by ParametersPostgreSQL.Instance. A caller first calls CountAndLast on the
 * shared Instance. It reads the stored version, finds it in one of two ordered script lists and
 * keeps its index. UpdateDB then runs each later script in order and raises EventProgress after
 * each success. CreateNewDB instead runs a full creation script and a views script.
 * AlterDataBaseSQL is the one path for running a script, and the static _error it fills is what
 * CreateNewDB and UpdateDB return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Globalization;
using System.IO;
using WizardUpdater.Exceptions;
using WizardUpdater.Tables;
using Npgsql;
using System.Diagnostics;

namespace WizardUpdater.Args
{
    public class DbInitManager
    {
        /// <summary>
        /// Chooses the list that CountAndLast and UpdateDB use: VersionsNew when true, VersionsNext
        /// when false. It stays false until CountAndLast sets it.
        /// </summary>
        private bool isNewDatabase;
        /// <summary>
        /// Holds 92 entries in ascending order, from 4.1 to 5.19. UpdateDB walks this list by
        /// index, so a new script has to be appended at the end in version order. The position of
        /// 4.40 decides when UpdateDB runs the date conversion.
        /// </summary>
        public static DBVersion[] VersionsNew = new[]
        {
            new DBVersion(4, 1, "AlterTablePsql4_1.sql"),
            new DBVersion(4, 2, "AlterTablePsql4_2.sql"),
            new DBVersion(4, 3, "AlterTablePsql4_3.sql"),
            new DBVersion(4, 4, "AlterTablePsql4_4.sql"),
            new DBVersion(4, 5, "AlterTablePsql4_5.sql"),
            new DBVersion(4, 6, "AlterTablePsql4_6.sql"),
            new DBVersion(4, 7, "AlterTablePsql4_7.sql"),
            new DBVersion(4, 8, "AlterTablePsql4_8.sql"),
            new DBVersion(4, 9, "AlterTablePsql4_9.sql"),
            new DBVersion(4, 10, "AlterTablePsql4_10.sql"),
            new DBVersion(4, 11, "AlterTablePsql4_11.sql"),
            new DBVersion(4, 12, "AlterTablePsql4_12.sql"),
            new DBVersion(4, 13, "AlterTablePsql4_13.sql"),
            new DBVersion(4, 14, "AlterTablePsql4_14.sql"),
            new DBVersion(4, 15, "AlterTablePsql4_15.sql"),
            new DBVersion(4, 16, "AlterTablePsql4_16.sql"),
            new DBVersion(4, 17, "AlterTablePsql4_17.sql"),
            new DBVersion(4, 18, "AlterTablePsql4_18.sql"),
            new DBVersion(4, 19, "AlterTablePsql4_19.sql"),
            new DBVersion(4, 20, "AlterTablePsql4_20.sql"),
            new DBVersion(4, 21, "AlterTablePsql4_21.sql"),
            new DBVersion(4, 22, "AlterTablePsql4_22.sql"),
            new DBVersion(4, 23, "AlterTablePsql4_23.sql"),
            new DBVersion(4, 24, "AlterTablePsql4_24.sql"),
            new DBVersion(4, 25, "AlterTablePsql4_25.sql"),
            new DBVersion(4, 26, "AlterTablePsql4_26.sql"),
            new DBVersion(4, 27, "AlterTablePsql4_27.sql"),
            new DBVersion(4, 28, "AlterTablePsql4_28.sql"),
            new DBVersion(4, 29, "AlterTablePsql4_29.sql"),
            new DBVersion(4, 30, "AlterTablePsql4_30.sql"),
            new DBVersion(4, 31, "AlterTablePsql4_31.sql"),
            new DBVersion(4, 32, "AlterTablePsql4_32.sql"),
            new DBVersion(4, 33, "AlterTablePsql4_33.sql"),
            new DBVersion(4, 34, "AlterTablePsql4_34.sql"),
            new DBVersion(4, 35, "AlterTablePsql4_35.sql"),
            new DBVersion(4, 36, "AlterTablePsql4_36.sql"),
            new DBVersion(4, 37, "AlterTablePsql4_37.sql"),
            new DBVersion(4, 38, "AlterTablePsql4_38.sql"),
            new DBVersion(4, 39, "AlterTablePsql4_39.sql"),
            new DBVersion(4, 40, "AlterTablePsql4_40.sql"),
            new DBVersion(4, 41, "AlterTablePsql4_41.sql"),
            new DBVersion(4, 42, "AlterTablePsql4_42.sql"),
            new DBVersion(4, 43, "AlterTablePsql4_43.sql"),
            new DBVersion(4, 44, "AlterTablePsql4_44.sql"),
            new DBVersion(4, 45, "AlterTablePsql4_45.sql"),
            new DBVersion(4, 46, "AlterTablePsql4_46.sql"),
            new DBVersion(4, 47, "AlterTablePsql4_47.sql"),
            new DBVersion(4, 48, "AlterTablePsql4_48.sql"),
            new DBVersion(4, 49, "AlterTablePsql4_49.sql"),
            new DBVersion(4, 50, "AlterTablePsql4_50.sql"),
            new DBVersion(4, 51, "AlterTablePsql4_51.sql"),
            new DBVersion(4, 52, "AlterTablePsql4_52.sql"),
            new DBVersion(4, 53, "AlterTablePsql4_53.sql"),
            new DBVersion(4, 54, "AlterTablePsql4_54.sql"),
            new DBVersion(4, 55, "AlterTablePsql4_55.sql"),
            new DBVersion(4, 56, "AlterTablePsql4_56.sql"),
            new DBVersion(4, 57, "AlterTablePsql4_57.sql"),
            new DBVersion(4, 58, "AlterTablePsql4_58.sql"),
            new DBVersion(4, 59, "AlterTablePsql4_59.sql"),
            new DBVersion(4, 60, "AlterTablePsql4_60.sql"),
            new DBVersion(4, 61, "AlterTablePsql4_61.sql"),
            new DBVersion(4, 62, "AlterTablePsql4_62.sql"),
            new DBVersion(4, 63, "AlterTablePsql4_63.sql"),
            new DBVersion(4, 64, "AlterTablePsql4_64.sql"),
            new DBVersion(4, 65, "AlterTablePsql4_65.sql"),
            new DBVersion(4, 66, "AlterTablePsql4_66.sql"),
            new DBVersion(4, 67, "AlterTablePsql4_67.sql"),
            new DBVersion(4, 68, "AlterTablePsql4_68.sql"),
            new DBVersion(4, 69, "AlterTablePsql4_69.sql"),
            new DBVersion(4, 70, "AlterTablePsql4_70.sql"),
            new DBVersion(4, 71, "AlterTablePsql4_71.sql"),
            new DBVersion(4, 72, "AlterTablePsql4_72.sql"),
            new DBVersion(5, 0, "AlterTablePsql5_0.sql"),
            new DBVersion(5, 1, "AlterTablePsql5_1.sql"),
            new DBVersion(5, 2, "AlterTablePsql5_2.sql"),
            new DBVersion(5, 3, "AlterTablePsql5_3.sql"),
            new DBVersion(5, 4, "AlterTablePsql5_4.sql"),
            new DBVersion(5, 5, "AlterTablePsql5_5.sql"),
            new DBVersion(5, 6, "AlterTablePsql5_6.sql"),
            new DBVersion(5, 7, "AlterTablePsql5_7.sql"),
            new DBVersion(5, 8, "AlterTablePsql5_8.sql"),
            new DBVersion(5, 9, "AlterTablePsql5_9.sql"),
            new DBVersion(5, 10, "AlterTablePsql5_10.sql"),
            new DBVersion(5, 11, "AlterTablePsql5_11.sql"),
            new DBVersion(5, 12, "AlterTablePsql5_12.sql"),
            new DBVersion(5, 13, "AlterTablePsql5_13.sql"),
            new DBVersion(5, 14, "AlterTablePsql5_14.sql"),
            new DBVersion(5, 15, "AlterTablePsql5_15.sql"),
            new DBVersion(5, 16, "AlterTablePsql5_16.sql"),
            new DBVersion(5, 17, "AlterTablePsql5_17.sql"),
            new DBVersion(5, 18, "AlterTablePsql5_18.sql"),
            new DBVersion(5, 19, "AlterTablePsql5_19.sql")
        };
        /// <summary>
        /// Holds the 12 entries from 5.8 to 5.19, naming the same files as the tail of VersionsNew.
        /// It is used when isNewDatabase is false, so a stored version below 5.8 is never found
        /// here.
        /// </summary>
        public static DBVersion[] VersionsNext = new[]
        {
            new DBVersion(5, 8, "AlterTablePsql5_8.sql"),
            new DBVersion(5, 9, "AlterTablePsql5_9.sql"),
            new DBVersion(5, 10, "AlterTablePsql5_10.sql"),
            new DBVersion(5, 11, "AlterTablePsql5_11.sql"),
            new DBVersion(5, 12, "AlterTablePsql5_12.sql"),
            new DBVersion(5, 13, "AlterTablePsql5_13.sql"),
            new DBVersion(5, 14, "AlterTablePsql5_14.sql"),
            new DBVersion(5, 15, "AlterTablePsql5_15.sql"),
            new DBVersion(5, 16, "AlterTablePsql5_16.sql"),
            new DBVersion(5, 17, "AlterTablePsql5_17.sql"),
            new DBVersion(5, 18, "AlterTablePsql5_18.sql"),
            new DBVersion(5, 19, "AlterTablePsql5_19.sql")
        };
        /// <summary>
        /// Holds the version last read from the database by CountAndLast; it starts as 0.0 with an
        /// empty file name.
        /// </summary>
        public DBVersion _currentVersion = new DBVersion(0, 0, "");
        /// <summary>
        /// Set by CountAndLast to the list length minus the index of the stored version. For
        /// example, 4.70 in VersionsNew gives 92 - 69 = 23, and a version not in the list gives the
        /// length plus one.
        /// </summary>
        public int Count;
        /// <summary>
        /// Index of the stored version in the chosen list, or -1 when it is not found. UpdateDB
        /// starts at Last + 1, so -1 means the whole list runs. The value is 0 until CountAndLast
        /// runs, and in that case UpdateDB would start at index 1.
        /// </summary>
        private int Last;
        /// <summary>
        /// These are embedded resource names that AlterDataBaseSQL resolves under "&lt;assembly
        /// name&gt;.Scripts.". MainScript runs for "ru" and on the fallback path, and MainScriptENG
        /// runs for "en".
        /// </summary>
        private static string MainScript = "DataBaseCreateScript_PSQL.sql";
        private static string ViewsScript = "update_views_fendevik.sql";
        private static string MainScriptENG = "DataBaseCreateScript_PSQL_ENG.sql";
        /// <summary>
        /// Script name and error text of the first script that failed since CreateNewDB or UpdateDB
        /// began; empty when every script ran.
        /// </summary>
        private static string _error = "";

        #region События.

        /// <summary>
        /// Receives the version whose script has just run and the 1-based count of scripts
        /// completed so far in the current UpdateDB call.
        /// </summary>
        public delegate void Progress(DBVersion ver, int current);

        /// <summary>
        /// Raised by UpdateDB after each script that succeeds and never for the script that failed.
        /// UpdateDB checks it for null, so subscribing is optional.
        /// </summary>
        public event Progress EventProgress;

        #endregion

        #region Одиночка

        private static DbInitManager _instance = null;

        /// <summary>
        /// Created on first access and then reused. Because of this, the Count, Last, isNewDatabase
        /// and _currentVersion values set by CountAndLast are seen by a later UpdateDB on the same
        /// object.
        /// </summary>
        public static DbInitManager Instance
        {
            get
            {
                if (_instance == null) _instance = new DbInitManager();

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Picks VersionsNew when the flag is true and VersionsNext otherwise, then reads the
        /// stored version and sets Last and Count from its position. It must run before UpdateDB,
        /// which reads both the flag and Last.
        /// </summary>
        public void CountAndLast(bool isNewDatabase1)
        {
            isNewDatabase = isNewDatabase1;
            if (isNewDatabase)
            {
                _currentVersion = ParametersPostgreSQL.Instance.GetCurrentVersion();
                var last = -1;
                for (int i = 0; i < VersionsNew.Length; i++)
                {
                    // Matches on Major and Minor only and stops at the first match; the file name
                    // of the stored version plays no part.
                    if (VersionsNew[i].Major == _currentVersion.Major && VersionsNew[i].Minor == _currentVersion.Minor)
                    {
                        last = i;
                        break;
                    }
                }
                // For example, a stored 4.70 matches index 69, which gives Count = 92 - 69 = 23
                // and Last = 69. A version absent from the list, such as 0.0, leaves last at -1
                // and Count at 93.
                Count = VersionsNew.Length - last;
                Last = last;
                return;
            }

            // Runs the same search over VersionsNext. A stored 5.10 sits at index 2, so Last = 2
            // and UpdateDB resumes at 5.11. Any version before 5.8 is not in this list, so Last
            // becomes -1 and the run starts again from 5.8.
            _currentVersion = ParametersPostgreSQL.Instance.GetCurrentVersion();
            var last1 = -1;
            for (int i = 0; i < VersionsNext.Length; i++)
            {
                if (VersionsNext[i].Major == _currentVersion.Major && VersionsNext[i].Minor == _currentVersion.Minor)
                {
                    last1 = i;
                    break;
                }
            }
            Count = VersionsNext.Length - last1;
            Last = last1;
        }

        /// <summary>
        /// Builds a fresh schema from the main script chosen by the language setting, then runs the
        /// views script, which runs even when the main script failed. Returns the first script
        /// error, or an empty string when both scripts ran.
        /// </summary>
        public string CreateNewDB()
        {
            _error = "";
            try
            {
                // CultureInfo.Name is compared exactly. A specific culture such as "en-US", or any
                // other language, matches neither branch, and only the views script runs.
                CultureInfo ci = new CultureInfo(ParametrsProgrammSettings.Instance.Language);
                if (ci.Name == "en")
                {
                    AlterDataBaseSQL(MainScriptENG);
                }
                if (ci.Name == "ru")
                {
                    AlterDataBaseSQL(MainScript);
                }
                AlterDataBaseSQL(ViewsScript);
            }
            catch
            {
                // AlterDataBaseSQL catches its own errors. This path is taken when reading the
                // language setting or constructing the culture throws, for example on an unknown
                // culture name, and it falls back to MainScript.
                AlterDataBaseSQL(MainScript);
                AlterDataBaseSQL(ViewsScript);
            }
            return _error;
        }

        /// <summary>
        /// Applies the scripts after Last in list order and stops at the first script that fails,
        /// leaving later ones unapplied. Returns the failed script's name and error, or an empty
        /// string when every script ran; EventProgress tells how far the run got.
        /// </summary>
        public string UpdateDB()
        {
            // Clearing the shared error here keeps a message from an earlier call from being
            // returned again.
            _error = "";
            // Counts the scripts that succeeded in this call, so the value passed to EventProgress
            // is i + 1 for the script just finished.
            int i = 0;
            // Supplies the table names for the date conversion below and is passed on to
            // AlterDateTimeFromBinaryToTicks.
            StructTables structTables = new StructTables();
            if (isNewDatabase)
            {
                // Starts just after the stored version. With Last = 69, the first script is
                // AlterTablePsql4_71.sql at index 70. With Last = 91 (version 5.19), nothing runs
                // and an empty string is returned.
                for (int j = Last + 1; j < VersionsNew.Length; j++)
                {
                    // Before the 4.40 script runs, the stored date values in these columns are
                    // converted. The check is by version, so this happens only when the run passes
                    // 4.40, that is, when the stored version is below it or not in the list.
                    // Conversion problems do not stop the loop and do not set _error.
                    if (VersionsNew[j].Major == 4 && VersionsNew[j].Minor == 40)
                    {
                        // Each call handles one column of one table; the table name comes from
                        // StructTables and the key column is always "id".
                        AlterDateTimeFromBinaryToTicks(structTables.accounttransactions, "id", "date_delete", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.cars, "id", "last_date", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.cars, "id", "date_add", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.cars, "id", "date_change_config", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.cars, "id", "date_delete", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.cars_limit, "id", "date_read", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.cars_limit2, "id", "date_last_filling", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.cars_limit2, "id", "date_read", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.controller_dates, "id", "date_exchange", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.controller_dates, "id", "date_exchange_ok", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.controllers, "id", "date_change_config", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.controllers, "id", "date_add", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.controllers, "id", "date_delete", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.controllers, "id", "date_exchange", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.controllers, "id", "date_exchange_ok", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.event_data, "id", "event_date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.fillings, "id", "date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.gsm_modem_logger, "id", "date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.journal_read_params, "id", "date", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.level_meters_data, "id", "date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.oildepots, "id", "date_delete", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.organizations, "id", "date_add", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.organizations, "id", "date_delete", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.organizations, "id", "date_change_config", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.plan_fillings, "id", "date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.plan_group_fillings, "id", "date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.plan_tank_fillings, "id", "date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.pourings, "id", "date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.pourings, "id", "date_time_corection", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.pourings, "id", "invoice_date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.pourings2, "id", "date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.pourings2, "id", "start_date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.pourings2, "id", "end_date_time", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.pourings2, "id", "date_time_corection", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.sections, "id", "date_read_controller", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.tanks, "id", "date_delete", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.trk_summator, "id", "date_read", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.users, "id", "last_date", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.users, "id", "date_add", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.users, "id", "date_change_config", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.users, "id", "date_delete", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.users_limit, "id", "date_last_filling", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.users_limit2, "id", "date_last_filling", structTables);
                        AlterDateTimeFromBinaryToTicks(structTables.users_limit2, "id", "date_read", structTables);
                    }

                    // A failing script ends the run, and this method never advances Last. Calling
                    // UpdateDB again without CountAndLast therefore starts from the same index.
                    if (!AlterDataBaseSQL(VersionsNew[j].FileName))
                        break;
                    if (EventProgress != null)
                    {
                        EventProgress(VersionsNew[j], i + 1);
                    }

                    i++;
                }
            }
            else
            {
                // Runs the same loop over VersionsNext but without the date conversion, because
                // 4.40 is not in this list.
                for (int j = Last + 1; j < VersionsNext.Length; j++)
                {
                    if (!AlterDataBaseSQL(VersionsNext[j].FileName))
                        break;
                    if (EventProgress != null)
                    {
                        EventProgress(VersionsNext[j], i + 1);
                    }

                    i++;
                }
            }

            return _error;
        }

        /// <summary>
        /// Loads the embedded resource "&lt;assembly name&gt;.Scripts.&lt;filename&gt;" and sends
        /// the whole file as one command text, so a script may hold many statements. Any exception,
        /// including a missing resource or an SQL error, gives false instead of propagating, and the
        /// first one is kept for CreateNewDB and UpdateDB to return.
        /// </summary>
        public static bool AlterDataBaseSQL(string filename)
        {
            try
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                var nameSpace = _assembly.GetName().Name;
                // For example, with assembly name N, the file AlterTablePsql5_8.sql is looked up
                // as N.Scripts.AlterTablePsql5_8.sql. The name has to match the embedded resource
                // exactly.
                string path = nameSpace + ".Scripts." + filename;
                Stream stream = _assembly.GetManifestResourceStream(path);
                StreamReader sr = new StreamReader(stream);
                var script = sr.ReadToEnd();
                // Uses the shared connection of ParametersPostgreSQL.Instance, and no transaction
                // is started here. If that connection cannot run the command, the exception is
                // caught below and the method returns false.
                var sqlSchema = new NpgsqlCommand(script, ParametersPostgreSQL.Instance._connection);
                sqlSchema.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                // For example, if both the main script and the views script fail in CreateNewDB,
                // the main script's message is the one returned.
                if (_error == "")
                    _error = filename + ": " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Rewrites one date column of one table. It reads every (id, date) pair, decodes each
        /// negative value with DateTime.FromBinary and writes back the result's Ticks by id,
        /// leaving 0 and positive values untouched. Table and column names go into the SQL text as
        /// given. Nothing is thrown to the caller: the read is retried until it succeeds, and
        /// failed updates are retried after reconnecting.
        /// </summary>
        public static void AlterDateTimeFromBinaryToTicks(string table, string id_column, string dateTime_column, StructTables structTables)
        {
            // Holds the update statements that failed in the first pass, in order, for the retry
            // loop at the end.
            List<string> exerror = new List<string>();
            NpgsqlDataAdapter adapter;
            DataTable dataTable;
            // Repeats until Fill succeeds. A PostgresException passes the server message, table
            // name and StructTables to NotExist.SolutionCreateTable before the next try. Any other
            // error reopens the connection first.
            while (true)
            {
                NotExist exept = new NotExist();
                // Column order matters, because the row loop reads the id at index 0 and the date
                // at index 1.
                adapter = new NpgsqlDataAdapter(string.Format("SELECT {1}, {2} FROM {0}", table, id_column, dateTime_column), ParametersPostgreSQL.Instance._connection);
                dataTable = new DataTable();
                try
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    adapter.Fill(dataTable);
                    sw.Stop();
                }
                catch (PostgresException err)
                {
                    exept.SolutionCreateTable(err.Message, table, structTables);
                    continue;
                }
                catch
                {
                    ParametersPostgreSQL.Instance.ConnectionPostgreSql();
                    continue;
                }
                // Reached only after a successful Fill.
                break;
            }
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string query = "";
                try
                {
                    // ToString gives the text of the stored number. A NULL cell gives an empty
                    // string, which Convert.ToInt64 rejects, so that row goes to the catch.
                    string date = dataTable.Rows[i][1].ToString();
                    // A stored 0 is skipped without sending any statement.
                    if (date == "0")
                    {
                        continue;

                    }
                    else
                    {
                        long seconds = Convert.ToInt64(date);
                        // DateTime.ToBinary sets the top bit for a value of Local kind, so such
                        // values are negative longs. FromBinary turns one back into a local time
                        // for this machine's time zone, and Ticks gives that time's positive tick
                        // count.
                        if (seconds < 0)
                        {
                            var datetim = DateTime.FromBinary(seconds);
                            // The query is built before the command runs so that, if
                            // ExecuteNonQuery throws, the catch can queue this exact statement for
                            // the retry.
                            query = string.Format("UPDATE {0} SET {1}={2} WHERE {3}={4};", table, dateTime_column, datetim.Ticks, id_column, dataTable.Rows[i][0].ToString());
                            var sqlSchema = new NpgsqlCommand(query, ParametersPostgreSQL.Instance._connection);
                            sqlSchema.ExecuteNonQuery();
                        }
                    }
                }
                catch 
                {
                    // Each failed row reopens the connection before the loop moves on, and the
                    // statement is queued in exerror.
                    ParametersPostgreSQL.Instance.Close();
                    ParametersPostgreSQL.Instance.ConnectionPostgreSql();
                    exerror.Add(query);
                }
            }
            // i advances only on success or on InvalidOperationException, and the latter drops
            // that statement. Any other error reopens the connection and tries the same statement
            // again.
            for (int i = 0; i < exerror.Count; )
            {
                try
                {
                    var sqlSchema = new NpgsqlCommand(exerror[i], ParametersPostgreSQL.Instance._connection);
                    sqlSchema.ExecuteNonQuery();
                    i++;
                }
                catch (InvalidOperationException)
                {
                    i++;
                }
                catch
                {
                    ParametersPostgreSQL.Instance.Close();
                    ParametersPostgreSQL.Instance.ConnectionPostgreSql();
                }
            }
        }

        /// <summary>
        /// Sends a single command with one setval statement per listed table, each moving that
        /// table's id sequence from MAX(id) + 1 so that later ids drawn from those sequences come
        /// after the existing rows. Any exception, such as a listed table that does not exist,
        /// reopens the connection and returns without reporting.
        /// </summary>
        public static void error23505()
        {
            // setval with two arguments marks the value as already used, so the next nextval
            // returns one past it. For example, with MAX(id) = 10 the sequence is set to 11 and
            // the next new id is 12.
            string query = "SELECT pg_catalog.setval(pg_get_serial_sequence('accounttransactions', 'id'), " +
                           "(SELECT MAX(id) FROM accounttransactions) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('group_controllers', 'id'), " +
                           "(SELECT MAX(id) FROM group_controllers) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('fuels_type', 'id'), " +
                           "(SELECT MAX(id) FROM fuels_type) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('fuelprices', 'id'), " +
                           "(SELECT MAX(id) FROM fuelprices) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('users', 'id'), " +
                          "(SELECT MAX(id) FROM users) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('cars', 'id'), " +
                          "(SELECT MAX(id) FROM cars) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('controllers', 'id'), " +
                          "(SELECT MAX(id) FROM controllers) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('organizations', 'id'), " +
                          "(SELECT MAX(id) FROM organizations) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('group_tanks', 'id'), " +
                          "(SELECT MAX(id) FROM group_tanks) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('oildepots', 'id'), " +
                          "(SELECT MAX(id) FROM oildepots) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('controller_printer', 'id'), " +
                          "(SELECT MAX(id) FROM controller_printer) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('gsm_modem', 'id'), " +
                          "(SELECT MAX(id) FROM gsm_modem) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('trk_smart', 'id'), " +
                          "(SELECT MAX(id) FROM trk_smart) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('controller_info', 'id'), " +
                          "(SELECT MAX(id) FROM controller_info) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('trk_mechanical', 'id'), " +
                          "(SELECT MAX(id) FROM trk_mechanical) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('journal_read_params', 'id'), " +
                          "(SELECT MAX(id) FROM journal_read_params) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('journal', 'id'), " +
                          "(SELECT MAX(id) FROM journal) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('users_limit2', 'id'), " +
                          "(SELECT MAX(id) FROM users_limit2) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('cars_limit2', 'id'), " +
                          "(SELECT MAX(id) FROM cars_limit2) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('level_meters', 'id'), " +
                          "(SELECT MAX(id) FROM level_meters) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('gsm_modem_logger', 'id'), " +
                          "(SELECT MAX(id) FROM gsm_modem_logger) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('level_meters_params', 'id'), " +
                          "(SELECT MAX(id) FROM level_meters_params) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('lm_table', 'id'), " +
                          "(SELECT MAX(id) FROM lm_table) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('changes', 'id'), " +
                          "(SELECT MAX(id) FROM changes) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('tanks', 'id'), " +
                          "(SELECT MAX(id) FROM tanks) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('controller_dates', 'id'), " +
              "(SELECT MAX(id) FROM controller_dates) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('trk_summator', 'id'), " +
              "(SELECT MAX(id) FROM trk_summator) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('controller_reboot', 'id'), " +
              "(SELECT MAX(id) FROM controller_reboot) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('trk_errors', 'id'), " +
              "(SELECT MAX(id) FROM trk_errors) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('controller_users', 'id'), " +
              "(SELECT MAX(id) FROM controller_users) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('controller_cars', 'id'), " +
              "(SELECT MAX(id) FROM controller_cars) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('users_limit', 'id'), " +
              "(SELECT MAX(id) FROM users_limit) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('cars_limit', 'id'), " +
              "(SELECT MAX(id) FROM cars_limit) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('level_meters_data', 'id'), " +
              "(SELECT MAX(id) FROM level_meters_data) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('pourings', 'id'), " +
              "(SELECT MAX(id) FROM pourings) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('sections', 'id'), " +
              "(SELECT MAX(id) FROM sections) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('plan_fillings', 'id'), " +
              "(SELECT MAX(id) FROM plan_fillings) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('pourings2', 'id'), " +
              "(SELECT MAX(id) FROM pourings2) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('change_param_trk_work', 'id'), " +
              "(SELECT MAX(id) FROM change_param_trk_work) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('plan_tank_fillings', 'id'), " +
              "(SELECT MAX(id) FROM plan_tank_fillings) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('plan_group_fillings', 'id'), " +
              "(SELECT MAX(id) FROM plan_group_fillings) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('fillings', 'id'), " +
              "(SELECT MAX(id) FROM fillings) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('log_action_users', 'id'), " +
              "(SELECT MAX(id) FROM log_action_users) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('level_meters_report', 'id'), " +
              "(SELECT MAX(id) FROM level_meters_report) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('controller_card_reader', 'id'), " +
              "(SELECT MAX(id) FROM controller_card_reader) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('event_data', 'id'), " +
              "(SELECT MAX(id) FROM event_data) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('link_type', 'id'), " +
              "(SELECT MAX(id) FROM link_type) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('log_connects', 'id'), " +
              "(SELECT MAX(id) FROM log_connects) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('journal_v2', 'id'), " +
              "(SELECT MAX(id) FROM journal_v2) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('auto_report_config', 'id'), " +
              "(SELECT MAX(id) FROM auto_report_config) + 1); ";
            query += "SELECT pg_catalog.setval(pg_get_serial_sequence('controller_orgs', 'id'), " +
              "(SELECT MAX(id) FROM controller_orgs) + 1); ";

            try
            {
                var sqlSchema = new NpgsqlCommand(query, ParametersPostgreSQL.Instance._connection);
                sqlSchema.ExecuteNonQuery();
            }
            catch (Exception)
            {
                ParametersPostgreSQL.Instance.ConnectionPostgreSql();
                return;
            }
        }
    }
}
