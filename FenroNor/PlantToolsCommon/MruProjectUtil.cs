using System.Collections.Specialized;

using Autodesk.ProcessPower.PlantInstance;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// The host's most recently used plant projects.
	/// </summary>
	public static class MruProjectUtil
	{
		/// <summary>
		/// The project files the host lists as recently used, most recent first. The running host
		/// keeps one list, whatever the version and plant product asked for.
		/// </summary>
		public static StringCollection MostRecentlyUsedProjects(AutoCADVersion version, PlantType plantType)
		{
			var projects = new StringCollection();
			projects.AddRange(PlantApplication.RecentProjects.ToArray());
			return projects;
		}
	}
}
