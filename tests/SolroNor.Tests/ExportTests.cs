using System;
using System.Linq;
using System.Threading;
using SolroNor.Properties;
using SolroNor.Source.Config;
using SolroNor.TelegramBot;
using TelegramBotApi;
using Xunit;

namespace SolroNor.Tests
{
    /// <summary>
    /// Telegram bot (003) as the program starts it (ProgramConfigTelegramBot.StartTelegramBot from the settings),
    /// against the stubs/TelegramBotApi stand-in: a report request raises Report, a malformed one is answered.
    /// </summary>
    public class ExportTests : IDisposable
    {
        const long Chat = 4242;
        readonly BotApiServer _api = new BotApiServer("77:test-token");
        string _name;
        DateTime _start, _end;
        readonly ManualResetEventSlim _reported = new ManualResetEventSlim();

        public ExportTests()
        {
            int port = _api.Start(0);
            Settings.Default.TelegramToken = "77:test-token";
            Settings.Default.TelegramChatId = Chat;
            Settings.Default.TelegramBotApiUrl = "http://127.0.0.1:" + port;
            ProgramConfigTelegramBot.StartTelegramBot((n, s, e) => { _name = n; _start = s; _end = e; _reported.Set(); });
        }

        /// <summary>The stand-in stays up: the bot keeps long-polling it (against a closed port the client polls without pause).</summary>
        public void Dispose()
        {
            SingletonTelegram.Bot = null;
        }

        string WaitAnswer()
        {
            for (int i = 0; i < 100; i++)
            {
                var m = _api.SentMessages.FirstOrDefault();
                if (m != null)
                    return m.ChatId + ":" + m.Text;
                Thread.Sleep(100);
            }
            return null;
        }

        [Fact]
        public void ReportRequest_RaisesReportWithTheDates()
        {
            Assert.NotNull(SingletonTelegram.Bot);
            _api.PostMessage(Chat, "report Fillings 2026-02-01 2026-02-03");
            Assert.True(_reported.Wait(10000));
            Assert.Equal("Fillings", _name);
            Assert.Equal(new DateTime(2026, 2, 1), _start);
            Assert.Equal(new DateTime(2026, 2, 3), _end);
        }

        [Fact]
        public void ReportRequest_BadEndDate_IsAnswered()
        {
            _api.PostMessage(Chat, "report Fillings 2026-02-01 31.31.31");
            Assert.Equal(Chat + ":Ошибка! Не корректная дата окончания!", WaitAnswer());
            Assert.False(_reported.IsSet);
        }

        [Fact]
        public void ReportRequest_StartAfterEnd_IsAnswered()
        {
            _api.PostMessage(Chat, "report Fillings 2026-02-05 2026-02-01");
            Assert.Equal(Chat + ":Ошибка! Начальная дата больше чем конечная!", WaitAnswer());
            Assert.False(_reported.IsSet);
        }

        [Fact]
        public void Message_FromAnotherChat_IsIgnored()
        {
            _api.PostMessage(Chat + 1, "report Fillings 2026-02-01 2026-02-03");
            Assert.False(_reported.Wait(3000));
            Assert.Empty(_api.SentMessages);
        }

        [Fact]
        public void SendText_ReachesTheChat()
        {
            SingletonTelegram.Bot.SendText("Изменён пользователь");
            Assert.Equal(Chat + ":Изменён пользователь", WaitAnswer());
        }
    }
}
