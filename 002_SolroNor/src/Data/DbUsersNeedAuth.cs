/*
 * Whether a user must authenticate: 0 means not needed and 1 means needed.
 */
namespace SolroNor.Data {
    public enum DbUsersNeedAuth {
        NotNeed             = 0,
        Need                = 1
    }
}
