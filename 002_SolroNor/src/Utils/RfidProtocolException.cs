using System;

namespace SolroNor.Utils
{
    /// <summary>
    /// Ошибка обмена с RFID считывателем (передача, чтение ответа, NACK, чужой индекс пакета).
    /// </summary>
    public class RfidProtocolException : Exception
    {
        public RfidProtocolException(string message) : base(message)
        {
        }
    }
}
