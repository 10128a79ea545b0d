// Stand-in for FendevikVideo.Video.MJPEGStream (MJPEG-over-HTTP reader used by FormVideoMJPEG):
// reads a multipart/x-mixed-replace HTTP stream and raises NewFrame for every JPEG frame in it.
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace FendevikVideo.Video
{
    public class MJPEGStream
    {
        private string _source;
        private Thread _thread;
        private volatile bool _stop;
        private volatile HttpWebRequest _request;

        public MJPEGStream()
        {
        }

        public MJPEGStream(string source)
        {
            _source = source;
        }

        public string Login { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// true: the Authorization header is sent with the first request; false: only after the
        /// server asks for it (401).
        /// </summary>
        public bool ForceBasicAuthentication { get; set; }

        public event EventHandler<NewFrameEventArgs> NewFrame;

        public void Start()
        {
            if (_thread != null)
                return;
            _stop = false;
            _thread = new Thread(WorkerThread) { IsBackground = true, Name = "MJPEGStream" };
            _thread.Start();
        }

        public void Stop()
        {
            if (_thread == null)
                return;
            _stop = true;
            _request?.Abort();
            _thread.Join(5000);
            _thread = null;
        }

        private void WorkerThread()
        {
            while (!_stop)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(_source);
                    if (!string.IsNullOrEmpty(Login))
                    {
                        request.Credentials = new NetworkCredential(Login, Password);
                        if (ForceBasicAuthentication)
                            request.Headers[HttpRequestHeader.Authorization] = "Basic " +
                                Convert.ToBase64String(Encoding.UTF8.GetBytes(Login + ":" + Password));
                    }
                    _request = request;
                    using (var response = request.GetResponse())
                    using (var stream = response.GetResponseStream())
                    {
                        ReadFrames(stream);
                    }
                }
                catch (Exception)
                {
                    // Обрыв или отказ сервера: переподключаемся, пока поток не остановлен
                    if (!_stop)
                        Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Each JPEG frame runs from its SOI marker (FF D8) to its EOI marker (FF D9); inside the
        /// coded data an FF byte is always followed by 00, so the part headers and boundaries
        /// between frames need not be parsed.
        /// </summary>
        private void ReadFrames(Stream stream)
        {
            var buffer = new byte[1 << 20];
            int length = 0, start = -1, pos = 0;
            while (!_stop)
            {
                if (length == buffer.Length)
                {
                    // Буфер полон: оставляем только начатый кадр
                    int keep = start >= 0 ? start : length - 1;
                    Array.Copy(buffer, keep, buffer, 0, length - keep);
                    length -= keep;
                    pos -= keep;
                    if (start >= 0) start = 0;
                    if (length == buffer.Length)
                        Array.Resize(ref buffer, buffer.Length * 2);
                }
                int read = stream.Read(buffer, length, buffer.Length - length);
                if (read <= 0)
                    return;
                length += read;
                for (; pos < length - 1; pos++)
                {
                    if (buffer[pos] != 0xFF)
                        continue;
                    if (start < 0 && buffer[pos + 1] == 0xD8)
                        start = pos;
                    else if (start >= 0 && buffer[pos + 1] == 0xD9)
                    {
                        var jpeg = new byte[pos + 2 - start];
                        Array.Copy(buffer, start, jpeg, 0, jpeg.Length);
                        var frame = new Bitmap(new MemoryStream(jpeg));
                        NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
                        start = -1;
                        pos++;
                    }
                }
            }
        }
    }
}
