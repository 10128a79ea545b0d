// Stands in for the GPRS status server that SolroNor asks for a controller's GSM signal and licence dates
// (StatusConnectController over CheckConnect). Request: "<N=" + IdCpu1..3 as 8 hex digits each + " ServerCommand=1>".
// Reply for a controller in its data: "<N=... CSQ=n EndDate=ticks StartDate=ticks ServiceCode=b>", or the error "<E n>"
// given for it, or no answer at all (the link is closed); a controller not in its data is not registered here: "<E 1>".
// The dates are sent as they are given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace StatusServer
{
    public class Server
    {
        /// <summary>Error codes of the server: 1 - controller not registered, 2 - registered but not connected.</summary>
        public const int ErrorNoRegistration = 1, ErrorNoConnection = 2;

        /// <summary>Key: the 24 hex digits of IdCpu1..3 (upper case); value: the reply body after "&lt;".</summary>
        private readonly Dictionary<string, string> _answers = new Dictionary<string, string>();
        private static readonly Regex Request = new Regex(@"<N=([0-9A-Fa-f]{24}) ServerCommand=(\d+)>");
        private TcpListener _listener;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public static string Key(uint id1, uint id2, uint id3)
        {
            return string.Format("{0:X8}{1:X8}{2:X8}", id1, id2, id3);
        }

        /// <summary>The controller is known and answers: signal, licence dates and service code.</summary>
        public void Set(uint id1, uint id2, uint id3, int csq, DateTime start, DateTime end, byte serviceCode)
        {
            string key = Key(id1, id2, id3);
            lock (_answers)
                _answers[key] = string.Format("N={0} CSQ={1} EndDate={2} StartDate={3} ServiceCode={4}", key, csq, end.Ticks, start.Ticks, serviceCode);
        }

        /// <summary>The server answers "&lt;E n&gt;" for this controller.</summary>
        public void SetError(uint id1, uint id2, uint id3, int error)
        {
            lock (_answers)
                _answers[Key(id1, id2, id3)] = "E " + error;
        }

        /// <summary>The server takes the request for this controller and closes the link without an answer.</summary>
        public void SetSilent(uint id1, uint id2, uint id3)
        {
            lock (_answers)
                _answers[Key(id1, id2, id3)] = "";
        }

        /// <summary>
        /// Lines "id1 id2 id3 CSQ=n StartDate=date EndDate=date [ServiceCode=b]", "id1 id2 id3 E n" or "id1 id2 id3 silent"; ids in hex,
        /// dates as yyyy-MM-dd[THH:mm:ss] or ticks; '#' starts a comment.
        /// </summary>
        public void Load(IEnumerable<string> lines)
        {
            foreach (string raw in lines)
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0)
                    continue;
                string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                uint id1 = Convert.ToUInt32(p[0], 16), id2 = Convert.ToUInt32(p[1], 16), id3 = Convert.ToUInt32(p[2], 16);
                if (p[3] == "silent")
                {
                    SetSilent(id1, id2, id3);
                    continue;
                }
                if (p[3] == "E")
                {
                    SetError(id1, id2, id3, int.Parse(p[4]));
                    continue;
                }
                var values = new Dictionary<string, string>();
                for (int i = 3; i < p.Length; i++)
                {
                    string[] kv = p[i].Split('=');
                    values[kv[0]] = kv[1];
                }
                Set(id1, id2, id3, int.Parse(values["CSQ"]), ParseDate(values["StartDate"]), ParseDate(values["EndDate"]),
                    values.ContainsKey("ServiceCode") ? byte.Parse(values["ServiceCode"]) : (byte)0);
            }
        }

        private static DateTime ParseDate(string s)
        {
            long ticks;
            if (long.TryParse(s, out ticks))
                return new DateTime(ticks);
            return DateTime.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>The reply to one request, or null (no answer) when the request is not a status request or the controller is silent.</summary>
        public string Answer(string request)
        {
            Match m = Request.Match(request);
            if (!m.Success || m.Groups[2].Value != "1")
                return null;
            string body;
            lock (_answers)
                if (!_answers.TryGetValue(m.Groups[1].Value.ToUpperInvariant(), out body))
                    body = "E " + ErrorNoRegistration;
            return body.Length == 0 ? null : "<" + body + ">";
        }

        /// <summary>Listens on 127.0.0.1:port (0 = a free port) and returns the port.</summary>
        public int Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            return ((IPEndPoint)_listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            _listener?.Stop();
            lock (_clients)
                foreach (var c in _clients) c.Close();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    lock (_clients) _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>Reads requests up to '>' and answers each with one write; a request it has no answer for closes the link.</summary>
        private void Serve(TcpClient client)
        {
            var request = new StringBuilder();
            byte[] buf = new byte[256];
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    int n;
                    while ((n = stream.Read(buf, 0, buf.Length)) > 0)
                    {
                        request.Append(Encoding.ASCII.GetString(buf, 0, n));
                        int end;
                        while ((end = request.ToString().IndexOf('>')) >= 0)
                        {
                            string one = request.ToString(0, end + 1);
                            request.Remove(0, end + 1);
                            string answer = Answer(one);
                            Console.WriteLine("{0} -> {1}", one.Trim('\0'), answer ?? "(closed)");
                            if (answer == null)
                                return;
                            byte[] reply = Encoding.ASCII.GetBytes(answer);
                            stream.Write(reply, 0, reply.Length);
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                lock (_clients) _clients.Remove(client);
            }
        }
    }
}
