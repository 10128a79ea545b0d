namespace SolroNor.Data {
    /// <summary>
    /// Default value 0 selects the 1-to-0 transition.
    /// </summary>
    public enum ControllerFlowSensorControl {
        Change_1_0          = 0, //Изменение с лог. 1 на лог. 0
        Change_0_1          = 1  //Изменение с лог. 0 на лог. 1
    }
}
