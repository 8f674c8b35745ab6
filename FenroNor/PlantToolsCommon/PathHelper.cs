using System;
using System.IO;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// Rules for Windows-style path strings. Both '\' and '/' separate components, case does not
	/// count and trailing separators are ignored. Only AssurePathExist touches the disk.
	/// </summary>
	public static class PathHelper
	{
		#region Fields

		private static readonly char[] Separators = { '\\', '/' };

		#endregion

		#region Methods

		/// <summary>
		/// Null and "" are equal; "C:\P\Alpha\" equals "c:/p/alpha".
		/// </summary>
		public static bool ArePathsEqual(string path1, string path2)
		{
			return string.Equals(Normalize(path1), Normalize(path2), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// A file path compares as a folder path does.
		/// </summary>
		public static bool AreFilePathsEqual(string filePath1, string filePath2)
		{
			return ArePathsEqual(filePath1, filePath2);
		}

		/// <summary>
		/// True when path is basePath or lies below it: "C:\P\Alpha\Dwg" starts with "C:\P\Alpha",
		/// "C:\P\Alpha2" does not. An empty basePath contains nothing.
		/// </summary>
		public static bool CheckStartsWithPath(string path, string basePath)
		{
			string normPath = Normalize(path);
			string normBase = Normalize(basePath);
			return normBase.Length > 0 && normPath.StartsWith(normBase, StringComparison.OrdinalIgnoreCase) &&
				(normPath.Length == normBase.Length || normPath[normBase.Length] == '\\');
		}

		/// <summary>
		/// Rebases a path below oldBase onto newBase: "C:\P\Alpha\Spec Sheets" with "C:\P\Alpha" and
		/// "C:\P\Beta" gives "C:\P\Beta\Spec Sheets". A path outside oldBase is returned as it is.
		/// </summary>
		public static string ReplacePathFirstPart(string path, string oldBase, string newBase)
		{
			if (!CheckStartsWithPath(path, oldBase))
			{
				return path;
			}
			return (newBase ?? string.Empty).TrimEnd(Separators) + path.Substring(Normalize(oldBase).Length);
		}

		/// <summary>
		/// The parent: "C:\P\Beta\Project.xml" gives "C:\P\Beta", "C:\Project.xml" gives "C:\".
		/// A single component gives "".
		/// </summary>
		public static string RemoveLastComponent(string path)
		{
			string trimmed = (path ?? string.Empty).TrimEnd(Separators);
			int index = trimmed.LastIndexOfAny(Separators);
			if (index > 0 && trimmed[index - 1] == ':' || index == 0)
			{
				// keep the separator of a root
				index++;
			}
			return index < 0 ? string.Empty : trimmed.Substring(0, index);
		}

		/// <summary>
		/// "C:\P\Beta\Project.xml" gives "Beta\Project.xml"; a path of one component is returned
		/// whole, null gives "".
		/// </summary>
		public static string GetLastTwoComponents(string path)
		{
			string trimmed = (path ?? string.Empty).TrimEnd(Separators);
			int last = trimmed.LastIndexOfAny(Separators);
			return last <= 0 ? trimmed : trimmed.Substring(trimmed.LastIndexOfAny(Separators, last - 1) + 1);
		}

		/// <summary>
		/// Creates the folder, with its missing parents, unless it exists.
		/// </summary>
		public static void AssurePathExist(string folder)
		{
			Directory.CreateDirectory(folder);
		}

		/// <summary>
		/// '/' becomes '\', trailing separators go, null becomes "".
		/// </summary>
		private static string Normalize(string path)
		{
			return (path ?? string.Empty).Replace('/', '\\').TrimEnd('\\');
		}

		#endregion
	}
}
