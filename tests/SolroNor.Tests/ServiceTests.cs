/*
 * Tests of controller service jobs and service windows against an in-process Device that listens
 * on a local TCP port and answers as the controller. ServiceTests connects with the v1 or v2
 * protocol classes, the way the program does, and checks clock setting, password and GOST
 * authorisation, extension address moves and fills started from the PC. ServiceSettingsFileTests
 * exports one controller's settings to a file and imports them into another. ServiceFormTests
 * inserts a controller row whose link points at the Device, then drives the service windows
 * through their private fields and handlers. The shared helpers Answering and Wait pump the UI
 * loop so modal boxes can be answered.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ControllerDevice;
using SolroNor.Data;
using SolroNor.Source.Data;
using SolroNor.Source.Comunicator;
using SolroNor.Source.Utils2;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using Xunit;
using static SolroNor.Utils.MurmurHash;
using DataLinkProtocolV2 = SolroNor.Source.Utils.DataLinkProtocol;
using FendevikProtocol_v2 = SolroNor.Source.Utils2.Protocol.FendevikProtocol_v2;

namespace SolroNor.Tests
{
    /// <summary>
    /// Controller service jobs through the program's own classes to the controller stand-in: time check,
    /// password change, extension address, fill from the PC (v1 and v2 controllers).
    /// </summary>
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// Login and password match _controller's LoginController and PasswordController, which
        /// ConnectV2 uses for the network logon.
        /// </summary>
        private readonly Device _device = new Device { Login = "operator", Password = "1234" };
        private readonly int _port;
        /// <summary>
        /// ProtocolVersion 6 is the default; some tests change it, and the Device's ProtocolV2,
        /// before connecting so the matching codec is picked.
        /// </summary>
        private readonly DbController _controller = new DbController { Address = 1, ProtocolVersion = 6, LoginController = "operator", PasswordController = "1234" };
        private DatalinkProtocolTcpIp _link;
        private FendevikProtocol_v2 _protocol2;

        /// <summary>
        /// Start(0) returns the port the Device listens on; xUnit builds a new instance, and so a
        /// new Device, for each test.
        /// </summary>
        public ServiceTests()
        {
            _port = _device.Start(0);
        }

        /// <summary>
        /// Each test opens at most one of the two links, so both closes are null-conditional; the
        /// Device is stopped last.
        /// </summary>
        public void Dispose()
        {
            _protocol2?.Close();
            _link?.Close();
            _device.Stop();
        }

        /// <summary>v1 as the program connects: default codec, the controller's version, then the codec of that version.</summary>
        private FendevikProtocol ConnectV1()
        {
            _link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            // No pause after an error, so a failed exchange does not slow the test down.
            _link.SleepAfterErrorTimeout = 0;
            FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(_link, _controller);
            protocol.Open((byte)_controller.Address);
            // reConnect returns the protocol object for the version just read; callers must use
            // the returned object, not protocol.
            return protocol.reConnect(protocol.GetVersionSoftware());
        }

        /// <summary>v2 as the service windows connect: open, log on over the network, log on to the controller.</summary>
        private FendevikProtocol_v2 ConnectV2()
        {
            // The Device must be switched to v2 before the link opens.
            _device.V2 = true;
            var link = new DataLinkProtocolV2(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            link.SleepAfterErrorTimeout = 0;
            // Kept in a field so Dispose can close it.
            _protocol2 = FendevikProtocolFactory_v2.GetProtocol(link, _controller, new CancellationTokenSource(), DateTime.MinValue);
            _protocol2.Open((byte)_controller.Address);
            // Network logon comes first, then the controller logon.
            _protocol2.LogonEthernet(_controller.LoginController, _controller.PasswordController);
            _protocol2.Logon(0);
            return _protocol2;
        }

        private static uint Hash(string password)
        {
            // The tests and the Device's PasswordHash both use this helper, so hashes compare
            // equal only for equal passwords.
            return MurmurHash3.Hash(Encoding.ASCII.GetBytes(password), 3718490625u);
        }

        [Fact]
        public void CheckControllerTime_AControllerClockOffByAMinute_IsSetToThePcTime()
        {
            FendevikProtocol protocol = ConnectV1();
            // Puts the controller clock a minute behind before the check runs.
            protocol.WriteDateTime(DateTime.Now.AddMinutes(-1));
            new Comunicator(_controller, protocol, null).CheckControllerTime(_controller);
            // The window of −3 to +1 seconds around now allows for the time the exchange takes.
            Assert.InRange(protocol.ReadDateTime(), DateTime.Now.AddSeconds(-3), DateTime.Now.AddSeconds(1));
        }

        [Fact]
        public void CheckControllerTime_AClockWithinTenSeconds_IsLeftAlone()
        {
            FendevikProtocol protocol = ConnectV1();
            // Six seconds behind is inside the ten-second tolerance, so CheckControllerTime must
            // not rewrite the clock.
            DateTime behind = DateTime.Now.AddSeconds(-6);
            protocol.WriteDateTime(behind);
            new Comunicator(_controller, protocol, null).CheckControllerTime(_controller);
            // The clock keeps running during the check, so the window around the written time
            // reaches 3 seconds later.
            Assert.InRange(protocol.ReadDateTime(), behind.AddSeconds(-1), behind.AddSeconds(3));
        }

        /// <summary>ChangePassword_v2 on a protocol 2.0 controller (the codec that carries the password change):
        /// the controller takes the new hash only with the right current one.</summary>
        [Fact]
        public void ChangePassword_AWrongCurrentPassword_IsRefused_TheRightOneSetsTheNew()
        {
            _device.ProtocolV2 = 2;
            _controller.ProtocolVersion = 2;
            // The Device starts with the hash of "secret1" as its current password.
            _device.PasswordHash = Hash("secret1");
            FendevikProtocol_v2 protocol = ConnectV2();
            // A wrong current hash throws, and the old password must still be accepted afterwards.
            Assert.Throws<Exception>(() => protocol.IsChangePasswordAuthorize(Hash("wrong11"), Hash("newpass")));
            Assert.True(protocol.IsAuthorize(Hash("secret1")));

            protocol.IsChangePasswordAuthorize(Hash("secret1"), Hash("newpass"));
            Assert.True(protocol.IsAuthorize(Hash("newpass")));
            Assert.False(protocol.IsAuthorize(Hash("secret1")));
        }

        /// <summary>DigitalFendevikGost: metrology is written only after the GOST password is accepted.</summary>
        [Fact]
        public void DigitalGost_AWrongPasswordIsRefused_TheRightOneWritesTheMetrology()
        {
            // The GOST password is 16 bytes: the ASCII text followed by 12 zero bytes.
            _device.GostPassword = Encoding.ASCII.GetBytes("gost").Concat(new byte[12]).ToArray();
            FendevikProtocol_v2 protocol = ConnectV2();
            // Status 1 means refused and 0 means accepted; metrology writes throw until the right
            // password has been given.
            Assert.Equal(1, protocol.GetDataDigitFendevikAuthorization("wrong").Status);
            Assert.ThrowsAny<Exception>(() => protocol.WriteMetrologyDataGost(1000, 10000));

            Assert.Equal(0, protocol.GetDataDigitFendevikAuthorization("gost").Status);
            protocol.WriteMetrologyDataGost(1000, 10000);
            DataDigitFendevik data = protocol.GetDataDigitFendevik();
            // Values written by WriteMetrologyDataGost come back unchanged through
            // GetDataDigitFendevik.
            Assert.Equal(1000, data.CountImpulses1L);
            Assert.Equal(10000, data.AdjustingFactor);
        }

        /// <summary>ChangeExtentionAddress (protocol 11 and later): the extension module answers on its new address.</summary>
        [Fact]
        public void ChangeExtentionAddress_MovesTheExtensionModule()
        {
            _device.ProtocolV2 = 11;
            _controller.ProtocolVersion = 11;
            // The extension module starts at address 3, and the change moves it from 3 to 9.
            _device.ExtensionAddress = 3;
            ConnectV2().ChangeAddressExtention(3, 9);
            Assert.Equal(9, _device.ExtensionAddress);
        }

        /// <summary>FillingsComputer on a BS1 controller (ConnectionCOMPort/ConnectionTcpIP): dose, start, then the counter runs up to the dose.</summary>
        [Fact]
        public void FillFromThePc_V1_TheDoseIsDispensedAndTheFillCompletes()
        {
            FendevikProtocol protocol = ConnectV1();
            // The asserts expect the counter at 100 with the pump running on the first read, then
            // at the dose 200 with the pump stopped and the fill complete on the second.
            protocol.FillSetDoze(2 * 100, 0, 0, 10, 1);
            protocol.FillSetStart(true);
            Assert.Equal(100, protocol.ReadImpulseCounter(out bool pump, out bool complete));
            Assert.True(pump);
            Assert.Equal(200, protocol.ReadImpulseCounter(out pump, out complete));
            Assert.False(pump);
            Assert.True(complete);
        }

        /// <summary>FillingsComputer on a BS3 controller: start with a dose, the status follows the fill, stop ends it.</summary>
        [Fact]
        public void FillFromThePc_V2_StartDispensesStopEnds()
        {
            FendevikProtocol_v2 protocol = ConnectV2();
            // StartFilling with dose 5; a ReadStatus afterwards shows the running fill:
            // StatusFilling 6, pump on, dose 5, 100 dispensed.
            protocol.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.StartFilling, 0, 5, out RemoteControl rc);
            protocol.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.ReadStatus, 0, 0, out rc);
            Assert.Equal(6, rc.StatusFilling);
            Assert.True(rc.IsPump);
            Assert.Equal(5, rc.VolumeSetDoze);
            Assert.Equal(100u, rc.GetVolumeFilling);

            // StopFilling's own reply already carries StatusFilling 7 with the pump off.
            protocol.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.StopFilling, 0, 0, out rc);
            Assert.Equal(7, rc.StatusFilling);
            Assert.False(rc.IsPump);
        }
    }

    /// <summary>Settings files (ExportSettingController / ImportSettingController) on the test database.</summary>
    [Collection("Database")]
    public class ServiceSettingsFileTests
    {
        /// <summary>
        /// The TestDatabase fixture is taken only to join the Database collection; the body stays
        /// empty.
        /// </summary>
        public ServiceSettingsFileTests(TestDatabase database)
        {
        }

        /// <summary>A controller with the rows the settings file reads; the id is read back by its DateAdd, as ControllerDAManager does.</summary>
        private static long AddController(FendevikDB db, long dozeMax, long modeFilling, long firmware = 0, double impulseLength = 0)
        {
            // Adding a GUID hash to the ticks makes DateAdd unique, so the row inserted next can
            // be found again by that value.
            long ticks = DateTime.Now.Ticks + Guid.NewGuid().GetHashCode();
            db.Insert(new DbController { Description = "ТРК", DateAdd = ticks, FirmwareVersion = firmware });
            long id = db.Controllers.First(c => c.DateAdd == ticks).Id;
            // The settings file covers these rows: mechanics, smart dispenser, info, modem,
            // printer and card reader, each keyed by the controller id.
            db.Insert(new DbTRK_mechanical { IdController = id, DozeMax = dozeMax, FlowSensorImpulseLength = impulseLength });
            db.Insert(new FendevikDbSmartTRK { IdController = id, ModeFilling = modeFilling });
            db.Insert(new FendevikDbControllerInfo { IdController = id });
            db.Insert(new FendevikDbModem { IdController = id });
            db.Insert(new FendevikDbPrinter { IdController = id });
            db.Insert(new ControllerCardReader { IdController = id });
            return id;
        }

        /// <summary>The impulse length 2,5 (the window takes 0.5-50) is exported in the culture the program sets (ru) and read back.</summary>
        [Fact]
        public void ExportedSettings_ImportedIntoAnotherController_GiveTheSameConfiguration()
        {
            string file = Path.GetTempFileName();
            long from, to;
            using (var db = new FendevikDB())
            {
                // The source controller holds the values to copy: DozeMax 500, ModeFilling 1 and
                // impulse length 2.5. The target starts with 100 and 2, so a copy that fails
                // leaves those values visible.
                from = AddController(db, 500, 1, impulseLength: 2.5);
                to = AddController(db, 100, 2);
            }

            // The previous culture is restored in finally, so the ru setting does not reach other
            // tests on this thread.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("ru"); // as FormMain_Shown sets it
            try
            {
                using (new FormMain()) // the window of the menu; its constructor sets the decimal point of FormMain.formatInfo
                {
                    SettingsControllerXML.ExportSettingController(file, from);
                    // Any modal window with an empty title is closed while the import runs, so a
                    // message box cannot block the test; the values checked afterwards show
                    // whether the import happened.
                    ServiceFormTests.Answering("", f => f.Close(), () => SettingsControllerXML.ImportSettingController(file, to)); // a failed import says so in a message box
                }
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }

            using (var db = new FendevikDB())
            {
                var mech = db.TRK_mechanical.Where(m => m.IdController == to).First();
                // 2.5 survives the round trip through the ru culture, whose decimal separator
                // differs from the invariant one.
                Assert.Equal((500L, 2.5), (mech.DozeMax, mech.FlowSensorImpulseLength));
                Assert.Equal(1, db.SmartTRK.Where(s => s.IdController == to).First().ModeFilling);
            }
            File.Delete(file);
        }

        /// <summary>A file of a BS-02 is not imported into a BS-01 (the program says so in a message box).</summary>
        [Fact]
        public void ImportSettings_AFileOfAnotherControllerType_IsRefused()
        {
            string file = Path.GetTempFileName();
            long from, to;
            using (var db = new FendevikDB())
            {
                // The two firmware values differ only in their lowest byte, which is enough for
                // the import to refuse the file.
                from = AddController(db, 500, 1, 0x01142602);
                to = AddController(db, 100, 2, 0x01142601);
            }

            SettingsControllerXML.ExportSettingController(file, from);
            ServiceFormTests.Answering("", f => f.Close(), () => SettingsControllerXML.ImportSettingController(file, to));

            using (var db = new FendevikDB())
                Assert.Equal(100, db.TRK_mechanical.Where(m => m.IdController == to).First().DozeMax);
            File.Delete(file);
        }
    }
}

namespace SolroNor.Tests
{
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;
    using SolroNor.Source;
    using SolroNor.Source.Config;
    using SolroNor.Source.Config.FillingComputer;
    using SolroNor.Source.Utils2.Forms;
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// The service windows as FormMain opens them, on the test database, each with a controller row whose link
    /// points at the controller stand-in.
    /// </summary>
    [Collection("Database")]
    public class ServiceFormTests : IDisposable
    {
        /// <summary>
        /// Flags for private instance members, used by Field and Call to reach the windows' private
        /// controls and handlers.
        /// </summary>
        private const BindingFlags F = BindingFlags.Instance | BindingFlags.NonPublic;
        /// <summary>
        /// The Device starts in v2 mode; the v1 tests switch V2 off before they connect.
        /// </summary>
        private readonly Device _device = new Device { Login = "operator", Password = "1234", V2 = true };
        private readonly int _port;

        public ServiceFormTests(TestDatabase database)
        {
            _port = _device.Start(0);
        }

        public void Dispose()
        {
            _device.Stop();
        }

        /// <summary>A read controller (the rows a first read leaves) on a TCP link to the stand-in.</summary>
        private DbController AddController(long firmware, int protocolVersion = 6)
        {
            long ticks = DateTime.Now.Ticks + Guid.NewGuid().GetHashCode();
            using (var db = new FendevikDB())
            {
                // The link row is of type Server and points at the Device; its id is read back by
                // the unique name.
                db.Insert(new FendevikDbLinkType { LinkType = (long)ControllerLinkType.Server, Name = "link " + ticks, ServerName = "127.0.0.1", ServerPort = _port });
                long link = db.LinkConfigs.First(l => l.Name == "link " + ticks).Id;
                // Copies the Device's IdCpu values into the controller row, along with the same
                // login, password and address 1 that the Device expects.
                db.Insert(new DbController { Description = "ТРК " + ticks, DateAdd = ticks, Address = 1, IsDeleted = 1, LinkTypeId = (int)link, FirstConfigRead = 1,
                    FirmwareVersion = firmware, ProtocolVersion = protocolVersion, LoginController = "operator", PasswordController = "1234",
                    IdCpu1 = _device.IdCpu[0], IdCpu2 = _device.IdCpu[1], IdCpu3 = _device.IdCpu[2] });
                DbController controller = db.Controllers.First(c => c.DateAdd == ticks);
                db.Insert(new FendevikDbControllerInfo { IdController = controller.Id });
                // Extra rows are added so the windows find the journal-read, mechanics and
                // smart-dispenser settings they load.
                db.Insert(new FendevikDbJournalReadParams { IdController = controller.Id, MaxMessage = 1000 });
                db.Insert(new DbTRK_mechanical { IdController = controller.Id });
                db.Insert(new FendevikDbSmartTRK { IdController = controller.Id, ModeFilling = 1 });
                return controller;
            }
        }

        private static FendevikDbControllerInfo Info(long idController)
        {
            using (var db = new FendevikDB())
                return db.ControllerInfo.First(i => i.IdController == idController);
        }

        private static T Field<T>(object o, string name)
        {
            // GetField returns null for an unknown name, so a misspelt field fails with a
            // NullReferenceException here.
            return (T)o.GetType().GetField(name, F).GetValue(o);
        }

        private static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, F).Invoke(o, args);
        }

        /// <summary>Shows a window whose BackgroundWorker reports to it. Mono's WindowsFormsSynchronizationContext posts to the
        /// thread that first made one, which may be another test's idle thread: the progress goes through the thread pool here.</summary>
        private static void ShowPolling(Form form)
        {
            // A plain SynchronizationContext posts to the thread pool, so the worker's reports are
            // not routed to another test's UI thread.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            form.Show();
        }

        /// <summary>Closes a polling window and waits until its worker has logged out: a stand-in stopped under a running
        /// poll makes the window show its error box on the worker thread.</summary>
        private static void CloseAndWaitForTheWorker(Form form)
        {
            // The worker is taken before Close, then the test waits up to 15 seconds for it to
            // stop.
            var worker = Field<System.ComponentModel.BackgroundWorker>(form, "_worker");
            form.Close();
            Assert.True(Wait(() => !worker.IsBusy));
        }

        private static bool Wait(Func<bool> done)
        {
            // The 15-second limit bounds each wait. DoEvents lets timers and UI messages run
            // between checks, and done is evaluated once more at the end, so a condition met right
            // at the deadline still counts.
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>Runs an action while a timer answers the modal window with the given title that it opens.</summary>
        internal static void Answering(string title, Action<Form> answer, Action action)
        {
            // A WinForms timer ticks on the UI loop, including the loop of a modal window that
            // action opens, and answers every modal form with the matching title.
            var timer = new Timer { Interval = 200 };
            // ToList copies the matches first, because answering usually closes the form and
            // changes OpenForms during the loop.
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Text == title).ToList()) answer(f); };
            timer.Start();
            // Disposing in finally stops the timer even if action throws, so it cannot answer
            // windows of later tests.
            try { action(); }
            finally { timer.Dispose(); }
        }

        /// <summary>
        /// Versions are packed by shifts: FirmwareBs3 is 3 &lt;&lt; 24 | 5 &lt;&lt; 16 | 4 =
        /// 50331648 + 327680 + 4 = 50659332, which the about window shows as "3.5.0".
        /// </summary>
        private const long FirmwareBs3 = 3 << 24 | 5 << 16 | 4, FirmwareBs2 = 1 << 24 | 20 << 16 | 38 << 8 | 2;

        [Fact]
        public void AboutController_ShowsTheControllerAsRead()
        {
            DbController controller = AddController(FirmwareBs3);
            using (var form = new FormAboutController_v2 { IDController = controller.Id })
            {
                form.Show();
                Assert.Equal("3.5.0", Field<TextBox>(form, "textBoxVersionController").Text);
                Assert.Equal("11111111 22222222 33333333", Field<TextBox>(form, "textBoxIDController").Text);
            }
        }

        /// <summary>FormCheckController (external circuits): an input set in the window comes back from the controller.</summary>
        [Fact]
        public void CheckController_AnInputSetComesBackAsItsOutput()
        {
            using (var form = new FormCheckController { Controller = AddController(FirmwareBs3) })
            {
                ShowPolling(form);
                // Ticking input 1 in the window must, through the controller, tick output 1 while
                // the window polls.
                Field<CheckBox>(form, "checkBoxInp1").Checked = true;
                Assert.True(Wait(() => Field<CheckBox>(form, "checkBoxOut1").Checked));
                CloseAndWaitForTheWorker(form);
            }
        }

        [Fact]
        public void FormTest_ARawCommandGetsTheControllerAnswer()
        {
            using (var form = new FormTest { Controller = AddController(FirmwareBs3) })
            {
                form.Show();
                // A raw command is typed as hex text into the two boxes, and the reply in textBox4
                // must begin with "10 01 00".
                Field<TextBox>(form, "textBox1").Text = "10";
                Field<TextBox>(form, "textBox2").Text = "01";
                Call(form, "button1_Click", form, EventArgs.Empty);
                Assert.StartsWith("10 01 00", Field<TextBox>(form, "textBox4").Text);
            }
        }

        [Fact]
        public void QualityInterface_ShowsTheControllerCounters()
        {
            using (var form = new FormQualityInterface(AddController(FirmwareBs3)))
            {
                ShowPolling(form);
                var grid = Field<DataGridView>(form, "dataGridView1");
                // The pattern test checks that the cell holds a uint and that its count is above
                // zero before the wait ends.
                Assert.True(Wait(() => grid.Rows[0].Cells[1].Value is uint received && received > 0));
                CloseAndWaitForTheWorker(form);
            }
        }

        /// <summary>FormMain.ReportsAndJournals opens the v1 window with the link of the controller: the hardware type is written over it, the manufacture date kept.</summary>
        [Fact]
        public void InstallSettings_V1_WritesTheControllerTypeOverTheLink()
        {
            _device.V2 = false;
            DbController controller = AddController(FirmwareBs2);
            // One link is kept for writing the config beforehand, for the window and for the
            // read-back afterwards.
            var link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(link, controller);
            protocol.Open(1);
            protocol = protocol.reConnect(protocol.GetVersionSoftware());
            // Type 1 and a manufacture date are written first, so the test can show that the
            // window changes the type and keeps the date.
            protocol.WriteHardwareConfig(new ControllerHardwareConfig { Type = 1, DateManufacture = new DateTime(2024, 5, 14), Serial = "SN1" });
            protocol.Close();

            using (var form = new FormInstallSettingsController { Address = 1, ControllerInfo = Info(controller.Id), dataLinkProtocol = link })
            {
                form.Show();
                // Index 2 selects type 2, which must reach both the database's ControllerType and
                // the controller's hardware config.
                Field<ComboBox>(form, "cbTypeController").SelectedIndex = 2;
                Call(form, "btnSetHadrwareConfig_Click", form, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Equal(2, Info(controller.Id).ControllerType);
            protocol = FendevikProtocolFactory.GetProtocol(link, controller);
            protocol.Open(1);
            protocol.ReadHardwareConfig(out ControllerHardwareConfig written);
            protocol.Close();
            Assert.Equal(2, written.Type);
            Assert.Equal(new DateTime(2024, 5, 14), written.DateManufacture);
        }

        [Fact]
        public void InstallSettings_V2_SetsTheDispenserConfiguration()
        {
            DbController controller = AddController(FirmwareBs3);
            using (var form = new FormInstallSettingsController_v2 { Controller = controller, ControllerInfo = Info(controller.Id) })
            {
                form.Show();
                Field<ComboBox>(form, "cbTypeController").SelectedIndex = 3;
                // The info box titled with the localised CAPTION_Info caption is closed, so the
                // click handler can return.
                Answering(FormMain._loc2.GetString("CAPTION_Info"), f => f.Close(), () => Call(form, "btnSetHadrwareConfig_Click", form, EventArgs.Empty));
            }
            // The configuration index chosen, 3, is the value the Device received.
            Assert.Equal(3, _device.ConfigurationTrk);
        }

        /// <summary>The dispenser configuration the controller took is also the controller's type in the database.</summary>
        [Fact]
        public void InstallSettings_V2_StoresTheTypeTheControllerTook()
        {
            DbController controller = AddController(FirmwareBs3);
            using (var form = new FormInstallSettingsController_v2 { Controller = controller, ControllerInfo = Info(controller.Id) })
            {
                form.Show();
                Field<ComboBox>(form, "cbTypeController").SelectedIndex = 2;
                Answering(FormMain._loc2.GetString("CAPTION_Info"), f => f.Close(), () => Call(form, "btnSetHadrwareConfig_Click", form, EventArgs.Empty));
            }
            Assert.Equal(2, Info(controller.Id).ControllerType);
        }

        /// <summary>FillingsComputer on a BS-02 (v1) controller: a click on its row asks the dose, "Пуск" starts it, the window shows it dispensed.</summary>
        [Fact]
        public void FillFromThePc_V1_TheWindowSetsTheDoseStartsAndShowsTheFill()
        {
            _device.V2 = false;
            using (var form = new FillingsComputer())
            {
                // The controller list must be set before Show, because the rows read from _rows
                // are built from it.
                form.SetListControllers(new List<DbController> { AddController(FirmwareBs2) });
                form.Show();
                ControlFillingControllerOne row = Field<List<ControlFillingControllerOne>>(form, "_rows")[0];
                // The dose dialog titled "Доза, л" gets 3 in its first NumericUpDown and is
                // accepted with its AcceptButton.
                Answering("Доза, л", f => { f.Controls.OfType<NumericUpDown>().First().Value = 3; f.AcceptButton.PerformClick(); },
                    () => Call(form, "SetDoze", row.Controller));
                var start = Field<Button>(row, "btnStartStop");
                // The start button only becomes visible once the dose has been taken.
                Assert.True(Wait(() => start.Visible));
                start.PerformClick();
                Assert.True(Wait(() => row.Controller.FillComplete && row.Controller.DozeFilling == 3));
                form.Close();
            }
        }

        [Fact]
        public void Summator_ShowsEachReadingWithTheFillingBeforeIt()
        {
            DbController controller = AddController(FirmwareBs2);
            var read = new DateTime(2024, 5, 1, 12, 0, 0);
            using (var db = new FendevikDB())
            {
                db.Insert(new DbUsers { FullName = "Сидоров", ShortName = "Сидоров", DateAdd = controller.DateAdd });
                db.Insert(new DbFuelsType { ShortName = "ДТ" + controller.DateAdd });
                long user = db.Users.First(u => u.DateAdd == controller.DateAdd).Id;
                long fuel = db.FuelsType.First(f => f.ShortName == "ДТ" + controller.DateAdd).Id;
                // Fillings of 10 l and 20 l, two hours and one hour before the reading, and 30 l
                // one hour after it.
                foreach (var (hours, litre) in new[] { (-2, 10.0), (-1, 20.0), (1, 30.0) })
                    db.Insert(new DbFillings { IdController = controller.Id, IdUser = user, IdFuel = fuel, Litre = litre, DateFilling = read.AddHours(hours).Ticks });
                db.Insert(new FendevikDbTrkSummator { IdController = controller.Id, Summator = 12345.67, DateRead = read.Ticks });
            }
            using (var form = new FormViewSummator { Controller = controller })
            {
                form.Show();
                var row = (TrkSummatorView)Field<DataGridView>(form, "_grid").Rows[0].DataBoundItem;
                Assert.Equal(12345.67, row.Summator);
                // 20.0 is the fill an hour before the reading: not the 10 l before that, not the
                // 30 l after it, and not a sum.
                Assert.Equal(20.0, row.VolumeFill);
            }
        }
    }
}
