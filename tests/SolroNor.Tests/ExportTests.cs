/*
 * Exercises the Telegram bot and the XML exports against a live test database. Both classes run in
 * the "Database" xUnit collection, so their tests run one at a time, and each test gets a fresh
 * instance. ExportTests starts a local Bot API server, points the bot's settings at it, and
 * records what the bot raises or sends. ExportXmlTests seeds one controller's fillings and
 * top-ups. Its tests then call an export manager directly, or run an auto-report thread until it
 * has written the expected number of files, and compare the ids read back from the XML.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Fendevik.Reports;
using Fendevik.Reports.FendevikDB;
using Npgsql;
using SolroNor.AutoReports;
using SolroNor.Config;
using SolroNor.Data;
using SolroNor.Properties;
using SolroNor.Source.Data;
using SolroNor.Source.Config;
using SolroNor.Source.Config.Synchronization;
using SolroNor.TelegramBot;
using SolroNor.XMLExport;
using TelegramBotApi;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Telegram bot (003) as the program starts it (ProgramConfigTelegramBot.StartTelegramBot from the settings),
    /// against the stubs/TelegramBotApi stand-in: a report request raises Report, a malformed one is answered.
    /// In the "Database" collection: a user change writes its log row (FendevikDB) before it is sent.
    /// </summary>
    [Collection("Database")]
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// Chat id the bot is configured for; the other-chat test posts from Chat + 1 to show that
        /// only this id is served.
        /// </summary>
        const long Chat = 4242;
        readonly BotApiServer _api = new BotApiServer("77:test-token");
        string _name;
        DateTime _start, _end;
        /// <summary>
        /// Set by the Report callback, so tests can either wait for a report or check that none was
        /// raised.
        /// </summary>
        readonly ManualResetEventSlim _reported = new ManualResetEventSlim();

        public ExportTests(TestDatabase db)
        {
            // The returned port is the one the server actually listens on, and it goes into
            // TelegramBotApiUrl below; the settings must be in place before StartTelegramBot reads
            // them.
            int port = _api.Start(0);
            Settings.Default.TelegramToken = "77:test-token";
            Settings.Default.TelegramChatId = Chat;
            Settings.Default.TelegramBotApiUrl = "http://127.0.0.1:" + port;
            // The callback copies the report name and both dates into fields, then sets the event,
            // so the asserts read values already written when Wait returns.
            ProgramConfigTelegramBot.StartTelegramBot((n, s, e) => { _name = n; _start = s; _end = e; _reported.Set(); });
        }

        /// <summary>The stand-in stays up: the bot keeps long-polling it (against a closed port the client polls without pause).</summary>
        public void Dispose()
        {
            SingletonTelegram.Bot = null;
        }

        string WaitAnswer()
        {
            // Polls 100 times at 100 ms, so it gives up after roughly ten seconds and returns
            // null, which then fails the caller's assertion.
            for (int i = 0; i < 100; i++)
            {
                // Only the first sent message is returned, formatted as "chatId:text" so a test
                // checks the target chat and the text in one comparison.
                var m = _api.SentMessages.FirstOrDefault();
                if (m != null)
                    return m.ChatId + ":" + m.Text;
                Thread.Sleep(100);
            }
            return null;
        }

        [Fact]
        public void ReportRequest_RaisesReportWithTheDates()
        {
            Assert.NotNull(SingletonTelegram.Bot);
            _api.PostMessage(Chat, "report Fillings 2026-02-01 2026-02-03");
            // Waits up to ten seconds for the bot to parse the request and invoke the callback
            // from its polling thread.
            Assert.True(_reported.Wait(10000));
            Assert.Equal("Fillings", _name);
            Assert.Equal(new DateTime(2026, 2, 1), _start);
            Assert.Equal(new DateTime(2026, 2, 3), _end);
        }

        [Fact]
        public void ReportRequest_BadEndDate_IsAnswered()
        {
            _api.PostMessage(Chat, "report Fillings 2026-02-01 31.31.31");
            // The start date is valid but the end date is not, so the bot answers the same chat
            // with its end-date error and never raises Report.
            Assert.Equal(Chat + ":Ошибка! Не корректная дата окончания!", WaitAnswer());
            Assert.False(_reported.IsSet);
        }

        [Fact]
        public void ReportRequest_StartAfterEnd_IsAnswered()
        {
            _api.PostMessage(Chat, "report Fillings 2026-02-05 2026-02-01");
            // Both dates parse, but the start is later than the end, so the bot replies with its
            // order error instead of reporting.
            Assert.Equal(Chat + ":Ошибка! Начальная дата больше чем конечная!", WaitAnswer());
            Assert.False(_reported.IsSet);
        }

        [Fact]
        public void Message_FromAnotherChat_IsIgnored()
        {
            _api.PostMessage(Chat + 1, "report Fillings 2026-02-01 2026-02-03");
            // A three-second wait with no report, plus an empty outbox, shows that a message from
            // a foreign chat gets neither a report nor a reply.
            Assert.False(_reported.Wait(3000));
            Assert.Empty(_api.SentMessages);
        }

        [Fact]
        public void UserChange_SendsTheChangeToTheChat()
        {
            // The setting is switched on first because UpdateUser goes through to the chat only
            // when this option is enabled.
            Settings.Default.TelegramChangedUsersCarsOrgsSettings = true;
            FendevikDbLogActionUser.UpdateUser(new DbUsers { FullName = "Иванов" }, new DbUsers { FullName = "Петров" });
            // The message quotes the old and new full names, joined by " - ".
            Assert.Contains("\"Иванов\" - \"Петров\"", WaitAnswer());
        }

        [Fact]
        public void SendText_ReachesTheChat()
        {
            SingletonTelegram.Bot.SendText("Изменён пользователь");
            Assert.Equal(Chat + ":Изменён пользователь", WaitAnswer());
        }

        /// <summary>SendFile, as a report request uses it, returns once the file is in the chat; a missing file fails in the caller.</summary>
        [Fact]
        public void SendFile_IsInTheChatOnReturn_AndAMissingFileFails()
        {
            // GetTempFileName creates an empty file, so the first send works on an existing file
            // and the one sent message can be checked by chat id.
            string file = Path.GetTempFileName();
            SingletonTelegram.Bot.SendFile(file);
            Assert.Equal(Chat, Assert.Single(_api.SentMessages).ChatId);
            File.Delete(file);
            // After the delete, the same path no longer exists, and the exception is expected to
            // reach the test.
            Assert.ThrowsAny<IOException>(() => SingletonTelegram.Bot.SendFile(file));
        }
    }

    /// <summary>
    /// XML export on fillings put in the test database: the menu's by-user and by-car exports for the form's
    /// ReportCfg, the auto reports' by-organisation export and the v1 by-user export (density), and the user auto-report
    /// thread. Each test reads back only its own controller's fillings.
    /// </summary>
    [Collection("Database")]
    public class ExportXmlTests : IDisposable
    {
        /// <summary>
        /// T1 and T2 fall inside March; TOut is the first instant of April, just past the export
        /// window.
        /// </summary>
        static readonly long T1 = new DateTime(2026, 3, 2, 10, 0, 0).Ticks, T2 = new DateTime(2026, 3, 3, 11, 30, 0).Ticks, TOut = new DateTime(2026, 4, 1).Ticks;
        static readonly DateTime March = new DateTime(2026, 3, 1);
        /// <summary>
        /// The last tick of March: TOut equals End + 1, so a window ending at End excludes the TOut
        /// filling.
        /// </summary>
        static readonly long End = March.AddMonths(1).Ticks - 1;
        /// <summary>
        /// A shared output file for the direct exports, deleted in Dispose.
        /// </summary>
        readonly string _cs, _file = Path.GetTempFileName();
        readonly long _c, _user, _car, _org, _f1, _f2, _fOut;

        public ExportXmlTests(TestDatabase db)
        {
            _cs = db.ConnectionString;
            // Points the shared FendevikDBConnection at the test database, so FendevikDB contexts
            // opened by TopUp and the arrival sync read the seeded rows.
            FendevikDBConnection.Connection = new NpgsqlConnection(_cs);
            _org = Sql("INSERT INTO organizations (short_name, deleted) VALUES ('Ромашка', 1) RETURNING id");
            _c = Sql("INSERT INTO controllers (deleted) VALUES (1) RETURNING id");
            _user = Sql($"INSERT INTO users (full_name, id_org, deleted) VALUES ('Иванов', {_org}, 1) RETURNING id");
            long other = Sql("INSERT INTO users (full_name, deleted) VALUES ('Петров', 1) RETURNING id");
            _car = Sql($"INSERT INTO cars (number, id_org, deleted) VALUES ('А123', {_org}, 1) RETURNING id");
            long fuel = Sql("INSERT INTO fuels_type (short_name, measurement_units) VALUES ('ДТ', 0) RETURNING id");
            string filling = $"INSERT INTO fillings (id_controller, id_fuel, id_user, id_car, date_time, litre) VALUES ({_c}, {fuel}, ";
            _f1 = Sql(filling + $"{_user}, {_car}, {T1}, 10.5) RETURNING id");
            _f2 = Sql(filling + $"{_user}, {_car}, {T2}, 20.25) RETURNING id");
            _fOut = Sql(filling + $"{_user}, {_car}, {TOut}, 5) RETURNING id");
            // The other user's filling has no car and no organisation at T1; exports filtered to
            // this test's user, car or organisation must leave it out.
            Sql(filling + $"{other}, NULL, {T1}, 7) RETURNING id"); // другой пользователь, без ТС и организации
        }

        public void Dispose() => File.Delete(_file);

        long Sql(string sql)
        {
            using (var c = new NpgsqlConnection(_cs))
            {
                c.Open();
                // Each seed statement ends in RETURNING id, so ExecuteScalar yields the new row's
                // id; a fresh connection per call keeps seeding apart from the exporters'
                // connections.
                return Convert.ToInt64(new NpgsqlCommand(sql, c).ExecuteScalar() ?? 0L);
            }
        }

        /// <summary>
        /// Id lists are stored as comma-terminated text, so a controller id of 5 is written as
        /// '5,'. Every list holds only this test's controller, user, car and organisation. tank
        /// defaults to 0, sumPeriod goes into id_filter_sum, and is_all is 0.
        /// </summary>
        long AutoConfig(int type, long tank = 0, int sumPeriod = 0) => Sql("INSERT INTO auto_report_config (report_type_config, report_name_config, id_controllers, id_users, id_cars, id_orgs, id_org_sum, id_org_transaction, id_tanks, id_filter_sum, is_all) " +
            $"VALUES ({type}, 'Тест', '{_c},', '{_user},', '{_car},', '{_org},', '{_org},', '{_org},', '{tank},', {sumPeriod}, 0) RETURNING id");

        static long[] Ids(string file) => Ids(XDocument.Load(file), "filling_id");

        /// <summary>
        /// Values come back in document order, so assertions on arrays also check the order in
        /// which the export wrote them.
        /// </summary>
        static long[] Ids(XDocument xml, string element) => xml.Descendants(element).Select(e => (long)e).ToArray();

        /// <summary>
        /// A top-up of the organisation's account as the user makes it: its editor (as the organisations list opens it),
        /// page "Счет", "Добавить", the sum typed in the dialog that opens. Gives the new transaction's id.
        /// </summary>
        long TopUp(long org, string sum)
        {
            // The editor gets its own context, and the organisation is loaded from that same
            // context, so the top-up is saved through it before the form is disposed.
            using (var fdb = new FendevikDB())
            using (var form = new FormOrgConfig { DB = fdb, CurrentUserAdmin = true })
            {
                form.Organization = fdb.Organizations.Single(o => o.Id == org);
                form.Show();
                RefDataFormTests.Press(form, "tsbAdd_Click", d => d.Controls.OfType<TextBox>().First().Text = sum, owner: RefDataFormTests.Field<Control>(form, "panelAccount"));
            }
            // The highest transaction id for the organisation is taken as the top-up just saved by
            // the dialog.
            return Sql($"SELECT max(id) FROM accounttransactions WHERE id_org = {org}");
        }

        /// <summary>
        /// Runs an auto-report thread as the ribbon's button starts it (database from postgresql_config.xml next to the program,
        /// files into a new folder) until it has written count files, doing whileRunning meanwhile; gives the files in the
        /// order written. turn switches the report's setting on and off.
        /// </summary>
        XDocument[] RunAutoReport(ParameterizedThreadStart run, Action<bool> turn, int count, Action whileRunning = null)
        {
            var b = new NpgsqlConnectionStringBuilder(_cs);
            // The config file is built from the test connection string, so DataBaseManager
            // connects the report thread to the same database the test seeded.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "postgresql_config.xml"),
                $"<config><address>{b.Host}</address><port>{b.Port}</port><user>{b.Username}</user><password>{b.Password}</password><base>{b.Database}</base></config>");
            DataBaseManager.ReadPostgreSqlConfig();
            DataBaseManager.CreateConnectionString(DataBaseManager.DataBaseDefaultName);
            // A GUID-named folder keeps the file count below from seeing files left by other runs.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "autoreports" + Guid.NewGuid().ToString("N"))).FullName;
            Settings.Default.PathAutoReports = dir;
            Settings.Default.VersionTypeAutoReport = 0;
            turn(true);
            ValueForThreadAutoReport.ButtonAutoReport = new RibbonButton();
            // The thread is started with the start flag raised and the report setting already
            // switched on by turn(true).
            ValueForThreadAutoReport.__startAutoReport = true;
            var thread = new Thread(run);
            thread.Start();
            try
            {
                whileRunning?.Invoke();
                // Waits at most about ten seconds for count files, and stops early once they
                // exist.
                for (int i = 0; i < 100 && Directory.GetFiles(dir).Length < count; i++)
                    Thread.Sleep(100);
            }
            finally
            {
                // FormMain._isExit is raised before Join and lowered afterwards, and the start
                // flag and setting are cleared, so the next test starts from the same state even
                // when waiting throws.
                FormMain._isExit = true;
                thread.Join();
                FormMain._isExit = false;
                ValueForThreadAutoReport.__startAutoReport = false;
                turn(false);
            }

            var files = Directory.GetFiles(dir).OrderBy(f => f).Select(XDocument.Load).ToArray();
            Directory.Delete(dir, true);
            return files;
        }

        ReportCfg March2026()
        {
            // The window covers the whole of March up to its last tick, and the filters select
            // only this test's controller, user and car.
            var cfg = new ReportCfg { StartDate = March, EndDate = March.AddMonths(1).AddTicks(-1) };
            cfg.SetControllerInIds(new[] { new Fendevik.Reports.DataModel.Controller { Id = _c } });
            cfg.SetUserIds(new[] { new Fendevik.Reports.DataModel.User { Id = _user } });
            cfg.SetCarIds(new[] { new Fendevik.Reports.DataModel.Car { Id = _car } });
            return cfg;
        }

        XmlExportManager Manager() => new XmlExportManager(_cs, DataAccessManager.DBTypes.Postgresql, 0);

        [Fact]
        public void ExportByUser_GivesExactlyTheFillingsOfThePeriod()
        {
            Assert.True(Manager().ExportByUser(March2026(), _file));
            // fOut lies just past the window and the other user's filling fails the user filter,
            // so only f1 and f2 remain.
            Assert.Equal(new[] { _f1, _f2 }, Ids(_file));
        }

        [Fact]
        public void ExportByCar_GivesExactlyTheFillingsOfThePeriod()
        {
            Assert.True(Manager().ExportByCar(March2026(), _file));
            Assert.Equal(new[] { _f1, _f2 }, Ids(_file));
        }

        [Fact]
        public void AutoExportByOrg_GivesExactlyTheFillingsOfThePeriod()
        {
            // The returned value equals T2, the date_time of the later filling exported, not the
            // end of the window.
            Assert.Equal(T2, Manager().AutoExportByOrg(AutoConfig(3), March.Ticks, End, _file));
            Assert.Equal(new[] { _f1, _f2 }, Ids(_file));
        }

        [Fact]
        public void ExportByAccountTransaction_GivesTheTopUpsOfTheChosenOrganisationWithTheBalance()
        {
            long other = Sql("INSERT INTO organizations (short_name, deleted) VALUES ('Лютик', 1) RETURNING id");
            // The second top-up is typed with a comma as the decimal separator, and the expected
            // row reads it as -250.5.
            long t1 = TopUp(_org, "1000"), t2 = TopUp(_org, "-250,5");
            TopUp(other, "500");
            var cfg = new ReportCfg { StartDate = DateTime.Today, EndDate = DateTime.Today.AddDays(1) };
            cfg.SetOrgIds(new[] { new Fendevik.Reports.DataModel.Organization { Id = _org } });

            Assert.True(Manager().ExportByAccountTransaction(cfg, _file));

            var rows = XDocument.Load(_file).Descendants("transaction")
                .Select(t => ((long)t.Element("id"), (string)t.Element("org_name"), (double)t.Element("sum"), (double)t.Element("balance"))).ToArray();
            // Balances run in transaction order: 1000, then 1000 - 250.5 = 749.5. The other
            // organisation's 500 is absent.
            Assert.Equal(new[] { (t1, "Ромашка", 1000.0, 1000.0), (t2, "Ромашка", -250.5, 749.5) }, rows);
        }

        [Fact]
        public void ThreadReportPrice_WritesTheTopUpsOfTheConfiguredOrganisation()
        {
            long other = Sql("INSERT INTO organizations (short_name, deleted) VALUES ('Лютик', 1) RETURNING id");
            var s = Settings.Default;
            // Sets the configuration the thread reads; the top-ups are made while it runs, so they
            // fall inside the window.
            s.AutoReportIdConfigPrice = (int)AutoConfig(5); s.PeriodAutoReportTransaction = 4; // окно выгрузки - 4 с от запуска
            long t = 0;
            var files = RunAutoReport(new ThreadReportPrice().StartAutoReportPrice, on => s.AutoReportPrice = on, 1, () =>
            {
                t = TopUp(_org, "100");
                TopUp(other, "200");
            });
            // Only the configured organisation's top-up is written; the other organisation's 200
            // is left out.
            Assert.Equal(new[] { t }, Ids(files[0], "id"));
        }

        [Fact]
        public void ThreadReportFuelSupply_WritesTheArrivalsOfTheConfiguredTankOnce()
        {
            // два резервуара по секции с уровнемерами 0 и 1 контроллера, по приему топлива в журнале каждого
            long start = 1780000000;
            var tanks = new long[2];
            for (int n = 0; n < 2; n++)
            {
                // Each tank gets its own level meter, with numbers 0 and 1 on the controller, plus
                // a one-section record using f1's fuel and a link to the controller.
                long lm = Sql($"INSERT INTO level_meters (id_controller, number_on_controller) VALUES ({_c}, {n}) RETURNING id");
                tanks[n] = Sql("INSERT INTO tanks (description, section_count, deleted) VALUES ('Резервуар', 1, 1) RETURNING id");
                Sql($"INSERT INTO sections (id_tank, id_fuels_type, id_level_meter, number_section, deleted) SELECT {tanks[n]}, id_fuel, {lm}, 0, 1 FROM fillings WHERE id = {_f1} RETURNING id");
                Sql($"INSERT INTO communication (id_controller, id_tank) VALUES ({_c}, {tanks[n]}) RETURNING id");
                long end = start + 1800;
                // Each tank gets two journal rows. The 32-bit end value is split across two 16-bit
                // params, low half end & 0xFFFF and high half end >> 16, and params_16_1 carries
                // the meter number n.
                Sql("INSERT INTO journal (id_controller, major, minor, iduser, params_32_0, params_16_0, params_16_1, params_16_4, params_32_2) VALUES " +
                    $"({_c}, 4, 103, {_user}, {start}, {end & 0xFFFF}, {n}, {end >> 16}, 20000), ({_c}, 4, 103, {_user}, {end}, 5000, {n}, 0, 25000) RETURNING id");
                // Moving start forward by 7200 keeps the two tanks' receptions apart in time.
                start += 7200;
            }
            // The sync turns the journal rows into arrival records, and the test then finds the id
            // of the one that belongs to tank 0.
            new FuelArrivalSync(new LoadingNotifier(new CancellationTokenSource())).SyncArrival(); // Приход топлива по контроллерам
            long arrival;
            using (var db = new FendevikDB())
                arrival = db.Pourings2.Join(db.TankSections, p => p.IdSection, t => t.Id, (p, t) => new { p.Id, t.IdTank }).Single(p => p.IdTank == tanks[0]).Id;
            var s = Settings.Default;
            // Configuring tanks[0] only and resetting the last-written id to 0 means the first run
            // should write just tank 0's arrival.
            s.AutoReportIdConfigFuelSupply = (int)AutoConfig(6, tanks[0]); s.PeriodAutoReportUser = 1; s.AutoReportUsersEndIdFuelSupply = 0;

            var files = RunAutoReport(new ThreadReportFuelSupply().StartAutoReportFuelSupply, on => s.AutoReportFuelSupply = on, 2).Select(d => Ids(d, "id")).ToArray();

            Assert.Equal(new[] { arrival }, files[0]);
            Assert.All(files.Skip(1), Assert.Empty);
            // The stored last id advances to the arrival written, which is why the second file is
            // empty.
            Assert.Equal(arrival, s.AutoReportUsersEndIdFuelSupply);
        }

        [Fact]
        public void AutoExportByOrgSum_GivesTheDayAndMonthSumsOfTheConfiguredOrganisation()
        {
            long other = Sql("INSERT INTO organizations (short_name, deleted) VALUES ('Лютик', 1) RETURNING id");
            long otherUser = Sql($"INSERT INTO users (full_name, id_org, deleted) VALUES ('Сидоров', {other}, 1) RETURNING id");
            // A copy of f1 at the same time, made by a user of the other organisation;
            // organisation sums must ignore its 3 litres.
            Sql($"INSERT INTO fillings (id_controller, id_fuel, id_user, date_time, litre) SELECT id_controller, id_fuel, {otherUser}, date_time, 3 FROM fillings WHERE id = {_f1} RETURNING id");
            var sums = new[] { 1, 2 }.Select(period =>
            {
                // Period 1 and period 2 are exported in turn into the same file, and each result
                // is read back before the next call overwrites it.
                Manager().AutoExportByOrgSum(AutoConfig(4, sumPeriod: period), March, March.AddMonths(1).AddTicks(-1), _file);
                return XDocument.Load(_file).Descendants("filling")
                    .Select(f => ((long)f.Element("id_org"), (string)f.Element("date"), (double)f.Element("litre"), (string)f.Element("period"))).OrderBy(f => f.Item2).ToArray();
            }).ToArray();
            Assert.Equal(new[] { (_org, "02.03.2026", 10.5, ReportSumPeriods.Day), (_org, "03.03.2026", 20.25, ReportSumPeriods.Day) }, sums[0]);
            // The monthly sum is 10.5 + 20.25 = 30.75. fOut in April is outside the window, so it
            // does not count.
            Assert.Equal(new[] { (_org, "01.03.2026", 30.75, ReportSumPeriods.Month) }, sums[1]);
        }

        [Fact]
        public void AutoExportByUser_v1_GivesTheDensityMeasuredAtTheFilling()
        {
            long lm = Sql($"INSERT INTO level_meters (id_controller) VALUES ({_c}) RETURNING id");
            // Only T1 has a density reading, so f1 gets 0.835 and f2 falls back to 0.
            Sql($"INSERT INTO level_meters_data (id_level_meter, id_controller, id_user, date_time, density) VALUES ({lm}, {_c}, {_user}, {T1}, 0.835) RETURNING id");
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU"); // время выгрузки читается обратно в культуре потока
            try
            {
                new XmlExportManager1(_cs, DataAccessManager.DBTypes.Postgresql, 0)
                    .AutoExportByUser(AutoConfig(1), March.Ticks, End, _file, out var fps, null, 0, 0);
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            var densities = XDocument.Load(_file).Descendants("filling").ToDictionary(f => (long)f.Element("filling_id"), f => (string)f.Element("density"));
            Assert.Equal(2, densities.Count);
            // The density is written with a comma because the export ran under the ru-RU culture.
            Assert.Equal("0,835", densities[_f1]);
            Assert.Equal("0", densities[_f2]);
        }

        [Fact]
        public void ThreadReportUser_WritesTheFillingsOnceAndNotAgain()
        {
            var s = Settings.Default;
            // Resetting the last exported filling time to 0 makes the first run start from the
            // beginning.
            s.AutoReportIdConfigUser = (int)AutoConfig(1); s.PeriodAutoReportUser = 1; s.AutoReportUsersEndFillings = 0;
            var files = RunAutoReport(new ThreadReportUser().StartAutoReportUser, on => s.AutoReportUser = on, 2).Select(d => Ids(d, "filling_id")).ToArray();
            // The first file has all three of the user's fillings, including fOut in April.
            Assert.Equal(new[] { _f1, _f2, _fOut }, files[0]);
            Assert.All(files.Skip(1), Assert.Empty);
            // The stored value advances to TOut, the latest date_time written, so the second run
            // finds nothing newer and writes an empty file.
            Assert.Equal(TOut, s.AutoReportUsersEndFillings);
        }
    }
}
