using System;
using System.Globalization;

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
		/// <summary>
		/// The language of the primary language part of an LCID (0x409 and 0x809 are both English);
		/// Undefined when no tool language fits. An invalid LCID throws.
		/// </summary>
		public static Language GetLanguage(int lcid)
		{
			switch (new CultureInfo(lcid).TwoLetterISOLanguageName)
			{
				case "en": return Language.English;
				case "de": return Language.German;
				case "fr": return Language.French;
				case "it": return Language.Italian;
				case "es": return Language.Spanish;
				case "ja": return Language.Japanese;
				case "zh": return Language.Chinese;
				case "ko": return Language.Korean;
				case "ru": return Language.Russian;
				case "pt": return Language.Portuguese;
				case "cs": return Language.Czech;
				case "pl": return Language.Polish;
				case "hu": return Language.Hungarian;
				default: return Language.Undefined;
			}
		}
	}
}
