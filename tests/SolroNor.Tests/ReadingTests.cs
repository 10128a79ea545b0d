using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using ControllerDevice;
using NLog;
using SolroNor.Config;
using SolroNor.Data;
using SolroNor.Source.Config.Jornal;
using SolroNor.Source.Data;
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
        private static readonly ResourceManager Dialogs = new ResourceManager("SolroNor.Dialogs", typeof(FendevikDB).Assembly);
        private readonly Device _device = new Device();
        private readonly int _port;

        public ReadingTests(TestDatabase database)
        {
            _port = _device.Start(0);
        }

        public void Dispose()
        {
            _device.Stop();
        }

        private class NoProgress : IProgress
        {
            public void Progress(string text, int Prozent, string nameController) { }
        }

        /// <summary>A controller on the stand-in's address with the rows its first read stores (dispenser, hardware), and a user.</summary>
        private static DbController NewController(out long userId)
        {
            long ticks = DateTime.Now.Ticks;
            using (var db = new FendevikDB())
            {
                db.Insert(new DbController { Address = 1, Description = "АЗС", DateAdd = ticks, LoginController = "operator", PasswordController = "1234" });
                DbController controller = db.Controllers.First(c => c.DateAdd == ticks);
                db.Insert(new DbFuelsType { ShortName = "АИ" + ticks });
                db.Insert(new DbTRK_mechanical { IdController = controller.Id, FuelType = db.FuelsType.First(f => f.ShortName == "АИ" + ticks).Id });
                db.Insert(new FendevikDbControllerInfo { IdController = controller.Id, ControllerType = 1 });
                db.Insert(new FendevikDbSmartTRK { IdController = controller.Id });
                db.Insert(new DbUsers { FullName = "Петров Петр", DateAdd = ticks });
                userId = db.Users.First(u => u.DateAdd == ticks).Id;
                return controller;
            }
        }

        [Fact]
        public void ReadByHand_StoresTheFillingsAndMessagesTheControllerHolds()
        {
            _device.Login = "operator";
            _device.Password = "1234";
            DbController controller = NewController(out long userId);
            // two fillings (type 4, code MSG_FILLING) of the user: 40.50 l and 12.00 l
            _device.LoadJournal(new[] { "2024-05-01 10:00:00;4;100;" + userId + ";4050", "2024-05-01 11:00:00;4;100;" + userId + ";1200" });
            var link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(link, controller);
            protocol.Open(1);
            ControllerSoftwareVersion version = protocol.GetVersionSoftware();
            protocol = protocol.reConnect(version);
            protocol.Logon(0);

            var reader = new ControllerReader(LogManager.GetCurrentClassLogger(), Dialogs, protocol, version);
            Assert.True(reader.ReadJournal(null, out _, null, null, new FendevikDbJournalReadParams { IdController = controller.Id }, new NoProgress()));

            using (var db = new FendevikDB())
            {
                Assert.Equal(2, db.JournalMessages.Count(m => m.IdController == controller.Id));
                var fillings = db.Fillings.Where(f => f.IdController == controller.Id).OrderBy(f => f.DateFilling).ToList();
                Assert.Equal(new[] { 40.5, 12.0 }, fillings.Select(f => f.Litre).ToArray());
                Assert.All(fillings, f => Assert.Equal(userId, f.IdUser));
            }
        }

        [Fact]
        public void FillingsJournal_ForAPeriod_ShowsOnlyThatPeriodWithThePriceOfItsTime()
        {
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
                db.Insert(new FendevikDbFuelPrices { IdOrg = org, IdFuelType = fuel, Price = 60, IsDeleted = 1, DateAdd = day.AddHours(12).Ticks });
                foreach (var t in new[] { day.AddDays(-1), day.AddHours(10), day.AddHours(13), day.AddDays(2) })
                    db.Insert(new DbFillings { IdController = controller, IdUser = user, IdFuel = fuel, Litre = 10, DateFilling = t.Ticks });

                var items = new FillingsJornal(org, db, Dialogs).GetData(day, day.AddDays(1).AddSeconds(-1)).Cast<FillingsJornalItem>().ToList();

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
                foreach (var t in new[] { day.AddHours(-1), day.AddHours(10), day.AddHours(13), day.AddDays(1).AddMinutes(30) })
                    db.Insert(new FendevikDbJournalMessage { IdController = controller.Id, IdMessage = ++id, DateMessage = t.Ticks, TypeMajor = 4, TypeMinor = 100 });
            }
            using (var form = new JournalMessageAll { Controller = controller })
            {
                const BindingFlags F = BindingFlags.Instance | BindingFlags.NonPublic;
                typeof(JournalMessageAll).GetField("_start", F).SetValue(form, day);
                typeof(JournalMessageAll).GetField("_end", F).SetValue(form, day);
                typeof(JournalMessageAll).GetMethod("toolStripSearchEventClick", F).Invoke(form, new object[] { null, EventArgs.Empty });

                var shown = (List<ListMessageJournal>)typeof(JournalMessageAll).GetField("_listMessage", F).GetValue(form);
                Assert.Equal(new long[] { 2, 3 }, shown.Select(m => m.IdMessageInController).ToArray());
            }
        }
    }
}
