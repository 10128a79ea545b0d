/*
 * Process-wide holder for one bot instance; it stays null until some caller assigns it.
 */
namespace SolroNor.TelegramBot
{
    public static class SingletonTelegram
    {
        private static ZenlatorOfficeTelegramBot _bot;

        public static ZenlatorOfficeTelegramBot Bot
        {
            get
            {
                return _bot;
            }
            set
            {
                _bot = value;
            }
        }

    }
}
