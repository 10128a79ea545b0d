/*
 * Tests that drive the video server's remoting calls through TcpVideo, then check what a local
 * RemotingServer received or returned. xUnit builds a fresh instance of each test class for every
 * test, so each test starts its own server on a free loopback port with one registered clip and
 * disposes it afterwards. VideoTests call the proxy directly and follow the MJPEG stream into
 * bitmaps and FormVideoMJPEG. VideoSyncTests get the shared TestDatabase, insert tagged rows, and
 * run SaveVideoSystem or FormShowFillings with the global IsVideo setting forced on and then
 * restored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FendevikVideo.Remoting;
using FendevikVideo.Video;
using NLog;
using SolroNor.Data;
using SolroNor.Key.Crypt;
using SolroNor.Properties;
using SolroNor.Source;
using SolroNor.Source.Config;
using SolroNor.Source.Utils;
using SolroNor.Video;
using VideoServer;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>The video server jobs through TcpVideo (.NET Remoting) and MJPEGStream, against the stubs/VideoServer stand-in.</summary>
    public class VideoTests : IDisposable
    {
        /// <summary>
        /// Built from the same user and password pair that Login joins, one encrypted and one in
        /// plain text.
        /// </summary>
        readonly RemotingServer _server = new RemotingServer("operator", "secret");
        readonly string _url;
        readonly string _clipFile = Path.GetTempFileName();

        public VideoTests()
        {
            // Binding to port 0 makes the OS choose a free port; the listener is stopped so the
            // server can bind that port itself.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // Start gives back the URL that every TcpVideo proxy in these tests connects to.
            _url = _server.Start(port);
            File.WriteAllBytes(_clipFile, new byte[] { 1, 2, 3, 4 });
            // Registers one clip with id 10 and camera 1. These are the id later passed to GetFile
            // and the camera passed to GetVideoArchive. Its window runs from 10:00 to 10:05.
            _server.Add("clip;10;1;2026-12-01 10:00:00;2026-12-01 10:05:00;" + _clipFile);
        }

        public void Dispose()
        {
            _server.Dispose();
            File.Delete(_clipFile);
        }

        // The login as SaveVideoSystem (key "VIDEO_LOGIN_CRYPT_KEY") and FormShowFillings ("<VIDEO_LOGIN_KEY>") build it
        static string Login(string key) => Rijndael.Encrypt("operator", key) + ":secret";

        /// <summary>
        /// Builds the remoting DateTime by letting GetDateTime copy a System.DateTime on one fixed
        /// day, so only the hour and minute vary.
        /// </summary>
        static FendevikVideo.Remoting.DateTime At(int hour, int minute)
        {
            var t = new FendevikVideo.Remoting.DateTime();
            t.GetDateTime(new System.DateTime(2026, 12, 1, hour, minute, 0));
            return t;
        }

        [Fact]
        public void SetDrivers_DriversArriveAtServer()
        {
            var drivers = new List<Driver> { new Driver { ID = 7, Name = "Иванов И.И." }, new Driver { ID = 8, Name = "Петров П.П." } };
            Assert.True(new TcpVideo(_url).Video.SetDrivers(Login("VIDEO_LOGIN_CRYPT_KEY"), drivers));
            // Compares ID and Name as joined strings, which checks the order and both fields in
            // one assertion.
            Assert.Equal(new[] { "7 Иванов И.И.", "8 Петров П.П." }, _server.Drivers.ConvertAll(d => d.ID + " " + d.Name));
        }

        [Fact]
        public void GetTimeZoneAndVideoArchive_GiveServerZoneAndClipIdsOfFillings()
        {
            // The server zone is set to UTC so the result differs from the Local value that is
            // passed in by ref.
            _server.TimeZone = TimeZoneInfo.Utc;
            var video = new TcpVideo(_url).Video;
            TimeZoneInfo zone = TimeZoneInfo.Local;
            Assert.True(video.GetTimeZone(ref zone));
            Assert.Equal(TimeZoneInfo.Utc.Id, zone.Id);
            // A filling at 10:02 falls inside the clip's 10:00–10:05 window and should get clip
            // 10; one at 11:00 falls outside and should get 0.
            var fillings = new List<Filling> { new Filling { id = 1, time = At(10, 2) }, new Filling { id = 2, time = At(11, 0) } };
            Assert.True(video.GetVideoArchive(Login("VIDEO_LOGIN_CRYPT_KEY"), 1, ref fillings));
            Assert.Equal(new long[] { 10, 0 }, fillings.ConvertAll(f => f.idVideoFile));
        }

        [Fact]
        public void GetFile_DownloadsTheClip()
        {
            byte[] file = new byte[0];
            // GetFile fills the ref array with the clip file's content, the four bytes written in
            // the constructor.
            Assert.True(new TcpVideo(_url).Video.GetFile(Login("<VIDEO_LOGIN_KEY>"), 10, ref file));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, file);
        }

        [Fact]
        public void StartStreamArchive_MjpegStreamYieldsTheFramesSent()
        {
            var video = new TcpVideo(_url).Video;
            // The returned login and password come encrypted and are decrypted below with their
            // own keys; the port is the one the MJPEG server listens on.
            Assert.True(video.StartStreamArchive(Login("<VIDEO_LOGIN_KEY>"), 10, out string login, out string password, out int port));
            var frames = new List<Bitmap>();
            var done = new ManualResetEventSlim();
            var mj = new MJPEGStream($"http://{new Uri(_url).Host}:{port}/");
            mj.Login = Rijndael.Decrypt(login, "<VIDEO_PROTECTED_LOGIN_KEY>");
            mj.Password = Rijndael.Decrypt(password, "<VIDEO_PROTECTED_PASSWORD_KEY>");
            // The handler runs off the test thread, so the list is locked. Each frame is copied
            // into a new Bitmap so the list holds its own image, and the sixth frame releases the
            // wait.
            mj.NewFrame += (s, e) => { lock (frames) { frames.Add(new Bitmap(e.Frame)); if (frames.Count == 6) done.Set(); } };
            mj.ForceBasicAuthentication = false;
            mj.Start();
            Assert.True(done.Wait(20000));
            mj.Stop();
            var sent = _server.Stream.Frames;
            // Frames are matched by one pixel against the sent frames taken cyclically. For
            // example, with three sent frames, received frame 4 is compared with sent[1].
            for (int i = 0; i < 6; i++)
                using (var expected = new Bitmap(new MemoryStream(sent[i % sent.Count])))
                    Assert.Equal(expected.GetPixel(160, 200), frames[i].GetPixel(160, 200));
            Assert.True(video.StopStreamArchive(Login("<VIDEO_LOGIN_KEY>")));
        }

        [Fact]
        public void FormVideoMJPEG_ShowsAFrameOfTheStream()
        {
            Assert.True(new TcpVideo(_url).Video.StartStreamArchive(Login("<VIDEO_LOGIN_KEY>"), 10, out string login, out string password, out int port));
            // The form gets the same decrypted credentials the stream test uses, pointed at the
            // loopback port.
            using (var form = new FormVideoMJPEG($"http://127.0.0.1:{port}/", Rijndael.Decrypt(login, "<VIDEO_PROTECTED_LOGIN_KEY>"),
                       Rijndael.Decrypt(password, "<VIDEO_PROTECTED_PASSWORD_KEY>")))
            {
                form.Show();
                var box = (PictureBox)form.Controls["pictureBox1"];
                // The form sets the picture only while messages are pumped, so this loops on
                // DoEvents for up to 400 × 50 ms = 20 s.
                for (int i = 0; i < 400 && box.BackgroundImage == null; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                var shown = ((Bitmap)box.BackgroundImage).GetPixel(160, 200);
                // Which frame appears first is not fixed, so it is enough that the shown pixel
                // matches any sent frame.
                Assert.Contains(_server.Stream.Frames, f => new Bitmap(new MemoryStream(f)).GetPixel(160, 200) == shown);
                form.Close();
            }
        }
    }
    /// <summary>SaveVideoSystem as the journal reading calls it (ControllerReader.Video), on the test database, to the video server stand-in.</summary>
    [Collection("Database")]
    public class VideoSyncTests : IDisposable
    {
        readonly RemotingServer _server = new RemotingServer("operator", "secret");
        readonly string _url;

        /// <summary>
        /// The fixture parameter is unused, but requesting it makes xUnit create the database and
        /// register the "Default" connection before FendevikDB is used.
        /// </summary>
        public VideoSyncTests(TestDatabase database)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            _url = _server.Start(port, "VideoSync"); // its own object URI: VideoTests run at the same time in this process
            // This clip has the same id, camera and window as in VideoTests, but only a file name,
            // since no download happens here.
            _server.Add("clip;10;1;2026-12-01 10:00:00;2026-12-01 10:05:00;clip.avi");
        }

        public void Dispose() => _server.Dispose();

        [Fact]
        public void SaveVideo_SendsTheDrivers_AndStoresTheClipIdsOfTheFillings()
        {
            // The current ticks tag every row this test inserts, so the rows can be found again in
            // the database that the whole collection shares.
            long ticks = System.DateTime.Now.Ticks;
            DbController controller;
            using (var db = new FendevikDB())
            {
                // The controller carries the server URL, camera 1 and the credentials that
                // SaveVideo reads from it.
                db.Insert(new DbController { Address = 1, Description = "АЗС", DateAdd = ticks, VideoServer = _url, VideoServerIdCamera = 1, VideoUser = "operator", VideoPassword = "secret" });
                controller = db.Controllers.First(c => c.DateAdd == ticks);
                db.Insert(new DbUsers { FullName = "Водитель " + ticks, DateAdd = ticks });
                long user = db.Users.First(u => u.DateAdd == ticks).Id;
                db.Insert(new DbFuelsType { ShortName = "ДТ" + ticks, UseInApp = true });
                long fuel = db.FuelsType.First(f => f.ShortName == "ДТ" + ticks).Id;
                // Fillings at 10:02 and 11:02: only the first lies inside the clip window, which
                // gives the expected IdVideo values 10 and 0.
                foreach (int hour in new[] { 10, 11 })
                    db.Insert(new DbFillings { IdController = controller.Id, IdUser = user, IdFuel = fuel, Litre = 10, DateFilling = new System.DateTime(2026, 12, 1, hour, 2, 0).Ticks });
            }

            // IsVideo is a process-wide setting, so its old value is restored in finally even if
            // SaveVideo throws.
            bool isVideo = Settings.Default.IsVideo;
            Settings.Default.IsVideo = true;
            try
            {
                new SaveVideoSystem().SaveVideo(new FendevikDB(), controller, LogManager.GetCurrentClassLogger(), null, null, null);
            }
            finally
            {
                Settings.Default.IsVideo = isVideo;
            }

            Assert.Contains(_server.Drivers, d => d.Name == "Водитель " + ticks);
            using (var db = new FendevikDB())
                Assert.Equal(new long[] { 10, 0 }, db.Fillings.Where(f => f.IdController == controller.Id).OrderBy(f => f.DateFilling).Select(f => f.IdVideo).ToList());
        }

        [Fact]
        public void FormShowFillings_PlayOfAFillingsClip_ShowsTheLiveStream_AndStopsItOnClose()
        {
            long ticks = System.DateTime.Now.Ticks, fillingTime = System.DateTime.Now.AddHours(-1).Ticks, fillingId;
            using (var db = new FendevikDB())
            {
                db.Insert(new DbController { Address = 1, Description = "АЗС видео", DateAdd = ticks, IsDeleted = 1, VideoServer = _url, VideoServerIdCamera = 1, VideoUser = "operator", VideoPassword = "secret" });
                long controller = db.Controllers.First(c => c.DateAdd == ticks).Id;
                db.Insert(new DbUsers { FullName = "Водитель " + ticks, DateAdd = ticks });
                db.Insert(new DbFuelsType { ShortName = "ДТ" + ticks, UseInApp = true });
                // The filling is stored already linked to clip 10 with IsCheckVideo set.
                db.Insert(new DbFillings { IdController = controller, IdUser = db.Users.First(u => u.DateAdd == ticks).Id, IdFuel = db.FuelsType.First(f => f.ShortName == "ДТ" + ticks).Id,
                    Litre = 10, DateFilling = fillingTime, IdVideo = 10, IsCheckVideo = 1 });
                fillingId = db.Fillings.First(f => f.DateFilling == fillingTime).Id;
            }
            bool shown = false;
            int waited = 0;
            // A WinForms timer fires on the UI thread whenever messages are pumped, including
            // during DoEvents and any modal loop the click opens.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // the viewer is closed once it shows a frame; any window still open after 10 s (an error box) too
                waited++;
                // ToList takes a snapshot, because closing a form changes Application.OpenForms
                // while it is being enumerated.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => !(f is FormShowFillings)).ToList())
                    if ((open as FormVideoMJPEG)?.Controls["pictureBox1"] is PictureBox box && box.BackgroundImage != null)
                    {
                        shown = true;
                        open.Close();
                    }
                    else if (waited > 100)
                        open.Close();
            };

            bool isVideo = Settings.Default.IsVideo;
            Settings.Default.IsVideo = true;
            try
            {
                timer.Start();
                using (var form = new FormShowFillings())
                {
                    form.Show();
                    // The grid is a private field, read by reflection; the loop below waits up to
                    // 50 × 20 ms = 1 s for its rows.
                    var grid = (DataGridView)typeof(FormShowFillings).GetField("dataGridViewFillings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    for (int i = 0; i < 50 && grid.Rows.Count == 0; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    // The first cell holds the filling id, which picks out the row of the filling
                    // inserted above.
                    int row = grid.Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt64(r.Cells[0].Value) == fillingId).Index;
                    // Calls the private click handler directly on the second-to-last column of
                    // that row.
                    typeof(FormShowFillings).GetMethod("dataGridViewFillingsEventCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { grid, new DataGridViewCellEventArgs(grid.Columns.Count - 2, row) });
                    form.Close();
                }
            }
            finally
            {
                // Disposing the timer in finally stops its ticks even when the form code throws.
                timer.Dispose();
                Settings.Default.IsVideo = isVideo;
            }

            Assert.True(shown);
            // A null Stream is taken to mean that closing the viewer stopped the archive stream.
            Assert.Null(_server.Stream);
        }
    }
}
