/*
 * Valve presence, with NotInstall as 0 and Install as 1.
 */
namespace SolroNor.Data {
    public enum ControllerTypeValve {
        NotInstall          = 0, //He установлен
        Install             = 1  //Установлен
    }
}
