using System;

namespace FenroNor.PlantReporter
{
	/// <summary>
	/// A failure of the report template (e.g. a layout that cannot be loaded), with the user-facing
	/// message and the original exception as the inner exception.
	/// </summary>
	public class PRException : Exception
	{
		public PRException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
