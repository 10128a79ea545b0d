namespace SolroNor.Data
{
    /// <summary>
    /// Общие настройки доступа к данным программы (для отчётов - AppGlobalConfigReports).
    /// </summary>
    public class AppGlobalConfig
    {
        /// <summary>
        /// Программа работает с PostgreSQL (postgresql_config.xml); БД создаёт и обновляет WizardUpdater.
        /// </summary>
        public static bool UsePSQL()
        {
            return true;
        }
    }
}
