using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Forms;
using ControllerDevice;
using NLog;
using SolroNor.Config;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Source.Config.Jornal;
using SolroNor.Source.Data;
using SolroNor.Source.Reserves;
using SolroNor.Source.Utils2.Communicator;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>Reading a controller's journal into the database (ControllerReader over protocol v1 to the device stand-in) and the journals over the stored rows.</summary>
    [Collection("Database")]
    public class ReadingTests : IDisposable
    {
        /// <summary>
        /// Dialog texts come from the resource set in FendevikDB's assembly; ControllerReader and
        /// FillingsJornal are given this manager.
        /// </summary>
        private static readonly ResourceManager Dialogs = new ResourceManager("SolroNor.Dialogs", typeof(FendevikDB).Assembly);
        private readonly Device _device = new Device();
        private readonly int _port;

        /// <summary>
        /// The TestDatabase argument comes from the xUnit "Database" collection, whose tests don't
        /// run in parallel. The constructor doesn't use it, but asking for it makes xUnit create
        /// the fixture before the test.
        /// </summary>
        public ReadingTests(TestDatabase database)
        {
            _port = _device.Start(0);
            DataAccessFactory.Instance.Init(); // as FormMain does once the database is set up
        }

        public void Dispose()
        {
            _device.Stop();
        }

        /// <summary>
        /// Discards ControllerReader's progress reports.
        /// </summary>
        private class NoProgress : IProgress
        {
            public void Progress(string text, int Prozent, string nameController) { }
        }

        /// <summary>A controller on the stand-in's address with the rows its first read stores (dispenser, hardware), and a user.</summary>
        private static DbController NewController(out long userId)
        {
            // The current ticks tag the controller, fuel type and user, so they can be found again
            // by value in a database other tests also write to.
            long ticks = DateTime.Now.Ticks;
            using (var db = new FendevikDB())
            {
                db.Insert(new DbController { Address = 1, Description = "АЗС", DateAdd = ticks, LoginController = "operator", PasswordController = "1234" });
                DbController controller = db.Controllers.First(c => c.DateAdd == ticks);
                db.Insert(new DbFuelsType { ShortName = "АИ" + ticks });
                // The mechanical row needs the id of the fuel type just inserted, so that id is
                // looked up by its tagged name.
                db.Insert(new DbTRK_mechanical { IdController = controller.Id, FuelType = db.FuelsType.First(f => f.ShortName == "АИ" + ticks).Id });
                db.Insert(new FendevikDbControllerInfo { IdController = controller.Id, ControllerType = 1 });
                db.Insert(new FendevikDbSmartTRK { IdController = controller.Id });
                db.Insert(new DbUsers { FullName = "Петров Петр", DateAdd = ticks });
                userId = db.Users.First(u => u.DateAdd == ticks).Id;
                // The returned controller was read back from the database, so it carries its Id.
                return controller;
            }
        }

        /// <summary>Reads the stand-in's journal by hand, as Контроллер → "Считать данные" does over protocol v1.</summary>
        private void ReadJournal(DbController controller)
        {
            // Connects as the program does over v1: default codec, version, the codec of that
            // version, then an explicit logon.
            var link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(link, controller);
            protocol.Open(1);
            ControllerSoftwareVersion version = protocol.GetVersionSoftware();
            protocol = protocol.reConnect(version);
            protocol.Logon(0);

            var reader = new ControllerReader(LogManager.GetCurrentClassLogger(), Dialogs, protocol, version);
            // The read must report success; the read parameters tie every stored row to this
            // controller's Id.
            Assert.True(reader.ReadJournal(null, out _, null, null, new FendevikDbJournalReadParams { IdController = controller.Id }, new NoProgress()));
        }

        [Fact]
        public void ReadByHand_StoresTheFillingsAndMessagesTheControllerHolds()
        {
            _device.Login = "operator";
            _device.Password = "1234";
            DbController controller = NewController(out long userId);
            // two fillings (type 4, code MSG_FILLING) of the user: 40.50 l and 12.00 l
            _device.LoadJournal(new[] { "2024-05-01 10:00:00;4;100;" + userId + ";4050", "2024-05-01 11:00:00;4;100;" + userId + ";1200" });
            ReadJournal(controller);

            using (var db = new FendevikDB())
            {
                Assert.Equal(2, db.JournalMessages.Count(m => m.IdController == controller.Id));
                // Sorting by DateFilling puts the 10:00 filling first, so the litres compare in
                // load order.
                var fillings = db.Fillings.Where(f => f.IdController == controller.Id).OrderBy(f => f.DateFilling).ToList();
                Assert.Equal(new[] { 40.5, 12.0 }, fillings.Select(f => f.Litre).ToArray());
                Assert.All(fillings, f => Assert.Equal(userId, f.IdUser));
            }
        }

        /// <summary>
        /// A fuel arrival journalled as its start (4/103, carrying the end's time) and its end, both read in one pass:
        /// one arrival of the section of level meter 0, completed by the end.
        /// </summary>
        [Fact]
        public void ReadByHand_AFuelArrivalsStartAndEnd_GiveOneArrival()
        {
            _device.Login = "operator";
            _device.Password = "1234";
            DbController controller = NewController(out long userId);
            long sectionId;
            using (var db = new FendevikDB())
            {
                db.Insert(new DbLevelMeters { IdController = controller.Id, IndexOnController = 0 });
                long meterId = db.LevelMeters.Single(l => l.IdController == controller.Id).Id;
                // The tank and its single section tie level meter 0 to a section, so an arrival
                // measured by meter 0 lands on sectionId.
                db.Insert(new DbTanks { Description = "Резервуар " + controller.Id, SectionCount = 1, IsDeleted = 1 });
                db.Insert(new DbTankSections { IdTank = db.Tanks.Max(t => t.Id), IdFuelType = db.FuelsType.Max(f => f.Id), Description = "Секция 1", IdLevelMeter = meterId, IsDeleted = 1 });
                sectionId = db.TankSections.Single(s => s.IdLevelMeter == meterId).Id;
            }
            DateTime start = new DateTime(2024, 5, 1, 10, 0, 0), end = start.AddMinutes(30);
            // Unix seconds of the end: for 2024-05-01 10:30:00 that is 1714559400.
            long endSeconds = (long)(end - new DateTime(1970, 1, 1)).TotalSeconds;
            // The start record carries the end time in two parts: its low 16 bits (1714559400 &
            // 0xFFFF = 6568) and the value shifted down by 16 (26162). Both records are read in
            // one pass.
            _device.LoadJournal(new[]
            {
                start.ToString("yyyy-MM-dd HH:mm:ss") + ";4;103;" + userId + ";" + (long)(start - new DateTime(1970, 1, 1)).TotalSeconds + ";0;20000;" + (endSeconds & 0xFFFF) + ";0;12345;0;" + (endSeconds >> 16),
                end.ToString("yyyy-MM-dd HH:mm:ss") + ";4;103;" + userId + ";" + endSeconds + ";0;25000;5000;0;15432;0;0",
            });
            ReadJournal(controller);

            using (var db = new FendevikDB())
            {
                // Single demands exactly one arrival for the section, so start and end must merge.
                // EndDateTime holds the DateTime ticks of the end, not the journal's Unix seconds.
                DbPourings2 arrival = db.Pourings2.Single(p => p.IdSection == sectionId);
                Assert.Equal(5000.0, arrival.FactLitre);
                Assert.Equal(end.Ticks, arrival.EndDateTime);
            }
        }

        /// <summary>Журналы → Открытия люков over the hatch closed and opened events (1/56, 1/55) the read stored from the journal.</summary>
        [Fact]
        public void HatchOpenings_OfTheLastDay_ShowTheEventsRead()
        {
            _device.Login = "operator";
            _device.Password = "1234";
            DbController controller = NewController(out _);
            string hour = "yyyy-MM-dd HH:mm:ss";
            // Times relative to now keep both events inside the last day the form shows first; the
            // 56 event comes an hour before the 55 event.
            _device.LoadJournal(new[] { DateTime.Now.AddHours(-2).ToString(hour) + ";1;56;0", DateTime.Now.AddHours(-1).ToString(hour) + ";1;55;0" });
            ReadJournal(controller);

            using (var form = new FormViewHatchOpens(controller))
            {
                form.Show();
                Application.DoEvents(); // Shown selects the first period (a day)
                // Column 2 holds the localized event name; the opening one hour ago precedes the
                // closing two hours ago.
                Assert.Equal(new[] { "EventHatchOpening", "EventHatchClosing" }.Select(FormViewHatchOpens._loc.GetString), // newest first
                    RefDataFormTests.Field<DataGridView>(form, "dataGridViewLog").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));
            }
        }

        [Fact]
        public void FillingsJournal_ForAPeriod_ShowsOnlyThatPeriodWithThePriceOfItsTime()
        {
            // A per-run organisation id taken from the ticks also serves as DateAdd and in the
            // fuel name, keeping these rows apart from other tests' rows.
            long org = DateTime.Now.Ticks % 1000000000;
            var day = new DateTime(2024, 5, 1);
            using (var db = new FendevikDB())
            {
                db.Insert(new DbUsers { FullName = "Иванов Иван", IdOrg = org, DateAdd = org });
                db.Insert(new DbFuelsType { ShortName = "ДТ" + org, UseInApp = true });
                long user = db.Users.First(u => u.DateAdd == org).Id;
                long fuel = db.FuelsType.First(f => f.ShortName == "ДТ" + org).Id;
                db.Insert(new DbController { Description = "АЗС " + org, Address = 1, IsDeleted = 1, DateAdd = org });
                long controller = db.Controllers.First(c => c.DateAdd == org).Id;
                db.Insert(new FendevikDbFuelPrices { IdOrg = org, IdFuelType = fuel, Price = 50, IsDeleted = 1, DateAdd = day.AddDays(-10).Ticks });
                // Price 50 holds from ten days before the day, price 60 from noon of the day.
                db.Insert(new FendevikDbFuelPrices { IdOrg = org, IdFuelType = fuel, Price = 60, IsDeleted = 1, DateAdd = day.AddHours(12).Ticks });
                // Four 10-litre fillings: the day before, 10:00, 13:00 and two days after.
                foreach (var t in new[] { day.AddDays(-1), day.AddHours(10), day.AddHours(13), day.AddDays(2) })
                    db.Insert(new DbFillings { IdController = controller, IdUser = user, IdFuel = fuel, Litre = 10, DateFilling = t.Ticks });

                // The period runs from midnight to 23:59:59, so only the 10:00 and 13:00 fillings
                // fall inside it.
                var items = new FillingsJornal(org, db, Dialogs).GetData(day, day.AddDays(1).AddSeconds(-1)).Cast<FillingsJornalItem>().ToList();

                // Newest first: 13:00 is after the noon price change, so 10 × 60 = 600; 10:00 is
                // still at 50, so 10 × 50 = 500.
                Assert.Equal(new[] { 600.0, 500.0 }, items.Select(i => i.Sum).ToArray());
            }
        }

        [Fact]
        public void MessageJournal_ForADay_ShowsExactlyThatDaysMessages()
        {
            DbController controller = NewController(out _);
            var day = new DateTime(2024, 5, 1);
            using (var db = new FendevikDB())
            {
                long id = 0;
                // Messages at 23:00 the day before, 10:00, 13:00 and 00:30 the next day get ids 1
                // to 4.
                foreach (var t in new[] { day.AddHours(-1), day.AddHours(10), day.AddHours(13), day.AddDays(1).AddMinutes(30) })
                    db.Insert(new FendevikDbJournalMessage { IdController = controller.Id, IdMessage = ++id, DateMessage = t.Ticks, TypeMajor = 4, TypeMinor = 100 });
            }
            using (var form = new JournalMessageAll { Controller = controller })
            {
                const BindingFlags F = BindingFlags.Instance | BindingFlags.NonPublic;
                // Private fields and the search button's handler are reached by reflection. _start
                // and _end are both the day, yet the search covers the whole of it, so ids 2 and 3
                // are shown and the two messages just outside are left out.
                typeof(JournalMessageAll).GetField("_start", F).SetValue(form, day);
                typeof(JournalMessageAll).GetField("_end", F).SetValue(form, day);
                typeof(JournalMessageAll).GetMethod("toolStripSearchEventClick", F).Invoke(form, new object[] { null, EventArgs.Empty });

                var shown = (List<ListMessageJournal>)typeof(JournalMessageAll).GetField("_listMessage", F).GetValue(form);
                Assert.Equal(new long[] { 2, 3 }, shown.Select(m => m.IdMessageInController).ToArray());
            }
        }

        /// <summary>A server link to a stand-in and a controller the program adds on it (ControllerManager.AddController), its first settings read.</summary>
        private static DbController AutoController(int port, int address)
        {
            using (var db = new FendevikDB())
            {
                // A Guid makes the link and fuel type names unique in the shared database.
                string name = "Стенд " + Guid.NewGuid().ToString("N");
                db.Insert(new FendevikDbLinkType { LinkType = 1, Name = name, ServerName = "127.0.0.1", ServerPort = port });
                long link = db.LinkConfigs.First(l => l.Name == name).Id;
                db.Insert(new DbFuelsType { ShortName = name });
                // AddController creates the controller at the given address on the new server link
                // and returns its Id.
                long id = DataAccessFactory.Instance.ControllerManager.AddController(address, (int)link);
                DbController controller = db.Controllers.First(c => c.Id == id);
                controller.FirstConfigRead = 1;
                controller.IdCpu1 = 0x11111111; controller.IdCpu2 = 0x22222222; controller.IdCpu3 = 0x33333333;
                db.Update(controller);
                return controller;
            }
        }

        /// <summary>Reads the controllers as the auto-read does for server links: a reader per controller, all at once; gives each controller's last status text.</summary>
        private static Dictionary<long, string> AutoRead(params ControllerAutoReadWriteOne[] readers)
        {
            var status = new Dictionary<long, string>();
            foreach (var reader in readers)
                reader.OnSetTextMessage += (c, text, p) => { lock (status) status[c.Id] = text; };
            using (var main = new FormMain()) // the progress of the journal's saving goes to it
                Task.WaitAll(readers.Select(r => Task.Run(() => r.Run(null, main))).ToArray());
            return status;
        }

        private static ControllerAutoReadWriteOne Reader(DbController controller)
        {
            // Builds the reserve connection for the controller's link type, as the auto-read does
            // for a server link.
            var connection = ConnectionReserve.AddConnectionToReserve(DataAccessFactory.Instance.LinkManager.GetLinkType(controller.LinkTypeId), controller);
            return new ControllerAutoReadWriteOne(connection, new List<DbController> { controller }, false);
        }

        private static double[] Litres(DbController controller)
        {
            // Litres in filling-time order, so a test can compare them as an array.
            using (var db = new FendevikDB())
                return db.Fillings.Where(f => f.IdController == controller.Id).OrderBy(f => f.DateFilling).Select(f => f.Litre).ToArray();
        }

        [Fact]
        public void AutoRead_TwoControllers_StoresTheirFillingsOnItsSchedule()
        {
            var second = new Device();
            int port2 = second.Start(0);
            try
            {
                // Only the user id from this call is used here.
                NewController(out long user);
                DbController a = AutoController(_port, 1), b = AutoController(port2, 1);
                _device.LoadJournal(new[] { "2024-05-01 10:00:00;4;100;" + user + ";1000" });
                second.LoadJournal(new[] { "2024-05-01 11:00:00;4;100;" + user + ";2000" });
                ControllerAutoReadWriteOne readerA = Reader(a), readerB = Reader(b);

                AutoRead(readerA, readerB);
                // The journal amounts 1000 and 2000 become 10.0 and 20.0 litres, each stored for
                // its own controller.
                Assert.Equal(new[] { 10.0 }, Litres(a));
                Assert.Equal(new[] { 20.0 }, Litres(b));

                // the next pass comes before the period (PeriodAutoRunCaller) is over: the controller is not called
                _device.LoadJournal(new[] { "2024-05-01 12:00:00;4;100;" + user + ";3000" });
                AutoRead(readerA);
                Assert.Equal(new[] { 10.0 }, Litres(a));
            }
            finally
            {
                second.Stop();
            }
        }

        [Fact]
        public void AutoRead_AControllerThatDoesNotAnswer_IsLoggedAsAnErrorAndTheOthersGoOn()
        {
            NewController(out long user);
            DbController silent = AutoController(_port, 2), live = AutoController(_port, 1); // the stand-in answers address 1 only
            _device.LoadJournal(new[] { "2024-05-01 10:00:00;4;100;" + user + ";1000" });

            Dictionary<long, string> status = AutoRead(Reader(silent), Reader(live));

            var errors = new ResourceManager("SolroNor.Errors", typeof(FendevikDB).Assembly);
            // The silent controller ends with the read error text and the live one with the
            // success text; the live one's filling is still stored.
            Assert.Equal(errors.GetString("ReadDataError"), status[silent.Id]);
            Assert.Equal(errors.GetString("DataReadSuccessfully"), status[live.Id]);
            Assert.Equal(new[] { 10.0 }, Litres(live));
            // DateExchangeOk stays 0 for the controller that never answered.
            using (var db = new FendevikDB())
                Assert.Equal(0, db.ControllerDates.First(d => d.IdController == silent.Id).DateExchangeOk);
        }
    }
}
