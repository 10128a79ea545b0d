/*
 * Serial parity setting: None is 0, Even is 1 and Odd is 2.
 */
namespace SolroNor.Data {
    public enum SmartTRKParity {
        None                = 0, //Нет
        Even                = 1, //Четный
        Odd                 = 2  //Нечетный
    }
}
