using System;
using System.IO;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// Maps AutoCAD release numbers to AutoCADVersion and finds the version folder of the shared
	/// library folder.
	/// </summary>
	public static class AutoCADVersionHelper
	{
		#region Fields

		/// <summary>
		/// The release numbers of v2009 to v2024, in the order of the enum.
		/// </summary>
		private static readonly string[] Releases =
		{
			"17.2", "18.0", "18.1", "18.2", "19.0", "19.1", "20.0", "20.1",
			"21.0", "22.0", "23.0", "23.1", "24.0", "24.1", "24.2", "24.3"
		};

		#endregion

		#region Methods

		/// <summary>
		/// Only major and minor count, e.g. 24.0 (R24.0) gives v2021 and 23.1.45 gives v2020. An
		/// unknown release or null gives None.
		/// </summary>
		public static AutoCADVersion GetVersionFromMajor(Version version)
		{
			int index = version == null ? -1 : Array.IndexOf(Releases, version.Major + "." + version.Minor);
			return index < 0 ? AutoCADVersion.None : AutoCADVersion.v2009 + index;
		}

		/// <summary>
		/// The folder of the running AutoCAD's year below the general library folder, e.g.
		/// "&lt;generalDllPath&gt;\2021" under AutoCAD 2021, as the main string tables are kept.
		/// Null when the release is unknown.
		/// </summary>
		public static string GetGlobalLibAutoCADVersionSubPath(string generalDllPath)
		{
			AutoCADVersion version = GetVersionFromMajor(Autodesk.AutoCAD.ApplicationServices.Core.Application.Version);
			return version == AutoCADVersion.None ? null : Path.Combine(generalDllPath, version.ToString().Substring(1));
		}

		#endregion
	}
}
