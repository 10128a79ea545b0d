using SolroNor.Data;

namespace SolroNor.Source.Utils2.Function
{
    /// <summary>
    /// Проверки поколения контроллера (блока) по версии его протокола.
    /// </summary>
    public static class Controller
    {
        /// <summary>
        /// Контроллер первого поколения: протокол v1 (FendevikProtocol_v1_*).
        /// </summary>
        public static bool IsBS_ver1(DbController controller)
        {
            return controller.IsBS_ver1();
        }

        /// <summary>
        /// Контроллер с протоколом старшей версии 3 и выше.
        /// </summary>
        public static bool IsBS_ver3(DbController controller)
        {
            return ((controller.ProtocolVersion >> 8) & 0xFF) >= 3;
        }
    }
}
