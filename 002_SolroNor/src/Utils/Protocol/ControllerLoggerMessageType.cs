/*
 * Log levels DEBUG to FATAL are 0 to 3, followed by the filling record types 4 and 5.
 */
namespace SolroNor.Utils.Protocol
{
    public enum ControllerLoggerMessageType
    {
        DEBUG = 0,
        INFO = 1,
        ERROR = 2,
        FATAL = 3,

        FILLING = 4,
        FILLING_SVOYCLUB = 5
    }
}
