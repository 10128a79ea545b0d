using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using Npgsql;
using SolroNor.Source.Data;

namespace SolroNor.Data
{
    /// <summary>
    /// Подключение программы к БД: строки подключения (PostgreSQL из postgresql_config.xml или файл SQLite),
    /// проверка подключения, требуемая версия БД. Тот же порядок, что у отчётов (Fendevik.Reports.BaseTypeDefinition).
    /// </summary>
    public class DataBaseManager
    {
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Версия структуры БД, с которой работает программа (её пишет скрипт WizardUpdater).
        /// </summary>
        public const long REQUIRED_MAJOR = 5;
        public const long REQUIRED_MINOR = 19;

        public static string DataBaseDefaultName = "solronor.db";

        /// <summary>
        /// Последняя построенная строка подключения (для отчётов и экспорта).
        /// </summary>
        public static string ConnectionString { get; private set; } = string.Empty;

        /// <summary>
        /// Пусты до ReadPostgreSqlConfig.
        /// </summary>
        private static string PostgreSQLAddress = string.Empty;
        private static string PostgreSQLUser = string.Empty;
        private static string PostgreSQLPassword = string.Empty;
        private static string PostgreSQLPort = string.Empty;
        private static string PostgreSQLBase = string.Empty;

        public static string CreateConnectionString(string nameDb)
        {
            ConnectionString = AppGlobalConfig.UsePSQL() ? CreateConnectionStringPostgreSql() : CreateConnectionStringSQLite(nameDb);
            return ConnectionString;
        }

        public static string CreateConnectionStringSQLite(string nameDb)
        {
            return string.Format("Data Source=" + GetPathToDataBase(nameDb) + "; foreign keys=true; MultipleActiveResultSets=True");
        }

        public static string CreateConnectionStringPostgreSql()
        {
            return string.Format(
                @"Server={0}; User Id={1}; Password={2}; Port={3}; Database= {4};Pooling=false;Timeout=300;CommandTimeout=300;",
                PostgreSQLAddress, PostgreSQLUser, PostgreSQLPassword, PostgreSQLPort,
                PostgreSQLBase);
        }

        /// <summary>
        /// Параметры подключения из postgresql_config.xml; нет файла - исключение.
        /// </summary>
        public static void ReadPostgreSqlConfig()
        {
            PostgreXmlConfig sqlConfig = new PostgreXmlConfig();
            if (!sqlConfig.ConfigExist(PostgreXmlConfig.XmlConfigName))
            {
                _logger.Error(string.Format("Не найден файл {0} с настройками подключения к БД!", PostgreXmlConfig.XmlConfigName));
            }
            sqlConfig.ReadConfig();
            PostgreSQLAddress = sqlConfig.PostgreSQLAddress;
            PostgreSQLUser = sqlConfig.PostgreSQLUser;
            PostgreSQLPassword = sqlConfig.PostgreSQLPassword;
            PostgreSQLPort = sqlConfig.PostgreSQLPort.ToString();
            PostgreSQLBase = sqlConfig.PostgreSQLBase;
        }

        /// <summary>
        /// Забывает прочитанные параметры подключения (файл не трогает).
        /// </summary>
        public static void DeletePostgreSqlConfig()
        {
            PostgreSQLAddress = string.Empty;
            PostgreSQLUser = string.Empty;
            PostgreSQLPassword = string.Empty;
            PostgreSQLPort = string.Empty;
            PostgreSQLBase = string.Empty;
            ConnectionString = string.Empty;
        }

        /// <summary>
        /// Открывает и закрывает подключение; false и текст ошибки, если не удалось.
        /// </summary>
        public static bool TryOpenDataBasePostgre(string connectionString, out string error)
        {
            error = string.Empty;
            try
            {
                using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
                {
                    connection.Open();
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                _logger.Error(ex, "Ошибка подключения к БД");
                return false;
            }
        }

        /// <summary>
        /// Новая БД без пользователей: добавляет администратора (без организации, без пароля).
        /// </summary>
        public static void FillNewDB(string connectionString)
        {
            using (FendevikDB db = new FendevikDB())
            {
                DbUsers admin = new DbUsers
                {
                    FullName = "Администратор",
                    ShortName = "Администратор",
                    UserType = (long)DbUsersTypeUser.ADMINISTRATOR,
                    TypeAuth = (long)DbUsersTypeAuth.PASSWORD_ONLY
                };
                db.Insert(admin);
            }
            _logger.Info("В новую БД добавлен администратор");
        }

        public static string GetPathToDataBase(string nameDb)
        {
            return new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase)).LocalPath + @"\db\" + nameDb;
        }

        public static bool CheckDataBaseExist(string nameDb)
        {
            return File.Exists(GetPathToDataBase(nameDb));
        }

        /// <summary>
        /// Пустой файл БД SQLite (папка db рядом с программой).
        /// </summary>
        public static void CreateDataBase(string nameDb)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(GetPathToDataBase(nameDb)));
            SQLiteConnection.CreateFile(GetPathToDataBase(nameDb));
        }
    }
}
