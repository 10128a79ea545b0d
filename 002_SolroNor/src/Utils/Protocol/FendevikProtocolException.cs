using System;

namespace SolroNor.Utils.Protocol
{
    /// <summary>
    /// Ошибка протокола обмена с контроллером (NACK, размер ответа, нереализованная команда).
    /// </summary>
    public class FendevikProtocolException : Exception
    {
        public FendevikProtocolException(string message) : base(message)
        {
        }
    }
}
