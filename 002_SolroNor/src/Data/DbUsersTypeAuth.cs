/*
 * Authentication method: 0 is RFID only, 1 is password only, and 2 is both.
 */
namespace SolroNor.Data {
    public enum DbUsersTypeAuth {
        RFID_ONLY           = 0,
        PASSWORD_ONLY       = 1,
        RFID_PASSWORD       = 2
    }
}
