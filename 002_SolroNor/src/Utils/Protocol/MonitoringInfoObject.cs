using System;

namespace SolroNor.Utils.Protocol
{
    /// <summary>
    /// Ответ команды мониторинга интеграции (150/7): данные переменной длины.
    /// </summary>
    public class MonitoringInfoObject
    {
        public byte[] Data = new byte[0];

        /// <summary>
        /// Забирает данные buffer[offset .. end-1]; возвращает количество разобранных байт.
        /// </summary>
        public int scan(ref byte[] buffer, int offset, int end)
        {
            int len = Math.Max(0, end - offset);
            Data = new byte[len];
            Array.Copy(buffer, offset, Data, 0, len);
            return len;
        }
    }
}
