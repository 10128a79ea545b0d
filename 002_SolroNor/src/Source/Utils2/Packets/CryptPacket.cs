using System;
using SolroNor.Source.Utils2.Crypt;

namespace SolroNor.Source.Utils2.Packets
{
    /// <summary>
    /// Зашифрованный пакет: тело - данные CryptInfo, дополненные нулями до кратного 16 и
    /// зашифрованные AES-CBC (вектор - IV сеанса из CryptInfo, ключ - ключ канала).
    /// </summary>
    public class CryptPacket : Packet
    {
        private readonly CryptInfo _info;

        public CryptPacket(CryptInfo info)
        {
            _info = info;
            Data = info.Data;
            Lenght = (UInt16)info.Data.Length;
        }

        public override Info Info { get { return _info; } }

        public override Byte[] GetBody(Byte[] key)
        {
            return AES_Crypt.Encrypt_Aes(Data, key, _info.IV);
        }
    }
}
