/*
 * Wraps a Telegram bot client tied to a single chat id. It pushes text and documents to that chat
 * and listens for incoming messages. Text from that same chat of the form "report <name> <start>
 * <end>" is validated. If both dates parse and start is not after end, the Report event is raised
 * so subscribers can build the report. Parse errors are answered in the chat.
 */
using System.Threading.Tasks;

namespace SolroNor.TelegramBot
{
    using System;

    using Telegram.Bot;
    using Telegram.Bot.Types;
    using Telegram.Bot.Types.Enums;
    using System.IO;

    public class ZenlatorOfficeTelegramBot
    {
        /// <summary>
        /// Signature for report requests: the report name token plus the parsed start and end
        /// times.
        /// </summary>
        public delegate void GetReport(string nameReport, DateTime tstart, DateTime tend);
        private string _token = "";
        private TelegramBotClient _bot;
        private long _id_group_or_user;
        public event GetReport Report;
        /// <summary>
        /// Construction failures are swallowed, leaving _bot null; SendText and SendFile would then
        /// throw.
        /// baseUrl: адрес Bot API (null - https://api.telegram.org).
        /// </summary>
        public ZenlatorOfficeTelegramBot(string token, long IdGroupOrUser, string baseUrl = null)
        {
            _token = token;
            _id_group_or_user = IdGroupOrUser;

            try
            {
                _bot = new TelegramBotClient(new TelegramBotClientOptions(token, baseUrl));
                _bot.OnMessage += Bot_OnMessage; // polling starts on subscribe
            }
            catch { }
        }

        private async Task Bot_OnMessage(Message message, UpdateType type)
        {
            var e = new { Message = message };
            var dt = DateTime.Now.ToLongTimeString();
            // Messages from any other chat, and non-text messages, are ignored entirely.
            if (e.Message.Chat.Id == _id_group_or_user && e.Message.Type == MessageType.Text)
            {
                if (e.Message.Text == "/start")
                {
                    _bot.SendMessage(e.Message.Chat.Id, "Вас приветствует робот zenlator office он будет присылать различную информацию");
                }
                // The split is on single spaces, so doubled spaces create empty tokens and change
                // the count. Exactly four tokens are required, e.g. "report sales <start> <end>".
                var sd = e.Message.Text.Split(' ');
                if (sd.Length == 4)
                {
                    // Matching is case-insensitive on the first token only. With no Report
                    // subscribers the command is silently dropped, with no reply.
                    if (sd[0].ToLower() == "report" && Report != null)
                    {
                        DateTime dt1;
                        try
                        {
                            // Convert.ToDateTime parses with the current culture, so accepted date
                            // formats depend on the machine.
                            dt1 = Convert.ToDateTime(sd[2]);
                        }
                        catch
                        {
                            _bot.SendMessage(e.Message.Chat.Id, "Ошибка! Не корректная дата начала!");
                            return;
                        }

                        DateTime dt2;
                        try 
                        {
                            dt2 = Convert.ToDateTime(sd[3]);
                        }
                        catch
                        {
                            _bot.SendMessage(e.Message.Chat.Id, "Ошибка! Не корректная дата окончания!");
                            return;
                        }

                        // Equal start and end are accepted; only a start strictly later than the
                        // end is rejected.
                        if (dt1 > dt2)
                        {
                            _bot.SendMessage(e.Message.Chat.Id, "Ошибка! Начальная дата больше чем конечная!");
                            return;

                        }

                        Report(sd[1], dt1, dt2);

                    }
                }


            }
        }

        public void SendText(string text)
        {
            // Always targets the configured chat id. The send task is not awaited, so this returns
            // before delivery.
            _bot.SendMessage(_id_group_or_user, text);
        }

        public void SendFile(string file)
        {
            // Blocks the calling thread until the upload task finishes.
            SendAsync(file).GetAwaiter().GetResult();
        }

        private async Task SendAsync(string file)
        {
            var s = new FileStream(file, FileMode.Open, FileAccess.Read);
            // The full path string is passed as the document's file name. The stream is closed
            // only after the send completes.
            await Task.Run(() => _bot.SendDocument(_id_group_or_user, InputFile.FromStream(s, file)));
            s.Close();
        }
    }
}
