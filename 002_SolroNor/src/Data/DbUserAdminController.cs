/*
 * ENABLE is 0 and DISABLE is 1, so zero means enabled.
 */
namespace SolroNor.Data {
    public enum DbUserAdminController {
        ENABLE              = 0,
        DISABLE             = 1
    }
}
