/*
 * Drives the project and drawing property, work history prompt, file name format and path
 * categories end to end. Each test sets options through m_projects.Presync, checks the preview's
 * items and fields, runs Synchronize and reads the target back through a new SyncPlantProject.
 * Backup is switched off on the synchronizer's configuration just before it runs. A category error
 * does not fail Synchronize, so one test can check that a failing category is reported while the
 * others still apply. Statuses print with ToString, so NotModified appears as OK.
 */
using System.IO;
using System.Linq;

using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;

using Xunit;

namespace PlantSync.Tests.Categories
{
	/// <summary>
	/// Project and drawing properties, work history prompts, file name formats and the paths
	/// categories on the sample pair: presync, synchronize, reload.
	/// </summary>
	public class ProjectDetailsAndPathsTests
	{
		/// <summary>
		/// xUnit creates the class anew for every test, so each test has its own TestProjects.
		/// </summary>
		private readonly TestProjects m_projects = new TestProjects();

		[Fact]
		public void ProjectCategoriesAndPropertiesAreAddedAndRemoved()
		{
			// Add and remove are enabled; Options leaves overwrite false.
			ProjectSynchronizer synchronizer = m_projects.Presync(c => Options(c.ProjectCategsProps, add: true, remove: true));

			SyncCategoryBase category = Category<ProjectCategsPropsSyncCategory>(synchronizer);
			// Items prints "name status", the reverse of the order used by the drawing-settings
			// tests.
			Assert.Equal(new[] { "Client Modified", "Legacy Deleted", "Site New" }, Items(category));
			// Each field prints its property name and status: Client Name unchanged, Client Site
			// new.
			Assert.Equal(new[] { "Client Name OK", "Client Site New" }, Fields(category.SyncItems[0]));

			Synchronize(synchronizer);
			Project target = Reload().PnIdProjectPart;
			// General, not listed in the preview, stays; Legacy is removed and Site is appended.
			Assert.Equal(new[] { "General", "Client", "Site" }, target.GetProjectCategoryMetadata().Select(c => c.Name));
			Assert.Equal(new[] { "Client Name", "Client Site" }, target.GetProjectPropertyMetadata("Client").Select(p => p.Name));
			Assert.Equal(new[] { "Site Name" }, target.GetProjectPropertyMetadata("Site").Select(p => p.Name));
		}

		[Fact]
		public void DrawingCategoriesAndPropertiesAreAddedAndRemoved()
		{
			ProjectSynchronizer synchronizer = m_projects.Presync(c => Options(c.DrawingCategsProps, add: true, remove: true));

			SyncCategoryBase category = Category<DrawingCategsPropsSyncCategory>(synchronizer);
			Assert.Equal(new[] { "Revision Modified", "Issue New" }, Items(category));
			// Checked By exists only in the target and is deleted within the modified Revision
			// category.
			Assert.Equal(new[] { "Revision Number OK", "Checked By Deleted", "Revision Date New" }, Fields(category.SyncItems[0]));

			Synchronize(synchronizer);
			Project target = Reload().PnIdProjectPart;
			Assert.Equal(new[] { "Revision Number", "Revision Date" }, target.GetDrawingPropertyMetadata("Revision").Select(p => p.Name));
			// The new Issue category is expected to bring exactly one property, description
			// included.
			DrawingProperty issuePurpose = target.GetDrawingPropertyMetadata("Issue").Single();
			Assert.Equal("Issue Purpose", issuePurpose.Name);
			Assert.Equal("Why it was issued", issuePurpose.Description);
		}

		[Fact]
		public void TheWorkHistoryPromptIsCopied()
		{
			ProjectSynchronizer synchronizer = m_projects.Presync(c => c.WorkHistoryPrompts.Synchronize = true);

			SyncItemField field = Category<WorkHistoryPromptsSyncCategory>(synchronizer).SyncItems.Single().Fields.Single();
			Assert.Equal(SyncStatus.Modified, field.Status);
			// The field shows prompts as resource text: the actual value is the target's Never
			// prompt and the new value is the source's prompt on closing.
			Assert.Equal(PlantToolsResources.NeverHistoryPromptText, field.ActualValue);
			Assert.Equal(PlantToolsResources.ClosingProjectDrawingsHistoryPromptText, field.NewValue);

			Synchronize(synchronizer);
			Assert.Equal(WorkHistoryPromptType.PromptOnClosing, Reload().PnIdProjectPart.WorkHistoryPromptType);
		}

