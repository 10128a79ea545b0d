/*
 * Integration tests of the wizard's database setup against a real PostgreSQL server. Each test
 * gets its own empty database from the constructor, registered as ParametersPostgreSQL.Instance,
 * and Dispose drops it afterwards. Tests either run CreateNew or set an older version number and
 * let UpdateDB step forward, then check the version row and the users table. UI tests create
 * wizard pages directly, read their private controls by reflection, and pump the message loop or
 * close message boxes with a timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Npgsql;
using WizardUpdater.Args;
using WizardUpdater.Page;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>WizardUpdater (006): a new database from the main script, an old one updated, the administrator check.</summary>
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// The last entry of VersionsNew is the version a complete create or update must reach;
        /// tests compare with == against it.
        /// </summary>
        private static readonly DBVersion Latest = DbInitManager.VersionsNew[DbInitManager.VersionsNew.Length - 1];
        private readonly PostgreSql _sql;

        /// <summary>A fresh empty database wiz_test_*, opened the way the settings page opens it.</summary>
        public WizardTests()
        {
            var b = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("SOLRONOR_TEST_PG")
                ?? "Server=127.0.0.1;Port=5432;User Id=postgres;Password=postgres");
            _sql = new PostgreSql { Server = b.Host, Port = b.Port, Username = b.Username, Password = b.Password,
                Database = "wiz_test_" + Guid.NewGuid().ToString("N").Substring(0, 12) };
            ParametersPostgreSQL.Instance = _sql;
            // Before CreateDatabase, connecting must fail with DatabaseMissing set, which is the
            // state the settings page sees for a database that is not there yet.
            Assert.False(_sql.ConnectionPostgreSql());
            Assert.True(_sql.DatabaseMissing);
            _sql.CreateDatabase();
            Assert.True(_sql.ConnectionPostgreSql());
        }

        public void Dispose()
        {
            _sql.Close();
            string name = _sql.Database;
            // A database cannot be dropped over a connection to itself, so the wizard reconnects
            // to "postgres" first; WITH (FORCE) ends any other session still attached.
            _sql.Database = "postgres";
            _sql.ConnectionPostgreSql();
            new NpgsqlCommand("DROP DATABASE IF EXISTS \"" + name + "\" WITH (FORCE)", _sql._connection).ExecuteNonQuery();
            _sql.Close();
        }

        /// <summary>As the install page does for an empty database.</summary>
        private void CreateNew()
        {
            // Same order as the install page: build from the main script, count the pending steps
            // with CountAndLast, then apply them.
            DbInitManager.Instance.CreateNewDB();
            DbInitManager.Instance.CountAndLast(false);
            DbInitManager.Instance.UpdateDB();
        }

        private void Exec(string sql, params (string, object)[] args)
        {
            // Runs on the wizard's own connection, so it sees the database the wizard opened;
            // parameter names are given without the @.
            var cmd = new NpgsqlCommand(sql, _sql._connection);
            foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value);
            cmd.ExecuteNonQuery();
        }

        [Fact]
        public void NewDatabase_IsCreatedAtTheLatestVersion()
        {
            Assert.Equal(0, _sql.GetCurrentVersion().Major);
            CreateNew();
            Assert.True(_sql.GetCurrentVersion() == Latest);
            Assert.True(_sql.ReadUsers());
        }

        [Fact]
        public void OlderDatabase_IsUpdatedStepByStep_AndThe440StepTurnsBinaryDatesIntoTicks()
        {
            CreateNew();
            // ToBinary of a Local DateTime packs the kind into the long, so it is not equal to
            // Ticks; the test later expects last_date converted to Ticks while date_add, already
            // ticks, stays as it was.
            long binary = new DateTime(2019, 3, 1, 12, 0, 0, DateTimeKind.Local).ToBinary();
            Exec("INSERT INTO users (full_name, last_date, date_add) VALUES ('u', @binary, @ticks)",
                ("binary", binary), ("ticks", 636870000000000000L));
            // With the stored version set to 4.39, 4.40 becomes the first pending step.
            Exec("UPDATE data.db_version SET major = @major, minor = @minor", ("major", 4), ("minor", 39));
            var applied = new List<string>();
            // Records each applied version as "major.minor"; the handler is removed in finally
            // because DbInitManager.Instance is shared by all tests.
            DbInitManager.Progress progress = (ver, i) => applied.Add(ver.Major + "." + ver.Minor);
            DbInitManager.Instance.EventProgress += progress;
            try
            {
                DbInitManager.Instance.CountAndLast(true);
                DbInitManager.Instance.UpdateDB();
            }
            finally { DbInitManager.Instance.EventProgress -= progress; }
            Assert.Equal("4.40", applied[0]);
            Assert.Equal(Latest.Major + "." + Latest.Minor, applied[applied.Count - 1]);
            Assert.Equal(33 + 20, applied.Count);
            Assert.True(_sql.GetCurrentVersion() == Latest);
            var cmd = new NpgsqlCommand("SELECT last_date, date_add FROM users", _sql._connection);
            using (var r = cmd.ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal(DateTime.FromBinary(binary).Ticks, r.GetInt64(0));
                Assert.Equal(636870000000000000L, r.GetInt64(1));
            }
        }

        [Fact]
        public void InstallPage_ADatabaseHoldingATableOfTheSchema_ShowsTheScriptError()
        {
            // A table of the schema that already exists must make the main script fail; the page
            // is expected to stop and log the script name together with the table.
            Exec("CREATE TABLE cars (id int)");
            using (var page = new InstallPostgreSQLPage())
            {
                var log = (ListBox)Field(page, "listBoxLog");
                page.CreateControl();
                page.InitPage();
                // The loop pumps Windows messages so the page can progress, until Cancel() returns
                // true or 60 seconds pass.
                var deadline = DateTime.Now.AddSeconds(60);
                while (!page.Cancel() && DateTime.Now < deadline)
                    Application.DoEvents();
                Assert.True(page.Cancel());
                Assert.Contains(log.Items.Cast<string>(), line => line.Contains("DataBaseCreateScript_PSQL.sql") && line.Contains("\"cars\""));
            }
        }

        [Fact]
        public void AdministratorCheck_AcceptsTheRightPassword_RefusesAWrongOne()
        {
            CreateNew();
            // The hash SolroNor stores for a password (002 Utils.MurmurHash).
            uint hash = SolroNor.Utils.MurmurHash.MurmurHash3.Hash(Encoding.ASCII.GetBytes("4711"), 2538058380u);
            // Two users are inserted, but only one is expected in _userList and in the combo box:
            // the administrator.
            foreach (var (name, type) in new[] { ("Адміністратор", 2L), ("Оператор", 0L) })
                Exec("INSERT INTO users (full_name, password, type, deleted) VALUES (@name, @password, @type, 1)",
                     ("name", name), ("password", (long)hash), ("type", type));
            Assert.True(_sql.ReadUsers());
            Assert.Single(_sql._userList);

            using (var page = new AdminPanelPage())
            {
                page.InitPage();
                var combo = (ComboBox)Field(page, "comboBoxAdmin");
                var password = (TextBox)Field(page, "textBoxPasswordAdmin");
                Assert.Equal(new object[] { "Адміністратор" }, combo.Items.Cast<object>());
                combo.SelectedIndex = 0;
                password.Text = "4711";
                Assert.True(page.CheckBeforeForward());
                password.Text = "4712";
                // A wrong password makes the check show a message box; CloseMessageBoxes closes it
                // so the call can return false.
                Assert.False(CloseMessageBoxes(page.CheckBeforeForward));
            }
        }

        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>Runs a check that shows a MessageBox on refusal, closing the box as soon as it opens.</summary>
        private static bool CloseMessageBoxes(Func<bool> check)
        {
            // A WinForms Timer ticks on the UI thread, and the modal message box pumps messages,
            // so Tick runs while the box is open.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // OpenForms is copied into a list first because closing a form changes the
                // collection during enumeration.
                foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
                    f.Close();
            };
            timer.Start();
            // The timer is disposed in finally so it cannot close forms once the check has
            // returned.
            try { return check(); }
            finally { timer.Dispose(); }
        }
    }
}
