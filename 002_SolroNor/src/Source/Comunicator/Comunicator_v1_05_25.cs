namespace SolroNor.Source.Comunicator
{
    using System.Resources;
    using NLog;
    using SolroNor.Data;
    using SolroNor.Utils.Protocol;

    /// <summary> Класс работы со старой версией протокола с контроллером </summary>
    internal class Comunicator_v1_05_25 : Comunicator_v1_05_17
    {
        /// <summary>Конструктор класса</summary>
        /// <param name="controller">Данные контроллера с которым работает коммуникатор</param>
        /// <param name="protocol">Протокол обращения к контроллеру</param>
        /// <param name="loc">Локализация</param>
        public Comunicator_v1_05_25(DbController controller, FendevikProtocol protocol, ResourceManager loc)
            : base(controller, protocol, loc)
        {
        }

        /// <summary>
        /// Sends the stop mode flag taken from the controller record and always returns true; any
        /// failure surfaces only as an exception from the protocol call.
        /// </summary>
        public override bool WriteStopMode()
        {
            // Only zero means stop mode off; every other stored value is sent as on.
            if (_controller.InStopMode == 0)
                _protocol.WriteControllerStopMode(false);
            else
                _protocol.WriteControllerStopMode(true);

            _logger.Info("Конфигурация СТОП режима успешно записана.");

            return true;
        }
    }
}
