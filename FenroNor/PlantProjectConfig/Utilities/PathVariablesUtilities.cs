using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Utilities
{
	/// <summary>
	/// The AutoCAD version and language that version- and language-dependent paths of the plant
	/// tools are built for; set once when an add-in starts.
	/// </summary>
	public static class PathVariablesUtilities
	{
		#region --- Properties ---

		public static AutoCADVersion AutoCADVersion { get; private set; }

		public static Language Language { get; private set; }

		#endregion

		#region --- Methods ---

		public static void Initialize(AutoCADVersion autoCADVersion, Language language)
		{
			AutoCADVersion = autoCADVersion;
			Language = language;
		}

		#endregion
	}
}
