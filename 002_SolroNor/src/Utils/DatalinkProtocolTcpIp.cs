/*
 * Sends the controller's serial data-link frames over a TCP connection and adds a LOGON command
 * that carries the login and password. The login overload packs both strings into one fixed-size
 * frame and passes it to the raw-frame DoExchange. That method opens the device, sends the request
 * and reads the answer in a retry loop. Data-link errors and timeouts are counted separately, and
 * each kind is rethrown once its count passes the base-class limit; any other exception leaves the
 * loop at once.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using SolroNor.Source.Utils;

namespace SolroNor.Utils
{
    /// <summary>
    /// The serial data-link framing carried over a TCP connection to the server port (GPRS modem /
    /// Ethernet). Before the first command the login and password are sent in a LOGON frame.
    /// </summary>
    public class DatalinkProtocolTcpIp : DatalinkProtocolSerial
    {
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private const byte LOGON = 1;
        /// <summary>
        /// Width of both the login field and the password field; longer strings are cut to 17
        /// bytes, and shorter ones are left zero-padded.
        /// </summary>
        private const int SIZE_LOGIN = 17;

        public DatalinkProtocolTcpIp(TcpIpHelper device) : base(device)
        {
        }

        /// <summary>
        /// Имя сервера (IP-адрес или имя хоста) и порт в точку подключения.
        /// </summary>
        public static IPEndPoint GetIpAddressParams(string serverName, int serverPort)
        {
            IPAddress address;
            if (!IPAddress.TryParse(serverName, out address))
                address = Dns.GetHostAddresses(serverName).First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
            return new IPEndPoint(address, serverPort);
        }

        public override bool isGPRS()
        {
            return true;
        }

        /// <summary>
        /// Команда LOGON с блоком 34 байта: логин с 0, пароль с 17 (ASCII, дополнены нулями).
        /// </summary>
        public override int DoExchange(string login, string password, byte[] inBuffer, bool check_crc, out bool result, StructRead structRead)
        {
            // The frame is 35 bytes: the command in byte 0, the login in bytes 1-17 and the
            // password in bytes 18-34. For example, login "op" fills bytes 1-2 and leaves bytes
            // 3-17 zero.
            byte[] outBuffer = new byte[1 + SIZE_LOGIN * 2];
            outBuffer[0] = LOGON;
            byte[] log = Encoding.ASCII.GetBytes(login ?? string.Empty);
            Array.Copy(log, 0, outBuffer, 1, Math.Min(log.Length, SIZE_LOGIN));
            byte[] pass = Encoding.ASCII.GetBytes(password ?? string.Empty);
            Array.Copy(pass, 0, outBuffer, 1 + SIZE_LOGIN, Math.Min(pass.Length, SIZE_LOGIN));
            return DoExchange(outBuffer, outBuffer.Length, check_crc, inBuffer, true, out result, structRead);
        }

        public override int DoExchange(byte[] outBuffer, int outCount, bool check_crc, byte[] inBuffer, bool wait_answer, out bool result, StructRead structRead)
        {
            if (structRead != null)
                _structRead = structRead;
            int counterTimeout = 0;
            int counterProtocol = 0;
            while (true)
            {
                try
                {
                    _device.Open();
                    SendRequest(outBuffer, outCount);
                    (int, bool) read = ReadAnswer(inBuffer, check_crc);
                    result = read.Item2;
                    return read.Item1;
                }
                catch (DataLinkProtocolException ex)
                {
                    _logger.Error("DatalinkProtocolTcpIp::DoExchange DataLinkProtocolException " + ex.Message);
                    // With a limit of 3, the fourth data-link error in one call is rethrown; each
                    // earlier one waits SleepAfterErrorTimeout and then sends the frame again.
                    if (++counterProtocol > CountErrorProtocol)
                        throw;
                    System.Threading.Thread.Sleep(SleepAfterErrorTimeout);
                }
                catch (TimeoutException ex)
                {
                    _logger.Error("DatalinkProtocolTcpIp::DoExchange Timeout " + ex.Message);
                    // Timeouts retry at once, without the pause, until their own counter passes
                    // CountErrorTimeout.
                    if (++counterTimeout > CountErrorTimeout)
                        throw;
                }
            }
        }
    }
}
