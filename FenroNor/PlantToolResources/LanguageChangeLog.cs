using System;

using log4net;

using FenroNor.PlantToolLogger;

namespace FenroNor.PlantToolResources
{
	/// <summary>
	/// Writes each change of the plant tools' language to the log.
	/// </summary>
	public static class LanguageChangeLog
	{
		#region --- Properties ---

		private static ILog Log => LogHelper.Log();

		#endregion

		#region --- Methods ---

		/// <summary>
		/// Subscribes the log to PlantToolsLanguageChanged; calling it again keeps one subscription.
		/// </summary>
		public static void AddEventHandler()
		{
			PlantToolResources.PlantToolsLanguageChanged -= OnPlantToolsLanguageChanged;
			PlantToolResources.PlantToolsLanguageChanged += OnPlantToolsLanguageChanged;
		}

		private static void OnPlantToolsLanguageChanged(object sender, LanguageCultureEventArgs e)
		{
			Log.Info("Language changed to <" + e.Culture?.Name + ">");
		}

		#endregion
	}
}
