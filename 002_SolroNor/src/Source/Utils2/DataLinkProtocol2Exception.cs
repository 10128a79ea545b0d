using System;

namespace SolroNor.Source.Utils2
{
    /// <summary>
    /// Ошибка канала протокола v2; ErrorCode - код результата из ответа (см. DataLinkProtocol v2).
    /// </summary>
    public class DataLinkProtocol2Exception : Exception
    {
        public Int32 ErrorCode { get; private set; }

        public DataLinkProtocol2Exception(String message, Int32 errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
