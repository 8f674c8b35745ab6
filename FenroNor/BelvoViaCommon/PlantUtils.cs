using System;

namespace FenroNor.BelvoViaCommon
{
	/// <summary>
	/// The drawing standard of a plant project.
	/// </summary>
	public enum StandardType
	{
		Undefined = 0,
		PIP,
		ISA,
		ISO,
		JIS
	}

	/// <summary>
	/// Small helpers for plant projects.
	/// </summary>
	public static class PlantUtils
	{
		/// <summary>
		/// The standard a project's standard text names, ignoring case ("ISO" gives ISO; "JIS-ISO"
		/// is read by its first part); Undefined for an empty or unknown text.
		/// </summary>
		public static StandardType GetStandardTypeFromString(string projectStandard)
		{
			string name = (projectStandard ?? string.Empty).Split('-')[0].Trim();
			return Enum.TryParse(name, true, out StandardType standard) && Enum.IsDefined(typeof(StandardType), standard) ? standard : StandardType.Undefined;
		}
	}
}
