using System;

namespace FenroNor.Swp
{
	/// <summary>
	/// A licence request that the licence server did not grant; the message names the server's status.
	/// </summary>
	public class SwpException : Exception
	{
		#region --- Constructor ---

		public SwpException(StatusCode status)
			: base($"The licence server did not grant the request: {status} ({(int)status}).")
		{
		}

		#endregion
	}
}
