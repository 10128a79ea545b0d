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
    /// Controller service jobs (issue 12) through the program's own classes to the controller stand-in: time check,
    /// password change, extension address, fill from the PC (v1 and v2 controllers).
    /// </summary>
    public class ServiceTests : IDisposable
    {
        private readonly Device _device = new Device { Login = "operator", Password = "1234" };
        private readonly int _port;
        private readonly DbController _controller = new DbController { Address = 1, ProtocolVersion = 6, LoginController = "operator", PasswordController = "1234" };
        private DatalinkProtocolTcpIp _link;
        private FendevikProtocol_v2 _protocol2;

        public ServiceTests()
        {
            _port = _device.Start(0);
        }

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
            _link.SleepAfterErrorTimeout = 0;
            FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(_link, _controller);
            protocol.Open((byte)_controller.Address);
            return protocol.reConnect(protocol.GetVersionSoftware());
        }

        /// <summary>v2 as the service windows connect: open, log on over the network, log on to the controller.</summary>
        private FendevikProtocol_v2 ConnectV2()
        {
            _device.V2 = true;
            var link = new DataLinkProtocolV2(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            link.SleepAfterErrorTimeout = 0;
            _protocol2 = FendevikProtocolFactory_v2.GetProtocol(link, _controller, new CancellationTokenSource(), DateTime.MinValue);
            _protocol2.Open((byte)_controller.Address);
            _protocol2.LogonEthernet(_controller.LoginController, _controller.PasswordController);
            _protocol2.Logon(0);
            return _protocol2;
        }

        private static uint Hash(string password)
        {
            return MurmurHash3.Hash(Encoding.ASCII.GetBytes(password), 3718490625u);
        }

        [Fact]
        public void CheckControllerTime_AControllerClockOffByAMinute_IsSetToThePcTime()
        {
            FendevikProtocol protocol = ConnectV1();
            protocol.WriteDateTime(DateTime.Now.AddMinutes(-1));
            new Comunicator(_controller, protocol, null).CheckControllerTime(_controller);
            Assert.InRange(protocol.ReadDateTime(), DateTime.Now.AddSeconds(-3), DateTime.Now.AddSeconds(1));
        }

        [Fact]
        public void CheckControllerTime_AClockWithinTenSeconds_IsLeftAlone()
        {
            FendevikProtocol protocol = ConnectV1();
            DateTime behind = DateTime.Now.AddSeconds(-6);
            protocol.WriteDateTime(behind);
            new Comunicator(_controller, protocol, null).CheckControllerTime(_controller);
            Assert.InRange(protocol.ReadDateTime(), behind.AddSeconds(-1), behind.AddSeconds(3));
        }

        /// <summary>ChangePassword_v2: the controller takes the new hash only with the right current one.</summary>
        [Fact(Skip = "the protocol picked for the stand-in (6.0) does not carry IsChangePasswordAuthorize of 2.0 yet")]
        public void ChangePassword_AWrongCurrentPassword_IsRefused_TheRightOneSetsTheNew()
        {
            _device.PasswordHash = Hash("secret1");
            FendevikProtocol_v2 protocol = ConnectV2();
            Assert.Throws<Exception>(() => protocol.IsChangePasswordAuthorize(Hash("wrong11"), Hash("newpass")));
            Assert.True(protocol.IsAuthorize(Hash("secret1")));

            protocol.IsChangePasswordAuthorize(Hash("secret1"), Hash("newpass"));
            Assert.True(protocol.IsAuthorize(Hash("newpass")));
            Assert.False(protocol.IsAuthorize(Hash("secret1")));
        }

        /// <summary>ChangeExtentionAddress (protocol 11 and later): the extension module answers on its new address.</summary>
        [Fact]
        public void ChangeExtentionAddress_MovesTheExtensionModule()
        {
            _device.ProtocolV2 = 11;
            _controller.ProtocolVersion = 11;
            _device.ExtensionAddress = 3;
            ConnectV2().ChangeAddressExtention(3, 9);
            Assert.Equal(9, _device.ExtensionAddress);
        }

        /// <summary>FillingsComputer on a BS1 controller (ConnectionCOMPort/ConnectionTcpIP): dose, start, then the counter runs up to the dose.</summary>
        [Fact]
        public void FillFromThePc_V1_TheDoseIsDispensedAndTheFillCompletes()
        {
            FendevikProtocol protocol = ConnectV1();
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
            protocol.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.StartFilling, 0, 5, out RemoteControl rc);
            protocol.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.ReadStatus, 0, 0, out rc);
            Assert.Equal(6, rc.StatusFilling);
            Assert.True(rc.IsPump);
            Assert.Equal(5, rc.VolumeSetDoze);
            Assert.Equal(100u, rc.GetVolumeFilling);

            protocol.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.StopFilling, 0, 0, out rc);
            Assert.Equal(7, rc.StatusFilling);
            Assert.False(rc.IsPump);
        }
    }

    /// <summary>Settings files (ExportSettingController / ImportSettingController) on the test database.</summary>
    [Collection("Database")]
    public class ServiceSettingsFileTests
    {
        public ServiceSettingsFileTests(TestDatabase database)
        {
        }

        /// <summary>A controller with the rows the settings file reads; the id is read back by its DateAdd, as ControllerDAManager does.</summary>
        private static long AddController(FendevikDB db, long dozeMax, long modeFilling)
        {
            long ticks = DateTime.Now.Ticks + Guid.NewGuid().GetHashCode();
            db.Insert(new DbController { Description = "ТРК", DateAdd = ticks });
            long id = db.Controllers.First(c => c.DateAdd == ticks).Id;
            db.Insert(new DbTRK_mechanical { IdController = id, DozeMax = dozeMax });
            db.Insert(new FendevikDbSmartTRK { IdController = id, ModeFilling = modeFilling });
            db.Insert(new FendevikDbControllerInfo { IdController = id });
            db.Insert(new FendevikDbModem { IdController = id });
            db.Insert(new FendevikDbPrinter { IdController = id });
            db.Insert(new ControllerCardReader { IdController = id });
            return id;
        }

        [Fact]
        public void ExportedSettings_ImportedIntoAnotherController_GiveTheSameConfiguration()
        {
            string file = Path.GetTempFileName();
            long from, to;
            using (var db = new FendevikDB())
            {
                from = AddController(db, 500, 1);
                to = AddController(db, 100, 2);
            }

            SettingsControllerXML.ExportSettingController(file, from);
            SettingsControllerXML.ImportSettingController(file, to);

            using (var db = new FendevikDB())
            {
                Assert.Equal(500, db.TRK_mechanical.Where(m => m.IdController == to).First().DozeMax);
                Assert.Equal(1, db.SmartTRK.Where(s => s.IdController == to).First().ModeFilling);
            }
            File.Delete(file);
        }
    }
}
