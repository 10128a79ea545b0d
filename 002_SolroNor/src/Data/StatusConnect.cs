/*
 * Connection quality rises from Nodata at 0 to PerfectConnection at 4.
 */
namespace SolroNor.Data {
    public enum StatusConnect {
        Nodata              = 0,
        NoConnection        = 1,
        BadConnection       = 2,
        GoodConnection      = 3,
        PerfectConnection   = 4
    }
}
