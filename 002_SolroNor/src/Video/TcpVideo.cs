using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using NLog;

namespace SolroNor.Video
{
    /// <summary>
    /// Клиент видеосервера (.NET Remoting по TCP). url - адрес объекта сервера из
    /// DbController.VideoServer, вида tcp://host:port/имя_объекта.
    /// Если адрес неверен, Video остается null.
    /// </summary>
    public class TcpVideo
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        private static readonly object _lock = new object();
        private static TcpClientChannel _channel;

        public FendevikVideo.Remoting.Remoting Video;

        public TcpVideo(string url)
        {
            try
            {
                lock (_lock)
                {
                    // Клиентский канал регистрируется один раз на процесс
                    if (_channel == null)
                    {
                        _channel = new TcpClientChannel("SolroNor.Video", null);
                        ChannelServices.RegisterChannel(_channel, false);
                    }
                }
                Video = (FendevikVideo.Remoting.Remoting)Activator.GetObject(typeof(FendevikVideo.Remoting.Remoting), url);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Видеосервер {0}: ошибка подключения", url);
                Video = null;
            }
        }
    }
}
