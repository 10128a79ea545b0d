using SolroNor.Data;
using SolroNor.Utils.Protocol;
using System.Resources;

namespace SolroNor.Source.Comunicator
{
    /// <summary>
    /// Прошивки, которые ComunicatorFactory относит к ветке v1_13; работа с контроллером как у v1_12.
    /// </summary>
    internal class Comunicator_v1_13 : Comunicator_v1_12
    {
        public Comunicator_v1_13(DbController controller, FendevikProtocol protocol, ResourceManager loc) : base(controller, protocol, loc)
        {
        }
    }
}
