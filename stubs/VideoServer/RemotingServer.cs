// Stand-in for the video server that SolroNor reaches through DbController.VideoServer: it serves the
// FendevikVideo.Remoting.Remoting contract (004) over a .NET Remoting TCP channel on 127.0.0.1, and the
// clip archive as an MJPEG HTTP stream (MjpegServer.cs) of a few generated JPEG frames.
// Cameras and clips come from the data given to it (file or command line); drivers it receives are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security.Cryptography;
using System.Text;
using FendevikVideo.Remoting;

namespace VideoServer
{
    public class RemotingServer : MarshalByRefObject, Remoting, IDisposable
    {
        /// <summary>The key names SolroNor uses for the login it sends (SaveVideoSystem, FormShowFillings).</summary>
        static readonly string[] LoginKeys = { "VIDEO_LOGIN_CRYPT_KEY", "<VIDEO_LOGIN_KEY>" };

        readonly string _user, _password;
        TcpServerChannel _channel;
        MjpegServer _stream;

        public List<Camera> Cameras = new List<Camera>();
        public List<VideoArchive> Clips = new List<VideoArchive>();
        public TimeZoneInfo TimeZone = TimeZoneInfo.Local;
        /// <summary>Drivers received by SetDrivers.</summary>
        public List<Driver> Drivers = new List<Driver>();
        /// <summary>Port of the archive stream; 0 picks a free one.</summary>
        public int StreamPort;

        public RemotingServer(string user, string password)
        {
            _user = user;
            _password = password;
        }

        public MjpegServer Stream => _stream;

        /// <summary>Serves this object as tcp://127.0.0.1:port/objectUri.</summary>
        public string Start(int port, string objectUri = "Remoting")
        {
            var props = new Hashtable { ["name"] = "VideoServer" + port, ["port"] = port, ["bindTo"] = "127.0.0.1" };
            _channel = new TcpServerChannel(props, null);
            ChannelServices.RegisterChannel(_channel, false);
            RemotingServices.Marshal(this, objectUri);
            return "tcp://127.0.0.1:" + port + "/" + objectUri;
        }

        public override object InitializeLifetimeService() => null;

        /// <summary>Lines "camera;id;name;ip" and "clip;id;cameraId;begin;end;file" (times yyyy-MM-dd HH:mm:ss).</summary>
        public void Load(string path)
        {
            foreach (var line in File.ReadAllLines(path).Where(l => l.Trim() != "" && !l.StartsWith("#")))
                Add(line);
        }

        public void Add(string line)
        {
            var f = line.Split(';');
            if (f[0] == "camera")
                Cameras.Add(new Camera { ID = int.Parse(f[1]), Name = f[2], Ip = f[3] });
            else if (f[0] == "clip")
                Clips.Add(new VideoArchive
                {
                    ID = long.Parse(f[1]), ID_camera = int.Parse(f[2]),
                    DateTime_Begin = Time(System.DateTime.Parse(f[3])), DateTime_End = Time(System.DateTime.Parse(f[4])),
                    File = f[5]
                });
            else
                throw new FormatException(line);
        }

        static FendevikVideo.Remoting.DateTime Time(System.DateTime t)
        {
            var d = new FendevikVideo.Remoting.DateTime();
            d.GetDateTime(t);
            return d;
        }

        /// <summary>Key = Rijndael(user, login key) + ":" + password.</summary>
        bool Check(string key)
        {
            int i = key?.IndexOf(':') ?? -1;
            if (i < 0 || key.Substring(i + 1) != _password)
                return false;
            foreach (var k in LoginKeys)
            {
                try
                {
                    if (Crypt(Convert.FromBase64String(key.Substring(0, i)), k, false) is byte[] b && Encoding.UTF8.GetString(b) == _user)
                        return true;
                }
                catch (Exception) { } // not base64, or another key
            }
            Console.WriteLine("refused key {0}", key);
            return false;
        }

        /// <summary>The same cipher as SolroNor.Key.Crypt.Rijndael: key from PasswordDeriveBytes, zero IV.</summary>
        internal static byte[] Crypt(byte[] data, string password, bool encrypt)
        {
            var r = Rijndael.Create();
            r.Key = new PasswordDeriveBytes(password, null).GetBytes(16);
            r.IV = new byte[16];
            using (var t = encrypt ? r.CreateEncryptor() : r.CreateDecryptor())
                return t.TransformFinalBlock(data, 0, data.Length);
        }

        public bool SetDrivers(string Key, List<Driver> listDrivers)
        {
            if (!Check(Key))
                return false;
            lock (Drivers)
            {
                Drivers.RemoveAll(d => listDrivers.Any(n => n.ID == d.ID));
                Drivers.AddRange(listDrivers);
            }
            Console.WriteLine("SetDrivers: {0} drivers", listDrivers.Count);
            return true;
        }

        public bool GetCamers(string Key, out List<Camera> listCamers)
        {
            listCamers = Check(Key) ? Cameras : null;
            return listCamers != null;
        }

        /// <summary>Each filling gets the id of the camera's clip whose time span holds the filling time.</summary>
        public bool GetVideoArchive(string Key, long CameraId, ref List<Filling> listVideo)
        {
            if (!Check(Key))
                return false;
            foreach (var f in listVideo)
            {
                var clip = Clips.FirstOrDefault(c => c.ID_camera == CameraId && f.time != null
                    && c.DateTime_Begin.Value <= f.time.Value && f.time.Value <= c.DateTime_End.Value);
                if (clip != null)
                    f.idVideoFile = clip.ID;
            }
            Console.WriteLine("GetVideoArchive: camera {0}, {1} fillings, {2} with clips", CameraId, listVideo.Count, listVideo.Count(f => f.idVideoFile != 0));
            return true;
        }

        /// <summary>Starts the MJPEG stream of a clip; login and password of the stream come back encrypted.</summary>
        public bool StartStreamArchive(string Key, long idArchive, out string login, out string password, out int port)
        {
            login = password = null;
            port = 0;
            var clip = Clips.FirstOrDefault(c => c.ID == idArchive);
            if (!Check(Key) || clip == null)
                return false;
            StopStreamArchive(Key);
            _stream = new MjpegServer(_user, _password, "clip " + clip.ID, StreamPort);
            login = Convert.ToBase64String(Crypt(Encoding.UTF8.GetBytes(_user), "<VIDEO_PROTECTED_LOGIN_KEY>", true));
            password = Convert.ToBase64String(Crypt(Encoding.UTF8.GetBytes(_password), "<VIDEO_PROTECTED_PASSWORD_KEY>", true));
            port = _stream.Port;
            Console.WriteLine("StartStreamArchive: clip {0} on port {1}", idArchive, port);
            return true;
        }

        public bool StopStreamArchive(string Key)
        {
            if (!Check(Key))
                return false;
            _stream?.Dispose();
            _stream = null;
            return true;
        }

        public bool GetTimeZone(ref TimeZoneInfo info)
        {
            info = TimeZone;
            return true;
        }

        public bool GetFile(string Key, long idArchive, ref byte[] array)
        {
            var clip = Clips.FirstOrDefault(c => c.ID == idArchive);
            if (!Check(Key) || clip == null || !File.Exists(clip.File))
                return false;
            array = File.ReadAllBytes(clip.File);
            return true;
        }

        public void Dispose()
        {
            _stream?.Dispose();
            RemotingServices.Disconnect(this);
            if (_channel != null)
                ChannelServices.UnregisterChannel(_channel);
            _channel = null;
        }
    }
}
