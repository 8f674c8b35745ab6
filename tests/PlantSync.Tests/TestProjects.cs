using System;
using System.IO;

using FenroNor.PlantSync;

namespace PlantSync.Tests
{
	/// <summary>
	/// The sample source and target projects of Data/, copied to a folder of their own for each
	/// test, and a synchronizer over them as SyncManager makes one.
	/// </summary>
	internal sealed class TestProjects
	{
		public TestProjects()
		{
			Folder = Path.Combine(Path.GetTempPath(), "PlantSync.Tests", Guid.NewGuid().ToString("N"));
			CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "SourceProject"), Path.Combine(Folder, "SourceProject"));
			CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "TargetProject"), Path.Combine(Folder, "TargetProject"));
		}

		public string Folder { get; }

		public string SourceFolder => Path.Combine(Folder, "SourceProject");

		public string TargetFolder => Path.Combine(Folder, "TargetProject");

		public string Source => Path.Combine(SourceFolder, "Project.xml");

		public string Target => Path.Combine(TargetFolder, "Project.xml");

		/// <summary>
		/// A synchronizer of the target against the source with the given configuration, presynced.
		/// </summary>
		public ProjectSynchronizer Presync(Action<SyncConfiguration> configure)
		{
			var configuration = new SyncConfiguration();
			configure(configuration);
			var synchronizer = new ProjectSynchronizer(new SyncPlantProject(Source), Target, configuration);
			synchronizer.Presync();
			return synchronizer;
		}

		private static void CopyFolder(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
			{
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			}
			foreach (string folder in Directory.GetDirectories(from))
			{
				CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
			}
		}
	}
}
