using System.Resources;

namespace SolroNor
{
    /// <summary>
    /// Строки программы по ключу: диалоги, ошибки, заголовки данных, названия окон
    /// (то же, что Fendevik.Reports.LocStrings, из сборки программы).
    /// </summary>
    public class LocStrings
    {
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(LocStrings).Assembly);
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(LocStrings).Assembly);
        public static ResourceManager _locH = new ResourceManager("SolroNor.Source.Data.DataHeaders", typeof(LocStrings).Assembly);
        public static ResourceManager _locFormNames = new ResourceManager("SolroNor.Localization.FormNames", typeof(LocStrings).Assembly);

        public static string Get(string key)
        {
            return _loc.GetString(key);
        }

        public static string Get2(string key)
        {
            return _loc2.GetString(key);
        }

        public static string GetH(string key)
        {
            return _locH.GetString(key);
        }

        public static string GetStringFormNames(string key)
        {
            return _locFormNames.GetString(key);
        }
    }
}
