using System;
using System.Collections.Generic;
using System.IO;

using FenroNor.Swp;

namespace FenroNor.PlantProjectConfig.Configs
{
	/// <summary>
	/// The settings all plant tools share, read from PlantToolsSettings.xml in the user's
	/// application data folder (defaults when there is none): the licence server connection and
	/// whether to look for updates.
	/// </summary>
	public class PlantToolsSettings
	{
		#region --- Private Definitions ---

		/// <summary>
		/// Per add-in key: whether the add-in still has to take over changed connection settings.
		/// </summary>
		private static readonly Dictionary<string, bool> _connectionUpdateNeeded = new Dictionary<string, bool>();

		#endregion

		#region --- Events ---

		/// <summary>
		/// Raised when an add-in is told to take over changed connection settings; each handler
		/// checks IsConnectionUpdateNeeded for its own key.
		/// </summary>
		public static event EventHandler ConnectionSettingsChanged;

		#endregion

		#region --- Properties ---

		internal static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
		                                                "FenroNor", "PlantTools", "PlantToolsSettings.xml");

		public ConnectionSettings ConnectionSettings { get; set; } = new ConnectionSettings();

		public bool AutomaticUpdateCheck { get; set; }

		#endregion

		#region --- Methods ---

		/// <summary>
		/// True until the add-in with this key has been touched with false, or again after it was
		/// touched with true.
		/// </summary>
		public static bool IsConnectionUpdateNeeded(string key)
		{
			return !_connectionUpdateNeeded.TryGetValue(key, out bool needed) || needed;
		}

		/// <summary>
		/// false: the add-in with this key uses the current connection settings. true: it has to take
		/// them over; ConnectionSettingsChanged tells the add-ins.
		/// </summary>
		public static void TouchConnectionUpdateNeeded(string key, bool needed)
		{
			_connectionUpdateNeeded[key] = needed;
			if (needed)
			{
				ConnectionSettingsChanged?.Invoke(null, EventArgs.Empty);
			}
		}

		#endregion
	}
}
