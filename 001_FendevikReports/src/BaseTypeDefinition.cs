/*
 * Builds the database connection strings for the reports. CreateConnectionString chooses between
 * PostgreSQL and SQLite by calling AppGlobalConfigReports.UsePSQL, which returns false, so it
 * yields the SQLite string for a file in the db folder beside the assembly. The PostgreSQL
 * settings are kept in static fields that stay empty until ReadPostgreSqlConfig copies them from
 * postgresql_config.xml. That call must therefore come before CreateConnectionStringPostgreSql.
 */
using SolroNor.Settings;
using BLToolkit.EditableObjects;
using System;
using System.IO;
using System.Reflection;

namespace Fendevik.Reports
{
    class BaseTypeDefinition
    {
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        public static string DataBaseDefaultName = "solronor.db";

        /// <summary>
        /// These fields are shared by every caller of the class. ReadPostgreSqlConfig is the only
        /// method that writes them, and CreateConnectionStringPostgreSql reads them; before the
        /// first read of the config each one is an empty string.
        /// </summary>
        private static string PostgreSQLAddress = string.Empty;
        private static string PostgreSQLUser = string.Empty;
        private static string PostgreSQLPassword = string.Empty;
        private static string PostgreSQLPort = string.Empty;
        private static string PostgreSQLBase = string.Empty;

        public static string CreateConnectionString(string nameDb)
        {
            if (AppGlobalConfigReports.UsePSQL())
            {
                return CreateConnectionStringPostgreSql();
            }

            return CreateConnectionStringSQLite(nameDb);            
        }
        public static string CreateConnectionStringSQLite(string nameDb)
        {
            return string.Format("Data Source=" + GetPathToDataBase(nameDb) + "; foreign keys=true; MultipleActiveResultSets=True");
        }
        public static string CreateConnectionStringPostgreSql()
        {
            // Placeholder {4} fills both Database and EntityAdminDatabase from the same field.
            // Pooling is switched off, and both Timeout and CommandTimeout are set to 300.
            return string.Format(
                @"Server={0}; User Id={1}; Password={2}; Port={3}; Database= {4};EntityAdminDatabase={4};Pooling=false;Timeout=300;CommandTimeout=300;",
                PostgreSQLAddress, PostgreSQLUser, PostgreSQLPassword, PostgreSQLPort,
                PostgreSQLBase);
        }
        public static void ReadPostgreSqlConfig()
        {
            PostgreXmlConfig sqlConfig = new PostgreXmlConfig();
            if (!sqlConfig.ConfigExist("postgresql_config.xml"))
            {
                // A missing file is only logged, and ReadConfig and the five copies below run
                // either way.
                _logger.Error(string.Format("Не найден файл {0} с настройками подключения к БД!", "postgresql_config.xml"));
            }
            sqlConfig.ReadConfig();
            PostgreSQLAddress = sqlConfig.PostgreSQLAddress;
            PostgreSQLUser = sqlConfig.PostgreSQLUser;
            PostgreSQLPassword = sqlConfig.PostgreSQLPassword;
            // The port is stored as text so it can go straight into the format string in
            // CreateConnectionStringPostgreSql.
            PostgreSQLPort = sqlConfig.PostgreSQLPort.ToString();
            PostgreSQLBase = sqlConfig.PostgreSQLBase;
        }

        public static string GetPathToDataBase(string nameDb)
        {
            // CodeBase is a file URI; LocalPath turns it into a disk path. The database is
            // expected in a db folder beside the assembly, e.g. C:\App\db\solronor.db.
            return new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase)).LocalPath + @"\db\" + nameDb;
        }
    }
}
