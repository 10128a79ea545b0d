using System;

namespace SolroNor.Utils
{
    /// <summary>
    /// Ошибка линейно-канального протокола (пакет, CRC, адрес, индекс) с кодом ошибки.
    /// </summary>
    public class DataLinkProtocolException : Exception
    {
        public int ErrorCode { get; private set; }

        public DataLinkProtocolException(string message, int errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
