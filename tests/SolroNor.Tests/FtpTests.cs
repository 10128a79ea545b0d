using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SolroNor.FTP;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>A local FTP server (Debian's python3-pyftpdlib) on a free port of 127.0.0.1, serving a temp folder.</summary>
    public sealed class LocalFtpServer : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "solronor-ftp-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;
        private readonly Process _server;

        public LocalFtpServer()
        {
            Directory.CreateDirectory(Root);
            // A listener on port 0 is given a free port by the system; it is stopped again so the
            // server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {Port} -d \"{Root}\"")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Both streams are redirected and read asynchronously into empty handlers, so the
            // server never blocks on a full pipe.
            _server.OutputDataReceived += delegate { };
            _server.ErrorDataReceived += delegate { };
            _server.BeginOutputReadLine();
            _server.BeginErrorReadLine();
            // Waits up to 100 × 100 ms, about 10 s, for the server to accept a connection.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("The FTP server did not start (apt package python3-pyftpdlib)");
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited; the
            // folder is removed either way.
            try { _server.Kill(); } catch (InvalidOperationException) { }
            Directory.Delete(Root, true);
        }
    }

    /// <summary>FtpClient against the local FTP server, and Update.exe run as its user runs it.</summary>
    [Collection("Ftp")] // FtpClient reads FtpServer, which VersionCheck sets for its run
    public class FtpTests : IClassFixture<LocalFtpServer>, IDisposable
    {
        private readonly LocalFtpServer _ftp;
        private readonly string _work = Path.Combine(Path.GetTempPath(), "solronor-upd-" + Guid.NewGuid().ToString("N"));
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        public FtpTests(LocalFtpServer ftp)
        {
            _ftp = ftp;
            Directory.CreateDirectory(_work);
        }

        public void Dispose() => Directory.Delete(_work, true);

        [Fact]
        public void FtpClient_DownloadsFile()
        {
            // The file is written straight into the served folder, so it is on the server without
            // an upload.
            File.WriteAllText(Path.Combine(_ftp.Root, "data_software.txt"), "<version>7.9</version>");
            var local = Path.Combine(_work, "data_software.txt");
            var ftp = new FtpClient("127.0.0.1:" + _ftp.Port, "anonymous", "");
            ftp.Download("data_software.txt", local);
            ftp.Close();
            Assert.Equal("<version>7.9</version>", File.ReadAllText(local));
        }

        [Fact]
        public void FtpClient_MissingFile_Throws()
        {
            var ftp = new FtpClient("127.0.0.1:" + _ftp.Port, "anonymous", "");
            // A missing server file surfaces as a WebException from Download.
            Assert.Throws<WebException>(() => ftp.Download("no-such-file.txt", Path.Combine(_work, "x.txt")));
        }

        [Fact]
        public void Update_DownloadsZip_StartsInstaller_AndRestartsSolroNor()
        {
            Directory.CreateDirectory(Path.Combine(_ftp.Root, "upd"));
            // The zip holds InstallerStandIn.exe under the installer's name,
            // setupAzsNetZenlatorPayExt.exe.
            using (var zip = ZipFile.Open(Path.Combine(_ftp.Root, "upd", "setup 7.zip"), ZipArchiveMode.Create))
                zip.CreateEntryFromFile(Path.Combine(Bin, "InstallerStandIn.exe"), "setupAzsNetZenlatorPayExt.exe");

            // The server path "upd/setup 7.zip" contains a space and is passed as two pieces
            // joined by a space on the command line, so the expected success needs them read as
            // one path.
            string output = RunUpdate("upd/setup", "7.zip");

            Assert.Contains("Установлено успешно!", output);
            // A .ran file beside the installer is expected to hold the arguments it was started
            // with, the silent-install switches.
            Assert.Equal("/silent /SP-", File.ReadAllText(Path.Combine(_work, "setupAzsNetZenlatorPayExt.exe.ran")));
            // The downloaded zip and the extracted installer are expected to be removed from the
            // work folder after installing.
            Assert.False(File.Exists(Path.Combine(_work, "setupAzsNetZenlatorPayExt.zip")));
            Assert.False(File.Exists(Path.Combine(_work, "setupAzsNetZenlatorPayExt.exe")));
            // The restarted SolroNor.exe may not have run yet, so the test polls for its .ran
            // file.
            Assert.True(WaitForFile(Path.Combine(_work, "SolroNor.exe.ran")));
        }

        [Fact]
        public void Update_MissingZip_InstallsNothing_AndRestartsSolroNor()
        {
            // No such zip is on the server, so Update.exe must report failure, run no installer,
            // and still restart SolroNor.exe.
            string output = RunUpdate("upd/missing.zip");

            Assert.Contains("Не установлено!", output);
            Assert.False(File.Exists(Path.Combine(_work, "setupAzsNetZenlatorPayExt.exe.ran")));
            Assert.True(WaitForFile(Path.Combine(_work, "SolroNor.exe.ran")));
        }

        /// <summary>Runs Update.exe in the work folder, pointed at the local server by its .config; SolroNor.exe is the stand-in.</summary>
        private string RunUpdate(params string[] args)
        {
            // Update.exe runs from the work folder, beside a copy named SolroNor.exe that it can
            // restart there.
            File.Copy(Path.Combine(Bin, "Update.exe"), Path.Combine(_work, "Update.exe"));
            File.Copy(Path.Combine(Bin, "InstallerStandIn.exe"), Path.Combine(_work, "SolroNor.exe"));
            File.WriteAllText(Path.Combine(_work, "Update.exe.config"),
                "<configuration><appSettings><add key=\"FtpServer\" value=\"127.0.0.1:" + _ftp.Port + "\" /></appSettings></configuration>");
            var info = new ProcessStartInfo(Path.Combine(_work, "Update.exe"), string.Join(" ", args))
            { UseShellExecute = false, WorkingDirectory = _work, RedirectStandardInput = true, RedirectStandardOutput = true };
            // Makes Mono map file paths case-insensitively and accept backslashes, as Windows
            // would.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var update = Process.Start(info))
            {
                // Closing input at once makes any console read in Update.exe see end of input
                // instead of waiting.
                update.StandardInput.Close();
                // Output is read to the end before waiting, so a full output pipe cannot stall the
                // process; if the process does not exit within 60 s, the output becomes the
                // assertion message.
                string output = update.StandardOutput.ReadToEnd();
                Assert.True(update.WaitForExit(60000), output);
                return output;
            }
        }

        [Fact]
        public void VersionCheck_ANewerVersionOnTheServer_IsReported_TheSameIsNot()
        {
            Version current = typeof(FormMain).Assembly.GetName().Version;
            // One minor version above the running assembly, e.g. 7.9 becomes 7.10.
            Version newer = new Version(current.Major, current.Minor + 1);
            Assert.StartsWith("Есть новая версия программы: " + newer, CheckVersion(newer));
            // An equal version gives no notice, so the label stays empty.
            Assert.Equal("", CheckVersion(current));
        }

        /// <summary>FormMain.CheckVersionFendevik (the version-check thread's job) with data_software.txt giving version and
        /// the setting FtpServer pointing at the local server (added to the loaded .config, as SolroNor.exe.config would give it).
        /// Returns the status-bar notice.</summary>
        private string CheckVersion(Version version)
        {
            File.WriteAllText(Path.Combine(_ftp.Root, "data_software.txt"), $"<site><version_software>{version}</version_software></site>");
            // Reaches ConfigurationManager's private configuration object and adds FtpServer to
            // the already loaded AppSettings, so the check reads it without a file; this depends
            // on those internal member names.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var config = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
            config.AppSettings.Settings.Add("FtpServer", "127.0.0.1:" + _ftp.Port);
            try
            {
                using (var form = new FormMain())
                {
                    // Creates the window handle; DoEvents then processes messages queued for the
                    // form before the label is read.
                    IntPtr handle = form.Handle;
                    typeof(FormMain).GetMethod("CheckVersionFendevik", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                    Application.DoEvents();
                    return ((ToolStripStatusLabel)typeof(FormMain).GetField("toolStripStatusLabelUpdate1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text;
                }
            }
            finally
            {
                // Removed in finally so that a failed check does not leave the setting behind for
                // the next call.
                config.AppSettings.Settings.Remove("FtpServer");
            }
        }

        private static bool WaitForFile(string path)
        {
            // Polls up to 100 × 100 ms, about 10 s; the final check gives the result whether or
            // not the loop timed out.
            for (int i = 0; i < 100 && !File.Exists(path); i++)
                Thread.Sleep(100);
            return File.Exists(path);
        }
    }
}
