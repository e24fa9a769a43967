using System;

namespace customExp_ns
{
	/// <summary>
	/// Raised when a row read from the saved game cannot be taken in; readers catch it to skip
	/// that row.
	/// </summary>
	public class DBErrorDataRWDRutineArgumentException : Exception
	{
		public DBErrorDataRWDRutineArgumentException ()
		{
		}
	}
}
