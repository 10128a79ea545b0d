/*
 * Opens TCP connections to status servers and checks whether a host answers a ping. ConnectTCP
 * turns a host string into an address and pings that address through PingHost. It tries to connect
 * only when the ping succeeds, so an unreachable host gives null rather than a connect attempt.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using NLog;

namespace SolroNor.Source.Config.StatusConnect
{
    public class CheckConnect
    {
        private Logger _logger;

        public CheckConnect(Logger logger)
        {
            _logger = logger;
        }

        public TcpClient ConnectTCP(string server, int port)
        {
            IPAddress _adrServer = null;
            TcpClient _client = null;

            // A literal IP is used as is, and a DNS host name is resolved to its first address.
            // Any other string returns null before a client is created.
            if (!IPAddress.TryParse(server, out _adrServer))
            {
                if (Uri.CheckHostName(server) == UriHostNameType.Dns)
                    _adrServer = Dns.GetHostEntry(server).AddressList[0];
                else
                    return null;
            }
            TcpClient _socket = new TcpClient();
            // Send and receive timeouts are 10 000 ms, so reads and writes on the returned
            // client's stream fail after ten seconds without progress.
            _socket.SendTimeout = 10000;
            _socket.ReceiveTimeout = 10000;
            // PingHost gets the address string, so a resolved host name reaches it as an IP
            // literal.
            if (PingHost(_adrServer.ToString()))
                _socket.Connect(_adrServer, port);

            // Null, not an exception, signals a failed ping or connection, and callers must test
            // the result for null.
            if (_socket.Connected)
                _client = _socket;
            else _logger.Info("TCP подключение: null");

            return _client;
        }

        /// <summary>
        /// Accepts only a literal IP string, since it goes through IPAddress.Parse; only a
        /// successful reply counts as reachable.
        /// </summary>
        public bool PingHost(string nameOrAddress)
        {
            bool _ping = false;

            Ping pinger = new Ping();
            try
            {
                PingReply reply = pinger.Send(IPAddress.Parse(nameOrAddress));
                _ping = reply.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                // Discard PingExceptions and return false;
            }
            finally
            {
                if (pinger != null)
                {
                    pinger.Dispose();
                }
            }
            return _ping;
        }
    }
}