		[Fact]
		public void FileNameFormatsAreAddedOverwrittenAndRemoved()
		{
			ProjectSynchronizer synchronizer = m_projects.Presync(c => Options(c.FileNameFormats, add: true, remove: true, overwrite: true));

			SyncItem item = Category<FileNameFormatSyncCategory>(synchronizer).SyncItems.Single();
			// With overwrite on, the differing Area format is Modified; with it off it shows OK,
			// as in WhatAnOptionOrThePreviewLeavesOutStaysAsItIs.
			Assert.Equal(new[] { "Drawing OK", "Area Modified", "Legacy Deleted", "Sheet New" }, item.Fields.Select(f => f.Name + " " + f.Status));

			Synchronize(synchronizer);
			var formats = Reload().PnIdProjectPart.GetFileFormatNames().ToDictionary(f => f.Name);
			Assert.Equal(new[] { "Drawing", "Area", "Sheet" }, formats.Keys);
			// The overwritten Area format takes the source's length of 4; when it is not
			// overwritten it stays at 3.
			Assert.Equal(4, formats["Area"].Length);
			Assert.Equal(FileNameFormatNameType.Object, formats["Sheet"].NameType);
			Assert.Equal("_", formats["Sheet"].Delimiter);
		}

		[Fact]
		public void TheRelatedFilesFolderIsRebasedOrCopied()
		{
			// Both projects keep their related files in their own "Related Files" folder: rebased,
			// the source's folder is the target's own.
			ProjectSynchronizer synchronizer = m_projects.Presync(c => c.GenPathsAndFileLocations.RelatedFilesPath = true);
			// With default settings the source's own folder maps onto the target's own folder, so
			// there is nothing to change.
			Assert.Equal(SyncStatus.NotModified, Category<GenPathsFileLocSyncCategory>(synchronizer).SyncItems.Single().Fields.Single().Status);

			synchronizer = m_projects.Presync(c =>
			{
				c.GenPathsAndFileLocations.RelatedFilesPath = true;
				// With project name substitution off, the source's absolute folder is proposed as
				// it stands.
				c.SubstituteProjectName = false;
			});
			string sourceFolder = Path.Combine(m_projects.SourceFolder, "Related Files");
			SyncItemField field = Category<GenPathsFileLocSyncCategory>(synchronizer).SyncItems.Single().Fields.Single();
			Assert.Equal(SyncStatus.Modified, field.Status);
			Assert.Equal(sourceFolder, field.NewValue);

			Synchronize(synchronizer);
			Assert.Equal(sourceFolder, Reload().RelatedFilesDirectory);
			// The folder the target now uses is the source's, and it exists on disk.
			Assert.True(Directory.Exists(sourceFolder));

			// A source without a related files folder leaves the target's as it is.
			File.WriteAllText(m_projects.Source, File.ReadAllText(m_projects.Source).Replace("<Directory name=\"Related Files\" path=\"Related Files\" />", ""));
			// The source's project file now has no Related Files directory entry.
			synchronizer = m_projects.Presync(c => c.GenPathsAndFileLocations.RelatedFilesPath = true);
			Assert.Equal(SyncStatus.NotModified, Category<GenPathsFileLocSyncCategory>(synchronizer).SyncItems.Single().Fields.Single().Status);
		}

