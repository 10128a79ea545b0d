// Stand-in for BLToolkit's BLToolkit.Data.DataException: the error type that data-access callers catch.
using System;

namespace BLToolkit.Data
{
	public class DataException : Exception
	{
	}
}
