using System;
using System.Collections.Generic;
using System.Threading;
using ControllerDevice;
using SolroNor.Data;
using SolroNor.Source.Utils2;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;
using Xunit;
using DataLinkProtocolV2 = SolroNor.Source.Utils.DataLinkProtocol;

namespace SolroNor.Tests
{
    /// <summary>
    /// Protocol v2 jobs through the v2 codec as the program joins it (the factory picks the version of the
    /// controller; the link is built over TcpIpHelper as ConnectionReserve_v2 builds it) to the stand-in in v2 mode.
    /// </summary>
    public class ProtocolV2Tests : IDisposable
    {
        /// <summary>
        /// Login and password match _controller's; PasswordHash is the value IsAuthorize accepts
        /// after logon.
        /// </summary>
        private readonly Device _device = new Device { V2 = true, Login = "operator", Password = "1234", PasswordHash = 0xC0FFEE };
        private readonly int _port;
        /// <summary>
        /// ProtocolVersion 6 yields the codec named "Protocol version 3 [6.0]"; some tests set
        /// other versions before connecting.
        /// </summary>
        private readonly DbController _controller = new DbController { Address = 1, ProtocolVersion = 6, LoginController = "operator", PasswordController = "1234" };
        private FendevikProtocol_v2 _protocol;

        public ProtocolV2Tests()
        {
            _port = _device.Start(0);
        }

        public void Dispose()
        {
            _protocol?.Close();
            _device.Stop();
        }

