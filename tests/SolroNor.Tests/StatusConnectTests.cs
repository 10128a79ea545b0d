using System;
using System.Drawing;
using System.Net.Sockets;
using NLog;
using SolroNor.Source.Config.StatusConnect;
using SolroNor.Source.StatusConnect;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>Connection status, GSM signal and licence dates from the GPRS status server (its stand-in on 127.0.0.1).</summary>
    public class StatusConnectTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test has its own server, stopped in
        /// Dispose; Start(0) gives the port that Ask connects to.
        /// </summary>
        private readonly StatusServer.Server _server = new StatusServer.Server();
        private readonly int _port;

        public StatusConnectTests()
        {
            _port = _server.Start(0);
        }

        public void Dispose()
        {
            _server.Stop();
        }

        /// <summary>The request and the one read of StatusConnectController for a version 1 controller.</summary>
        private int Ask(uint id1, uint id2, uint id3, out DateTime tEnd, out DateTime tStart, out byte status)
        {
            var value = new CreateCommand().CommandStatusConnection(id1, id2, id3);
            using (TcpClient socket = new CheckConnect(LogManager.GetCurrentClassLogger()).ConnectTCP("127.0.0.1", _port))
            {
                NetworkStream stream = socket.GetStream();
                stream.Write(value.Item1, 0, value.Item2.Length);
                byte[] received = new byte[256];
                // A single Read of up to 256 bytes is all that is parsed; ParseAnswer gets the
                // byte count and returns the signal level, or an error code when the reply carries
                // none.
                int count = stream.Read(received, 0, received.Length);
                return ParseAnswerStatusServer.ParseAnswer(received, count, out tEnd, out tStart, out status);
            }
        }

        [Fact]
        public void SignalAndLicenceDates_ComeFromTheServerAnswer()
        {
            var start = new DateTime(2026, 1, 1);
            var end = new DateTime(2027, 6, 30, 23, 59, 59);
            _server.Set(0x11111111, 0x22222222, 0x33333333, 17, start, end, 1);

            int csq = Ask(0x11111111, 0x22222222, 0x33333333, out DateTime tEnd, out DateTime tStart, out byte status);

            Assert.Equal(17, csq);
            Assert.Equal(end, tEnd);
            Assert.Equal(start, tStart);
            Assert.Equal(1, status);
        }

        [Fact]
        public void ServerErrors_GiveNoRegistrationAndNoConnection()
        {
            _server.SetError(0x11111111, 0x22222222, 0x44444444, 2);

            // Ids never set give no registration, while the ids given error code 2 come back as no
            // connection.
            Assert.Equal(ErrorListStatusConnection.ControllerNoRegistrationServer, Ask(1, 2, 3, out _, out _, out _));
            Assert.Equal(ErrorListStatusConnection.ControllerNoConnectionServer, Ask(0x11111111, 0x22222222, 0x44444444, out _, out _, out _));
        }

        [Fact]
        public void AnExpiredEndDate_ShowsAsExpired()
        {
            // The end date is yesterday, so the licence text starts with the expired wording and
            // the colour is red.
            DateTime end = DateTime.Now.Date.AddDays(-1);
            _server.Set(0x11111111, 0x22222222, 0x33333333, 17, end.AddYears(-1), end, 0);
            int csq = Ask(0x11111111, 0x22222222, 0x33333333, out DateTime tEnd, out DateTime tStart, out byte status);

            var row = new StatusConnectList { CSQ = csq, EndLicense = tEnd, StartLicense = tStart, Status = status };
            Assert.Equal("Лицензия истекла: " + end.ToLongTimeString() + " " + end.ToLongDateString(), StatusImageConnection.GetDateEndLicense(row, out Color color));
            Assert.Equal(Color.Red, color);
        }

        [Fact]
        public void NoAnswer_GivesUnknownAnswer()
        {
            _server.SetSilent(1, 2, 3);

            Assert.Equal(ErrorListStatusConnection.UnknownAnswer, Ask(1, 2, 3, out _, out _, out _));
        }
    }
}
