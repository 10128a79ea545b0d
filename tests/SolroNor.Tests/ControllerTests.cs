using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ControllerDevice;
using SolroNor.Config;
using SolroNor.Controls.ListBox;
using SolroNor.Data;
using SolroNor.Source.Config;
using SolroNor.Source.Data;
using SolroNor.Source.Utils2.Forms;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using Npgsql;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Controllers (issue 8) as the main window runs them: FormMain.AddController / ConfigController / WriteController /
    /// DeleteController with their dialogs, driven as the operator would (a timer acts on the dialog once it is shown),
    /// on the shared test database and the device stand-in (v1) on a free port.
    /// </summary>
    [Collection("Database")]
    public class ControllerTests : IDisposable
    {
        private readonly Device _device = new Device();
        private readonly FormMain _main = new FormMain();
        private readonly long _linkId;
        private readonly int _port;
        /// <summary>The stand-in's firmware 1.20.38.0 as the program stores it (BS-01).</summary>
        private const long V1 = 18097664;

        public ControllerTests(TestDatabase database)
        {
            _port = _device.Start(0);
            // as FormMain_Shown does: the data managers and the open connection of the plain SQL lists
            DataAccessFactory.Instance.Init();
            FendevikDBConnection.Connection = new NpgsqlConnection(database.ConnectionString);
            FendevikDBConnection.Connection.Open();
            FormMain.CurrentUser = 2; // logged on as the administrator
            using (var db = new FendevikDB())
            {
                if (!db.FuelsType.Any())
                    db.Insert(new DbFuelsType { ShortName = "ДТ", LongName = "Дизельное топливо" });
                db.Insert(new FendevikDbLinkType { LinkType = 1, Name = "стенд", ServerName = "127.0.0.1", ServerPort = _port });
                _linkId = db.LinkConfigs.Max(l => l.Id);
            }
        }

        public void Dispose()
        {
            FendevikDBConnection.Connection.Dispose();
            _main.Dispose();
            _device.Stop();
        }

        /// <summary>Runs the main window's private method; <paramref name="operator"/> acts on the dialog of type T when it shows.</summary>
        private object Run<T>(string method, Action<T> @operator) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            DateTime until = DateTime.Now.AddSeconds(30);
            bool done = false;
            int seen = 0;
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                // a few ticks after it shows, once its Load has filled it
                // posted, so that this timer still ticks while a message box of the dialog waits
                if (!done && dialog != null && dialog.IsHandleCreated && ++seen > 2) { done = true; dialog.BeginInvoke(new Action(() => @operator(dialog))); }
                else if (DateTime.Now > until) // the dialog refused or never came: cancel what is open so the test fails, not hangs
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != _main).ToList()) { f.DialogResult = DialogResult.Cancel; f.Close(); }
            };
            timer.Start();
            try { return typeof(FormMain).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_main, null); }
            finally { timer.Dispose(); }
        }

        /// <summary>Answers the message box that shows next with the button of <paramref name="answer"/>.</summary>
        private static void Answer(DialogResult answer)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                var button = box?.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == answer || b.Text == answer.ToString());
                if (button == null) return;
                timer.Dispose();
                button.PerformClick();
            };
            timer.Start();
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Adds a controller through the main window's add dialog (address, the stand-in's link).</summary>
        private long Add(int address)
        {
            return (long)Run<FormAddController>("AddController", f =>
            {
                f.Address = address;
                ComboBox links = Field<ComboBox>(f, "comboBoxLink");
                links.SelectedIndex = links.Items.Count - 1;
                f.AcceptButton.PerformClick();
            });
        }

        /// <summary>Selects the controller in the main window's list, as a click on its row does.</summary>
        private void Select(long id)
        {
            using (var db = new FendevikDB())
            {
                var view = new ControllersView { Id = id, ControllerDb = db.Controllers.Single(c => c.Id == id) };
                typeof(FormMain).GetField("selectFormListBox", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(_main, new exListBoxItem(true, view, null, true));
            }
        }

        /// <summary>
        /// Контроллер → "Считать начальные данные" of the selected controller; message boxes that show (the note on fuel
        /// types of a BS-02) are closed, and the read window once its work is done.
        /// </summary>
        private void ReadFirst()
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                foreach (Form box in forms.Where(f => f.GetType().Name.Contains("MessageBox"))) box.Close();
                // Mono leaves the read window open when its close comes while that note shows
                var read = forms.OfType<Source.FormReadInfo>().FirstOrDefault();
                if (read != null && forms.Count(f => f.GetType().Name.Contains("MessageBox")) == 0
                    && !Field<System.ComponentModel.BackgroundWorker>(read, "backgroundWorkerLogger").IsBusy) read.Close();
            };
            timer.Start();
            try { typeof(FormMain).GetMethod("ReadControllerData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_main, new object[] { true, false }); }
            finally { timer.Dispose(); }
        }

        /// <summary>A controller as its first read leaves it: its ids, firmware, hardware (digital, no modem), dispenser strings.</summary>
        private long AddRead(int address, long firmware)
        {
            long id = Add(address);
            using (var db = new FendevikDB())
            {
                DbController c = db.Controllers.Single(x => x.Id == id);
                c.FirstConfigRead = 1;
                c.FirmwareVersion = firmware;
                c.ProtocolVersion = firmware == V1 ? 16 : 6;
                c.IdCpu1 = 0x11111111; c.IdCpu2 = 0x22222222; c.IdCpu3 = 0x33333333;
                db.Update(c);
                FendevikDbControllerInfo info = db.ControllerInfo.Single(x => x.IdController == id);
                info.ControllerType = 1;
                info.MaxUsers = 1000;
                db.Update(info);
                DbTRK_mechanical trk = db.TRK_mechanical.Single(x => x.IdController == id);
                trk.SvoyClubServer1 = trk.SvoyClubServer2 = "";
                db.Update(trk);
            }
            Select(id);
            return id;
        }

        [Fact]
        public void Add_StoresTheControllerOnTheChosenLinkWithItsConfigurationRows()
        {
            long id = Add(7);
            using (var db = new FendevikDB())
            {
                DbController c = db.Controllers.Single(x => x.Id == id);
                Assert.Equal(new long[] { 7, _linkId, 1 }, new long[] { c.Address, c.LinkTypeId, c.IsDeleted });
                Assert.Single(db.TRK_mechanical.Where(x => x.IdController == id));
                Assert.Equal(4, db.LevelMeters.Count(x => x.IdController == id));
            }
        }

        [Fact]
        public void Add_WithTheAddressOfAnotherController_IsRefusedUnlessConfirmed()
        {
            Add(9);
            Answer(DialogResult.No);
            Assert.Equal(-1L, Add(9));
            using (var db = new FendevikDB())
                Assert.Equal(1, db.Controllers.Count(c => c.Address == 9));
        }

        [Fact]
        public void Delete_MarksTheControllerDeletedAndDropsItsTankLinks()
        {
            long id = Add(11);
            using (var db = new FendevikDB())
                db.Insert(new FendevikDbCommunication { IDController = id, IDTank = 0 });
            Select(id);
            Answer(DialogResult.Yes);
            typeof(FormMain).GetMethod("DeleteController", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_main, null);
            using (var db = new FendevikDB())
            {
                Assert.Equal(0, db.Controllers.Single(c => c.Id == id).IsDeleted);
                Assert.False(db.Communication.Any(c => c.IDController == id));
            }
        }

        /// <summary>
        /// The BS-01 window saves what is typed on it; once that is written to the controller and read back, it saves again
        /// with the values as it shows them (the correction factor "1.0000") when only the max dose is changed.
        /// </summary>
        [Fact]
        public void ConfigureV1_ValuesSetOnTheScreen_AreSaved_AndSavedAgainAsShownAfterAReadBack()
        {
            long id = AddRead(12, V1);
            _device.Address = 12;
            Run<FormConfigController>("ConfigController", f =>
            {
                Field<ControllerGeneralPanel>(f, "_panelGeneral").tbGeneralDescription.Text = "АЗС-12";
                var filling = Field<ControllerFillingPanel>(f, "_panelFilling");
                filling.cbMaxDoze.Text = "500";
                filling.cbMinDoze.Text = "2";
                Field<ControllerFlowRatePanel>(f, "_panelFlowRate").cbFlowSensorImpulseLength.Text = "10";
                var metrology = Field<ControllerMetrologPanel>(f, "_panelMetrolog");
                metrology.cbImpulseOnLitr.Text = "100";
                metrology.cbAdjustingFactor.Text = "1";
                f.OKBtn.PerformClick();
            });
            using (var db = new FendevikDB())
            {
                Assert.Equal("АЗС-12", db.Controllers.Single(c => c.Id == id).Description);
                Assert.Equal(500L, db.TRK_mechanical.Single(t => t.IdController == id).DozeMax);
            }
            Run<Source.FormWhatWrite>("WriteController", f => f.AcceptButton.PerformClick());
            ReadFirst();
            string factor = null;
            Run<FormConfigController>("ConfigController", f =>
            {
                factor = Field<ControllerMetrologPanel>(f, "_panelMetrolog").cbAdjustingFactor.Text;
                Field<ControllerFillingPanel>(f, "_panelFilling").cbMaxDoze.Text = "600";
                // what the window asks for once the read found the modem of the factory description, on a server link
                var modem = Field<ControllerModemPanel>(f, "_panelModem");
                modem.textBoxAPN.Text = "internet.example";
                modem.textBoxServer.Text = "127.0.0.1";
                modem.textBoxServerPort.Text = "2030";
                modem.textBoxControllerLogin.Text = modem.textBoxControllerPassword.Text = "admin";
                f.OKBtn.PerformClick();
            });
            using (var db = new FendevikDB())
            {
                DbTRK_mechanical trk = db.TRK_mechanical.Single(t => t.IdController == id);
                Assert.Equal(string.Format("{0:0.0000}", 1.0), factor);
                Assert.Equal(new long[] { 600, 10000 }, new long[] { trk.DozeMax, trk.AdjustingFactor });
            }
        }

        [Fact]
        public void ConfigureV2_ValuesSetOnTheScreen_AreSavedToTheDatabase()
        {
            long id = AddRead(13, 0x04000503); // firmware 3.5.0.4: BS-02
            Run<FormConfigController_v2>("ConfigController", f =>
            {
                Field<ControlControllerGeneral>(f, "_control_general").tbGeneralDescription.Text = "АЗС-13";
                var filling = Field<ControlControllerFilling>(f, "_control_filling");
                filling.cbMinDoze.SelectedIndex = 1;
                filling.cbMaxDoze.Text = "400";
                Field<Button>(f, "btnSave").PerformClick();
            });
            using (var db = new FendevikDB())
            {
                Assert.Equal("АЗС-13", db.Controllers.Single(c => c.Id == id).Description);
                Assert.Equal(400L, db.TRK_mechanical.Single(t => t.IdController == id).DozeMax);
            }
        }

        [Fact]
        public void WriteConfiguration_TheControllerGivesBackTheStoredValues()
        {
            long id = AddRead(14, V1);
            _device.Address = 14;
            using (var db = new FendevikDB())
            {
                DbTRK_mechanical trk = db.TRK_mechanical.Single(t => t.IdController == id);
                trk.DozeMax = 350;
                trk.DozeMin = 3;
                db.Update(trk);
                FendevikDbModem modem = db.ModemConfig.Single(m => m.IdController == id);
                modem.GprsApn = "internet.example";
                modem.GprsUser = modem.GprsPassword = modem.SMSRestartPwd = "";
                db.Update(modem);
            }
            Run<Source.FormWhatWrite>("WriteController", f => f.AcceptButton.PerformClick());

            var link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            try
            {
                var controller = new DbController { Address = 14 };
                FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(link, controller);
                protocol.Open(14);
                protocol = protocol.reConnect(protocol.GetVersionSoftware());
                var read = new DbTRK_mechanical();
                protocol.GetConfigTRK_mechanical(ref read);
                Assert.Equal(new long[] { 350, 3 }, new long[] { read.DozeMax, read.DozeMin });
                protocol.ReadModemGprsConfig(out ControllerModemGprsConfig gprs); // written after the dispenser's check
                Assert.Equal("internet.example", gprs.APN);
            }
            finally
            {
                link.Close();
            }
        }

        /// <summary>
        /// A BS-02 (protocol v2, 11.0) from the main window: the first read (its v1 phase gets no answer, the v2 phase stores
        /// the controller and its journal parameters), then the configuration written and read back over protocol v2.
        /// </summary>
        [Fact]
        public void WriteConfigurationV2_AfterTheFirstRead_TheControllerGivesBackTheStoredValues()
        {
            var device = new Device { V2 = true, ProtocolV2 = 11, Address = 15 };
            int port = device.Start(0);
            using (var db = new FendevikDB())
                db.Insert(new FendevikDbLinkType { LinkType = 1, Name = "стенд v2", ServerName = "127.0.0.1", ServerPort = port });
            try
            {
                long id = Add(15);
                Select(id);
                ReadFirst();
                DbController controller;
                using (var db = new FendevikDB())
                {
                    controller = db.Controllers.Single(c => c.Id == id);
                    Assert.Equal(new long[] { 1, 11, 1 }, new long[] { controller.FirstConfigRead, controller.ProtocolVersion, db.JournalParams.Count(j => j.IdController == id) });
                    DbTRK_mechanical trk = db.TRK_mechanical.Single(t => t.IdController == id);
                    trk.DozeMax = 350;
                    trk.DozeMin = 3;
                    db.Update(trk);
                }
                Run<Source.FormWhatWrite>("WriteController", f => f.AcceptButton.PerformClick());

                var link = new SolroNor.Source.Utils.DataLinkProtocol(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", port)));
                var protocol = FendevikProtocolFactory_v2.GetProtocol(link, controller, new System.Threading.CancellationTokenSource(), DateTime.MinValue);
                try
                {
                    protocol.Open(15);
                    protocol.LogonEthernet(controller.LoginController, controller.PasswordController);
                    protocol.Logon(0, false);
                    var read = new DbTRK_mechanical();
                    var modem = new FendevikDbModem();
                    var smart = new List<FendevikDbSmartTRK> { new FendevikDbSmartTRK() };
                    var meters = Enumerable.Range(0, 4).Select(i => new DbLevelMeters()).ToList();
                    var meterParams = Enumerable.Range(0, 4).Select(i => new FendevikDbLevelMeterParams()).ToList();
                    var info = new FendevikDbControllerInfo();
                    var printer = new FendevikDbPrinter();
                    protocol.GetSettingsController(ref controller, ref modem, ref smart, ref read, ref meters, ref meterParams, ref info, ref printer, 0, 0);
                    Assert.Equal(new long[] { 350, 3 }, new long[] { read.DozeMax, read.DozeMin });
                }
                finally
                {
                    protocol.Close();
                }
            }
            finally
            {
                device.Stop();
            }
        }
    }
}
