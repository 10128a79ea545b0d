/*
 * Start-button input selector, where Input_1 to Input_3 are coded 0 to 2.
 */
namespace SolroNor.Data {
    public enum TypeButtonStartInput {
        Input_1             = 0, //Вход 1
        Input_2             = 1, //Вход 2
        Input_3             = 2  //Вход 3
    }
}
