namespace SolroNor.Data
{
    /// <summary>
    /// Тип связи в link_type.LinkType: константа для сравнения с числом (значения ControllerLinkType).
    /// </summary>
    public static class LinkType
    {
        /// <summary>
        /// Последовательный порт (RS-232/RS-485).
        /// </summary>
        public const long LinkTypeRS232 = (long)ControllerLinkType.ComPort;

        /// <summary>
        /// Через сервер: у каждого контроллера своё соединение.
        /// </summary>
        public const long LinkTypeSimulator = (long)ControllerLinkType.Server;

        /// <summary>
        /// По общим параметрам программы (Settings.LinkType: COM-порт или сервер).
        /// </summary>
        public const long LinkTypeTcpIpGateway = (long)ControllerLinkType.Default;
    }

    /// <summary>
    /// Тип связи в link_type.LinkType (значения ControllerLinkType).
    /// </summary>
    public enum LinkTypes
    {
        LinkTypeSerial = (int)ControllerLinkType.ComPort
    }
}
