namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Подтип сообщения об ошибке (группа 02). Номера - из комментариев разбора (ParsingMessage_v2); у подтипов без номера в
    /// комментарии - следующие свободные по порядку упоминания.
    /// </summary>
    public enum DecivePacketSqlQueryErrorType : byte
    {
        FatalError = 0
    }
}
