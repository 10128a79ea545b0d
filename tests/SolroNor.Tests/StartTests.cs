/*
 * Drives the program's start path against the shared test database. Each test instance writes
 * postgresql_config.xml from the database's connection string and loads it through
 * DataBaseManager. The tests then open that connection, check FormMain's version gate, log on
 * through FormLogon, and check the help link and the saved settings. Private form members are
 * reached by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Npgsql;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Source.Config.Password;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Start of SolroNor: connection from postgresql_config.xml, the database version check of
    /// FormMain, log-on. On the shared test database (TestDatabase: the wizard's schema script).
    /// </summary>
    [Collection("Database")]
    public class StartTests
    {
        private readonly TestDatabase _database;

        public StartTests(TestDatabase database)
        {
            _database = database;
            // The builder splits the shared database's connection string into host, port, user,
            // password and database, which fill the XML elements of the config file.
            var b = new NpgsqlConnectionStringBuilder(database.ConnectionString);
            // postgresql_config.xml beside the program, as the README writes it
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgresql_config.xml"),
                $"<config><address>{b.Host}</address><port>{b.Port}</port><user>{b.Username}</user><password>{b.Password}</password><base>{b.Database}</base></config>");
            // DeletePostgreSqlConfig runs before the read and CreateConnectionString after it, so
            // the connection string is built from the file just written, for the default database
            // name.
            DataBaseManager.DeletePostgreSqlConfig();
            DataBaseManager.ReadPostgreSqlConfig();
            DataBaseManager.CreateConnectionString(DataBaseManager.DataBaseDefaultName);
        }

        /// <summary>FormMain.CheckVersionDB; the message box of a refused version is closed as it opens.</summary>
        private static bool CheckVersion(FormMain form, long major, long minor)
        {
            // Every 200 ms tick closes each open form other than the tested one, so a message box
            // raised inside CheckVersionDB is dismissed and the reflective call can return.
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
                // Only the exact required pair passes: a minor number one higher is refused.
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

        /// <summary>Log-on from the user list: the password is checked against the user's program password hash.</summary>
        private static bool LogOn(string user, string password)
        {
            using (var logon = new FormLogon())
            {
                logon.cbUserList.Items.Add(user);
                logon.cbUserList.SelectedIndex = 0;
                logon.tbPassword.Text = password;
                // The form is shown before the click so the accept button can act; the outcome is
                // read from the DialogResult the accept handler leaves behind.
                logon.Show();
                logon.AcceptButton.PerformClick();
                return logon.DialogResult == DialogResult.OK;
            }
        }

        [Fact]
        public void Logon_AcceptsTheRightPassword_RefusesAWrongOne()
        {
            // A random eight-character suffix keeps the user name unique in the shared database
            // across runs.
            string name = "Оператор " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // PasswordSoft holds the MurmurHash3 of the ASCII bytes of 1234, so only that password
            // may pass; 123 and the empty one are refused.
            using (var db = new FendevikDB())
                db.Insert(new DbUsers { FullName = name, ShortName = name, UserType = (long)DbUsersTypeUser.OPERATOR,
                    PasswordSoft = SolroNor.Utils.MurmurHash.MurmurHash3.Hash(Encoding.ASCII.GetBytes("1234"), 2538058380u) });
            Assert.True(LogOn(name, "1234"));
            Assert.False(LogOn(name, "123"));
            Assert.False(LogOn(name, ""));
        }

        /// <summary>Справка → Помощь hands the help link to the browser (under Mono through xdg-open); the browser here is a script that notes the link.</summary>
        [Fact]
        public void Help_OpensTheLinkInTheBrowser()
        {
            // GetTempFileName creates an empty file, the script echoes its first argument into it,
            // and BROWSER names the script so the help click runs it.
            string opened = Path.GetTempFileName(), browser = opened + ".sh";
            File.WriteAllText(browser, "echo \"$1\" > " + opened);
            Environment.SetEnvironmentVariable("BROWSER", "sh " + browser);
            using (var form = new FormMain())
                RefDataFormTests.Field<RibbonButton>(form, "ribbonButton74").PerformClick();
            // The browser runs apart from the test, so the file is polled up to 100 times at 100
            // ms, about 10 seconds, until it is no longer empty; Trim drops echo's newline.
            for (int i = 0; i < 100 && new FileInfo(opened).Length == 0; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("https://vendor.example/help/office_manual", File.ReadAllText(opened).Trim());
        }

        /// <summary>A window that saves its place (Журналы → Открытия люков) saves the settings; the next start still reads the messages journal's columns.</summary>
        [Fact]
        public void SettingsSavedByAWindow_AreReadAgainAtTheNextStart()
        {
            // a new user: no user.config yet (the file of Mono's settings provider, named once a setting is read)
            var settings = SolroNor.Properties.Settings.Default;
            // Reading one setting makes the provider fix its user file path, which is then read by
            // reflection from an internal static property and deleted; Reload drops the cached
            // values.
            _ = settings.FormHatchOpensLocation;
            File.Delete((string)typeof(System.Configuration.SettingsProvider).Assembly.GetType("System.Configuration.CustomizableFileSettingsProvider")
                .GetProperty("UserLocalFullPath", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            settings.Reload();
            // Showing and closing the window makes it save its place, writing the settings file
            // again.
            using (var form = new FormViewHatchOpens(new DbController()))
            {
                form.Show();
                form.Close();
            }
            // A new Settings instance reads the file afresh, so the journal's default column list
            // must survive another window's save.
            Assert.Equal("0,1,2,3", new SolroNor.Properties.Settings().VisibleColumnsJournal);
        }

        [Fact]
        public void Logon_ByLoginName_RefusesAnEmptyLogin()
        {
            var settings = SolroNor.Properties.Settings.Default;
            // The login mode is switched to 2 and restored in finally, since Settings.Default is
            // shared by every test in the process.
            int type = settings.AuthenticationUsersType;
            settings.AuthenticationUsersType = 2;
            try
            {
                using (var logon = new FormLogon())
                {
                    logon.Show();
                    // A login of spaces only is refused; a non-empty one closes the form with OK
                    // and comes back through Login.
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
