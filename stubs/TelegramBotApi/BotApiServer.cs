// Stands in for the Telegram Bot API server (https://api.telegram.org), which can't be reached here. SolroNor's bot
// (003, Telegram.Bot client) is pointed at it by the setting TelegramBotApiUrl. Requests: POST /bot<token>/<method>,
// parameters as JSON or multipart/form-data (a file upload). Answers {"ok":true,"result":...} or {"ok":false,...}:
// getMe - the bot; getUpdates - the messages posted to the bot (PostMessage) from the offset on, waiting up to the
// request's timeout for one; sendMessage / sendDocument - kept (SentMessages) and answered with the message made.
// A request with another token is refused (401), an unknown method too (404).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelegramBotApi
{
    public class BotApiServer
    {
        /// <summary>A message the bot sent: method, chat, text or file name and content.</summary>
        public class SentMessage
        {
            public string Method;
            public long ChatId;
            public string Text;
            public string FileName;
            public byte[] FileContent;
        }

        public const long BotId = 1000001;
        private readonly string _token;
        private readonly List<JObject> _updates = new List<JObject>();
        private readonly List<SentMessage> _sent = new List<SentMessage>();
        private HttpListener _listener;
        private int _nextUpdateId = 1, _nextMessageId = 1;

        public event Action<SentMessage> Sent;

        public BotApiServer(string token)
        {
            _token = token;
        }

        public List<SentMessage> SentMessages
        {
            get { lock (_sent) return _sent.ToList(); }
        }

        /// <summary>Listens on 127.0.0.1:port (0 - a free port); returns the port.</summary>
        public int Start(int port)
        {
            if (port == 0)
            {
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
            }
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
            return port;
        }

        public void Stop()
        {
            _listener?.Close();
            lock (_updates) Monitor.PulseAll(_updates);
        }

        /// <summary>A text message from a user of chat chatId to the bot: the next update getUpdates gives.</summary>
        public void PostMessage(long chatId, string text)
        {
            lock (_updates)
            {
                var msg = Message(chatId, null);
                msg["text"] = text;
                msg["from"] = new JObject { ["id"] = chatId, ["is_bot"] = false, ["first_name"] = "user" };
                _updates.Add(new JObject { ["update_id"] = _nextUpdateId++, ["message"] = msg });
                Monitor.PulseAll(_updates);
            }
        }

        private JObject Message(long chatId, string text)
        {
            var m = new JObject
            {
                ["message_id"] = Interlocked.Increment(ref _nextMessageId),
                ["date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["chat"] = new JObject { ["id"] = chatId, ["type"] = chatId < 0 ? "group" : "private", ["title"] = "chat" }
            };
            if (text != null)
                m["text"] = text;
            return m;
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch { return; }
                new Thread(() => Serve(ctx)) { IsBackground = true }.Start();
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            int status = 200;
            JToken result = null;
            string error = null;
            try
            {
                var parts = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
                if (parts.Length != 2 || parts[0] != "bot" + _token)
                {
                    status = 401; error = "Unauthorized";
                }
                else
                {
                    var p = ReadParameters(ctx.Request, out var file);
                    switch (parts[1].ToLowerInvariant())
                    {
                        case "getme":
                            // getMe answers with one fixed bot, BotId, for the accepted token; the
                            // real server answers with the account the token belongs to.
                            result = new JObject { ["id"] = BotId, ["is_bot"] = true, ["first_name"] = "SolroNor", ["username"] = "solronor_bot" };
                            break;
                        case "getupdates":
                            result = GetUpdates(p.Value<long?>("offset") ?? 0, p.Value<int?>("timeout") ?? 0);
                            break;
                        case "deletewebhook":
                            result = true;
                            break;
                        case "sendmessage":
                            result = Send("sendMessage", p, null);
                            break;
                        case "senddocument":
                            // A document given as a file_id or URL string instead of an upload is
                            // refused here, though the real sendDocument accepts both.
                            if (file == null) { status = 400; error = "Bad Request: there is no document in the request"; }
                            else result = Send("sendDocument", p, file);
                            break;
                        default:
                            status = 404; error = "Not Found: method not found";
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                status = 400; error = "Bad Request: " + e.Message;
            }
            var answer = error == null
                ? new JObject { ["ok"] = true, ["result"] = result }
                : new JObject { ["ok"] = false, ["error_code"] = status, ["description"] = error };
            var bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch { }
        }

        private JArray GetUpdates(long offset, int timeout)
        {
            // Only offset and timeout are read: limit and allowed_updates are ignored, and a
            // negative offset returns every kept update, where the real getUpdates counts back
            // from the end of the queue and forgets the older ones.
            var until = DateTime.UtcNow.AddSeconds(Math.Min(timeout, 50));
            lock (_updates)
            {
                // getUpdates with an offset confirms the updates before it: they are not given again.
                if (offset > 0)
                    _updates.RemoveAll(u => (long)u["update_id"] < offset);
                while (_updates.Count == 0 && DateTime.UtcNow < until && _listener.IsListening)
                    Monitor.Wait(_updates, until - DateTime.UtcNow);
                return new JArray(_updates.Select(u => u.DeepClone()));
            }
        }

        private JObject Send(string method, JObject p, Tuple<string, byte[]> file)
        {
            var chat = p["chat_id"];
            // Only a numeric chat_id is taken; the real API also accepts a channel username in the
            // form @channelusername.
            if (chat == null || !long.TryParse(chat.ToString(), out long chatId))
                throw new ArgumentException("chat_id is empty");
            var sent = new SentMessage { Method = method, ChatId = chatId, Text = (string)p["text"] ?? (string)p["caption"] };
            var msg = Message(chatId, method == "sendMessage" ? sent.Text : null);
            if (method == "sendMessage" && string.IsNullOrEmpty(sent.Text))
                throw new ArgumentException("message text is empty");
            if (file != null)
            {
                sent.FileName = file.Item1;
                sent.FileContent = file.Item2;
                msg["document"] = new JObject { ["file_id"] = "doc" + msg["message_id"], ["file_unique_id"] = "u" + msg["message_id"], ["file_name"] = file.Item1, ["file_size"] = file.Item2.Length };
            }
            msg["from"] = new JObject { ["id"] = BotId, ["is_bot"] = true, ["first_name"] = "SolroNor" };
            lock (_sent) _sent.Add(sent);
            Sent?.Invoke(sent);
            return msg;
        }

        /// <summary>The request's parameters (JSON body, form or multipart fields) and its uploaded file, if any.</summary>
        private static JObject ReadParameters(HttpListenerRequest req, out Tuple<string, byte[]> file)
        {
            file = null;
            byte[] body;
            using (var ms = new MemoryStream())
            {
                req.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            var p = new JObject();
            foreach (string k in req.QueryString)
                p[k] = req.QueryString[k];
            string type = req.ContentType ?? "";
            if (type.StartsWith("application/json") && body.Length > 0)
            {
                foreach (var kv in JObject.Parse(Encoding.UTF8.GetString(body)))
                    p[kv.Key] = kv.Value;
            }
            else if (type.StartsWith("application/x-www-form-urlencoded"))
            {
                var form = System.Web.HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
                foreach (string k in form)
                    p[k] = form[k];
            }
            else if (type.StartsWith("multipart/form-data"))
            {
                string boundary = type.Split(';').Select(s => s.Trim()).First(s => s.StartsWith("boundary=")).Substring(9).Trim('"');
                foreach (var part in SplitMultipart(body, "--" + boundary))
                {
                    string head = Encoding.UTF8.GetString(part.Item1);
                    string name = Attribute(head, "name");
                    string fileName = Attribute(head, "filename");
                    if (fileName != null)
                        file = Tuple.Create(fileName, part.Item2);
                    else if (name != null)
                    {
                        string value = Encoding.UTF8.GetString(part.Item2);
                        // A JSON-valued field (e.g. a reply markup) stays text; scalars are taken as they are.
                        p[name] = value;
                    }
                }
            }
            return p;
        }

        private static string Attribute(string head, string name)
        {
            var m = System.Text.RegularExpressions.Regex.Match(head, "[;\\s]" + name + "=\"?([^\";\\r\\n]*)\"?");
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>Parts of a multipart body: (headers, content).</summary>
        private static IEnumerable<Tuple<byte[], byte[]>> SplitMultipart(byte[] body, string boundary)
        {
            byte[] b = Encoding.ASCII.GetBytes(boundary);
            int pos = IndexOf(body, b, 0);
            while (pos >= 0)
            {
                int start = pos + b.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
                    yield break;
                start += 2; // CRLF
                int next = IndexOf(body, b, start);
                if (next < 0)
                    yield break;
                int headEnd = IndexOf(body, new byte[] { 13, 10, 13, 10 }, start);
                int end = next - 2; // CRLF before the boundary
                yield return Tuple.Create(body.Skip(start).Take(headEnd - start).ToArray(), body.Skip(headEnd + 4).Take(end - headEnd - 4).ToArray());
                pos = next;
            }
        }

        private static int IndexOf(byte[] data, byte[] what, int from)
        {
            for (int i = from; i <= data.Length - what.Length; i++)
            {
                int j = 0;
                while (j < what.Length && data[i + j] == what[j]) j++;
                if (j == what.Length) return i;
            }
            return -1;
        }
    }
}
