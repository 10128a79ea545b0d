/*
 * Three controller inputs, numbered from zero, so Input1 is 0.
 */
namespace SolroNor.Data {
    public enum ControllerInput {
        Input1              = 0, //Вход1
        Input2              = 1, //Вход2
        Input3              = 2  //Вход3
    }
}
