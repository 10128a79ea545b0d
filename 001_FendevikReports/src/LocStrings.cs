using System.Reflection;
using System.Resources;

namespace SolroNor
{
    class LocStrings
    {
        /// <summary>
        /// All four managers load SolroNor.exe on first use of this class, by a path relative to the
        /// current directory. GetString returns null for a missing key.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", Assembly.LoadFrom("SolroNor.exe"));
        public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", Assembly.LoadFrom("SolroNor.exe"));
        public static ResourceManager _locH = new ResourceManager("SolroNor.Source.Data.DataHeaders", Assembly.LoadFrom("SolroNor.exe"));
        public static ResourceManager _locF = new ResourceManager("SolroNor.Localization.FormNames", Assembly.LoadFrom("SolroNor.exe"));

       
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
            return _locF.GetString(key);
        }
    }
}
