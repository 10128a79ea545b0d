/*
 * Holds two public integer fields: Error starting at 0 and Message at -1.
 */
namespace SolroNor.Data
{
	public class KeySvoyClub
	{
		public int Error = 0;
		public int Message = -1;

	}
}
