using System.Globalization;

using FenroNor.PlantToolResources;

namespace FenroNor.BelvoVia
{
	/// <summary>
	/// The languages of the running host.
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

		/// <summary>
		/// The host's user interface language, from the UI culture it runs in (Undefined if no tool language fits).
		/// </summary>
		public Language AutoCADCurrentLanguage => LanguageHelper.GetLanguage(CultureInfo.CurrentUICulture.LCID);

		#endregion
	}
}
