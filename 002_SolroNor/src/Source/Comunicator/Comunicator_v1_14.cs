using SolroNor.Data;
using SolroNor.Utils.Protocol;
using System.Resources;

namespace SolroNor.Source.Comunicator
{
    /// <summary>
    /// Прошивки, которые ComunicatorFactory относит к ветке v1_14; работа с контроллером как у v1_13.
    /// </summary>
    internal class Comunicator_v1_14 : Comunicator_v1_13
    {
        public Comunicator_v1_14(DbController controller, FendevikProtocol protocol, ResourceManager loc) : base(controller, protocol, loc)
        {
        }
    }
}
