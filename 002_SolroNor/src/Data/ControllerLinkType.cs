namespace SolroNor.Data {
    /// <summary>
    /// Default (2) is its own value, not an alias of ComPort (0).
    /// </summary>
    public enum ControllerLinkType {
        ComPort             = 0, //Последовательный порт
        Server              = 1, //Сервер
        Default             = 2  //Значение по умолчанию
    }
}
