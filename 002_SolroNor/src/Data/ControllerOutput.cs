/*
 * One output and three relays, coded 0 to 3 with Output1 first.
 */
namespace SolroNor.Data {
    public enum ControllerOutput {
        Output1             = 0, //Выход1
        Relay1              = 1, //Реле1
        Relay2              = 2, //Реле2
        Relay3              = 3  //Реле3
    }
}
