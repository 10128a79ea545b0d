// Stand-in for the video server's archive stream: an MJPEG HTTP stream (multipart/x-mixed-replace) on
// 127.0.0.1 of a few generated JPEG frames, behind Basic authentication with the server's login.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VideoServer
{
    public class MjpegServer : IDisposable
    {
        readonly TcpListener _listener;
        readonly string _auth;
        volatile bool _stop;

        /// <summary>The JPEG frames sent, in order; the stream repeats them.</summary>
        public readonly List<byte[]> Frames = new List<byte[]>();

        public MjpegServer(string login, string password, string title, int port, int frames = 5)
        {
            _auth = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
            Color[] colors = { Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.White };
            for (int i = 0; i < frames; i++)
                using (var bmp = new Bitmap(320, 240))
                using (var g = Graphics.FromImage(bmp))
                using (var ms = new MemoryStream())
                {
                    g.Clear(colors[i % colors.Length]);
                    g.DrawString(title + ", frame " + (i + 1), SystemFonts.DefaultFont, Brushes.Black, 10, 10);
                    bmp.Save(ms, ImageFormat.Jpeg);
                    Frames.Add(ms.ToArray());
                }
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port { get; }

        void Accept()
        {
            while (!_stop)
            {
                try
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
                catch (Exception) { }
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (var s = client.GetStream())
            {
                try
                {
                    var reader = new StreamReader(s, Encoding.ASCII);
                    string line, auth = null;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        if (line.StartsWith("Authorization:", StringComparison.OrdinalIgnoreCase))
                            auth = line.Substring(14).Trim();
                    if (auth != _auth)
                    {
                        Write(s, "HTTP/1.1 401 Unauthorized\r\nWWW-Authenticate: Basic realm=\"video\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        return;
                    }
                    Write(s, "HTTP/1.1 200 OK\r\nContent-Type: multipart/x-mixed-replace; boundary=frame\r\nConnection: close\r\n\r\n");
                    for (int i = 0; !_stop; i = (i + 1) % Frames.Count)
                    {
                        Write(s, "--frame\r\nContent-Type: image/jpeg\r\nContent-Length: " + Frames[i].Length + "\r\n\r\n");
                        s.Write(Frames[i], 0, Frames[i].Length);
                        Write(s, "\r\n");
                        Thread.Sleep(100);
                    }
                }
                catch (IOException) { }
            }
        }

        static void Write(Stream s, string text)
        {
            var b = Encoding.ASCII.GetBytes(text);
            s.Write(b, 0, b.Length);
        }

        public void Dispose()
        {
            _stop = true;
            _listener.Stop();
        }
    }
}
