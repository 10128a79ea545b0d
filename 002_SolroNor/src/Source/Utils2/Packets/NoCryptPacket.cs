using System;
using SolroNor.Source.Utils2.Crypt;

namespace SolroNor.Source.Utils2.Packets
{
    /// <summary>
    /// Незашифрованный пакет (логон): тело - данные Info как есть.
    /// </summary>
    public class NoCryptPacket : Packet
    {
        private readonly Info _info;

        public NoCryptPacket(Info info)
        {
            _info = info;
            Data = info.Data;
            Lenght = (UInt16)info.Data.Length;
        }

        public override Info Info { get { return _info; } }
    }
}
