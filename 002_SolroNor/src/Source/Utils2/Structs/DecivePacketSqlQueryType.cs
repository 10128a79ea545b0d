namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Группа сообщения журнала v2 (первый байт данных записи). Номера - из комментариев разбора (ParsingMessage_v2); у подтипов без номера в
    /// комментарии - следующие свободные по порядку упоминания.
    /// </summary>
    public enum DecivePacketSqlQueryType : byte
    {
        /// <summary>
        /// Зарезервированно
        /// </summary>
        Reserved = 0,
        /// <summary>
        /// Системные
        /// </summary>
        System = 1,
        /// <summary>
        /// Ошибки
        /// </summary>
        Error = 2,
        /// <summary>
        /// Операции
        /// </summary>
        Fuelling = 3
    }
}
