/*
 * Tests of the 3D drawing settings categories. Each presyncs with backup off and given options,
 * checks each field as a "value:status" string in list order, synchronizes, and reloads the
 * target's Piping part or compares files with the source's. Helpers flatten the item tree,
 * snapshot the target's files, and compare XML by content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;

using Xunit;

using Res = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace PlantSync.Tests
{
	/// <summary>
	/// The 3D drawing settings categories on the sample pair: presync, synchronize, reload.
	/// </summary>
	public class P3DDrawingSettingsTests
	{
		private readonly TestProjects _projects = new TestProjects();

		[Fact]
		public void ExportImportMapsAreOverwrittenRemovedAndAdded()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DExportImportSettings.SynchronizeAll());

			// Fields are listed in the order Modified, Deleted, New.
			Assert.Equal(new[] { "3D Common:Modified", "3D Import:Deleted", "3D Export:New" }, Fields(Root(synchronizer)));
			Synchronize(synchronizer);
			Assert.Equal(new[] { "3D Common", "3D Export" }, MapNames(Reload()));
			AssertSameFile(@"ImportExport\P3DCommon.xml");
			AssertSameFile(@"ImportExport\P3DExport.xml");
		}

		[Fact]
		public void LayerAndColorSettingsAndSchemesTakeTheSourceValues()
		{
			// The target's Piping part is changed and saved before the presync, so its general
			// layer-and-colour values differ from the source's.
			PlantProject target = PlantProject.LoadProject(_projects.Target, false);
			((PipingProject)target.ProjectParts["Piping"]).SetAutomateLayerAndColor(false);
			((PipingProject)target.ProjectParts["Piping"]).SetCurrentAutomationScheme("Old");
			target.Save();
			ProjectSynchronizer synchronizer = Presync(c =>
			{
				c.P3DLayerAndColorSettings.General.LayerAndColor = true;
				c.P3DLayerAndColorSettings.General.CurrentSchemes = true;
				c.P3DLayerAndColorSettings.Schemes.SynchronizeAll();
			});

			SyncItem root = Root(synchronizer);
			// Items[0] holds the general settings (automation flag, then current scheme) and
			// Items[1] the schemes.
			Assert.Equal(new[] { "True:Modified", "Default:Modified" }, Fields(root.Items[0]));
			Assert.Equal(new[] { "Default:Modified", "Old:Deleted", "Service:New" }, Fields(root.Items[1]));
			Synchronize(synchronizer);
			PipingProject piping = Reload();
			bool automate = false;
			string current = null;
			piping.GetAutomateLayerAndColor(ref automate);
			piping.GetCurrentAutomationScheme(ref current);
			// The bool prints as "True", so the expected string is "True Default".
			Assert.Equal("True Default", automate + " " + current);
			Assert.Equal(new[] { "Default", "Service" }, piping.GetAllSchemes().Cast<string>());
			// Each part is the scheme's colour for the key, then its colour-by property. For
			// example, "1 Size" is CS300's colour in Default coloured by Size.
			Assert.Equal("1 Size 2 Service", Scheme(piping, "Default", "CS300") + " " + Scheme(piping, "Service", "Steam"));
		}

		[Fact]
		public void ViewsAreOverwrittenRemovedAndAdded()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DViews.SynchronizeAll());

			Assert.Equal(new[] { "Pipes:Modified", "Old View:Deleted", "Valves:New" }, Fields(Root(synchronizer)));
			Synchronize(synchronizer);
			var views = Reload().Views;
			Assert.Equal(new[] { "Pipes", "Valves" }, views.Select(v => v.Name));
			// Levels and Scope are joined into one string so that one assertion checks both.
			Assert.Equal("<Level class=\"Pipe\" />Project", views[0].Levels + views[0].Scope);
		}

		/// <summary>
		/// The target's "Old View" is renamed "pipes". Unlike the file categories, view names
		/// differing only in case are not paired: "pipes" is listed as Deleted beside the Modified
		/// "Pipes".
		/// </summary>
		[Fact]
		public void ViewsWhoseNamesDifferOnlyInCaseAreBothListed()
		{
			string file = Path.Combine(_projects.TargetFolder, "Piping.xml");
			File.WriteAllText(file, File.ReadAllText(file).Replace("<View name=\"Old View\">", "<View name=\"pipes\">"));
			ProjectSynchronizer synchronizer = Presync(c => c.P3DViews.SynchronizeAll());

			Assert.Equal(new[] { "Pipes:Modified", "pipes:Deleted", "Valves:New" }, Fields(Root(synchronizer)));
		}

		[Fact]
		public void SelectionListsTakeTheSourceEntries()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DSelectionLists.SynchronizeAll());

			var items = synchronizer.SyncCategories.Single().SyncItems;
			// Here the items are the lists themselves, and their entries are the fields.
			Assert.Equal(new[] { "Paint System:Modified", "Old List:Deleted", "Tracing:New" }, items.Select(i => i.Name + ":" + Status(i.Status)));
			Assert.Equal(new[] { "A:Modified", "Z:Deleted", "E:New" }, Fields(items[0]));
			Synchronize(synchronizer);
			PnPPicklistCollection lists = Reload().Picklists;
			Assert.Equal("Alkyd Epoxy", lists["Paint System"]["A"].Description + " " + lists["Paint System"]["E"].Description);
			// Entry Z and the whole Old List, found only in the target, are removed.
			Assert.False(lists["Paint System"].Contains("Z") || lists.Contains("Old List"));
			Assert.Equal("Electric tracing", lists["Tracing"]["ET"].Description);
		}

		[Fact]
		public void PipingConnectionSettingsTakeTheSourceJointsAndValues()
		{
			// Joints get every option; the other four sections are single switches.
			ProjectSynchronizer synchronizer = Presync(c =>
			{
				c.P3DPipeConnectionSettings.Joints.SynchronizeAll();
				c.P3DPipeConnectionSettings.PipeSegments.Synchronize = true;
				c.P3DPipeConnectionSettings.WeldGaps.Synchronize = true;
				c.P3DPipeConnectionSettings.WeldDots.Synchronize = true;
				c.P3DPipeConnectionSettings.WaferBolts.Synchronize = true;
			});

			SyncItem root = Root(synchronizer);
			// One child item per section, in this order.
			Assert.Equal(new[] { Res.JointSettingsText, Res.PipeSegmentsText, Res.WeldGapsText, Res.WeldDotsText, Res.WaferBoltsText }, root.Items.Select(i => i.Name));
			// The joints are listed under the first child of the joint settings item.
			Assert.Equal(new[] { "Butt Weld:Modified", "Threaded:Deleted", "Socket Weld:New" }, Fields(root.Items[0].Items[0]));
			Assert.Equal(new[] { "Flanged:Modified" }, Fields(root.Items[0].Items[1]));
			// Items[2] is the weld gaps section: the unchanged flag, then the size that changes to
			// 3.
			Assert.Equal(new[] { "True:NotModified", "3:Modified" }, Fields(root.Items[2]));
			Synchronize(synchronizer);
			Assert.Equal(3, Reload().WeldGapSize);
			AssertSameFile("ConnectorsConfig.xml");
		}

		[Fact]
		public void PnIdObjectMappingIsCopiedWhenItDiffers()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DPnIDObjectMapping.Synchronize = true);

			Assert.Equal(new[] { "PIDTo3dClassMapping:Modified" }, Fields(Root(synchronizer)));
			Synchronize(synchronizer);
			AssertSameFile("PIDTo3dClassMapping.xml");
			// A second presync after Synchronize finds nothing left to change.
			Assert.False(Presync(c => c.P3DPnIDObjectMapping.Synchronize = true).HasChanges);

			// A source without a mapping file has nothing to copy.
			File.Delete(Path.Combine(_projects.SourceFolder, "PIDTo3dClassMapping.xml"));
			// With the source's mapping file deleted, the presync must not put the category into
			// the exception state.
			Assert.False(Presync(c => c.P3DPnIDObjectMapping.Synchronize = true).SyncCategories.Single().IsException);
		}

		[Fact]
		public void SpecUpdateSettingsAreCopied()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DSpecUpdateSettings.Synchronize = true);

			Assert.Equal(new[] { "ProjectSetupSpecUpdateSettings:Modified" }, Fields(Root(synchronizer)));
			Synchronize(synchronizer);
			AssertSameFile("ProjectSetupSpecUpdateSettings.xml");
		}

		[Fact]
		public void MiscellaneousSettingsCopyThePipeBendFileAndSpecSheets()
		{
			ProjectSynchronizer synchronizer = Presync(c =>
			{
				c.P3DMiscellaneousSettings.PipeBendDefault.Synchronize = true;
				c.P3DMiscellaneousSettings.SpecSheets.SynchronizeAll();
			});

			SyncItem root = Root(synchronizer);
			Assert.Equal(new[] { "PipeBendDefaultValue.txt:Modified" }, Fields(root.Items[0]));
			Assert.Equal(new[] { "CS150:Modified", "CS600:Deleted", "SS300:New" }, Fields(root.Items[1]));
			Synchronize(synchronizer);
			Assert.Equal(new[] { "CS150", "SS300" }, Reload().SpecSheetNames.Cast<string>().OrderBy(n => n));
			AssertSameFile("PipeBendDefaultValue.txt");
			// The .pspc and .pspx sheets are compared as plain text, since Content parses only
			// .xml and .dcf.
			AssertSameFile(@"Spec Sheets\CS150.pspc");
			AssertSameFile(@"Spec Sheets\SS300.pspx");
		}

		/// <summary>
		/// Each row switches on one option in every category that has options; offered is the only
		/// status besides NotModified that may be listed.
		/// </summary>
		[Theory]
		[InlineData(true, false, false, SyncStatus.New)]
		[InlineData(false, true, false, SyncStatus.Deleted)]
		[InlineData(false, false, true, SyncStatus.Modified)]
		public void EachOptionOffersOnlyItsOwnChanges(bool add, bool remove, bool overwrite, SyncStatus offered)
		{
			ProjectSynchronizer synchronizer = Presync(c => OptionsOf(c).ForEach(o =>
			{
				o.AddMissingItems = add;
				o.RemoveItemsNotInSource = remove;
				o.OverwriteExistingItems = overwrite;
			}));

			// Selection lists have no overwrite option: a differing description is always offered.
			var statuses = synchronizer.SyncCategories.Where(c => !(c is P3DSelectionListsSyncCategory)).Select(c => AllFields(c.SyncItems).Select(f => f.Status).ToList()).ToList();
			// Except leaves any status other than NotModified and the offered one, so the list
			// must be empty. For example, with only adding on, no Modified or Deleted field may
			// appear.
			Assert.All(statuses, s => Assert.Empty(s.Except(new[] { SyncStatus.NotModified, offered })));
			// Each category checked must also list at least one change of that kind.
			Assert.All(statuses, s => Assert.Contains(offered, s));
		}

		[Fact]
		public void AddingMissingItemsLeavesTheOthersAlone()
		{
			// The first pass only adds missing items.
			Synchronize(Presync(c => OptionsOf(c).ForEach(o => o.AddMissingItems = true)));

			var offered = Presync(c => OptionsOf(c).ForEach(o => o.SynchronizeAll())).SyncCategories.SelectMany(c => AllFields(c.SyncItems)).ToList();
			// After adding, every item that is only in the target is still there and offered as
			// Deleted, in this category order.
			Assert.Equal(new[] { "3D Import", "Old View", "Z", "Old", "Threaded", "CS600" }, offered.Where(f => f.Status == SyncStatus.Deleted).Select(f => f.ActualValue));
			Assert.DoesNotContain(offered, f => f.Status == SyncStatus.New);
			// The target's own mapping text and spec sheet remain, so nothing was overwritten.
			Assert.Contains("Size\" target=\"Size", File.ReadAllText(Path.Combine(_projects.TargetFolder, "ImportExport", "P3DCommon.xml")));
			Assert.Equal("CS150 sheet, target\n", File.ReadAllText(Path.Combine(_projects.TargetFolder, "Spec Sheets", "CS150.pspx")));
		}

		[Fact]
		public void ChangesUncheckedInThePreviewAreNotApplied()
		{
			var before = Snapshot();
			ProjectSynchronizer synchronizer = Presync(c =>
			{
				OptionsOf(c).ForEach(o => o.SynchronizeAll());
				c.P3DLayerAndColorSettings.General.SynchronizeAll();
				c.P3DPipeConnectionSettings.WeldGaps.Synchronize = true;
				c.P3DPnIDObjectMapping.Synchronize = c.P3DSpecUpdateSettings.Synchronize = c.P3DMiscellaneousSettings.PipeBendDefault.Synchronize = true;
			});
			// Every item, nested ones included, and each of its fields is marked as disabled from
			// the presync before Synchronize.
			foreach (SyncItem item in AllItems(synchronizer.SyncCategories.SelectMany(c => c.SyncItems)))
			{
				item.DisabledFromPresnc = true;
				item.Fields.ToList().ForEach(f => f.DisabledFromPresnc = true);
			}

			Synchronize(synchronizer);
			var after = Snapshot();
			// Same set of files, so nothing was added or removed, and each has the same content.
			Assert.Equal(before.Keys, after.Keys);
			Assert.All(before, kv => Assert.Equal(kv.Value, after[kv.Key]));
		}

		#region Helpers

		/// <summary>
		/// The add, remove and overwrite options of the categories that have them.
		/// </summary>
		private static List<OptionsSyncInfo> OptionsOf(SyncConfiguration c) => new List<OptionsSyncInfo>
		{
			c.P3DExportImportSettings, c.P3DViews, c.P3DSelectionLists, c.P3DLayerAndColorSettings.Schemes, c.P3DPipeConnectionSettings.Joints, c.P3DMiscellaneousSettings.SpecSheets
		};

		/// <summary>
		/// Yields each item, then all its descendants, parent before children.
		/// </summary>
		private static IEnumerable<SyncItem> AllItems(IEnumerable<SyncItem> items) => items.SelectMany(i => new[] { i }.Concat(AllItems(i.Items)));

		private static IEnumerable<SyncItemField> AllFields(IEnumerable<SyncItem> items) => AllItems(items).SelectMany(i => i.Fields);

		/// <summary>
		/// The content of every file of the target but the symbol-and-style drawing (it gets a new time stamp).
		/// </summary>
		private Dictionary<string, string> Snapshot() => Directory.GetFiles(_projects.TargetFolder, "*", SearchOption.AllDirectories)
			.Where(f => Path.GetExtension(f) != ".dwg").ToDictionary(f => f, Content);

		/// <summary>
		/// Backup is switched off before the test's own callback runs, so a callback could switch
		/// it on again.
		/// </summary>
		private ProjectSynchronizer Presync(Action<SyncConfiguration> configure)
		{
			return _projects.Presync(c =>
			{
				c.Backup = false;
				configure(c);
			});
		}

		private static void Synchronize(ProjectSynchronizer synchronizer)
		{
			ProjectSyncResult result = synchronizer.Synchronize(null, false);
			Assert.Equal(SyncResultType.Success, result.ResultType);
		}

		/// <summary>
		/// Throws unless there is exactly one category with exactly one top-level item.
		/// </summary>
		private static SyncItem Root(ProjectSynchronizer synchronizer) => synchronizer.SyncCategories.Single().SyncItems.Single();

		/// <summary>
		/// Each field as "value:status", the value being the new one, else the current one.
		/// </summary>
		private static string[] Fields(SyncItem item) => item.Fields.Select(f => (f.NewValue ?? f.ActualValue) + ":" + Status(f.Status)).ToArray();

		/// <summary>
		/// Indexes by the enum's integer value, so the array's order must match SyncStatus's values
		/// 0 to 3.
		/// </summary>
		private static string Status(SyncStatus status) => new[] { "NotModified", "Modified", "New", "Deleted" }[(int)status];

		/// <summary>
		/// Loads the target again from disk and returns its Piping part.
		/// </summary>
		private PipingProject Reload() => (PipingProject)PlantProject.LoadProject(_projects.Target, false).ProjectParts["Piping"];

		private static string[] MapNames(PipingProject project)
		{
			var names = new List<string>();
			foreach (var map in project.ImportExportMaps)
			{
				names.Add(map.Name);
			}

			return names.ToArray();
		}

		/// <summary>
		/// Both settings come back through ref parameters. A key missing from the colour table
		/// gives null, which joins as an empty string.
		/// </summary>
		private static string Scheme(PipingProject project, string scheme, string colorKey)
		{
			string colorBy = null;
			System.Collections.Hashtable colors = null;
			project.GetColorByProp(scheme, ref colorBy);
			project.GetColorSettings(scheme, ref colors);
			return colors[colorKey] + " " + colorBy;
		}

		/// <summary>
		/// The file of the target equals the source's (an XML file or data cache by its content, not its layout).
		/// </summary>
		private void AssertSameFile(string relativePath)
		{
			// Paths are written with '\' in the tests and converted to the platform's separator
			// here.
			string file = relativePath.Replace('\\', Path.DirectorySeparatorChar);
			Assert.Equal(Content(Path.Combine(_projects.SourceFolder, file)), Content(Path.Combine(_projects.TargetFolder, file)));
		}

		private static string Content(string file)
		{
			// Files other than .xml and .dcf are compared as raw text.
			if (Path.GetExtension(file) != ".xml" && Path.GetExtension(file) != ".dcf")
			{
				return File.ReadAllText(file);
			}

			// The root element's OuterXml leaves out the XML declaration, and a default
			// XmlDocument drops whitespace-only text. Layout differences therefore do not fail the
			// comparison.
			XmlDocument document = new XmlDocument();
			document.Load(file);
			return document.DocumentElement.OuterXml;
		}

		#endregion
	}
}
