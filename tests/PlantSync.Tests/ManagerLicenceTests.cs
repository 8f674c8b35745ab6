/*
 * Tests Manager as the host uses it: starting with broken settings, reading the app config, the
 * licence check and activation against a local licence server, and the vetoing of host commands
 * while functionality is disabled. LicenceServer starts a server at the configured URL. It returns
 * null when that address is taken, and a using block accepts null, so the tests run the same
 * either way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantSync;
using FenroNor.PlantToolResources.Resources;
using FenroNor.Swp;
using Xunit;

using CoreApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace PlantSync.Tests
{
	/// <summary>
	/// Manager as the host's commands and the main form use it: settings, licence, veto.
	/// </summary>
	public class ManagerLicenceTests
	{
		/// <summary>
		/// The licence server stand-in at the add-in's configured address (PlantSync.config.xml); when
		/// that address is taken, the stand-in started by hand listens there already.
		/// </summary>
		private static IDisposable LicenceServer()
		{
			try
			{
				return new LicenseServer.Server(Manager.AppConfig.ServerURL);
			}
			catch (Exception e) when (e is HttpListenerException || e is SocketException)
			{
				return null;
			}
		}

		[Fact]
		public void WithABrokenSettingsFileTheAddInStartsWithDefaults()
		{
			// The variable points at a fresh temporary folder for this test; in finally the old
			// value is restored and that folder is deleted.
			string oldAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			string appData = Path.Combine(Path.GetTempPath(), "PlantSyncTests_" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
			try
			{
				// Forgets the current PSSettings so Initialize below loads them anew from the
				// file.
				SettingsManager.Instance.Forget(SettingsManager.Instance.PSSettings);
				Directory.CreateDirectory(Path.GetDirectoryName(PSSettings.FilePath));
				// The XML is unterminated, so Initialize must fall back to defaults: the General
				// location type and no templates.
				File.WriteAllText(PSSettings.FilePath, "<PSSettings><SyncFileLocationType>Custom");

				new PlantSyncExtApp().Initialize();

				Assert.Equal(SyncFilesLocationType.General, Manager.Instance.Settings.SyncFileLocationType);
				Assert.Empty(Manager.Instance.Settings.Templates);
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldAppData);
				Directory.Delete(appData, true);
			}
		}

		[Fact]
		public void AppConfigIsReadFromItsFile()
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<AppConfig><ServerURL>http://localhost:1/</ServerURL></AppConfig>");
			Assert.Equal("http://localhost:1/", AppConfig.FromXml(file).ServerURL);
			File.Delete(file);

			// The add-in's own configuration points at a local address, which the licence tests in
			// this class use.
			Assert.StartsWith("http://localhost:", Manager.AppConfig.ServerURL);
		}

		[Fact]
		public void WithTheLicenceRefusedEveryCommandButPelberaPSIsToBeVetoed()
		{
			var alwaysAvailable = new List<string> { "PelberaPS" };
			// With false, the list names the commands to veto in upper case and leaves out the
			// always-available PelberaPS; with true, the result is null.
			Assert.Equal(new[] { "PELBERAPSPLANTPROJECTSETUP" }, PelberaPlantSyncCommands.GetACPCommandsList(alwaysAvailable, false));
			Assert.Null(PelberaPlantSyncCommands.GetACPCommandsList(alwaysAvailable, true));
		}

		[Fact]
		public void TheManagersLicenceIsNotValidAndTheRefusalReachesTheCaller()
		{
			using (LicenceServer())
			{
				// The server refuses the product, so IsValidLicense is false and Activate throws
				// an SwpException whose message names the status.
				Assert.False(Manager.Instance.IsValidLicense());
				var refusal = Assert.Throws<SwpException>(() => Manager.Instance.LicenseManager.Activate());
				Assert.Contains(nameof(StatusCode.ProductNotLicensed), refusal.Message);
			}
		}

		[Fact]
		public void DisabledFunctionalityVetoesEveryCommandButPelberaPS()
		{
			using (LicenceServer())
			{
				Assert.False(Manager.Instance.IsValidLicense());
			}
			// Console.Out is captured because the veto message is written there.
			TextWriter console = Console.Out;
			var commandLine = new StringWriter();
			Console.SetOut(commandLine);
			try
			{
				Manager.Instance.EnableAllFunctionality(false);

				// A true return means the command was vetoed. The setup command is refused,
				// PelberaPS itself passes, and one veto message plus a newline is written.
				Assert.True(CoreApplication.DocumentManager.RaiseDocumentLockModeChanged("PelberaPSPlantProjectSetup"));
				Assert.False(CoreApplication.DocumentManager.RaiseDocumentLockModeChanged("PelberaPS"));
				Assert.Equal(string.Format(PlantToolsResources.VetoCommand_Message, "PelberaPSPlantProjectSetup") + "\n", commandLine.ToString());

				Manager.Instance.EnableAllFunctionality(true);
				Assert.False(CoreApplication.DocumentManager.RaiseDocumentLockModeChanged("PelberaPSPlantProjectSetup"));
			}
			finally
			{
				// Re-enabled in finally as well, so a failed assertion does not leave later tests
				// with every command vetoed.
				Manager.Instance.EnableAllFunctionality(true);
				Console.SetOut(console);
			}
		}
	}
}
