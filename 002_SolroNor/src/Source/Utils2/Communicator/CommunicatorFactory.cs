/*
 * Builds a Communicator for one controller and its protocol session; each call creates a new
 * instance.
 */
using SolroNor.Data;
using SolroNor.Source.Utils2.Protocol;

namespace SolroNor.Source.Utils2.Communicator
{
    public class CommunicatorFactory
    {
        public static Communicator GetCommunicator(DbController controller, FendevikProtocol_v2 protocol) {
            return new Communicator(controller, protocol);
        }

    }


}
