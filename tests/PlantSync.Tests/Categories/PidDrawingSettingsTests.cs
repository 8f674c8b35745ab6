/*
 * Drives the P&ID drawing-settings sync categories end to end on the sample project pair. Each
 * test sets options on a SyncConfiguration through Presync and checks the preview the synchronizer
 * builds, flattened into "Status name" strings. It then runs SynchronizeAndReload and inspects the
 * target project loaded again from disk. Presync switches the backup off before the test's own
 * settings are applied. SynchronizeAndReload closes the synchronizer before the reload, so any
 * preview data a test needs afterwards must be read first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;

using Xunit;

namespace PlantSync.Tests.Categories
{
	/// <summary>
	/// The P&amp;ID drawing settings categories on the sample pair: presync, synchronize, reload.
	/// </summary>
	public class PidDrawingSettingsTests
	{
		/// <summary>
		/// xUnit builds a new instance of the class for every test, so each test works with its own
		/// TestProjects.
		/// </summary>
		private readonly TestProjects m_projects = new TestProjects();

		#region One test per category

		[Fact]
		public void LineSettingsCopyTheCrossingStyleAndGapSymbol()
		{
			// Standoff distance is requested too, yet the preview expects it NotModified, so that
			// group has nothing to copy.
			ProjectSynchronizer synchronizer = Presync(c => c.LineSettings.LineCrossingStyle = c.LineSettings.ManualGapSymbol = c.LineSettings.StandoffDistance = true);

			// The three groups are top-level items with no children, so Items lists them without
			// any "parent/" prefix.
			Assert.Equal(new[] { "Modified Line crossing style", "Modified Manual gap symbol", "NotModified Standoff distance" }, Items<LineSettingsSyncCategory>(synchronizer));
			PnIdProject target = SynchronizeAndReload(synchronizer);
			// Copying the crossing style is expected to switch GapLoop off; in
			// LineSettingsCopyOnlyTheSelectedGroups, where only the gap symbol is copied, it stays
			// true.
			Assert.False(target.GapLoop());
			Assert.Equal("GAP", target.GapSymbolName);
		}

		[Fact]
		public void ExportImportMapsAreAddedOverwrittenAndRemoved()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.ExportImportSettings.SynchronizeAll());

			// The category holds one item whose fields are the maps: PID Import exists only in the
			// target, PID Tags differs and PID Export exists only in the source.
			Assert.Equal(new[] { "Deleted PID Import", "Modified PID Tags", "New PID Export" }, Fields<ExportImportSyncCategory>(synchronizer));
			PnIdProject target = SynchronizeAndReload(synchronizer);
			// After the sync the deleted map is gone, the overwritten one keeps its place and the
			// new one comes last, and both copied files must match the source's text.
			Assert.Equal(new[] { "PID Tags", "PID Export" }, Each(target.ImportExportMaps.GetEnumerator(), m => m.Name));
			Assert.Equal(SourceText(@"ImportExport\PIDTags.xml"), TargetText(@"ImportExport\PIDTags.xml"));
			Assert.Equal(SourceText(@"ImportExport\PIDExport.xml"), TargetText(@"ImportExport\PIDExport.xml"));
		}

		[Fact]
		public void ReportsAreAddedOverwrittenAndRemoved()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.Reports.SynchronizeAll());

			// For a new report the field value is its file name, EquipmentList.xml, rather than
			// the report name.
			Assert.Equal(new[] { "Modified Valve List", "Deleted Line List", "New EquipmentList.xml" }, Fields<ReportsSyncCategory>(synchronizer));
			PnIdProject target = SynchronizeAndReload(synchronizer);
			Assert.Equal(new[] { "Valve List", "Equipment List" }, target.GetReportNames().Cast<string>());
			Assert.True(target.IsReportSystem("Valve List"));
			Assert.Equal(SourceText(@"Reports\ValveList.xml"), TargetText(@"Reports\ValveList.xml"));
			// The new report's file is found through the target's resolved path for that report,
			// not a fixed Reports path.
			Assert.Equal(SourceText(@"Reports\EquipmentList.xml"), File.ReadAllText(target.GetReportResolvedPathName("Equipment List")));
		}

		[Fact]
		public void ViewsAreAddedOverwrittenAndRemoved()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.Views.SynchronizeAll());

			Assert.Equal(new[] { "Modified Pumps", "Deleted Lines", "New Valves" }, Fields<ViewsSyncCategory>(synchronizer));
			// Read before SynchronizeAndReload because that closes the synchronizer; the Pumps
			// view's levels must reach the target unchanged.
			string pumpsLevels = synchronizer.SourceProject.PnIdProjectPart.Views[0].Levels;
			PnIdProject target = SynchronizeAndReload(synchronizer);
			Assert.Equal(new[] { "Pumps", "Valves" }, target.Views.Select(v => v.Name));
			Assert.Equal(pumpsLevels, target.Views[0].Levels);
		}

		[Fact]
		public void ViewsWhoseNamesDifferOnlyInCaseAreBothListed()
		{
			string file = Path.Combine(m_projects.TargetFolder, "PnId.xml");
			// Renames the target's Lines view to "pumps", so the two projects hold views whose
			// names differ only in case.
			File.WriteAllText(file, File.ReadAllText(file).Replace("<View name=\"Lines\">", "<View name=\"pumps\">"));
			ProjectSynchronizer synchronizer = Presync(c => c.Views.SynchronizeAll());

			// View names are compared case-sensitively: source Pumps shows as modified and target
			// pumps as a separate deletion.
			Assert.Equal(new[] { "Modified Pumps", "Deleted pumps", "New Valves" }, Fields<ViewsSyncCategory>(synchronizer));
		}

		[Fact]
		public void VirtualFoldersAreCreatedOnDiskUpdatedAndRemoved()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.VirtualFolders.SynchronizeAll());

			// Children follow their parent as "parent/name", so removing Area 300 also lists its
			// Sub 310 as deleted.
			Assert.Equal(new[] { "Modified Area 100", "Deleted Area 100/Old Area", "New Area 200", "New Area 200/Pumps", "Deleted Area 300", "Deleted Area 300/Sub 310" }, Items<VirtualFolderSyncCategory>(synchronizer));
			PnIdProject target = SynchronizeAndReload(synchronizer);
			Assert.Equal(new[] { "Area 100", "Area 200", "Area 200/Pumps" }, Folders(target.ProjectItems));
			// The modified folder takes the source's template file; when only adding, the same
			// folder keeps an empty one.
			Assert.Equal(@"Templates\PID.dwt", ((PnPProjectFolder)target.ProjectItems[0]).TemplateFile);
			// A new folder nested under another is expected to exist as a directory below PID DWG.
			Assert.True(Directory.Exists(Path.Combine(m_projects.TargetFolder, @"PID DWG\Area 200\Pumps")));
			// the drawings of the removed folder and of its sub-folder are moved to the root
			Assert.Null(target.GetPnPDrawingFiles().Single(d => d.Name == "P-300").Folder);
			Assert.Null(target.GetPnPDrawingFiles().Single(d => d.Name == "P-310").Folder);
		}

		[Fact]
		public void SelectionListsAndTheirValuesAreAddedChangedAndRemoved()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.SelectionLists.SynchronizeAll());

			Assert.Equal(new[] { "Modified Insulation Type", "Deleted Tracing Type", "New Paint System" }, Items<SelectionListsSyncCategory>(synchronizer));
			// The first item, Insulation Type, lists its values as fields: H unchanged, P changed
			// and X only in the target.
			Assert.Equal(new[] { "NotModified H", "Modified P", "Deleted X" }, Fields(Category<SelectionListsSyncCategory>(synchronizer).SyncItems[0]));
			PnIdProject target = SynchronizeAndReload(synchronizer);
			Assert.Equal(new[] { "Insulation Type", "Paint System" }, Each(target.Picklists.GetEnumerator(), l => l.Name));
			// Each value is printed with its description; X is gone after the sync.
			Assert.Equal(new[] { "H Heat conservation", "P Personnel protection" }, Each(target.Picklists["Insulation Type"].GetEnumerator(), i => i.Value + " " + i.Description));
			Assert.Equal(new[] { "A1 Epoxy" }, Each(target.Picklists["Paint System"].GetEnumerator(), i => i.Value + " " + i.Description));
		}

		[Fact]
		public void DrawingHistoryStatusesAreAddedAndRemovedUnlessInUse()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.DrawingHistoryStatus.SynchronizeAll());

			// The statuses are fields of one item: Obsolete exists only in the target and Issued
			// only in the source.
			Assert.Equal(new[] { "NotModified For Review", "NotModified Draft", "Deleted Obsolete", "New Issued" }, Fields<DrawingHistoryStatusSyncCategory>(synchronizer));
			// Draft, the second field, carries a warning while staying NotModified, and it
			// survives the sync below.
			Assert.NotNull(Category<DrawingHistoryStatusSyncCategory>(synchronizer).SyncItems[0].Fields[1].Warning);
			PnIdProject target = SynchronizeAndReload(synchronizer);
			// Obsolete is removed and Issued is appended after the existing statuses.
			Assert.Equal(new[] { "For Review", "Draft", "Issued" }, target.DrawingHistoryStatuses.Select(s => s.Name));
		}

		[Fact]
		public void ValidationSettingsCopyTheChangedGroups()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.ValidationSettings.Synchronize = true);

			// Report error has sub-items; only the P&ID objects group differs, while the AutoCAD
			// objects group is NotModified.
			Assert.Equal(new[] { "Modified Validation state", "Modified Report error", "Modified Report error/P&ID objects", "NotModified Report error/AutoCAD objects" }, Items<ValidationSettingsSyncCategory>(synchronizer));
			PnIdProject target = SynchronizeAndReload(synchronizer);
			Assert.True(target.GetValidationState(ValidationState.ReportValidation));
			Assert.True(target.GetReportErrorStateString("sizeMismatch"));
		}

		#endregion

		#region Options and rules

		[Fact]
		public void LineSettingsCopyOnlyTheSelectedGroups()
		{
			// Only the gap symbol group is requested, so the crossing style group does not appear
			// in the preview at all.
			ProjectSynchronizer synchronizer = Presync(c => c.LineSettings.ManualGapSymbol = true);

			Assert.Equal(new[] { "Modified Manual gap symbol" }, Items<LineSettingsSyncCategory>(synchronizer));
			PnIdProject target = SynchronizeAndReload(synchronizer);
			Assert.True(target.GapLoop());
			Assert.Equal("GAP", target.GapSymbolName);
		}

		[Fact]
		public void AddingOnlyLeavesWhatTheTargetHasAlone()
		{
			// Captured before the sync to show that existing target files are left as they were.
			string tagsMap = TargetText(@"ImportExport\PIDTags.xml");
			string valveList = TargetText(@"Reports\ValveList.xml");
			ProjectSynchronizer synchronizer = Presync(c =>
			{
				// Only AddMissingItems is set, so nothing should be removed or overwritten;
				// selection lists and the settings groups are not part of this loop.
				foreach (OptionsSyncInfo info in new[] { c.ExportImportSettings, c.Reports, c.Views, c.VirtualFolders, c.DrawingHistoryStatus })
				{
					info.AddMissingItems = true;
				}
			});

			// Leaves takes field statuses where an item has fields and the item status otherwise,
			// so every change in every category must be NotModified or New.
			Assert.All(synchronizer.SyncCategories.SelectMany(c => Leaves(c.SyncItems)), s => Assert.Contains(s, new[] { SyncStatus.NotModified, SyncStatus.New }));
			PnIdProject target = SynchronizeAndReload(synchronizer);
			Assert.Equal(new[] { "PID Import", "PID Tags", "PID Export" }, Each(target.ImportExportMaps.GetEnumerator(), m => m.Name));
			Assert.Equal(tagsMap, TargetText(@"ImportExport\PIDTags.xml"));
			Assert.Equal(new[] { "Valve List", "Line List", "Equipment List" }, target.GetReportNames().Cast<string>());
			Assert.Equal(valveList, TargetText(@"Reports\ValveList.xml"));
			Assert.Equal(new[] { "Pumps", "Lines", "Valves" }, target.Views.Select(v => v.Name));
			// The target's own Pumps levels remain, not the source's.
			Assert.Equal(@"<Level class=""Equipment"" />", target.Views[0].Levels.Trim());
			// New folders are appended after all of the target's existing ones, including those a
			// full sync deletes.
			Assert.Equal(new[] { "Area 100", "Area 100/Old Area", "Area 300", "Area 300/Sub 310", "Area 200", "Area 200/Pumps" }, Folders(target.ProjectItems));
			Assert.Equal(string.Empty, ((PnPProjectFolder)target.ProjectItems[0]).TemplateFile);
			Assert.Equal(new[] { "For Review", "Draft", "Obsolete", "Issued" }, target.DrawingHistoryStatuses.Select(s => s.Name));
		}

		[Fact]
		public void RemovingKeepsSelectionListsAndStatusesInUse()
		{
			// a property of the target's Equipment class takes its values from Tracing Type
			string dataCache = Path.Combine(m_projects.TargetFolder, "ProcessPower.dcf");
			// Adds to the target's Equipment table a column whose pick list is Tracing Type, so
			// that list is in use there.
			File.WriteAllText(dataCache, File.ReadAllText(dataCache).Replace(@"<Table Name=""Equipment"" Base=""EngineeringItems"" />",
				@"<Table Name=""Equipment"" Base=""EngineeringItems""><Column Name=""Tracing"" Type=""System.String"" Length=""50""><Attribute Name=""TYPE"" Value=""PnPPickListType"" /><Attribute Name=""PICKLISTNAME"" Value=""Tracing Type"" /></Column></Table>"));
			// Only removal is enabled for both categories, so Paint System and Issued are not
			// proposed as new.
			ProjectSynchronizer synchronizer = Presync(c => c.SelectionLists.RemoveItemsNotInSource = c.DrawingHistoryStatus.RemoveItemsNotInSource = true);

			// Tracing Type exists only in the target but is kept as NotModified with a warning
			// instead of Deleted.
			Assert.Equal(new[] { "Modified Insulation Type", "NotModified Tracing Type" }, Items<SelectionListsSyncCategory>(synchronizer));
			Assert.NotNull(Category<SelectionListsSyncCategory>(synchronizer).SyncItems[1].Warning);
			Assert.Equal(new[] { "NotModified For Review", "NotModified Draft", "Deleted Obsolete" }, Fields<DrawingHistoryStatusSyncCategory>(synchronizer));
			PnIdProject target = SynchronizeAndReload(synchronizer);
			Assert.Equal(new[] { "Insulation Type", "Tracing Type" }, Each(target.Picklists.GetEnumerator(), l => l.Name));
			// The value X is still removed from Insulation Type.
			Assert.False(target.Picklists["Insulation Type"].Contains("X"));
			// Obsolete is removed, while Draft, which carries the in-use warning in the sample,
			// stays.
			Assert.Equal(new[] { "For Review", "Draft" }, target.DrawingHistoryStatuses.Select(s => s.Name));
		}

		[Fact]
		public void WhatIsUncheckedInThePreviewStays()
		{
			ProjectSynchronizer synchronizer = Presync(c =>
			{
				c.VirtualFolders.SynchronizeAll();
				c.DrawingHistoryStatus.SynchronizeAll();
			});
			// Old Area (a subfolder) and the status Obsolete would be removed
			Category<VirtualFolderSyncCategory>(synchronizer).SyncItems[0].Items[0].DisabledFromPresnc = true;
			// Field 2 is Obsolete, the one status the full sync would delete.
			Category<DrawingHistoryStatusSyncCategory>(synchronizer).SyncItems[0].Fields[2].DisabledFromPresnc = true;

			PnIdProject target = SynchronizeAndReload(synchronizer);
			// Area 300 and its subfolder are still removed, since only Old Area was unchecked.
			Assert.Equal(new[] { "Area 100", "Area 100/Old Area", "Area 200", "Area 200/Pumps" }, Folders(target.ProjectItems));
			Assert.Equal(new[] { "For Review", "Draft", "Obsolete", "Issued" }, target.DrawingHistoryStatuses.Select(s => s.Name));
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Backup is switched off before the test's callback runs, so a test could still switch it
		/// back on.
		/// </summary>
		private ProjectSynchronizer Presync(Action<SyncConfiguration> configure)
		{
			return m_projects.Presync(c =>
			{
				c.Backup = false;
				configure(c);
			});
		}

		/// <summary>
		/// Synchronizes, checks that every category succeeded and loads the target again.
		/// </summary>
		private PnIdProject SynchronizeAndReload(ProjectSynchronizer synchronizer)
		{
			// The synchronizer is closed before the per-category assertions, so it is closed even
			// when a category failed.
			ProjectSyncResult result = synchronizer.Synchronize(string.Empty, false);
			synchronizer.Close();
			// Every category result must be Success; an Error from any category fails the test.
			Assert.All(result.CategoriesResults, r => Assert.Equal(SyncResultType.Success, r.ResultType));
			// Loads the target again from its project file, so assertions see what was written to
			// disk.
			return (PnIdProject)PlantProject.LoadProject(m_projects.Target, false).ProjectParts["PnId"];
		}

		private string SourceText(string file) => File.ReadAllText(Path.Combine(m_projects.SourceFolder, file));

		private string TargetText(string file) => File.ReadAllText(Path.Combine(m_projects.TargetFolder, file));

		/// <summary>
		/// Single throws unless exactly one category is of type T.
		/// </summary>
		private static SyncCategoryBase Category<T>(ProjectSynchronizer synchronizer) => synchronizer.SyncCategories.Single(c => c is T);

		/// <summary>
		/// "Status name" of every item and, below it, "Status parent/name" of its children.
		/// </summary>
		private static IEnumerable<string> Items<T>(ProjectSynchronizer synchronizer) => Items(Category<T>(synchronizer).SyncItems, string.Empty);

		/// <summary>
		/// Recursive walk: an item Area 200 with child Pumps gives "New Area 200" and then "New
		/// Area 200/Pumps".
		/// </summary>
		private static IEnumerable<string> Items(IEnumerable<SyncItem> items, string parent) =>
			items.SelectMany(i => new[] { Text(i.Status) + " " + parent + i.Name }.Concat(Items(i.Items, parent + i.Name + "/")));

		/// <summary>
		/// "Status value" of every field of the category's single item.
		/// </summary>
		private static IEnumerable<string> Fields<T>(ProjectSynchronizer synchronizer) => Fields(Category<T>(synchronizer).SyncItems.Single());

		/// <summary>
		/// A deleted field has no new value, so its actual value names it instead.
		/// </summary>
		private static IEnumerable<string> Fields(SyncItem item) => item.Fields.Select(f => Text(f.Status) + " " + (f.NewValue ?? f.ActualValue));

		/// <summary>
		/// The statuses of all fields, and of the items that have none.
		/// </summary>
		private static IEnumerable<SyncStatus> Leaves(IEnumerable<SyncItem> items) =>
			items.SelectMany(i => (i.Fields.Count > 0 ? i.Fields.Select(f => f.Status) : new[] { i.Status }).Concat(Leaves(i.Items)));

		/// <summary>
		/// Only folders are kept at each level, so drawings and other items are skipped; children
		/// are prefixed as in Items.
		/// </summary>
		private static IEnumerable<string> Folders(IEnumerable<PnPProjectItem> items, string parent = "") =>
			items.OfType<PnPProjectFolder>().SelectMany(f => new[] { parent + f.Name }.Concat(Folders(f.Children, parent + f.Name + "/")));

		/// <summary>
		/// NotModified, which prints as its alias OK, by its own name.
		/// </summary>
		private static string Text(SyncStatus status) => status == SyncStatus.NotModified ? "NotModified" : status.ToString();

		/// <summary>
		/// Wraps a bare enumerator so LINQ and Assert.Equal can use it; it is read lazily and only
		/// once, since nothing resets it.
		/// </summary>
		private static IEnumerable<string> Each<T>(IEnumerator<T> items, Func<T, string> text)
		{
			while (items.MoveNext())
			{
				yield return text(items.Current);
			}
		}

		#endregion
	}
}
