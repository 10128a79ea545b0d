using System.Linq;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Function
{
    /// <summary>
    /// Проверки поколения контроллера (блока сопряжения) по его прошивке.
    /// </summary>
    public static class Controller
    {
        /// <summary>
        /// BS-01 и BS-02: протокол v1 (FendevikProtocol_v1_*).
        /// </summary>
        public static bool IsBS_ver1(DbController controller)
        {
            return controller.IsBS_ver1();
        }

        /// <summary>
        /// То же по идентификатору контроллера в базе.
        /// </summary>
        public static bool IsBS_ver1(long idController)
        {
            using (var db = new FendevikDB())
                return db.Controllers.First(c => c.Id == idController).IsBS_ver1();
        }

        /// <summary>
        /// BS-02/2 GOST: протокол v2, вторая редакция.
        /// </summary>
        public static bool IsBS_ver3(DbController controller)
        {
            return controller.IsBS_ver3();
        }
    }
}
