/*
 * Connects to a fixed endpoint on demand and exposes the stream as an IoDeviceHelper. Open
 * reconnects only when no live client exists. Read fills the whole requested count and turns
 * socket timeouts into TimeoutException. When the peer closes, the client is dropped, so the next
 * Open dials again. The read timeout is stored so that each new stream gets it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace SolroNor.Utils
{
    /// <summary>
    /// TCP-соединение с сервером связи (GPRS-модем / Ethernet) как устройство обмена с контроллером.
    /// </summary>
    public class TcpIpHelper : IoDeviceHelper
    {
        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly IPEndPoint _endPoint;
        private TcpClient _client;
        private NetworkStream _stream;
        /// <summary>
        /// In milliseconds; applied to every stream that Open creates.
        /// </summary>
        private int _readTimeout = 2000;

        public TcpIpHelper(IPEndPoint endPoint)
        {
            _endPoint = endPoint;
        }

        public override void Open()
        {
            if (IsConnected())
                return;
            // Disposes any client whose Connected flag went false before a new one is made.
            Close();
            _client = new TcpClient(_endPoint.AddressFamily);
            _logger.Info("TcpIpHelper::Open " + _endPoint);
            _client.Connect(_endPoint);
            // Disables the Nagle delay so short frames go out at once.
            _client.NoDelay = true;
            _stream = _client.GetStream();
            _stream.ReadTimeout = _readTimeout;
        }

        public override void Close()
        {
            if (_client != null)
            {
                _client.Close();
                _client = null;
                _stream = null;
            }
        }

        public override void FlushInput()
        {
            if (_stream == null)
                return;
            byte[] tmp = new byte[256];
            // Only discards bytes already received; it does not wait for more.
            while (_stream.DataAvailable)
                _stream.Read(tmp, 0, tmp.Length);
        }

        public override bool IsConnected()
        {
            return _client != null && _client.Connected;
        }

        public override void Write(byte[] buffer, int count)
        {
            // Needs a successful Open first; before that, _stream is null.
            _stream.Write(buffer, 0, count);
        }

        public override void WriteByte(byte data)
        {
            _stream.WriteByte(data);
        }

        /// <summary>
        /// По таймауту чтения бросает TimeoutException, при разрыве соединения - IOException.
        /// </summary>
        public override void Read(byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int n;
                try
                {
                    // A stream read timeout surfaces as an IOException wrapping a SocketException
                    // with TimedOut or WouldBlock. That case becomes a TimeoutException, so retry
                    // loops count it as a timeout.
                    n = _stream.Read(buffer, offset, count - offset);
                }
                catch (IOException ex) when (ex.InnerException is SocketException se && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock))
                {
                    throw new TimeoutException("Нет ответа от " + _endPoint, ex);
                }
                // A read of 0 bytes means the peer closed the connection.
                if (n == 0)
                {
                    Close();
                    throw new IOException("Соединение с " + _endPoint + " закрыто.");
                }
                offset += n;
            }
        }


        public override void ReadTimeout(int timeout)
        {
            _readTimeout = timeout;
            if (_stream != null)
                _stream.ReadTimeout = timeout;
        }
    }
}
