using System;
using ControllerDevice;
using SolroNor.Utils;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>Protocol v1 over TCP (DatalinkProtocolTcpIp) to the controller stand-in, started in-process on a free port.</summary>
    public partial class ProtocolV1Tests : IDisposable
    {
        private readonly Device _device = new Device();
        private readonly DatalinkProtocolTcpIp _link;

        public ProtocolV1Tests()
        {
            int port = _device.Start(0);
            _link = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams("127.0.0.1", port)));
            // No pause after errors, so retried exchanges run without delay.
            _link.SleepAfterErrorTimeout = 0;
            _link.Open(1);
        }

        public void Dispose()
        {
            _link.Close();
            _device.Stop();
        }

        private int Exchange(byte[] request, byte[] answer)
        {
            return _link.DoExchange(request, request.Length, true, answer, true, out bool ok, null);
        }

        [Fact]
        public void WrongCrc_IsRetried_ThenThrowsWithCode7()
        {
            _device.BadCrcNext = 1;
            var answer = new byte[64];
            // One bad CRC is retried and the next reply comes through, so the exchange returns 11
            // received bytes.
            Assert.Equal(11, Exchange(new byte[] { 0 }, answer));

            _device.BadCrcNext = 10;
            var ex = Assert.Throws<DataLinkProtocolException>(() => Exchange(new byte[] { 0 }, answer));
            // Ten bad CRCs in a row outlast the retries and end in error code 7.
            Assert.Equal(7, ex.ErrorCode);
        }

        [Fact]
        public void NoAnswer_ThrowsTimeout_AfterTheAllowedRetries()
        {
            _device.SilentNext = 10;
            _link.CountErrorTimeout = 1;
            Assert.Throws<TimeoutException>(() => Exchange(new byte[] { 0 }, new byte[64]));
            Assert.Equal(8, _device.SilentNext);
        }
    }
}
