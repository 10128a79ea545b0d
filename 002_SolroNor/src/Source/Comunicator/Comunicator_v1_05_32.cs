namespace SolroNor.Source.Comunicator
{
    using System.Resources;
    using NLog;
    using SolroNor.Data;
    using SolroNor.Utils.Protocol;

    /// <summary> Класс работы со старой версией протокола с контроллером </summary>
    internal class Comunicator_v1_05_32 : Comunicator_v1_05_25
    {
        /// <summary>Конструктор класса</summary>
        /// <param name="controller">Данные контроллера с которым работает коммуникатор</param>
        /// <param name="protocol">Протокол обращения к контроллеру</param>
        /// <param name="loc">Локализация</param>
        public Comunicator_v1_05_32(DbController controller, FendevikProtocol protocol, ResourceManager loc)
            : base(controller, protocol, loc)
        {
        }

        /// <summary>
        /// Overrides the base write of level meter parameters with a no-op that always reports
        /// success, so nothing is sent to the controller for this protocol version.
        /// </summary>
        public override bool WriteLevelMetersParams()
        {
            return true;
        }

    }
}
