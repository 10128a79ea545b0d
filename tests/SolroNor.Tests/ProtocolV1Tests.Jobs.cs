using System;
using System.Collections.Generic;
using SolroNor.Data;
using SolroNor.Utils.Protocol;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>The jobs over the protocol v1 codec (FendevikProtocol_v1_*) as the program joins it, to the stand-in.</summary>
    public partial class ProtocolV1Tests
    {
        private readonly DbController _controller = new DbController { Address = 1, LoginController = "operator", PasswordController = "1234" };

        /// <summary>As the program connects: default codec, the controller's version, then the codec of that version, logged on.</summary>
        private static byte[] Name(string text)
        {
            // Copies the Windows-1251 bytes of text into a zero-filled 14-byte field: "A123BC"
            // takes six bytes and the other eight stay 0. Text longer than 14 bytes makes
            // Array.Copy throw.
            var bytes = new byte[14];
            var t = System.Text.Encoding.GetEncoding(1251).GetBytes(text);
            System.Array.Copy(t, bytes, t.Length);
            return bytes;
        }

        private FendevikProtocol Connect()
        {
            _device.Login = "operator";
            _device.Password = "1234";
            FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(_link, _controller);
            protocol.Open((byte)_controller.Address);
            // The factory's codec is only used to read the version; reConnect returns the codec
            // for that version, and callers must use the returned object.
            return protocol.reConnect(protocol.GetVersionSoftware());
        }

        [Fact]
        public void ReadVersionAndId_PicksTheCodecOfTheVersion()
        {
            // Connects step by step instead of through Connect, so the version and the codec
            // chosen from it can be checked.
            FendevikProtocol protocol = FendevikProtocolFactory.GetProtocol(_link, _controller);
            protocol.Open(1);
            ControllerSoftwareVersion version = protocol.GetVersionSoftware();
            Assert.Equal("1.20.38.0 [1.16]", version.ToString());
            protocol = protocol.reConnect(version);
            Assert.Equal("Protocol [1.16]", protocol.NameProtocol);
            protocol.ReadID(out long id1, out long id2, out long id3);
            Assert.Equal(new long[] { 0x11111111, 0x22222222, 0x33333333 }, new[] { id1, id2, id3 });
        }

        [Fact]
        public void Logon_WithAWrongPassword_IsRefused()
        {
            _controller.PasswordController = "4321";
            // Assert.Throws demands exactly Exception, so a derived exception type would fail this
            // test; the message must carry the NACK text.
            Assert.Contains("NACK", Assert.Throws<Exception>(() => Connect()).Message);
        }

        [Fact]
        public void SetTime_ThenReadGivesItBack()
        {
            FendevikProtocol protocol = Connect();
            DateTime time = new DateTime(2031, 2, 3, 4, 5, 6);
            protocol.WriteDateTime(time);
            Assert.InRange(protocol.ReadDateTime(), time, time.AddSeconds(2));
        }

        [Fact]
        public void ChangeAddress_TheControllerAnswersOnItsNewAddress()
        {
            FendevikProtocol protocol = Connect();
            protocol.WriteAddress(7);
            protocol.ChangeAddress(7);
            Assert.Equal(7, protocol.ReadAddress());
        }

        [Fact]
        public void ReadLevelMeter_GivesItsValues()
        {
            _device.Levels = new float[] { 1000, 1250 }; // mm
            Connect().LevelMeterReadData(1, out LevelMeterData data);
            Assert.True(data.level.valid);
            Assert.Equal(1.25, data.level.data); // m
        }

        [Fact]
        public void WriteConfiguration_ThenReadGivesItBack()
        {
            FendevikProtocol protocol = Connect();
            protocol.WriteModemGprsConfig(new ControllerModemGprsConfig { APN = "internet.example", User = "gprs", Password = "secret", SMS = "0000" });
            protocol.ReadModemGprsConfig(out ControllerModemGprsConfig config);
            // SMS is written too, but only APN, user and password are compared.
            Assert.Equal(new[] { "internet.example", "gprs", "secret" }, new[] { config.APN, config.User, config.Password });
        }

        [Fact]
        public void WriteUsersWithLimits_ThenReadGivesThemBack()
        {
            FendevikProtocol protocol = Connect();
            var users = new[] { new ControllerUser10 { Id = 5, ShortName = Name("Иванов") }, new ControllerUser10 { Id = 0x80000003, ShortName = Name("A123BC"), IdOrg = 2 } };
            var limits = new[] { new UserLimit { UserId = 5, DayLimit = 50.25m, MonthLimit = 1000 }, new UserLimit { UserId = 0x80000003, DayLimit = 80 } };
            // The same leading arguments go to the group write and the group read, so the read
            // covers the two users just written.
            Assert.True(protocol.GroupSetConfigUserLimit10(0, 2, true, users, limits));
            Assert.True(protocol.GroupGetConfigUserLimit10(0, 2, true, out ControllerUser10[] read, out UserLimit[] readLimits));
            Assert.Equal(Name("A123BC"), read[1].ShortName);
            Assert.Equal(Name("Иванов"), read[0].ShortName);
            // An id with its top bit set (0x80000003) and the organisation id must come back
            // unchanged, and 50.25 shows the fractional part of a limit survives.
            Assert.Equal(new[] { 0x80000003u, 2u }, new[] { read[1].Id, read[1].IdOrg });
            Assert.Equal(50.25m, readLimits[0].DayLimit);
            Assert.Equal(1000m, readLimits[0].MonthLimit);
        }

        [Fact]
        public void WriteOrganisations_ThenReadGivesThemBack()
        {
            FendevikProtocol protocol = Connect();
            var orgs = new List<Organisation> { new Organisation { id = 3, limit = 1500 }, new Organisation { id = 4 } };
            Assert.True(protocol.WriteGroupOrganizations(0, 2, 0, orgs));
            Assert.True(protocol.ReadGroupOrganizations(0, 2, out List<Organisation> read));
            Assert.Equal(new[] { 3u, 4u }, new[] { read[0].id, read[1].id });
            // Only the first organisation has a limit; the second one's value is not checked.
            Assert.Equal(1500m, read[0].limit);
        }

        [Fact]
        public void ReadJournal_GivesTheRecordsTheControllerHolds()
        {
            _device.LoadJournal(new[] { "2024-05-01 10:00:00;100;0;5;12345", "2024-05-01 11:00:00;100;1;6;500" });
            FendevikProtocol protocol = Connect();
            protocol.LoggerReadInfo(out LoggerInfo info);
            // Two loaded records give a last id of 2, so reading two from id 1 returns both.
            Assert.Equal(2u, info.IdLastMessage);
            Assert.True(protocol.GroupGetLogger2(1u, 2, true, out ControllerLoggerMessage[] messages));
            // m_time is seconds since 1970-01-01; the second record's 11:00 comes back as loaded.
            Assert.Equal(new DateTime(2024, 5, 1, 11, 0, 0), new DateTime(1970, 1, 1).AddSeconds(messages[1].m_time));
            Assert.Equal(new uint[] { 5, 12345 }, new[] { messages[0].m_userId, messages[0].m_params_32_0 });
            Assert.Equal((ushort)ControllerLoggerMessageCode.MSG_FILLING, messages[1].m_codeMajor);
        }

        [Fact]
        public void Nack_IsReportedWithTheCommand()
        {
            FendevikProtocol protocol = Connect();
            _device.NackNext = 1;
            Assert.Contains("NACK", Assert.Throws<Exception>(() => protocol.ReadDateTime()).Message);
        }

        [Fact]
        public void AReplyOfTheWrongLength_IsAnError()
        {
            FendevikProtocol protocol = Connect();
            _device.ShortNext = 1;
            Assert.Throws<Exception>(() => protocol.ReadDateTime());
            // ShortNext = 1 spoils a single reply; the following ReadAddress still returns 1, so
            // the connection stays usable after the length error.
            Assert.Equal(1, protocol.ReadAddress());
        }
    }
}
