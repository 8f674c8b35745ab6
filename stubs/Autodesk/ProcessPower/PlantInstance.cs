// Stand-in for the CAD host's running plant application (Autodesk.ProcessPower.PlantInstance): a plain
// stand-in, not a CAD system. The host program sets the current project; the recently used projects
// are read from a plain text file (one Project.xml path a line, see stubs/README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.PlantInstance
{
	public delegate void CurrentProjectToBeClosedEventHandler();

	public static class PlantApplication
	{
		private static PlantProject _currentProject;

		/// <summary>
		/// Raised before the current project is replaced or cleared through CurrentProject.
		/// </summary>
		public static event CurrentProjectToBeClosedEventHandler CurrentProjectToBeClosedEvent;

		/// <summary>
		/// The project the host has open, null when none; the host sets it.
		/// </summary>
		public static PlantProject CurrentProject
		{
			get => _currentProject;
			set
			{
				if (_currentProject != null && _currentProject != value)
				{
					CurrentProjectToBeClosedEvent?.Invoke();
				}

				_currentProject = value;
			}
		}

		/// <summary>
		/// The host's list of recently used projects; by default CadHost\RecentProjects.txt in the
		/// user's application data folder.
		/// </summary>
		public static string RecentProjectsFile { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CadHost", "RecentProjects.txt");

		/// <summary>
		/// The Project.xml paths of the recently used projects, most recent first; empty without the file.
		/// </summary>
		public static List<string> RecentProjects => File.Exists(RecentProjectsFile) ? File.ReadAllLines(RecentProjectsFile).Select(l => l.Trim()).Where(l => l.Length > 0).ToList() : new List<string>();
	}
}