        /// <summary>As FormReadInfo connects: open, log on over the network (login and password), log on to the controller.</summary>
        private FendevikProtocol_v2 Connect()
        {
            var link = new DataLinkProtocolV2(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", _port)));
            link.SleepAfterErrorTimeout = 0;
            // Each call overwrites _protocol, so only the latest codec is closed by Dispose.
            _protocol = FendevikProtocolFactory_v2.GetProtocol(link, _controller, new CancellationTokenSource(), DateTime.MinValue);
            _protocol.Open((byte)_controller.Address);
            // The network logon with login and password runs first, then Logon(0, false). A wrong
            // password makes Connect throw DataLinkProtocol2Exception with code 25, as the logon
            // test checks.
            _protocol.LogonEthernet(_controller.LoginController, _controller.PasswordController);
            _protocol.Logon(0, false);
            return _protocol;
        }

        [Fact]
        public void Logon_ThenTheHashIsChecked()
        {
            FendevikProtocol_v2 protocol = Connect();
            Assert.Equal("Protocol version 3 [6.0]", protocol.NameProtocol);
            Assert.True(protocol.IsAuthorize(0xC0FFEE));
            Assert.False(protocol.IsAuthorize(0xBAD));
        }

        [Fact]
        public void Logon_WithAWrongPassword_FailsWithCode25()
        {
            _controller.PasswordController = "4321";
            Assert.Equal(25, Assert.Throws<DataLinkProtocol2Exception>(() => Connect()).ErrorCode);
        }

        [Fact]
        public void AReplyToAnotherCommand_IsRejected()
        {
            FendevikProtocol_v2 protocol = Connect();
            _device.NackNext = 1;
            // With NackNext = 1 the next reply is not a proper answer, and the v2 codec throws
            // DataLinkProtocol2Exception instead of returning false.
            Assert.Throws<DataLinkProtocol2Exception>(() => protocol.GetTime(out ulong time));
        }

        [Fact]
        public void SetTime_ThenReadGivesItBack()
        {
            FendevikProtocol_v2 protocol = Connect();
            // Time travels as seconds since 1970-01-01 in a ulong; the read may be up to two
            // seconds later.
            ulong time = (ulong)(new DateTime(2031, 2, 3, 4, 5, 6) - new DateTime(1970, 1, 1)).TotalSeconds;
            protocol.SetTime(time);
            protocol.GetTime(out ulong read);
            Assert.InRange(read, time, time + 2);
        }

        [Fact]
        public void ChangeAddress_TheControllerAnswersOnItsNewAddress()
        {
            Connect().ChangeAddress(7);
            _protocol.Close();
            _controller.Address = 7;
            Assert.True(Connect().GetTime(out ulong time));
        }

        [Fact]
        public void ReadHashes_ShowsAnUnreadJournal_AndTheJournalIsRead()
        {
            _device.LoadJournal(new[] { "2024-05-01 10:00:00;100;0;5;12345", "2024-05-02 11:00:00;100;1;6;500" });
            FendevikProtocol_v2 protocol = Connect();
            protocol.GetHashControllerInfo(out HashGetControllerInfo_2_0 hashes, out bool isReadJournal);
            Assert.True(isReadJournal);
            protocol.JournalGetIdLast(out uint last);
            // Asks from id 1 with a count of 5, yet only the two records held come back.
            protocol.JournalGetData(1, 5, out List<JournalMessage_v2> list);
            Assert.Equal(2u, last);
            Assert.Equal(2, list.Count);
            Assert.Equal(new DateTime(2024, 5, 2, 11, 0, 0), new DateTime(1970, 1, 1).AddSeconds(list[1].TimeInSecond));
            // TimeInSecond is Unix seconds. GetMessageDB(1) gives the database form of the first
            // record, whose first data value is 100.
            Assert.Equal(100, list[0].GetMessageDB(1).DataMessage[0]);
        }

        [Fact]
        public void ReadLevelMeters_GivesTheChosenOnes()
        {
            _device.Levels = new float[] { 1000, 1100, 1500 }; // mm
            // The mask chooses meters 0 and 2. The list keeps positions, with null for a meter not
            // chosen, and levels come back in metres, so 1500 mm gives 1.5.
            Connect().GetLevelMeterData(new[] { true, false, true, false }, out List<LevelMeterData_v2_1> list);
            Assert.Equal(1.0, list[0].Level); // m
            Assert.Null(list[1]);
            Assert.Equal(1.5, list[2].Level);
        }

        [Fact]
        public void WriteCalibrationTable_ThenReadGivesItBack()
        {
            FendevikProtocol_v2 protocol = Connect();
            protocol.SetGradTable(1, 10, 3, new List<uint> { 100, 250, 400 });
            protocol.GetGradTable(1, 10, 3, out List<uint> volumes);
            // The same three leading arguments go to the write and the read, so the three volumes
            // come back in their order.
            Assert.Equal(new List<uint> { 100, 250, 400 }, volumes);
        }

        [Fact]
        public void WriteUsers_TheControllerKeepsTheirHashes()
        {
            FendevikProtocol_v2 protocol = Connect();
            var user = new UserConfig_v2();
            // The user is filled from a database row as the program does, including a 4-byte RFID
            // key given as hex text.
            user.SetFromDatabase(new DbUsers { Id = 42, IdOrg = 3, TypeAuth = 1, RfidKey = "0A0B0C0D", RfidKeySize = 4, PasswordController = 1234 });
            protocol.WriteUserConfig(0, 1, new List<UserConfig_v2> { user });
            protocol.ReadHashUsers(0, 1, out List<uint> hashes);
            // The controller returns one hash per user. CheckCRC32 compares the local user's CRC32
            // with that hash, so a field altered on the way would make them differ.
            Assert.True(UserConfig_v2.CheckCRC32(user, hashes[0]));
        }

        [Fact]
        public void ReadControllerData_FillsTheControllerAndItsInfo()
        {
            _controller.ProtocolVersion = 2;
            _device.ProtocolV2 = 3;
            var info = new FendevikDbControllerInfo();
            var param = new FendevikDbJournalReadParams();
            var mech = new DbTRK_mechanical();
            DbController controller = _controller;
            Assert.True(Connect().GetDataOfController(0, ref controller, ref info, ref param, ref mech, false, out List<uint> id));
            Assert.Equal(new List<uint> { 0x11111111, 0x22222222, 0x33333333 }, id);
            Assert.Equal(0x11111111, controller.IdCpu1);
            Assert.Equal(3, controller.ProtocolVersion);
            Assert.Equal(1000, info.MaxUsers);
        }

        /// <summary>As FormReadInfo reads a present interface panel: versions stored from an older read are read again.</summary>
        [Theory]
        [InlineData(5)]
        [InlineData(11)]
        [InlineData(13)]
        public void ReadInterfacePanel_WithOlderStoredVersions_GivesTheControllersOnes(byte version)
        {
            _controller.ProtocolVersion = version;
            _device.ProtocolV2 = version;
            var info = new FendevikDbControllerInfo { IsInterfacePanel = 1, InterfaceVersionFirmware = 0x010100, InterfaceVersionHardware = 1 };
            var mech = new DbTRK_mechanical();
            FendevikProtocol_v2 protocol = Connect();
            // GetFirmwareHardwareInterface takes the hashes from GetHashControllerInfo, so that
            // call comes first.
            protocol.GetHashControllerInfo(out HashGetControllerInfo_2_0 hashes, out bool isReadJournal);
            Assert.True(protocol.GetFirmwareHardwareInterface(Device_ForBs_ver2.InterfacePanel, hashes, ref info, ref mech));
            Assert.Equal(0x010201, info.InterfaceVersionFirmware);
        }

        [Fact]
        public void WriteSettings_ThenReadGivesThemBack()
        {
            _controller.ProtocolVersion = 2;
            FendevikProtocol_v2 protocol = Connect();
            var modem = new FendevikDbModem { GprsApn = "internet", ServerName = "127.0.0.1", ServerPort = 2030 };
            var smart = new List<FendevikDbSmartTRK> { new FendevikDbSmartTRK { Speed = 9600 } };
            var mech = new DbTRK_mechanical { FuelType = 3, DozeMax = 500 };
            var meters = new List<DbLevelMeters>();
            var meterParams = new List<FendevikDbLevelMeterParams>();
            // Four level meters with addresses 1 to 4 and default parameters go into the write.
            for (int i = 0; i < 4; i++)
            {
                meters.Add(new DbLevelMeters { Address = i + 1 });
                meterParams.Add(new FendevikDbLevelMeterParams());
            }
            var info = new FendevikDbControllerInfo();
            var printer = new FendevikDbPrinter();
            // 5235 is passed unchanged to both the write and the read; restart is not checked.
            protocol.SetSettingsController(_controller, modem, smart, mech, meters, meterParams, info, printer, 5235, out bool restart, 0);

            var readModem = new FendevikDbModem();
            var readMech = new DbTRK_mechanical();
            // The read fills four prepared level meter entries, matching the four written.
            var readMeters = new List<DbLevelMeters> { new DbLevelMeters(), new DbLevelMeters(), new DbLevelMeters(), new DbLevelMeters() };
            DbController controller = _controller;
            // The test expects false from the read. The values checked after it show the write
            // took effect: server name and port, DozeMax, the written FuelType 3 coming back as
            // SvoyClubFuelType, and the fourth meter's address 4.
            Assert.False(protocol.GetSettingsController(ref controller, ref readModem, ref smart, ref readMech, ref readMeters, ref meterParams, ref info, ref printer, 5235, 0));
            Assert.Equal("127.0.0.1", readModem.ServerName);
            Assert.Equal(2030, readModem.ServerPort);
            Assert.Equal(500, readMech.DozeMax);
            Assert.Equal(3, readMech.SvoyClubFuelType);
            Assert.Equal(4, readMeters[3].Address);
        }
    }
}
