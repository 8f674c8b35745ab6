using System;

namespace FenroNor.BelvoViaCommon
{
	/// <summary>
	/// Thrown when the user cancels a step that the work cannot go on without (e.g. signing in to a
	/// project's database).
	/// </summary>
	[Serializable]
	public class UserCancelException : Exception
	{
		public UserCancelException()
			: base("Cancelled by the user.")
		{
		}
	}
}
