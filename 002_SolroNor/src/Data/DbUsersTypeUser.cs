/*
 * User roles coded 0 to 3, with MAJOR_OPERATOR as 3, after ADMINISTRATOR.
 */
namespace SolroNor.Data {
    public enum DbUsersTypeUser {
        DRIVER              = 0,
        OPERATOR            = 1,
        ADMINISTRATOR       = 2,
        MAJOR_OPERATOR      = 3
    }
}
