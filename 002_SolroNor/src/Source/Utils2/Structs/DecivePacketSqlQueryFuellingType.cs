namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Подтип сообщения об операции (группа 03). Номера - из комментариев разбора (ParsingMessage_v2); у подтипов без номера в
    /// комментарии - следующие свободные по порядку упоминания.
    /// </summary>
    public enum DecivePacketSqlQueryFuellingType : byte
    {
        /// <summary>
        /// Начало заправки
        /// </summary>
        StartFuelling = 0,
        /// <summary>
        /// Конец заправки
        /// </summary>
        EndFuelling = 1,
        /// <summary>
        /// Конец заправки не подтвержден
        /// </summary>
        EndFuellingUnconfirmed = 2,
        /// <summary>
        /// Выдана доза
        /// </summary>
        DropDise = 3,
        /// <summary>
        /// Отчет датчика уровня
        /// </summary>
        LevelMeter = 4,
        /// <summary>
        /// Транзакция SvoyClub Debit (подтверждение)
        /// </summary>
        AccountOperationDebit = 5,
        /// <summary>
        /// Транзакция SvoyClub Return (подтверждение)
        /// </summary>
        AccountOperationReturn = 6
    }
}
