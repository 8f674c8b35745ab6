/*
 * Runs the synchronization flow end to end on sample projects: the configuration folder, saving
 * and listing configurations, presync and synchronize with backups, per-target error results,
 * restoring a target after a failed save, and the settings dialog. All tests share the Manager
 * singleton. The constructor loads settings only when none exist and calls Cleanup before each
 * test.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using Ionic.Zip;
using Xunit;

namespace PlantSync.Tests
{
	/// <summary>
	/// The main flow behind the licence check, called as the main form's handlers call it:
	/// Manager.Instance for settings, source, targets and configuration, its SyncManager for presync
	/// and synchronize (the form runs these behind a progress list and a commit dialog). Each test
	/// sets the settings it reads on the shared Manager, in memory only.
	/// </summary>
	public class MainFlowTests
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so each test gets its own TestProjects.
		/// </summary>
		private readonly TestProjects _projects = new TestProjects();
		private readonly Manager _manager = Manager.Instance;

		public MainFlowTests()
		{
			// Settings are loaded once per process; after that the shared object keeps whatever an
			// earlier test set.
			if (_manager.Settings == null)
			{
				_manager.LoadSettings();
			}
			_manager.Cleanup();
		}

		[Fact]
		public void TheConfigurationFolderFollowsTheSettingsLocationType()
		{
			// Each location type has its own source. General gives the general folder. Project
			// joins the template project's folder with the relative path. Custom returns the
			// custom path unchanged.
			_manager.Settings.SyncFileLocationType = SyncFilesLocationType.General;
			Assert.Equal(Manager.ConfigFilesGeneralPath(), _manager.GetCurrentConfigFilesDirectory());

			_manager.Settings.SyncFileLocationType = SyncFilesLocationType.Project;
			_manager.Settings.SyncFilesProjectRelativePath = "SyncFiles";
			// The Project case needs the template project, because the folder is taken relative to
			// the source project's folder.
			_manager.SetTemplateProject(_projects.Source);
			Assert.Equal(Path.Combine(_projects.SourceFolder, "SyncFiles"), _manager.GetCurrentConfigFilesDirectory());

			_manager.Settings.SyncFileLocationType = SyncFilesLocationType.Custom;
			_manager.Settings.SyncFilesCustomPath = _projects.Folder;
			Assert.Equal(_projects.Folder, _manager.GetCurrentConfigFilesDirectory());
		}

		[Fact]
		public void ANewConfigurationSavedAsPscfIsListedForTheCurrentAutoCad()
		{
			UseCustomConfigFolder();
			// A file with a different root element in the same folder must be skipped, so the
			// listing below names only the new configuration.
			File.WriteAllText(Path.Combine(_projects.Folder, "Foreign.pscf"), "<SyncConfiguration2018 />");

			SyncConfigurationBase configuration = SyncConfigFactory.CreateNewSyncConfiguration();
			((SyncConfiguration)configuration).DrawingHistoryStatus.AddMissingItems = true;
			// Saved as its name plus .pscf in the current configuration folder, which is the test
			// folder here.
			configuration.ToXmlFile();

			Assert.True(File.Exists(Path.Combine(_projects.Folder, configuration.Name + ".pscf")));
			Assert.Equal(new[] { configuration.Name }, _manager.GetAvailableSyncConfigs().Cast<string>());
			var loaded = (SyncConfiguration)SyncConfigFactory.LoadSyncConfiguration(_manager.GetSyncConfigFullPath(configuration.Name));
			Assert.True(loaded.DrawingHistoryStatus.AddMissingItems);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void SynchronizeChangesBothTargetsAfterABackup(bool zip)
		{
			// A second TestProjects supplies a second target, so one run covers two targets.
			string secondTarget = new TestProjects().Target;
			UseConfiguration(c =>
			{
				c.ProjectCategsProps.AddMissingItems = true;
				c.DrawingHistoryStatus.AddMissingItems = true;
				c.WorkHistoryPrompts.Synchronize = true;
			});
			_manager.SetTemplateProject(_projects.Source);
			_manager.SetTargets(new StringCollection { _projects.Target, secondTarget });
			Assert.True(_manager.HasAllData);

			_manager.SyncManager.Presync();
			foreach (ProjectPresyncResult presync in _manager.GetPresyncResult())
			{
				// Categories flattens the presync tree, so a changed category is found at any
				// depth; sorting the names makes the tree order irrelevant.
				Assert.Equal(new[] { "DrawingHistoryStatusSyncCategory", "ProjectCategsPropsSyncCategory", "WorkHistoryPromptsSyncCategory" },
					Categories(presync.PresyncResultItems).Where(c => c.HasChanges).Select(c => c.GetType().Name).OrderBy(n => n));
			}

			// In the backup template, [PP] becomes the target's folder and [PN] its project name,
			// so each backup lands at PS\TargetProject_PS beside the target. The zip flag chooses
			// an archive or a folder.
			List<ProjectSyncResult> results = _manager.SyncManager.Synchronize(@"[PP]\PS\[PN]_PS", zip);

			Assert.All(results, r => Assert.Equal(SyncResultType.Success, r.ResultType));
			foreach (string target in new[] { _projects.Target, secondTarget })
			{
				var project = new SyncPlantProject(target);
				Assert.Contains(project.PnIdProjectPart.DrawingHistoryStatuses, s => s.Name == "Issued");
				Assert.Contains(project.PnIdProjectPart.GetProjectPropertyMetadata("Client"), p => p.Name == "Client Site");
				Assert.Equal(Autodesk.ProcessPower.ProjectManager.WorkHistoryPromptType.PromptOnClosing, project.PnIdProjectPart.WorkHistoryPromptType);
				project.Close();

				string backup = Path.Combine(Path.GetDirectoryName(target), "PS", "TargetProject_PS");
				string backedUpPart;
				if (zip)
				{
					using (ZipFile archive = ZipFile.Read(backup + ".zip"))
					using (var reader = new StreamReader(archive["PnId.xml"].OpenReader()))
					{
						backedUpPart = reader.ReadToEnd();
					}
				}
				else
				{
					// Without zip the backup is a folder, and a PS.backup file also appears in the
					// PS folder.
					Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(target), "PS", "PS.backup")));
					backedUpPart = File.ReadAllText(Path.Combine(backup, "PnId.xml"));
				}
				// The backup holds the target as it was before the sync, when its prompt setting
				// was still Never.
				Assert.Contains("workHistoryPrompt=\"Never\"", backedUpPart);
			}
		}

		[Fact]
		public void ATargetOfAnotherVersionOrNotLoadableIsAnErrorResultAndTheOthersStillRun()
		{
			var old = new TestProjects();
			// Rewriting version 92 to 91 makes this target a project of another version; the
			// missing path makes the second target unloadable.
			File.WriteAllText(old.Target, File.ReadAllText(old.Target).Replace("version=\"92\"", "version=\"91\""));
			string missing = Path.Combine(_projects.Folder, "Missing", "Project.xml");
			UseConfiguration(c => c.WorkHistoryPrompts.Synchronize = true);
			_manager.SetTemplateProject(_projects.Source);
			_manager.SetTargets(new StringCollection { old.Target, missing, _projects.Target });

			_manager.SyncManager.Presync();
			// Results follow the order of the targets, so the flags line up with the old target,
			// the missing one and the good one.
			Assert.Equal(new[] { true, true, false }, _manager.GetPresyncResult().Select(r => r.IsErrorState));
			List<ProjectSyncResult> results = _manager.SyncManager.Synchronize(@"[PP]\PS\[PN]_PS", true);

			// An error on one target does not stop the run: the third target still succeeds and
			// gets the synchronized prompt setting.
			Assert.Equal(new[] { SyncResultType.Error, SyncResultType.Error, SyncResultType.Success }, results.Select(r => r.ResultType).ToArray());
			Assert.Equal(FenroNor.PlantToolResources.Resources.PlantToolsResources.SyncEx_InvalidProjectVersion, results[0].Exception.Message);
			Assert.IsType<PlantSyncException>(results[1].Exception);
			Assert.Contains("workHistoryPrompt=\"PromptOnClosing\"", File.ReadAllText(Path.Combine(_projects.TargetFolder, "PnId.xml")));
		}

		[Fact]
		public void AFailedSaveRestoresTheTargetFromItsBackup()
		{
			UseConfiguration(c => c.WorkHistoryPrompts.Synchronize = true);
			_manager.SetTemplateProject(_projects.Source);
			_manager.SetTargets(new StringCollection { _projects.Target });
			_manager.SyncManager.Presync();
			// Replacing Piping.xml with a folder of the same name after presync makes saving that
			// part fail during synchronize.
			string pipingPart = Path.Combine(_projects.TargetFolder, "Piping.xml");
			File.Delete(pipingPart);
			Directory.CreateDirectory(pipingPart);

			ProjectSyncResult result = Assert.Single(_manager.SyncManager.Synchronize(@"[PP]\PS\[PN]_PS", false));

			Assert.Equal(SyncResultType.Error, result.ResultType);
			// The error wraps the save failure as its inner exception and ends its own message
			// with the inner message.
			Assert.EndsWith("cannot be saved: " + result.Exception.InnerException.Message, result.Exception.Message);
			// PnId.xml still holds Never, so the target was put back from its backup after the
			// save failed.
			Assert.Contains("workHistoryPrompt=\"Never\"", File.ReadAllText(Path.Combine(_projects.TargetFolder, "PnId.xml")));
		}

		[Fact]
		public void TheSettingsDialogShowsTheBackupPathAndRefusesOneWithASyntaxError()
		{
			_manager.Settings.BackupPath = @"[PP]\PS\[PN]";
			int errors = 0;
			// ShowForm is a replaceable delegate. The test swaps in one that only counts calls,
			// then restores the original in finally.
			Func<Form, IWin32Window, DialogResult> showForm = GenericDialog.ShowForm;
			GenericDialog.ShowForm = (form, owner) => { errors++; return DialogResult.OK; };
			try
			{
				using (var settingsForm = new SettingsForm())
				{
					settingsForm.Show();
					Control backupPath = settingsForm.Controls.Find("_backupPathTxtBox", true).Single();
					Assert.Equal(@"[PP]\PS\[PN]", backupPath.Text);

					// Dropping the closing bracket of [PN] makes the template malformed. OK should
					// then show one error and leave the dialog open with the setting unchanged.
					backupPath.Text = @"[PP]\PS\[PN";
					((Button)settingsForm.Controls.Find("_okBtn", true).Single()).PerformClick();

					Assert.Equal(1, errors);
					Assert.Equal(DialogResult.None, settingsForm.DialogResult);
					Assert.Equal(@"[PP]\PS\[PN]", _manager.Settings.BackupPath);
				}
			}
			finally
			{
				GenericDialog.ShowForm = showForm;
			}
		}

		[Fact]
		public void TheSourceOpenedAsSyncManagerDoesGivesItsDetails()
		{
			_manager.SetTemplateProject(_projects.Source);

			Assert.Equal("SourceProject", _manager.SourceProjectName);
			Assert.Equal("92", _manager.SourceProjectVersion);
			Assert.Equal("Sample source project", _manager.SourceProjectDescription);
			Assert.Equal(_projects.Source, _manager.SourceProjectPath);
		}

		[Fact]
		public void AGapSettingChangedThroughTheProjectShowsAfterAFreshLoad()
		{
			var project = new SyncPlantProject(_projects.Target);
			// Toggling the current value works whichever way the sample starts.
			bool gap = project.IsGap;
			project.IsGap = !gap;
			// The fresh SyncPlantProject reads the project files again, so the toggled value must
			// have been stored before this point.
			project.Close();

			Assert.Equal(!gap, new SyncPlantProject(_projects.Target).IsGap);
		}

		private void UseCustomConfigFolder()
		{
			_manager.Settings.SyncFileLocationType = SyncFilesLocationType.Custom;
			_manager.Settings.SyncFilesCustomPath = _projects.Folder;
		}

		/// <summary>
		/// Saves the configuration as "Flow.pscf" in the test's folder and selects it by name, as
		/// the main form does.
		/// </summary>
		private void UseConfiguration(Action<SyncConfiguration> configure)
		{
			UseCustomConfigFolder();
			// Path is the folder that UseCustomConfigFolder made the configuration folder, so
			// SetConfiguration finds "Flow" there by name.
			var configuration = new SyncConfiguration { Name = "Flow", Path = _projects.Folder };
			configure(configuration);
			configuration.ToXmlFile();
			_manager.SetConfiguration("Flow");
		}

		/// <summary>
		/// Walks the tree depth first. Each item yields its own category if it has one, then its
		/// children's categories, so items without a category still pass their children through.
		/// </summary>
		private static IEnumerable<SyncCategoryBase> Categories(IEnumerable<PresyncResultItem> items) =>
			items.SelectMany(i => (i.SyncCategoryBase == null ? Enumerable.Empty<SyncCategoryBase>() : new[] { i.SyncCategoryBase }).Concat(Categories(i.Children)));
	}
}
