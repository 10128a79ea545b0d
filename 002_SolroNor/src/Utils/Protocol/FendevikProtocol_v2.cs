/*
 * Protocol 2.0 variant that reports its name as "Protocol: 2.0" and, when constructed, allocates
 * input and output buffers of MAX_SIZE_PACKET bytes and keeps the data link protocol.
 */
using SolroNor.Data;

namespace SolroNor.Utils.Protocol
{
    public class FendevikProtocol_v2 : FendevikProtocol
    {
        public override string NameProtocol
        {
            get
            {
                return "Protocol: 2.0";
            }
        }
        #region public Вариант структурирования протокола

        public FendevikProtocol_v2(DataLinkProtocol protocol, DbController controller)
        {
            _inBuffer = new byte[MAX_SIZE_PACKET];
            _outBuffer = new byte[MAX_SIZE_PACKET];

            _dataLinkProtocol = protocol;
        }

        #endregion public Вариант структурирования протокола
    }
}
