using SolroNor.Settings;

namespace Fendevik.Reports
{
    /// <summary>
    /// Файл с настроками для доступа к приложению Fendevik.Reports
    /// </summary>
    public class AppGlobalConfigReports
    {
        /// <summary>
        /// Always false, so CreateConnectionString always builds the SQLite string.
        /// </summary>
        public static bool UsePSQL()
        {
            return false;
        }
    }
}
