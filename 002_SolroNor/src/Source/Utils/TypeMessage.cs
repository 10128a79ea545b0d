/*
 * Message categories are coded from 1, not 0, up to Event at 6.
 */
namespace SolroNor.Source.Utils
{
    internal enum TypeMessage
    {
        Message = 1,
        GSMLog = 2,
        FillTank = 3,
        LevelMeter = 4,
        Summator = 5,
        Event = 6
    }
}
