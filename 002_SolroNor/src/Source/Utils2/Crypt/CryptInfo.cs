using System;

namespace SolroNor.Source.Utils2.Crypt
{
    /// <summary>
    /// Заголовок зашифрованного кадра: как Info, плюс вектор инициализации сеанса (16 байт).
    /// </summary>
    public class CryptInfo : Info
    {
        public Byte[] IV;

        public CryptInfo(Int32 address, UInt16 index, Int32 type, Byte[] data, Byte[] iv)
            : base(false, address, index, type, data)
        {
            IV = iv;
        }
    }
}
