using System;

namespace SolroNor.Source.Utils2.Packets
{
    /// <summary>
    /// Пакет протокола v2: тело кадра (Data) и его длина. Сырой пакет (как первый пакет
    /// LogonEthernet) уходит как есть; NoCryptPacket и CryptPacket строят тело из Info/CryptInfo.
    /// В ответе Data - тело ответа (у зашифрованного - уже расшифрованное), Lenght - число
    /// значащих байт в нём (заголовок 5 байт + данные).
    /// </summary>
    public class Packet
    {
        public Byte[] Data;
        public UInt16 Lenght;
        /// <summary>
        /// Начальное значение CRC-16 кадра. Вызывающий код ставит 0 только для сырого первого
        /// пакета; для прочих взято значение CRC-16/CCITT, как в кадре v1 (0xFFFF).
        /// </summary>
        public UInt16 StartCRC = 0xFFFF;

        /// <summary>
        /// Адрес и индекс кадра; у сырого пакета их задаёт канал.
        /// </summary>
        public virtual Crypt.Info Info { get { return null; } }

        /// <summary>
        /// Тело кадра в том виде, как оно уходит в линию.
        /// </summary>
        public virtual Byte[] GetBody(Byte[] key)
        {
            Byte[] body = new Byte[Lenght];
            Array.Copy(Data, 0, body, 0, Lenght);
            return body;
        }
    }
}