		[Fact]
		public void PnIdPathsAreRebasedOntoTheTargetAndNewFoldersCreated()
		{
			// Points the target's drawings to Drawings, so the source's PID DWG differs and
			// rebases to a new folder.
			EditTarget("PnId.xml", "dwgDirectory=\"PID DWG\"", "dwgDirectory=\"Drawings\"");
			ProjectSynchronizer synchronizer = m_projects.Presync(c =>
			{
				c.Paths.ReportsPath = true;
				c.Paths.DwgDirectory = true;
				c.Paths.DwtPath = true;
			});

			SyncItem item = Category<PathsSyncCategory>(synchronizer).SyncItems.Single();
			// The reports path already matches once rebased, hence OK.
			Assert.Equal(new[] { "Project reports path OK", "Dwg directory Modified", "Dwt path Modified" }, item.Fields.Select(f => f.Name + " " + f.Status));
			string dwgFolder = Path.Combine(m_projects.TargetFolder, "PID DWG");
			string dwtFile = Path.Combine(m_projects.TargetFolder, "Templates\\PID.dwt");
			// Skip(1) drops the reports path; the new values are resolved under the target folder.
			Assert.Equal(new[] { dwgFolder, dwtFile }, item.Fields.Skip(1).Select(f => f.NewValue));

			Synchronize(synchronizer);
			Project target = Reload().PnIdProjectPart;
			Assert.Equal(dwgFolder, target.ProjectDwgDirectory);
			Assert.Equal(dwtFile, target.DwtTemplateFile);
			// The rebased drawing folder did not exist before and is created by the sync.
			Assert.True(Directory.Exists(dwgFolder));
		}

		[Fact]
		public void PlantPathsAreRebasedOntoTheTargetAndNewFoldersCreated()
		{
			ProjectSynchronizer synchronizer = m_projects.Presync(c =>
			{
				c.P3DPaths.P3DSpecSheetDirectory = true;
				c.P3DPaths.P3DEquipmentTemplateDirectory = true;
			});

			SyncItem item = Category<P3DPathsSyncCategory>(synchronizer).SyncItems.Single();
			// The spec sheet folder already matches; only the equipment template folder changes.
			Assert.Equal(new[] { "3D spec sheet OK", "3D equipment template Modified" }, item.Fields.Select(f => f.Name + " " + f.Status));
			string equipmentFolder = Path.Combine(m_projects.TargetFolder, "Equipment Templates");
			Assert.Equal(equipmentFolder, item.Fields[1].NewValue);

			Synchronize(synchronizer);
			// The equipment template path is read from the 3D part as EquipmentSnapshotDirectory.
			Assert.Equal(equipmentFolder, ((PipingProject)Reload().P3DProjectPart).EquipmentSnapshotDirectory);
			Assert.True(Directory.Exists(equipmentFolder));
		}

		[Fact]
		public void WhatAnOptionOrThePreviewLeavesOutStaysAsItIs()
		{
			ProjectSynchronizer synchronizer = m_projects.Presync(c =>
			{
				Options(c.ProjectCategsProps, add: true, remove: false);
				Options(c.DrawingCategsProps, add: true, remove: true);
				Options(c.FileNameFormats, add: true, remove: true, overwrite: false);
				c.WorkHistoryPrompts.Synchronize = true;
				c.P3DPaths.P3DSpecSheetDirectory = true;
			});
			// Removal is off for project categories, so Legacy stays OK rather than Deleted.
			Assert.Equal(new[] { "Client Modified", "Legacy OK", "Site New" }, Items(Category<ProjectCategsPropsSyncCategory>(synchronizer)));
			Assert.Equal(new[] { "Drawing OK", "Area OK", "Legacy Deleted", "Sheet New" }, Category<FileNameFormatSyncCategory>(synchronizer).SyncItems[0].Fields.Select(f => f.Name + " " + f.Status));
			// Only the spec sheet path was requested, so the category holds just that one field.
			Assert.Single(Category<P3DPathsSyncCategory>(synchronizer).SyncItems[0].Fields);

			// unticked in the preview: the new drawing category and the work history prompt
			Category<DrawingCategsPropsSyncCategory>(synchronizer).SyncItems[1].DisabledFromPresnc = true;
			// Item 1 of the drawing categories is the new Issue, and field 0 is the only prompt
			// field.
			Category<WorkHistoryPromptsSyncCategory>(synchronizer).SyncItems[0].Fields[0].DisabledFromPresnc = true;

			Synchronize(synchronizer);
			PnIdProject target = Reload().PnIdProjectPart;
			// Legacy remains because removal was off, and Site is added.
			Assert.Equal(new[] { "General", "Client", "Legacy", "Site" }, target.GetProjectCategoryMetadata().Select(c => c.Name));
			// Issue was unticked, so only the existing categories remain.
			Assert.Equal(new[] { "General", "Revision" }, target.GetDrawingCategoryMetadata().Select(c => c.Name));
			// With overwrite off, Area keeps its length of 3.
			Assert.Equal(3, target.GetFileFormatNames().Single(f => f.Name == "Area").Length);
			// The unticked prompt field leaves the target's Never prompt in place.
			Assert.Equal(WorkHistoryPromptType.Never, target.WorkHistoryPromptType);
		}

