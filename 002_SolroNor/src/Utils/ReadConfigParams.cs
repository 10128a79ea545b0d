/*
 * Holds what PrepareReadControllerData returns: protocol, controller record id and read flags.
 */
using SolroNor.Utils.Protocol;

namespace SolroNor.Utils
{
    public class ReadConfigParams
    {
        public FendevikProtocol _protocol;
        public long idRecord;
        public bool FirstRead;
        public bool ReadAll;
    }
}
