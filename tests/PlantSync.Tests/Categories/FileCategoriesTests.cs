/*
 * Tests for three file-based categories, each run on fresh TestProjects. Run presyncs one category
 * with given add, remove and overwrite options, compares the listed fields with those the options
 * call for, synchronizes, and checks the files on disk. Set reaches a category's OptionsSyncInfo
 * through reflection by the name in Categories. Other tests check a file named in another case,
 * and a backup that is made, left out of later runs and restored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;

using Xunit;

namespace PlantSync.Tests.Categories
{
	/// <summary>
	/// The plant reporter, link and spec-driven file categories on the sample pair: in each folder
	/// Equipment is only in the source, Lines in both (with other contents) and Valves only in the
	/// target.
	/// </summary>
	public class FileCategoriesTests
	{
		/// <summary>
		/// Each row is a SyncConfiguration property name, the category's folder under the project
		/// root and the file extension. It is used by MemberData and by the loops below.
		/// </summary>
		public static IEnumerable<object[]> Categories => new[]
		{
			new object[] { "PlantReporterFile", "PlantReporterConfigFiles", ".rcf" },
			new object[] { "LinkFile", Path.Combine("BradaTra", "PlantLink", "LinkConfigurations"), ".xml" },
			new object[] { "SpecDrivenFile", Path.Combine("BelvoViaTools", "PlantSpecDriven"), ".sdc" },
		};

		[Theory]
		[MemberData(nameof(Categories))]
		public void SynchronizeAddsOverwritesAndRemovesFiles(string category, string folder, string extension)
		{
			Run(category, folder, extension, true, true, true);
		}

		/// <summary>
		/// Each row switches off exactly one option. All three categories run for each row, each on
		/// its own TestProjects made by Run.
		/// </summary>
		[Theory]
		[InlineData(false, true, true)]
		[InlineData(true, false, true)]
		[InlineData(true, true, false)]
		public void AnOptionSwitchedOffLeavesItsFilesAlone(bool add, bool remove, bool overwrite)
		{
			foreach (object[] c in Categories)
			{
				Run((string)c[0], (string)c[1], (string)c[2], add, remove, overwrite);
			}
		}

		[Theory]
		[MemberData(nameof(Categories))]
		public void ATargetFileNamedInAnotherCaseIsOverwrittenNotDeleted(string category, string folder, string extension)
		{
			var projects = new TestProjects();
			string target = Path.Combine(projects.TargetFolder, folder, "lines" + extension);
			// The target's Lines file is renamed to lower-case "lines" before the presync.
			File.Move(Path.Combine(projects.TargetFolder, folder, "Lines" + extension), target);
			ProjectSynchronizer synchronizer = projects.Presync(c =>
			{
				c.Backup = false;
				Set(c, category, true, true, true);
			});

			// The filter on "ines" catches either casing. The single "Modified lines" field shows
			// that the two files are paired, not listed as Deleted lines and New Lines.
			Assert.Equal(new[] { "Modified lines" }, synchronizer.SyncCategories.Single().SyncItems.Single().Fields
				.Where(f => f.ActualValue.EndsWith("ines" + extension) || f.NewValue.EndsWith("ines" + extension))
				.Select(f => f.Status + " " + Path.GetFileNameWithoutExtension(f.ActualValue)));
			Assert.Equal(SyncResultType.Success, synchronizer.Synchronize(null, false).CategoriesResults.Single().ResultType);
			// The lower-case file now holds the source's content.
			Assert.Equal(File.ReadAllText(Path.Combine(projects.SourceFolder, folder, "Lines" + extension)), File.ReadAllText(target));
		}

		[Fact]
		public void BackupHoldsTheFoldersLeavesMarkedFoldersOutAndRestoresThem()
		{
			var projects = new TestProjects();
			// Records the content of every target file in the three folders, keyed by path, before
			// anything changes.
			Dictionary<string, string> before = Categories.SelectMany(c => Directory.GetFiles(Path.Combine(projects.TargetFolder, (string)c[1])))
			                                              .ToDictionary(f => f, File.ReadAllText);
			// Backup is not switched off here, and all three categories get every option.
			ProjectSynchronizer synchronizer = projects.Presync(c => Categories.ToList().ForEach(x => Set(c, (string)x[0], true, true, true)));
			// The folder pattern expands, as the next line shows, to
			// TargetFolder/PS/TargetProject_PS: [PP] gives the project folder and [PN] the project
			// name.
			Assert.Equal(SyncResultType.Success, synchronizer.Synchronize(Path.Combine("[PP]", "PS", "[PN]_PS"), false).ResultType);

			string backup = Path.Combine(projects.TargetFolder, "PS", "TargetProject_PS");
			Assert.True(File.Exists(Path.Combine(projects.TargetFolder, "PS", "PS.backup")));
			foreach (object[] c in Categories)
			{
				// The backup holds the target's files as they were before synchronizing: Lines and
				// Valves. Equipment had not yet been added.
				Assert.Equal(new[] { "Lines", "Valves" }, Directory.GetFiles(Path.Combine(backup, (string)c[1])).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
			}

			// The backup's copies (PS\TargetProject_PS\...\Valves.*) are no project files: they are
			// not listed for removal and not backed up again.
			synchronizer = projects.Presync(c => Categories.ToList().ForEach(x => Set(c, (string)x[0], true, true, false)));
			// Adding and removal are on and Equipment is already there, so no field at all is
			// listed.
			Assert.Empty(synchronizer.SyncCategories.SelectMany(c => c.SyncItems).SelectMany(i => i.Fields));
			// A second backup to its own folder is made and committed, to see which folders
			// BackupProject takes.
			var again = new Backup(Path.Combine(projects.Folder, "again"), false);
			synchronizer.TargetProject.BackupProject(again);
			again.Commit();
			Assert.True(File.Exists(Path.Combine(projects.Folder, "again", "PlantReporterConfigFiles", "Lines.rcf")));
			Assert.False(Directory.Exists(Path.Combine(projects.Folder, "again", "PS")));

			// Restoring the first backup must bring back every recorded file's earlier content;
			// files added since are not checked.
			synchronizer.TargetProject.RestoreProject(backup);
			Assert.All(before, file => Assert.Equal(file.Value, File.ReadAllText(file.Key)));
		}

		/// <summary>
		/// Synchronizes one category with the given options and checks the presync items and the
		/// target's files after a reload.
		/// </summary>
		private static void Run(string category, string folder, string extension, bool add, bool remove, bool overwrite)
		{
			// Each run makes its own TestProjects, so runs do not see each other's changes.
			var projects = new TestProjects();
			string target = Path.Combine(projects.TargetFolder, folder);
			string source = Path.Combine(projects.SourceFolder, folder);
			ProjectSynchronizer synchronizer = projects.Presync(c =>
			{
				c.Backup = false;
				Set(c, category, add, remove, overwrite);
			});

			// Equipment is only in the source, Lines is in both and Valves only in the target, so
			// each option adds exactly one expected label.
			var expected = new List<string>();
			if (add) expected.Add("New Equipment");
			if (overwrite) expected.Add("Modified Lines");
			if (remove) expected.Add("Deleted Valves");
			SyncItemField[] fields = synchronizer.SyncCategories.Single().SyncItems.Single().Fields.ToArray();
			// A field with an empty new value is named by its current value. With all options on,
			// both sorted sides are "Deleted Valves", "Modified Lines", "New Equipment".
			Assert.Equal(expected.OrderBy(s => s), fields.Select(f => f.Status + " " + Path.GetFileNameWithoutExtension(f.NewValue == "" ? f.ActualValue : f.NewValue)).OrderBy(s => s));

			// Read before Synchronize, to check that Lines is unchanged when overwriting is off.
			string targetLines = File.ReadAllText(Path.Combine(target, "Lines" + extension));
			Assert.Equal(SyncResultType.Success, synchronizer.Synchronize(null, false).CategoriesResults.Single().ResultType);

			new SyncPlantProject(projects.Target).Close();
			Assert.Equal(add, File.Exists(Path.Combine(target, "Equipment" + extension)));
			Assert.Equal(!remove, File.Exists(Path.Combine(target, "Valves" + extension)));
			Assert.Equal(overwrite ? File.ReadAllText(Path.Combine(source, "Lines" + extension)) : targetLines,
			             File.ReadAllText(Path.Combine(target, "Lines" + extension)));
		}

		private static void Set(SyncConfiguration configuration, string category, bool add, bool remove, bool overwrite)
		{
			// GetProperty looks up the category name; a name that is not a SyncConfiguration
			// property gives null, and GetValue then throws.
			var info = (OptionsSyncInfo)typeof(SyncConfiguration).GetProperty(category).GetValue(configuration);
			info.AddMissingItems = add;
			info.RemoveItemsNotInSource = remove;
			info.OverwriteExistingItems = overwrite;
		}
	}
}
