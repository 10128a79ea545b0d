using System;
using System.IO;

namespace SolroNor.Source.Config
{
    /// <summary>
    /// Настройка Telegram-бота программы: библиотека бота (SolroNorTelegramBot.dll) может быть не поставлена.
    /// </summary>
    public static class ProgramConfigTelegramBot
    {
        public const string DllTelegramBotName = "SolroNorTelegramBot.dll";

        /// <summary>
        /// Есть ли библиотека Telegram-бота рядом с программой.
        /// </summary>
        public static bool IsDllTelegramBot()
        {
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DllTelegramBotName));
        }
    }
}
