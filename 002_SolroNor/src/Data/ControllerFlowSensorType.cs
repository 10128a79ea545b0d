namespace SolroNor.Data {
    /// <summary>
    /// 0 means no sensors; 1 and 2 equal the channel number.
    /// </summary>
    public enum ControllerFlowSensorType {
        NotInstall          = 0, //Не подключены
        Channell1           = 1, //Подключены к 1-му каналу
        Channell2           = 2  //Подключены ко 2-му каналу
    }
}
