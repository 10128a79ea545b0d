// Stands in for the Telegram Bot API server (see BotApiServer.cs).
// Usage: TelegramBotApi.exe <port> <token>. Each input line "<chat id> <text>" is a message the bot receives from that chat;
// what the bot sends is printed.
using System;

namespace TelegramBotApi
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: TelegramBotApi.exe <port> <token>");
                return 2;
            }
            var server = new BotApiServer(args[1]);
            server.Sent += m => Console.WriteLine("{0} to {1}: {2}", m.Method, m.ChatId, m.Text ?? m.FileName);
            int port = server.Start(int.Parse(args[0]));
            Console.WriteLine("Telegram Bot API stand-in: http://127.0.0.1:{0} (TelegramBotApiUrl). Lines \"<chat id> <text>\" are messages to the bot.", port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                int sp = line.IndexOf(' ');
                if (sp > 0 && long.TryParse(line.Substring(0, sp), out long chat))
                    server.PostMessage(chat, line.Substring(sp + 1));
            }
            server.Stop();
            return 0;
        }
    }
}
