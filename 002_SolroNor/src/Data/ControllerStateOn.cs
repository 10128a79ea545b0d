namespace SolroNor.Data {
    /// <summary>
    /// Default value 0 means on at logic 1; 1 inverts it.
    /// </summary>
    public enum ControllerStateOn {
        On_1                = 0, //Вкл. - 1  Выкл. - 0
        On_0                = 1  //Вкл. - 0  Выкл. - 1
    }
}
