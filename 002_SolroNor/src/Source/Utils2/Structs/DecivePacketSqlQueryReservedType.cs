namespace SolroNor.Source.Utils2.Structs
{
    /// <summary>
    /// Подтип сообщения группы "Зарезервировано" (00). Номера - из комментариев разбора (ParsingMessage_v2); у подтипов без номера в
    /// комментарии - следующие свободные по порядку упоминания.
    /// </summary>
    public enum DecivePacketSqlQueryReservedType : byte
    {
        Error = 0,
        TextComment = 1
    }
}
