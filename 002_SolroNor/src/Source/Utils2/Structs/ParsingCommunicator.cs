using System;
using System.Collections.Generic;
using System.Drawing;
using SolroNor.Data;

namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Выбор разбора записи журнала по версии протокола контроллера: с 5.0 (там появились структуры
    /// _v2_1) показания уровнемеров разбирает ParsingMessage_v2_1, раньше - ParsingMessage_v2.
    /// </summary>
    public static class ParsingCommunicator
    {
        private static Boolean IsVersion2_1(DbController controller)
        {
            return controller != null && controller.ProtocolVersion >= 5;
        }

        private static FendevikDbSmartTRK First(List<FendevikDbSmartTRK> smart)
        {
            return smart == null || smart.Count == 0 ? null : smart[0];
        }

        /// <summary>
        /// Текст записи для окна журнала
        /// </summary>
        public static String Parsing(DbController controller, FendevikDbJournalMessage_v2 message, List<DbUsers> listUsers, List<FendevikDbCars> listCars, out Color color, ref FendevikDB db)
        {
            if (IsVersion2_1(controller))
                return ParsingMessage_v2_1.Parsing(message, listUsers, listCars, out color, ref db);
            return ParsingMessage_v2.Parsing(message, listUsers, listCars, out color, ref db);
        }

        /// <summary>
        /// Запись журнала в объект базы (отпуск, показания уровнемера, событие контроллера)
        /// </summary>
        public static String Parsing(DbController controller, FendevikDbJournalMessage_v2 message, FendevikDbControllerInfo info, DbTRK_mechanical mech, List<FendevikDbSmartTRK> smart, out Object pars, FendevikDB db, out UInt32 total, out Int64 IdFilling)
        {
            if (IsVersion2_1(controller))
                return ParsingMessage_v2_1.Parsing(message, mech, First(smart), out pars, db, out total, out IdFilling);
            return ParsingMessage_v2.Parsing(message, mech, First(smart), out pars, db, out total, out IdFilling);
        }
    }
}
