namespace FenroNor.Swp
{
	/// <summary>
	/// How the licence manager connects to the licence server; kept with the plant tools settings.
	/// </summary>
	public class ConnectionSettings
	{
		#region --- Methods ---

		public ConnectionSettings Clone()
		{
			return (ConnectionSettings)MemberwiseClone();
		}

		#endregion
	}
}
