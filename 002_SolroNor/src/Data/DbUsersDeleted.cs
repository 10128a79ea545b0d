/*
 * Deleted is 0 and NotDeleted is 1, so zero marks a deleted user.
 */
namespace SolroNor.Data {
    public enum DbUsersDeleted {
        Deleted             = 0,
        NotDeleted          = 1
        
    }
}
