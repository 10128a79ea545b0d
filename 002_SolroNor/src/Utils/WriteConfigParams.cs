/*
 * Holds what both PrepareWriteConfig methods return: protocol and controller record id.
 */
using SolroNor.Utils.Protocol;

namespace SolroNor.Utils
{
    public class WriteConfigParams
    {
        public FendevikProtocol _protocol;
        public long idRecord;
    }
}
