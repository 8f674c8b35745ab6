/*
 * Each test instance points XDG_CONFIG_HOME at a new temporary folder, and Dispose puts the old
 * value back and deletes the folder. The tests cover saving and reloading PSSettings, unreadable
 * and unwritable settings files, the categories configuration being cleared on project close, and
 * reading CommonSettings from XML. Two tests use the shared SettingsManager.Instance, which keeps
 * state between them.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantProjectConfig.Interfaces;
using Xunit;

namespace PlantSync.Tests
{
	/// <summary>
	/// The settings files go to a temporary application data folder (XDG_CONFIG_HOME under Mono).
	/// </summary>
	public class SettingsTests : IDisposable
	{
		/// <summary>
		/// A new GUID per instance keeps each test's settings apart, as xUnit builds a new class
		/// instance for every test.
		/// </summary>
		private readonly string _appData = Path.Combine(Path.GetTempPath(), "PlantSyncTests_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Read in the field initializer, before the constructor overrides it, so Dispose can
		/// restore it.
		/// </summary>
		private readonly string _oldAppData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public SettingsTests()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _appData);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldAppData);
			if (Directory.Exists(_appData))
			{
				Directory.Delete(_appData, true);
			}
		}

		[Fact]
		public void SavedSettingsSurviveANewLoad()
		{
			var manager = new SettingsManager();
			PSSettings settings = manager.PSSettings;
			// Repeated reads return the cached object rather than loading again.
			Assert.Same(settings, manager.PSSettings);
			// A fresh folder has no settings file, so the default General location is expected.
			Assert.Equal(SyncFilesLocationType.General, settings.SyncFileLocationType);

			settings.SyncFileLocationType = SyncFilesLocationType.Custom;
			settings.SyncFilesCustomPath = @"C:\SyncFiles";
			settings.Templates.Add(@"C:\Templates\Project.xml");
			settings.Save(false);

			PSSettings reloaded = new SettingsManager().PSSettings;
			Assert.Equal(SyncFilesLocationType.Custom, reloaded.SyncFileLocationType);
			Assert.Equal(@"C:\SyncFiles", reloaded.SyncFilesCustomPath);
			Assert.Equal(@"C:\Templates\Project.xml", Assert.Single(reloaded.Templates));
			// BackupPath is never set here, so the reloaded value must match whatever the first
			// manager produced.
			Assert.Equal(settings.BackupPath, reloaded.BackupPath);
		}

		[Fact]
		public void ABrokenSettingsFileGivesSettingsException()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(PSSettings.FilePath));
			// The document is cut off and holds a non-boolean value, so it can't be deserialized.
			File.WriteAllText(PSSettings.FilePath, "<PSSettings><CreateBackupZipFile>maybe");

			// The file is read on first access to the property, which is where the exception
			// surfaces.
			Assert.Throws<SettingsException>(() => new SettingsManager().PSSettings);
		}

		[Fact]
		public void AFailedSaveThrowsAndTheStoredSettingsAreReadAgain()
		{
			PSSettings settings = SettingsManager.Instance.PSSettings;
			// Toggling gives the settings an unsaved change whatever their current value.
			settings.CreateBackupZipFile = !settings.CreateBackupZipFile;
			// A directory at the file's path makes writing the file fail.
			Directory.CreateDirectory(PSSettings.FilePath);

			Assert.Throws<SettingsException>(() => settings.Save(false));
			// After the failed save, the manager hands out a different object instead of the
			// changed one.
			Assert.NotSame(settings, SettingsManager.Instance.PSSettings);
		}

		[Fact]
		public void ClosingTheProjectDropsTheCategoriesConfiguration()
		{
			var configuration = new CategorySettings();
			PlantProjectSetupMain.CurrentCategoriesConfiguration = configuration;
			Assert.Same(configuration, PlantProjectSetupMain.CurrentCategoriesConfiguration);

			SettingsManager.Instance.CurrentProjectClosing();
			Assert.Null(PlantProjectSetupMain.CurrentCategoriesConfiguration);
		}

		[Fact]
		public void CommonSettingsAreReadFromAnXmlFile()
		{
			// The constructor only sets the variable, so the folder has to be created here.
			string file = Path.Combine(Directory.CreateDirectory(_appData).FullName, "CommonSettings.xml");
			using (var writer = new StreamWriter(file))
			{
				new XmlSerializer(typeof(CommonSettings)).Serialize(writer, new CommonSettings());
			}

			Assert.IsType<CommonSettings>(CommonSettings.FromXmlFile(file));
			Assert.Throws<FileNotFoundException>(() => CommonSettings.FromXmlFile(file + ".missing"));
		}

		/// <summary>
		/// An empty implementation is enough, as the test checks only reference identity.
		/// </summary>
		private class CategorySettings : ICategorySettings
		{
		}
	}
}
