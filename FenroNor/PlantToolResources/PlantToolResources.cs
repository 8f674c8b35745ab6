using System;
using System.Globalization;

namespace FenroNor.PlantToolResources
{
	/// <summary>
	/// Notifies the forms and editors of the plant tools that the language of the resources changed,
	/// so that they localize themselves again.
	/// </summary>
	public static class PlantToolResources
	{
		#region --- Events ---

		public static event EventHandler<LanguageCultureEventArgs> PlantToolsLanguageChanged;

		#endregion

		#region --- Methods ---

		internal static void RaisePlantToolsLanguageChanged(CultureInfo culture)
		{
			PlantToolsLanguageChanged?.Invoke(null, new LanguageCultureEventArgs(culture));
		}

		#endregion
	}

	/// <summary>
	/// The culture the resources changed to.
	/// </summary>
	public class LanguageCultureEventArgs : EventArgs
	{
		public LanguageCultureEventArgs(CultureInfo culture)
		{
			Culture = culture;
		}

		public CultureInfo Culture { get; }
	}
}
