/*
 * Digital through Gilbarco sit one lower than in ControllerTypes, Tokheim takes 4, and SmartGO
 * stays 5.
 */
namespace SolroNor.Data {
    public enum ControllerTypes2 {
        Digital             = 0,
        SmartCurrentLoop    = 1,
        Smart485            = 2,
        Gilbarco            = 3,
        Tokheim             = 4,
        SmartGO             = 5
    }
}
