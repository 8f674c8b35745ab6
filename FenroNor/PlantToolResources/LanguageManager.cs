using System.Globalization;

using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolResources
{
	/// <summary>
	/// Keeps the language of the plant tools' resources in step with the host's language.
	/// </summary>
	public class LanguageManager
	{
		#region --- Private Definitions ---

		private static readonly LanguageManager _instance = new LanguageManager();

		#endregion

		#region --- Life cycle ---

		private LanguageManager()
		{
		}

		#endregion

		#region --- Properties ---

		public static LanguageManager Instance => _instance;

		#endregion

		#region --- Methods ---

		/// <summary>
		/// Sets the resources' culture to the host's current language and raises
		/// PlantToolsLanguageChanged when it changed (always, when forced).
		/// </summary>
		public void UpdateLanguage(bool force)
		{
			CultureInfo culture = LanguageHelper.GetCulture(BelvoVia.LanguageManager.Instance.AutoCADCurrentLanguage);
			if (force || !culture.Equals(PlantToolsResources.Culture))
			{
				PlantToolsResources.Culture = culture;
				PlantToolResources.RaisePlantToolsLanguageChanged(culture);
			}
		}

		#endregion
	}
}
