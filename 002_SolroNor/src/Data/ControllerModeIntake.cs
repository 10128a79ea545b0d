/*
 * Intake mode flag, with NotIntake as 0 and Intake as 1.
 */
namespace SolroNor.Data {
    public enum ControllerModeIntake {
        NotIntake           = 0, //Не всасывающий
        Intake              = 1  //Всасывающий
    }
}
