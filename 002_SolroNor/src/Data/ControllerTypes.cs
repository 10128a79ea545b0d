/*
 * Controller kinds with NotDefined as 0, Digital through Gilbarco as 1 to 4, and SmartGO as 5.
 */
namespace SolroNor.Data {
    public enum ControllerTypes {
        NotDefined          = 0,
        Digital             = 1,
        SmartCurrentLoop    = 2,
        Smart485            = 3,
        Gilbarco            = 4,
        SmartGO             = 5
    }
}
