namespace SolroNor.Data {
    /// <summary>
    /// NotInstall (0) is the default; only one dispenser type is defined.
    /// </summary>
    public enum SmartTRKType {
        NotInstall          = 0, //Устройство не инициализировано
        Livenka             = 1  //Колонка с раздатчиком ЛИВЕНКА
    }
}
