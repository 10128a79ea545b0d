using System;

namespace SolroNor.Source.Utils2.Crypt
{
    /// <summary>
    /// Заголовок кадра v2: адрес контроллера, индекс команды канала, тип кадра и данные.
    /// </summary>
    public class Info
    {
        /// <summary>
        /// true - пакет открывает сеанс (логон): ответ на него несёт IV сеанса.
        /// </summary>
        public Boolean IsLogon;
        public Int32 Address;
        public UInt16 Index;
        /// <summary>
        /// Тип кадра: вызывающий код всегда передаёт 0 (команда контроллеру).
        /// </summary>
        public Int32 Type;
        public Byte[] Data;

        public Info(Boolean isLogon, Int32 address, UInt16 index, Int32 type, Byte[] data)
        {
            IsLogon = isLogon;
            Address = address;
            Index = index;
            Type = type;
            Data = data;
        }
    }
}
