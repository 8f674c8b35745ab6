using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FenroNor.PlantToolResources
{
	/// <summary>
	/// The languages the plant tools are localized for.
	/// </summary>
	public enum Language
	{
		Undefined = 0,
		English,
		German,
		French,
		Italian,
		Spanish,
		Japanese,
		Chinese,
		Korean,
		Russian,
		Portuguese,
		Czech,
		Polish,
		Hungarian
	}

	/// <summary>
	/// Maps a windows language id (LCID) to a Language and a Language to its culture.
	/// </summary>
	public static class LanguageHelper
	{
		private static readonly Dictionary<string, Language> _languages = new Dictionary<string, Language>
		{
			{ "en", Language.English }, { "de", Language.German }, { "fr", Language.French }, { "it", Language.Italian },
			{ "es", Language.Spanish }, { "ja", Language.Japanese }, { "zh", Language.Chinese }, { "ko", Language.Korean },
			{ "ru", Language.Russian }, { "pt", Language.Portuguese }, { "cs", Language.Czech }, { "pl", Language.Polish },
			{ "hu", Language.Hungarian }
		};

		/// <summary>
		/// The language of the primary language part of an LCID (0x409 and 0x809 are both English);
		/// Undefined when no tool language fits. An invalid LCID throws.
		/// </summary>
		public static Language GetLanguage(int lcid)
		{
			return _languages.TryGetValue(new CultureInfo(lcid).TwoLetterISOLanguageName, out Language language) ? language : Language.Undefined;
		}

		/// <summary>
		/// The neutral culture of a language; the invariant culture for Undefined.
		/// </summary>
		internal static CultureInfo GetCulture(Language language)
		{
			return _languages.Where(l => l.Value == language).Select(l => new CultureInfo(l.Key)).FirstOrDefault() ?? CultureInfo.InvariantCulture;
		}
	}
}
