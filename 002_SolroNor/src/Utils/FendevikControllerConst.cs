/*
 * Caps level meters at four and each meter's table at 200 points.
 */
namespace SolroNor.Utils
{
	public class FendevikControllerConst
	{
        public const int MAX_COUNT_LEVEL_METERS = 4;
        public const int MAX_COUNT_LEVEL_METERS_TABLE_POINTS = 200;
	}    
}
