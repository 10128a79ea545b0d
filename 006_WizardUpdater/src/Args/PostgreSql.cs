using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using WizardUpdater.Data;

namespace WizardUpdater.Args
{
    /// <summary>
    /// Параметры подключения к серверу PostgreSQL, введённые в мастере, и одно общее соединение
    /// с базой, через которое идут все скрипты. По умолчанию - как у SolroNor (PostgreConfig).
    /// </summary>
    public class PostgreSql
    {
        public string Server { get; set; } = "127.0.0.1";
        public int Port { get; set; } = 5432;
        public string Username { get; set; } = "postgres";
        public string Password { get; set; } = "";
        public string Database { get; set; } = "fendevik";

        public NpgsqlConnection _connection;

        /// <summary>
        /// Администраторы SolroNor (users.type = 2, не удалённые), заполняется ReadUsers.
        /// </summary>
        public List<User> _userList = new List<User>();

        /// <summary>
        /// Ошибка последней неудачной попытки ConnectionPostgreSql.
        /// </summary>
        private Exception _error;

        public string ConnectionStringPostgreSql()
        {
            return ConnectionStringPostgreSql(Database);
        }

        private string ConnectionStringPostgreSql(string database)
        {
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = Server,
                Port = Port,
                Username = Username,
                Password = Password,
                Database = database,
                Pooling = false,
                Timeout = 300,
                CommandTimeout = 300
            };
            return builder.ConnectionString;
        }

        /// <summary>
        /// Открывает заново соединение с базой Database. Ошибку не бросает: false, причина - в _error.
        /// </summary>
        public bool ConnectionPostgreSql()
        {
            Close();
            try
            {
                _connection = new NpgsqlConnection(ConnectionStringPostgreSql());
                _connection.Open();
                _error = null;
                return true;
            }
            catch (Exception ex)
            {
                _error = ex;
                return false;
            }
        }

        /// <summary>
        /// Последняя попытка подключения не удалась только потому, что базы Database ещё нет.
        /// </summary>
        public bool DatabaseMissing
        {
            get { return (_error as PostgresException)?.SqlState == "3D000"; }
        }

        /// <summary>
        /// Создаёт базу Database через служебную базу postgres.
        /// </summary>
        public void CreateDatabase()
        {
            using (var connection = new NpgsqlConnection(ConnectionStringPostgreSql("postgres")))
            {
                connection.Open();
                var cmd = new NpgsqlCommand("CREATE DATABASE \"" + Database.Replace("\"", "\"\"") + "\"", connection);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Версия структуры базы из data.db_version; 0.0, если таблицы версии ещё нет.
        /// </summary>
        public DBVersion GetCurrentVersion()
        {
            if (_connection == null || _connection.State != ConnectionState.Open)
                ConnectionPostgreSql();
            try
            {
                var cmd = new NpgsqlCommand("SELECT major, minor FROM data.db_version LIMIT 1", _connection);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                        return new DBVersion(Convert.ToInt64(reader[0]), Convert.ToInt64(reader[1]), "");
                }
            }
            catch (PostgresException ex) when (ex.SqlState == "42P01")
            {
            }
            return new DBVersion(0, 0, "");
        }

        /// <summary>
        /// Читает администраторов SolroNor в _userList. false - таблицы users в базе нет.
        /// </summary>
        public bool ReadUsers()
        {
            _userList.Clear();
            try
            {
                var cmd = new NpgsqlCommand("SELECT id, full_name, deleted, type, password FROM public.users " +
                                            "WHERE type = @type AND deleted <> 0 ORDER BY id", _connection);
                cmd.Parameters.AddWithValue("type", 2L);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        _userList.Add(new User
                        {
                            Id = Convert.ToInt64(reader[0]),
                            FullName = reader[1].ToString(),
                            Deleted = Convert.ToInt32(reader[2]),
                            UserType = Convert.ToInt64(reader[3]),
                            password = Convert.ToInt64(reader[4])
                        });
                    }
                }
                return true;
            }
            catch (PostgresException ex) when (ex.SqlState == "42P01")
            {
                return false;
            }
        }

        public void Close()
        {
            if (_connection != null)
            {
                _connection.Close();
                _connection = null;
            }
        }
    }
}
