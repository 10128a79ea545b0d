using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BLToolkit.Data;
using Npgsql;
using SolroNor.Data;
using SolroNor.Source.Config.Password;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Start of SolroNor (issue 7): connection from postgresql_config.xml, the database version check of
    /// FormMain, log-on. A fresh database solronor_start_* from the schema script (006 Scripts), dropped at the end.
    /// </summary>
    public class StartTests : IDisposable
    {
        private static readonly string Server = Environment.GetEnvironmentVariable("SOLRONOR_TEST_PG")
            ?? "Server=127.0.0.1;Port=5432;User Id=postgres;Password=postgres";
        private readonly string _name = "solronor_start_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public StartTests()
        {
            OnServer("CREATE DATABASE " + _name);
            var b = new NpgsqlConnectionStringBuilder(Server);
            // postgresql_config.xml beside the program, as the README writes it
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgresql_config.xml"),
                $"<config><address>{b.Host}</address><port>{b.Port}</port><user>{b.Username}</user><password>{b.Password}</password><base>{_name}</base></config>");
            DataBaseManager.DeletePostgreSqlConfig();
            DataBaseManager.ReadPostgreSqlConfig();
            string cs = DataBaseManager.CreateConnectionString(DataBaseManager.DataBaseDefaultName);
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "SolroNor.slnx"))) dir = dir.Parent;
            using (var c = new NpgsqlConnection(cs))
            {
                c.Open();
                foreach (var script in new[] { "DataBaseCreateScript_PSQL.sql", "update_views_fendevik.sql" })
                    new NpgsqlCommand(File.ReadAllText(Path.Combine(dir.FullName, "006_WizardUpdater", "src", "Scripts", script)), c).ExecuteNonQuery();
            }
            FendevikDB.RegisterDataProviderPostgreSQL();
            DbManager.AddConnectionString("PostgreSQL", "Default", cs);
        }

        public void Dispose()
        {
            OnServer("DROP DATABASE IF EXISTS " + _name + " WITH (FORCE)");
        }

        private static void OnServer(string sql)
        {
            using (var c = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(Server) { Database = "postgres", Pooling = false }.ConnectionString))
            {
                c.Open();
                new NpgsqlCommand(sql, c).ExecuteNonQuery();
            }
        }

        /// <summary>FormMain.CheckVersionDB; the message box of a refused version is closed as it opens.</summary>
        private static bool CheckVersion(FormMain form, long major, long minor)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) f.Close(); };
            timer.Start();
            try
            {
                var check = typeof(FormMain).GetMethod("CheckVersionDB", BindingFlags.Instance | BindingFlags.NonPublic);
                return (bool)check.Invoke(form, new object[] { new DbVersions { Major = major, Minor = minor } });
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void Start_OpensTheConfiguredDatabase_AndAcceptsOnlyTheSchemaVersion()
        {
            Assert.True(DataBaseManager.TryOpenDataBasePostgre(DataBaseManager.ConnectionString, out string error), error);
            using (var form = new FormMain())
            {
                Assert.True(CheckVersion(form, DataBaseManager.REQUIRED_MAJOR, DataBaseManager.REQUIRED_MINOR));
                Assert.False(CheckVersion(form, DataBaseManager.REQUIRED_MAJOR, DataBaseManager.REQUIRED_MINOR + 1));
            }
        }

        [Fact]
        public void Start_WrongServerPassword_IsRefused()
        {
            var b = new NpgsqlConnectionStringBuilder(DataBaseManager.ConnectionString) { Password = "wrong" };
            Assert.False(DataBaseManager.TryOpenDataBasePostgre(b.ConnectionString, out string error));
            Assert.NotEmpty(error);
        }

        /// <summary>Log-on from the user list: the empty users table gets its administrator (FillNewDB), the password is the program hash.</summary>
        private static bool LogOn(string user, string password)
        {
            using (var logon = new FormLogon())
            {
                logon.cbUserList.Items.Add(user);
                logon.cbUserList.SelectedIndex = 0;
                logon.tbPassword.Text = password;
                logon.Show();
                logon.AcceptButton.PerformClick();
                return logon.DialogResult == DialogResult.OK;
            }
        }

        [Fact]
        public void Logon_AcceptsTheRightPassword_RefusesAWrongOne()
        {
            Assert.Null(DbUsers.GetUsersToLogin(out _));
            DataBaseManager.FillNewDB(DataBaseManager.ConnectionString);
            long[] ids = DbUsers.GetUsersToLogin(out string[] names);
            Assert.Single(ids);
            Assert.True(LogOn(names[0], ""));
            long hash = SolroNor.Utils.MurmurHash.MurmurHash3.Hash(Encoding.ASCII.GetBytes("1234"), 2538058380u);
            using (var c = new NpgsqlConnection(DataBaseManager.ConnectionString))
            {
                c.Open();
                var cmd = new NpgsqlCommand("UPDATE users SET password_soft = @h WHERE id = @id", c);
                cmd.Parameters.AddWithValue("h", hash);
                cmd.Parameters.AddWithValue("id", ids[0]);
                cmd.ExecuteNonQuery();
            }
            Assert.True(LogOn(names[0], "1234"));
            Assert.False(LogOn(names[0], "123"));
            Assert.False(LogOn(names[0], ""));
        }

        [Fact]
        public void Logon_ByLoginName_RefusesAnEmptyLogin()
        {
            var settings = SolroNor.Properties.Settings.Default;
            int type = settings.AuthenticationUsersType;
            settings.AuthenticationUsersType = 2;
            try
            {
                using (var logon = new FormLogon())
                {
                    logon.Show();
                    logon.textBoxLogin.Text = "  ";
                    logon.AcceptButton.PerformClick();
                    Assert.NotEqual(DialogResult.OK, logon.DialogResult);
                    logon.textBoxLogin.Text = "operator";
                    logon.AcceptButton.PerformClick();
                    Assert.Equal(DialogResult.OK, logon.DialogResult);
                    Assert.Equal("operator", logon.Login);
                }
            }
            finally
            {
                settings.AuthenticationUsersType = type;
            }
        }
    }
}
