/*
 * Parameterless exception type in customExp_ns that carries no extra data.
 */
using System;

namespace customExp_ns
{
	public class DataErrorRWDRutineException : Exception
	{
		public DataErrorRWDRutineException ()
		{
		}
	}
	
}