		[Fact]
		public void AFailingCategoryIsReportedAndTheOthersStillRun()
		{
			// a file stands where the new drawing folder would be made
			EditTarget("PnId.xml", "dwgDirectory=\"PID DWG\"", "dwgDirectory=\"Drawings\"");
			// A file named PID DWG blocks creating the rebased drawing folder of the same name.
			File.WriteAllText(Path.Combine(m_projects.TargetFolder, "PID DWG"), string.Empty);
			ProjectSynchronizer synchronizer = m_projects.Presync(c =>
			{
				c.Paths.DwgDirectory = true;
				c.WorkHistoryPrompts.Synchronize = true;
			});

			// Synchronize asserts only that no exception was thrown; category errors come back in
			// the result.
			ProjectSyncResult result = Synchronize(synchronizer);
			// Results are found by their category name taken from the resources.
			CategorySyncResult paths = result.CategoriesResults.Single(r => r.CategoryName == PlantToolsResources.PathsText);
			Assert.Equal(SyncResultType.Error, paths.ResultType);
			// The description is the resource message formatted with the folder that could not be
			// created.
			Assert.Equal(string.Format(PlantToolsResources.Msg_FailedToCreateDWGDirectory, Path.Combine(m_projects.TargetFolder, "PID DWG")), paths.ResultDescription);
			Assert.Equal(SyncResultType.Success, result.CategoriesResults.Single(r => r.CategoryName == PlantToolsResources.WorkHistoryPromptsText).ResultType);
			// The prompt change is written despite the Paths failure.
			Assert.Equal(WorkHistoryPromptType.PromptOnClosing, Reload().PnIdProjectPart.WorkHistoryPromptType);
		}

		#region Helpers

		/// <summary>
		/// Every flag is assigned, so a flag left out is set to false, not kept.
		/// </summary>
		private static void Options(OptionsSyncInfo info, bool add = false, bool remove = false, bool overwrite = false)
		{
			info.AddMissingItems = add;
			info.RemoveItemsNotInSource = remove;
			info.OverwriteExistingItems = overwrite;
		}

		/// <summary>
		/// OfType keeps the categories of type T, and Single throws unless there is exactly one.
		/// </summary>
		private static SyncCategoryBase Category<T>(ProjectSynchronizer synchronizer) => synchronizer.SyncCategories.OfType<T>().Cast<SyncCategoryBase>().Single();

		/// <summary>
		/// Prints each item as "name status".
		/// </summary>
		private static string[] Items(SyncCategoryBase category) => category.SyncItems.Select(i => i.Name + " " + i.Status).ToArray();

		/// <summary>
		/// The fields of a category item: the property named by each, with its status.
		/// </summary>
		private static string[] Fields(SyncItem item) => item.Fields.Select(f => (f.NewValue ?? f.ActualValue) + " " + f.Status).ToArray();

		private ProjectSyncResult Synchronize(ProjectSynchronizer synchronizer)
		{
			// Backup is switched off on the built synchronizer just before it runs.
			synchronizer.Configuration.Backup = false;
			ProjectSyncResult result = synchronizer.Synchronize(string.Empty, false);
			// Only an exception fails here; a category's Error result does not.
			Assert.Null(result.Exception);
			return result;
		}

		/// <summary>
		/// A new SyncPlantProject on the target's project file reads what the sync wrote.
		/// </summary>
		private SyncPlantProject Reload() => new SyncPlantProject(m_projects.Target);

		/// <summary>
		/// Plain text replacement over the whole file; if oldText is not found, the file is written
		/// back unchanged.
		/// </summary>
		private void EditTarget(string file, string oldText, string newText)
		{
			string path = Path.Combine(m_projects.TargetFolder, file);
			File.WriteAllText(path, File.ReadAllText(path).Replace(oldText, newText));
		}

		#endregion
	}
}
