/*
 * Scanning is coded 0 and NotScanning 1, the reverse of a boolean.
 */
namespace SolroNor.Data {
    public enum ControllerScanning {
        Scanning            = 0, //Сканирование
        NotScanning         = 1  //Не сканирование
    }
}
