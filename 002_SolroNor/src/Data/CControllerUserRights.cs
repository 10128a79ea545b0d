/*
 * User rights are distinct powers of two, so they can be combined bitwise.
 */
namespace SolroNor.Data {

    public enum CControllerUserRights {
        Admin                = 1,
        FillTank             = 2,
        ViewLevelMeters      = 4,
        OffSirena            = 8
        
    }
}
