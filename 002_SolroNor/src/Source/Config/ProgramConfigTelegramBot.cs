using System;
using System.IO;
using SolroNor.Properties;
using SolroNor.TelegramBot;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Настройка Telegram-бота программы: библиотека бота (SolroNorTelegramBot.dll) может быть не поставлена.
    /// </summary>
    public static class ProgramConfigTelegramBot
    {
        public const string DllTelegramBotName = "SolroNorTelegramBot.dll";

        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Есть ли библиотека Telegram-бота рядом с программой.
        /// </summary>
        public static bool IsDllTelegramBot()
        {
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DllTelegramBotName));
        }

        /// <summary>
        /// Запуск бота, если библиотека есть и задан токен (Settings.TelegramToken, TelegramChatId, TelegramBotApiUrl);
        /// запрос отчёта из чата передаётся в report.
        /// </summary>
        public static void StartTelegramBot(ZenlatorOfficeTelegramBot.GetReport report)
        {
            if (!IsDllTelegramBot() || string.IsNullOrEmpty(Settings.Default.TelegramToken))
                return;
            string url = Settings.Default.TelegramBotApiUrl;
            SingletonTelegram.Bot = new ZenlatorOfficeTelegramBot(Settings.Default.TelegramToken, Settings.Default.TelegramChatId, string.IsNullOrEmpty(url) ? null : url);
            SingletonTelegram.Bot.Report += report;
            _logger.Info("Telegram-бот запущен, чат " + Settings.Default.TelegramChatId);
        }
    }
}
