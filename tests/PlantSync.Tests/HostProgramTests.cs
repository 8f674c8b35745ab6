using System;
using System.Diagnostics;
using System.IO;

using Xunit;

namespace PlantSync.Tests
{
	/// <summary>
	/// The host program as a person runs it: the add-in loaded, commands typed at its prompt.
	/// </summary>
	public class HostProgramTests
	{
		[Fact]
		public void OpenMakesAProjectCurrentAndCloseRaisesTheClosingEventTheAddInHandles()
		{
			var projects = new TestProjects();
			// The add-in's log goes to the temp folder: one of this test's own.
			string temp = Path.Combine(projects.Folder, "Temp") + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(temp);
			var start = new ProcessStartInfo("mono", "CadHost.exe")
			{
				WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
			};
			start.EnvironmentVariables["TMPDIR"] = temp;

			string output;
			using (Process host = Process.Start(start))
			{
				host.StandardInput.WriteLine("OPEN " + Path.Combine(projects.Folder, "Missing", "Project.xml"));
				host.StandardInput.WriteLine("OPEN " + projects.Source);
				host.StandardInput.WriteLine("CLOSE");
				host.StandardInput.Close();
				output = host.StandardOutput.ReadToEnd();
				host.WaitForExit();
			}

			Assert.Contains("DirectoryNotFoundException", output);
			Assert.Contains("Command: CLOSE", output);
			Assert.Single(File.ReadAllLines(temp + "PlantSync.log"), l => l.EndsWith("[OnPlantApplication_CurrentProjectToBeClosedEvent]"));
		}
	}
}
