/*
 * Synchronizes settings from one source plant project into one target project folder. The
 * constructor opens the target, rejects unsupported versions, and builds one sync category object
 * per section enabled in the SyncConfiguration. Each category receives this synchronizer, so it
 * can reach the source, the target and the configuration through the properties. The work runs in
 * three stages: Presync asks each category to prepare, GetPresyncResult groups the categories into
 * a display tree, and Synchronize backs up the target, applies path categories before the rest,
 * saves, and tries to restore the project if saving fails. Category status messages are forwarded
 * through StatusEvent, and Close releases the target project.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Wraps one target project together with its sync categories and its load error. A failed load
    /// does not throw; the error is kept, and every later public call checks IsErrorState and
    /// degrades to an error result.
    /// </summary>
    internal class ProjectSynchronizer
    {
        #region Methods
        /// <summary>
        /// The constructor never throws on a bad target. If opening fails, the exception is stored.
        /// If the version check fails, a PlantSyncException is stored instead. In both cases
        /// m_tgtProject ends up null, so no categories are created.
        /// </summary>
        public ProjectSynchronizer(SyncPlantProject srcProject, string tgtProjectPath, SyncConfiguration configuration)
        {
            this.m_srcProject = srcProject;
            this.m_tgtProjectPath = tgtProjectPath;
            this.m_configuration = configuration;
            try
            {
                // Opening the target can throw, for example on a missing or locked project file,
                // and the catch below turns that into error state.
                this.m_tgtProject = new SyncPlantProject(tgtProjectPath);
                // A target at any version other than the supported one is treated as unusable. The
                // error is recorded and the project is closed and dropped, so IsErrorState becomes
                // true.
                if (this.m_tgtProject.Version != SyncPlantProject.CurrentSupportedProjectVersion)
                {
                    this.m_error = new PlantSyncException(PlantToolsResources.SyncEx_InvalidProjectVersion);
                    this.m_tgtProject.Close();
                    this.m_tgtProject = null;
                }
            }
            catch (Exception ex)
            {
                // The path is logged because no project object exists to supply a name when
                // loading fails.
                Log.Error("[ProjectSynchronizer] - cannot load project: " + tgtProjectPath, ex);

                this.m_tgtProject = null;
                this.m_error = ex;
            }
            finally
            {
                // This runs after both the success path and the two failure paths. Categories are
                // built only when the target was opened and passed the version check, so an
                // errored synchronizer has an empty category collection.
                if (this.m_tgtProject != null)
                {
                    this.CreateSyncCategories();
                }
            }
        }

        /// <summary>
        /// Raised on behalf of the categories through OnSyncCateg_StatusEvent, with this
        /// synchronizer as the sender.
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusEvent;
        #endregion

        #region Properties
        internal SyncConfiguration Configuration
        {
            get { return this.m_configuration; }
        }

        internal SyncPlantProject SourceProject
        {
            get { return this.m_srcProject; }
        }

        internal SyncPlantProject TargetProject
        {
            get { return this.m_tgtProject; }
        }

        /// <summary>
        /// Requires both a stored error and no target project. A target closed through Close has no
        /// error, so it does not count as error state.
        /// </summary>
        internal bool IsErrorState
        {
            get { return this.m_error != null && this.m_tgtProject == null; }
        }

        internal Exception Error
        {
            get { return this.m_error; }
        }

        internal string ErrorDescription
        {
            // Returns an empty string rather than null when there is no error, so it can be shown
            // or passed directly to ProjectPresyncResult.
            get { return (this.m_error == null) ? String.Empty : this.m_error.Message; }
        }

        /// <summary>
        /// Returns a fresh read-only wrapper on each call. Callers cannot add or remove categories,
        /// but the wrapper reads the live collection rather than a copy.
        /// </summary>
        internal ReadOnlyCollection<SyncCategoryBase> SyncCategories
        {
            get { return new ReadOnlyCollection<SyncCategoryBase>(this.m_syncCategories); }
        }

        /// <summary>
        /// Compares the symbol and style cache file the target will use after sync with the
        /// source's cache file. If the paths category has a new cache file, that file is used;
        /// otherwise the target's current setting is used.
        /// </summary>
        internal bool IsProjSymbolStyleSynchronised
        {
            get
            {
                // Lookups in m_syncCategories are by category type, so each Contains check guards
                // the matching type indexer on the next line.
                var newSymbStyleCache = (this.m_syncCategories.Contains(typeof(PathsSyncCategory))) ?
                    (this.m_syncCategories[typeof(PathsSyncCategory)] as PathsSyncCategory).NewSymbolAndStyleCacheFile : String.Empty;
                // A null or empty value from the paths category means no new cache file is
                // planned, so the comparison falls back to the target's existing file.
                if (String.IsNullOrEmpty(newSymbStyleCache))
                    newSymbStyleCache = ((Project)this.m_tgtProject.PnIdProjectPart).SymbolAndStyleCacheFile;
                var srcSymbSryleCache = ((Project)this.m_srcProject.PnIdProjectPart).SymbolAndStyleCacheFile;
                // Equality is decided by PathHelper.AreFilePathsEqual and not by plain string
                // comparison.
                return PathHelper.AreFilePathsEqual(srcSymbSryleCache, newSymbStyleCache);
            }
        }

        /// <summary>
        /// Returns null when the paths category is not configured; callers must treat null as "no
        /// new path".
        /// </summary>
        internal string NewReportsPath
        {
            get
            {
                return (this.m_syncCategories.Contains(typeof(PathsSyncCategory))) ? (this.m_syncCategories[typeof(PathsSyncCategory)] as PathsSyncCategory).NewReportsPath : null;
            }
        }

        internal string NewImportExportPath
        {
            get
            {
                return (this.m_syncCategories.Contains(typeof(PathsSyncCategory))) ? (this.m_syncCategories[typeof(PathsSyncCategory)] as PathsSyncCategory).NewImportExportPath : null;
            }
        }

        /// <summary>
        /// Same pattern as NewImportExportPath, but read from the P3D paths category.
        /// </summary>
        internal string P3DImportExportPath
        {
            get
            {
                return (this.m_syncCategories.Contains(typeof(P3DPathsSyncCategory))) ? (this.m_syncCategories[typeof(P3DPathsSyncCategory)] as P3DPathsSyncCategory).P3DImportExportPath : null;
            }
        }

        /// <summary>
        /// Returns true at the first category reporting changes and false for an empty collection,
        /// so an errored synchronizer never has changes. Synchronize relies on this to skip backup
        /// and saving entirely.
        /// </summary>
        internal bool HasChanges
        {
            get
            {
                foreach (SyncCategoryBase categ in this.m_syncCategories)
                {
                    // Each category is read through the SyncCategory type, because HasChanges is
                    // reached on that type rather than on SyncCategoryBase.
                    SyncCategory sc = categ as SyncCategory;
                    if (sc.HasChanges)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Guards against a missing SelectionLists section before reading AddMissingItems, so a
        /// configuration without that section yields false.
        /// </summary>
        internal bool AreMissingSelectionListsAdded
        {
            get { return this.m_configuration.SelectionLists != null && this.m_configuration.SelectionLists.AddMissingItems; }
        }

        /// <summary>
        /// Builds a two- or three-level tree of result items for display. Top-level groups are
        /// general settings, P&amp;ID drawing settings, P3D drawing settings, plant reporter, link
        /// and spec-driven settings, and each gets one child per configured category. Project
        /// details is nested under general settings rather than listed at the top level. For
        /// example, with only WorkHistoryPromptsSyncCategory and PathsSyncCategory configured, the
        /// result has general settings → project details → work history prompts, then P&amp;ID
        /// drawing settings → paths.
        /// </summary>
        internal ProjectPresyncResult GetPresyncResult()
        {
            // An errored target produces a result that carries only the path and the error
            // message, with no category tree.
            if (this.IsErrorState)
                return new ProjectPresyncResult(this.m_tgtProjectPath, this.ErrorDescription);

            // Top-level groups are added to this list in a fixed order, so the display order does
            // not depend on the order in which categories were created.
            List<PresyncResultItem> categories = new List<PresyncResultItem>();

            // All group nodes are created up front and dropped later if they end up with no
            // children.
            PresyncResultItem generalSetts = new PresyncResultItem(PlantToolsResources.GeneralSettingsText);
            PresyncResultItem pidDwgSetts = new PresyncResultItem(PlantToolsResources.PIDDwgSettings);
            PresyncResultItem projDetails = new PresyncResultItem(PlantToolsResources.ProjectDetailsText);
            PresyncResultItem p3dDwgSetts = new PresyncResultItem(PlantToolsResources.P3DDwgSettings);
            PresyncResultItem plantReporterSetts = new PresyncResultItem(PlantToolsResources.PlantReporterSettings);
            PresyncResultItem linkSetts = new PresyncResultItem(PlantToolsResources.LinkSettings);
            PresyncResultItem specDrivenSetts = new PresyncResultItem(PlantToolsResources.SpecDrivenSettings);

            // Each block below adds a child only when that category type exists, so categories
            // switched off in the configuration simply do not appear.
            if (this.m_syncCategories.Contains(typeof(WorkHistoryPromptsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.WorkHistoryPromptsText, this.m_syncCategories[typeof(WorkHistoryPromptsSyncCategory)]);
                projDetails.AddChild(item);
            }

            if (this.m_syncCategories.Contains(typeof(GenPathsFileLocSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.GeneralPathsAndFileLocationsText, this.m_syncCategories[typeof(GenPathsFileLocSyncCategory)]);
                projDetails.AddChild(item);
            }

            if (this.m_syncCategories.Contains(typeof(ProjectCategsPropsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.ProjectPropertiesText, this.m_syncCategories[typeof(ProjectCategsPropsSyncCategory)]);
                projDetails.AddChild(item);
            }

            // Drawing Details
            if (this.m_syncCategories.Contains(typeof(DrawingCategsPropsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.DrawingPropertiesText, this.m_syncCategories[typeof(DrawingCategsPropsSyncCategory)]);
                generalSetts.AddChild(item);
            }

            // Filename Format
            if (this.m_syncCategories.Contains(typeof(FileNameFormatSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.FileNameFormat, this.m_syncCategories[typeof(FileNameFormatSyncCategory)]);
                generalSetts.AddChild(item);
            }

            if (this.m_syncCategories.Contains(typeof(LineSettingsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.LineSettingsText, this.m_syncCategories[typeof(LineSettingsSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }

            // PIDExportImport
            if (this.m_syncCategories.Contains(typeof(ExportImportSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.ExportImportSettingsText, this.m_syncCategories[typeof(ExportImportSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }
            
            // PIDPaths
            if (this.m_syncCategories.Contains(typeof(PathsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.PathsText, this.m_syncCategories[typeof(PathsSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }

            // PID Reports
            if (this.m_syncCategories.Contains(typeof(ReportsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.ProjectReportsText, this.m_syncCategories[typeof(ReportsSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }

            // PIDViews
            if (this.m_syncCategories.Contains(typeof(ViewsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.DataManagerConfigText, this.m_syncCategories[typeof(ViewsSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }

            // Virtual Folders
            if (this.m_syncCategories.Contains(typeof(VirtualFolderSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.ProjectFolderStructureText, this.m_syncCategories[typeof(VirtualFolderSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }

            // Selection Lists
            if (this.m_syncCategories.Contains(typeof(SelectionListsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.SelectionListsText, this.m_syncCategories[typeof(SelectionListsSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }

            // DrawingHistoryStatus
            if (this.m_syncCategories.Contains(typeof(DrawingHistoryStatusSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.DrawingHistoryStatusText, this.m_syncCategories[typeof(DrawingHistoryStatusSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }

            // Validation Settings
            if (this.m_syncCategories.Contains(typeof(ValidationSettingsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.ValidationSettingsText, this.m_syncCategories[typeof(ValidationSettingsSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }

            // PID Classes
            if (this.m_syncCategories.Contains(typeof(ClassesSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.PIDClassesText, this.m_syncCategories[typeof(ClassesSyncCategory)]);
                pidDwgSetts.AddChild(item);
            }

            // P3DExportImport
            if (this.m_syncCategories.Contains(typeof(P3DExportImportSyncCategory)))
            {
                // P&ID and P3D reuse the same labels for export/import, paths, data manager
                // configuration and selection lists. The parent group is what tells them apart.
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.ExportImportSettingsText, this.m_syncCategories[typeof(P3DExportImportSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }
            
            // P3DPaths
            if (this.m_syncCategories.Contains(typeof(P3DPathsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.PathsText, this.m_syncCategories[typeof(P3DPathsSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }

            // P3D Layer And Color Settings
            if (this.m_syncCategories.Contains(typeof(P3DLayerColorSettingsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.LayerAndColorSettingsText, this.m_syncCategories[typeof(P3DLayerColorSettingsSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }

            // P3DViews
            if (this.m_syncCategories.Contains(typeof(P3DViewsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.DataManagerConfigText, this.m_syncCategories[typeof(P3DViewsSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }

            // P3D Selection Lists
            if (this.m_syncCategories.Contains(typeof(P3DSelectionListsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.SelectionListsText, this.m_syncCategories[typeof(P3DSelectionListsSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }

            // P3D Pipe Connection Settings
            if (this.m_syncCategories.Contains(typeof(P3DPipingConnectionSettingsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.PipingConnectionSettingsText, this.m_syncCategories[typeof(P3DPipingConnectionSettingsSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }

            // P3D PnID Object Mapping
            if (this.m_syncCategories.Contains(typeof(P3DPnIDObjectMappingSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.PnIDObjectMappingText, this.m_syncCategories[typeof(P3DPnIDObjectMappingSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }

            // P3D Spec Update Settings
            if (this.m_syncCategories.Contains(typeof(P3DSpecUpdateSettingsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.SpecUpdateSettingsText, this.m_syncCategories[typeof(P3DSpecUpdateSettingsSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }

            // P3D Miscellaneous Settings
            if (this.m_syncCategories.Contains(typeof(P3DMiscellaneousSettingsSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.MiscellaneousSettingsText, this.m_syncCategories[typeof(P3DMiscellaneousSettingsSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }

            // P3D Classes
            if (this.m_syncCategories.Contains(typeof(P3DClassesSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.P3DClassesText, this.m_syncCategories[typeof(P3DClassesSyncCategory)]);
                p3dDwgSetts.AddChild(item);
            }

            // PlantReporterFile
            if (this.m_syncCategories.Contains(typeof(PlantReporterFileSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.PlantReporterFileText, this.m_syncCategories[typeof(PlantReporterFileSyncCategory)]);
                plantReporterSetts.AddChild(item);
            }

            // LinkFile
            if (this.m_syncCategories.Contains(typeof(LinkFileSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.LinkFileText, this.m_syncCategories[typeof(LinkFileSyncCategory)]);
                linkSetts.AddChild(item);
            }

            // SpecDrivenFile
            if (this.m_syncCategories.Contains(typeof(SpecDrivenFileSyncCategory)))
            {
                PresyncResultItem item = new PresyncResultItem(PlantToolsResources.SpecDrivenFileText, this.m_syncCategories[typeof(SpecDrivenFileSyncCategory)]);
                specDrivenSetts.AddChild(item);
            }

            // Project details must be attached before the general settings count is checked, so
            // that a general group holding only project details still appears.
            if (projDetails.Children.Count > 0)
                generalSetts.AddChild(projDetails);

            // Empty groups are skipped; if no category is configured, the result holds an empty
            // list rather than empty headings.
            if (generalSetts.Children.Count > 0)
                categories.Add(generalSetts);

            if (pidDwgSetts.Children.Count > 0)
                categories.Add(pidDwgSetts);

            if (p3dDwgSetts.Children.Count > 0)
                categories.Add(p3dDwgSetts);

            if (plantReporterSetts.Children.Count > 0)
                categories.Add(plantReporterSetts);

            if (linkSetts.Children.Count > 0)
                categories.Add(linkSetts);

            if (specDrivenSetts.Children.Count > 0)
                categories.Add(specDrivenSetts);

            return new ProjectPresyncResult(this.m_tgtProjectPath, categories);
        }

        /// <summary>
        /// Uses the loaded project's name when possible. In error state it builds a label from the
        /// last two path components of the requested target path, and falls back to a generic
        /// invalid-project message when that yields nothing.
        /// </summary>
        internal string GetTargetProjectName()
        {
            if (!this.IsErrorState)
                return this.m_tgtProject.Name;

            string projName = PathHelper.GetLastTwoComponents(this.m_tgtProjectPath);
            return String.IsNullOrEmpty(projName) ? PlantToolsResources.Msg_InvalidProject : projName;
        }

        /// <summary>
        /// Runs each category's preparation once. The P3D paths, paths and general paths categories
        /// run first, in that order, because they change the paths the other categories work from.
        /// The loop then skips them, since their PresyncDone is already set.
        /// </summary>
        internal void Presync()
        {
            if (this.IsErrorState)
                return;

            // the sync of project paths category syncs also the paths
            // therefore on project path sync we sync the paths as well
            if (this.m_syncCategories.Contains(typeof(P3DPathsSyncCategory)))
                this.m_syncCategories[typeof(P3DPathsSyncCategory)].Presync();

            // Neither of the two calls above checks the cancel flag, so both path categories
            // always prepare once Presync is entered on a healthy target.
            if (this.m_syncCategories.Contains(typeof(PathsSyncCategory)))
                this.m_syncCategories[typeof(PathsSyncCategory)].Presync();

            if (this.m_syncCategories.Contains(typeof(GenPathsFileLocSyncCategory)))
                this.m_syncCategories[typeof(GenPathsFileLocSyncCategory)].Presync();

            // Each element is read as SyncCategory here, not SyncCategoryBase, because the foreach
            // casts it.
            foreach (SyncCategory categ in this.m_syncCategories)
            {
                // PresyncCacel is static on SyncCategoryBase, so one cancel stops the remaining
                // categories of every synchronizer that checks it. It is only checked between
                // categories, not during one.
                if (SyncCategoryBase.PresyncCacel == true)
                    break;
                else if (!categ.PresyncDone)
                    categ.Presync();
            }
        }

        /// <summary>
        /// Applies all configured categories to the target and saves it, in this order: error and
        /// no-change checks, optional backup, a temporary restore point when needed, path
        /// categories, remaining categories, then save. Failures before any category runs return an
        /// error result with the target untouched. A failed save triggers a restore attempt from
        /// the restore point.
        /// </summary>
        internal ProjectSyncResult Synchronize(string backupFileNameFormat, bool archiveBackupFile)
        {
            // The result is named before the error check, so an errored target still reports a
            // readable name through GetTargetProjectName.
            ProjectSyncResult res = new ProjectSyncResult(this.GetTargetProjectName());

            if (this.IsErrorState)
            {
                res.SetErrorState(this.m_error);
                return res;
            }

            // With nothing to change, the method returns an empty result without making a backup
            // or saving.
            if (!this.HasChanges)
                return res;

            // A backup failure stops the sync before any category modifies the target, and the
            // backup's exception becomes the result's error.
            string archivePath = null;
            if (this.m_configuration.Backup)
            {
                try
                {
                    archivePath = this.Backup(backupFileNameFormat, archiveBackupFile);
                }
                catch (Exception ex)
                {
                    Log.Error("[Synchronize] - backup exception", ex);

                    res.SetErrorState(ex);

                    return res;
                }
            }

            // have a tmp backup which we can restore if saving fails after modifying the project
            string projPathToRevertTo = null;
            bool projPathInTmp = false;
            // A non-archived backup is a plain project folder and can serve directly as the
            // restore point. An archived backup, or no backup at all, needs a separate temporary
            // copy instead.
            if (!String.IsNullOrEmpty(archivePath) && !archiveBackupFile)
            {
                projPathToRevertTo = archivePath;
            }
            else
            {
                // The temporary copy goes into a new randomly named folder under the system temp
                // path, so separate runs do not collide.
                try
                {
                    projPathToRevertTo = Path.GetTempPath();
                    projPathToRevertTo = Path.Combine(projPathToRevertTo, Path.GetRandomFileName());
                    
                    Backup backup = new Backup(projPathToRevertTo, false, null);
                    this.m_tgtProject.BackupProject(backup);
                    backup.Commit();

                    // Set only after Commit succeeds, so the cleanup in the finally block deletes
                    // only a temporary copy that was fully written.
                    projPathInTmp = true;
                }
                catch (Exception ex)
                {
                    // A failure here is only logged and the sync continues, meaning a later failed
                    // save may have nothing valid to restore from.
                    Log.Error("[Synchronize] - Failed to backup project to temporary location", ex);
                }
            }

            // first the project paths must be synced so they match our expectations on all sync categories
            // BUT the paths sync must come after backup as it will modify project parameters so that if we
            // sync project parameters before the paths we will modify the old project files - so the sync
            // will have made changes to the old configuration
            SyncCategoryBase projPathsCateg = null;
            // Categories with IsException set are not synchronized and add no entry to the result.
            if (this.m_syncCategories.Contains(typeof(PathsSyncCategory)))
            {
                projPathsCateg = this.m_syncCategories[typeof(PathsSyncCategory)];
                if (!projPathsCateg.IsException)
                {
                    CategorySyncResult projPathResult = projPathsCateg.Synchronize();
                    res.AddCategorySyncResult(projPathResult);
                }
            }

            SyncCategoryBase genPathsCateg = null;
            if (this.m_syncCategories.Contains(typeof(GenPathsFileLocSyncCategory)))
            {
                genPathsCateg = this.m_syncCategories[typeof(GenPathsFileLocSyncCategory)];
                if (!genPathsCateg.IsException)
                {
                    CategorySyncResult genPathsResult = genPathsCateg.Synchronize();
                    res.AddCategorySyncResult(genPathsResult);
                }
            }
            
            // Categories are compared by reference so that the two path categories already applied
            // above are not synchronized a second time. The P3D paths category gets no special
            // ordering here and runs within this loop.
            foreach (SyncCategoryBase categ in this.m_syncCategories)
            {
                if (categ != projPathsCateg && categ != genPathsCateg && !categ.IsException)
                {
                    CategorySyncResult categRes = categ.Synchronize();
                    res.AddCategorySyncResult(categRes);
                }
            }

            // The project is written only once, after all categories have run. A category failure
            // does not stop the save, because each category reports through its own result.
            try
            {
                // Exclusive mode is released only after a successful save. The catch below
                // releases it too, so both paths leave the project unlocked.
                this.m_tgtProject.Save();
                this.m_tgtProject.SetExclusiveMode(false);
            }
            catch (Exception ex)
            {
                // The project is unlocked and closed before restoring, so the restore can replace
                // its files.
                this.m_tgtProject.SetExclusiveMode(false);
                this.m_tgtProject.Close();

                // try to revert
                try
                {
                    // projPathToRevertTo is the backup folder, the temporary copy, or a temp path
                    // whose copy failed; a failed restore is only logged.
                    this.m_tgtProject.RestoreProject(projPathToRevertTo);
                }
                catch (Exception exRevert)
                {
                    Log.Error("[Synchronize] - Failed to restore project", exRevert);
                }

                Log.Error("[Synchronize] - exception", ex);
                // The save error is wrapped with a resource message that includes the original
                // message and keeps the original as the inner exception.
                res.SetErrorState(new PlantSyncException(
                    String.Format(PlantToolsResources.SyncEx_CannotSaveModifiedTargetProject, ex.Message), ex));
            }finally
            {
                // delete the backup in tmp
                try
                {
                    // Only the temporary copy made by this method is deleted. A non-archived user
                    // backup used as the restore point is kept, because projPathInTmp stays false
                    // in that case.
                    if (projPathInTmp &&
                        !String.IsNullOrEmpty(projPathToRevertTo) &&
                        Directory.Exists(projPathToRevertTo))
                        Directory.Delete(projPathToRevertTo, true);
                }
                catch (Exception ex)
                {
                    // A cleanup failure is only a warning, so it never turns a successful sync
                    // into an error.
                    Log.Warn("[Synchronize] - failed to delete tmp folder", ex);
                }
            }

            return res;
        }

        /// <summary>
        /// Returns the folder that contains the source project file, not the file itself.
        /// </summary>
        internal string GetSourceProjectPath()
        {
            return Path.GetDirectoryName(this.m_srcProject.FilePath);
        }

        /// <summary>
        /// Reads m_tgtProject directly, so it works only while a target is loaded.
        /// </summary>
        internal string GetTargetProjectPath()
        {
            return Path.GetDirectoryName(this.m_tgtProject.FilePath);
        }

        /// <summary>
        /// Can be called more than once; after the first call the target is null and later calls do
        /// nothing.
        /// </summary>
        internal void Close()
        {
            if (null != this.m_tgtProject)
            {
                this.m_tgtProject.Close();
                this.m_tgtProject = null;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Creates one category per configuration section whose Synchronize flag is set. Each
        /// category receives this synchronizer and its own configuration section. Every category is
        /// registered through AddCategory so its status events are forwarded. Each section is read
        /// without a null check, so each must exist in the configuration.
        /// </summary>
        private void CreateSyncCategories()
        {
            if (this.m_configuration.ProjectCategsProps.Synchronize)
            {
                ProjectCategsPropsSyncCategory syncCateg =
                    new ProjectCategsPropsSyncCategory(this, this.m_configuration.ProjectCategsProps);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.DrawingCategsProps.Synchronize)
            {
                DrawingCategsPropsSyncCategory syncCateg =
                    new DrawingCategsPropsSyncCategory(this, this.m_configuration.DrawingCategsProps);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.LineSettings.Synchronize)
            {
                LineSettingsSyncCategory syncCateg =
                    new LineSettingsSyncCategory(this, this.m_configuration.LineSettings);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.WorkHistoryPrompts.Synchronize)
            {
                WorkHistoryPromptsSyncCategory syncCateg =
                    new WorkHistoryPromptsSyncCategory(this, this.m_configuration.WorkHistoryPrompts);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.Paths.Synchronize)
            {
                PathsSyncCategory syncCateg =
                    new PathsSyncCategory(this, this.m_configuration.Paths);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3DPaths.Synchronize)
            {
                P3DPathsSyncCategory syncCateg =
                    new P3DPathsSyncCategory(this, this.m_configuration.P3DPaths);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.Reports.Synchronize)
            {
                ReportsSyncCategory syncCateg =
                    new ReportsSyncCategory(this, this.m_configuration.Reports);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.ExportImportSettings.Synchronize)
            {
                ExportImportSyncCategory syncCateg =
                    new ExportImportSyncCategory(this, this.m_configuration.ExportImportSettings);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3DExportImportSettings.Synchronize)
            {
                P3DExportImportSyncCategory syncCateg =
                    new P3DExportImportSyncCategory(this, this.m_configuration.P3DExportImportSettings);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.Views.Synchronize)
            {
                ViewsSyncCategory syncCateg =
                    new ViewsSyncCategory(this, this.m_configuration.Views);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3DViews.Synchronize)
            {
                P3DViewsSyncCategory syncCateg =
                    new P3DViewsSyncCategory(this, this.m_configuration.P3DViews);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.SelectionLists.Synchronize)
            {
                SelectionListsSyncCategory syncCateg =
                    new SelectionListsSyncCategory(this, this.m_configuration.SelectionLists);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3DSelectionLists.Synchronize)
            {
                P3DSelectionListsSyncCategory syncCateg =
                    new P3DSelectionListsSyncCategory(this, this.m_configuration.P3DSelectionLists);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.DrawingHistoryStatus.Synchronize)
            {
                DrawingHistoryStatusSyncCategory syncCateg =
                    new DrawingHistoryStatusSyncCategory(this, this.m_configuration.DrawingHistoryStatus);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.ValidationSettings.Synchronize)
            {
                ValidationSettingsSyncCategory syncCateg =
                    new ValidationSettingsSyncCategory(this, this.m_configuration.ValidationSettings);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.VirtualFolders.Synchronize)
            {
                VirtualFolderSyncCategory syncCateg =
                    new VirtualFolderSyncCategory(this, this.m_configuration.VirtualFolders);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.PidClasses.Synchronize)
            {
                ClassesSyncCategory syncCateg =
                    new ClassesSyncCategory(this, this.m_configuration.PidClasses);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.PlantReporterFile.Synchronize)
            {
                PlantReporterFileSyncCategory syncCateg =
                    new PlantReporterFileSyncCategory(this, this.m_configuration.PlantReporterFile);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.LinkFile.Synchronize)
            {
                LinkFileSyncCategory syncCateg =
                    new LinkFileSyncCategory(this, this.m_configuration.LinkFile);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.SpecDrivenFile.Synchronize)
            {
                SpecDrivenFileSyncCategory syncCateg =
                    new SpecDrivenFileSyncCategory(this, this.m_configuration.SpecDrivenFile);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.GenPathsAndFileLocations.Synchronize)
            {
                GenPathsFileLocSyncCategory syncCateg =
                    new GenPathsFileLocSyncCategory(this, this.m_configuration.GenPathsAndFileLocations);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3DLayerAndColorSettings.Synchronize)
            {
                P3DLayerColorSettingsSyncCategory syncCateg =
                    new P3DLayerColorSettingsSyncCategory(this, this.m_configuration.P3DLayerAndColorSettings);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3DPipeConnectionSettings.Synchronize)
            {
                P3DPipingConnectionSettingsSyncCategory syncCateg =
                    new P3DPipingConnectionSettingsSyncCategory(this, this.m_configuration.P3DPipeConnectionSettings);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3DPnIDObjectMapping.Synchronize)
            {
                P3DPnIDObjectMappingSyncCategory syncCateg =
                    new P3DPnIDObjectMappingSyncCategory(this, this.m_configuration.P3DPnIDObjectMapping);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3DSpecUpdateSettings.Synchronize)
            {
                P3DSpecUpdateSettingsSyncCategory syncCateg =
                    new P3DSpecUpdateSettingsSyncCategory(this, this.m_configuration.P3DSpecUpdateSettings);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3DMiscellaneousSettings.Synchronize)
            {
                P3DMiscellaneousSettingsSyncCategory syncCateg =
                    new P3DMiscellaneousSettingsSyncCategory(this, this.m_configuration.P3DMiscellaneousSettings);
                this.AddCategory(syncCateg);
            }

            if (this.m_configuration.P3dClasses.Synchronize)
            {
                P3DClassesSyncCategory syncCateg =
                    new P3DClassesSyncCategory(this, this.m_configuration.P3dClasses);
                this.AddCategory(syncCateg);
            }
            if (this.m_configuration.FileNameFormats.Synchronize)
            {
                FileNameFormatSyncCategory syncCateg =
                    new FileNameFormatSyncCategory(this, this.m_configuration.FileNameFormats);
                this.AddCategory(syncCateg);
            }
        }

        /// <summary>
        /// Adds the category to the type-keyed collection and subscribes to its status event. The
        /// subscription is what lets category progress reach listeners of this synchronizer's
        /// StatusEvent.
        /// </summary>
        private void AddCategory(SyncCategory syncCateg)
        {
            this.m_syncCategories.Add(syncCateg);
            syncCateg.StatusEvent += new EventHandler<StatusEventArgs>(this.OnSyncCateg_StatusEvent);
        }

        /// <summary>
        /// Relays a category status message to listeners of StatusEvent, replacing the sender with
        /// this synchronizer.
        /// </summary>
        private void OnSyncCateg_StatusEvent(object sender, StatusEventArgs e)
        {
            // No messages are forwarded once the target is in error state.
            if (this.IsErrorState)
                return;

            if (this.StatusEvent != null)
            {
                // Detail messages are passed through unchanged; top-level messages are rewritten
                // below to name the target project.
                if (e.IsDetailStatus)
                {
                    this.StatusEvent.Invoke(this, e);
                }
                else
                {
                    // Prefixes the message with the target project's name, for example status
                    // "Updating paths" on project "Unit1" becomes "Unit1: Updating paths", and
                    // passes false as the second argument.
                    StatusEventArgs newEvtArgs = new StatusEventArgs(this.m_tgtProject.Name + ": " + e.CurrentStatus, false);
                    this.StatusEvent.Invoke(this, newEvtArgs);
                }
            }
        }

        /// <summary>
        /// Writes a backup of the target to a path computed from the format string, the target's
        /// parent folder, the project name and the configuration name, and returns that path. A
        /// BackupException is rethrown as a PlantSyncException; other exceptions propagate
        /// unchanged to Synchronize.
        /// </summary>
        private string Backup(string backupFileNameFormat, bool archiveBackupFile)
        {
            try
            {
                // This parent folder is both the base for the computed backup path and the base
                // against which that path is split below.
                string projParentFolderPath = PathHelper.RemoveLastComponent(this.m_tgtProject.FilePath);
                string path = Helpers.ComputeBackupPath(backupFileNameFormat, projParentFolderPath, this.m_tgtProject.Name, this.m_configuration.Name, archiveBackupFile);
                // The second argument chooses between an archive file and a plain folder copy, so
                // the same path can name either one.
                Backup backup = new Backup(path, archiveBackupFile, null);
                this.m_tgtProject.BackupProject(backup);
                backup.Commit();

                // create a place-holder file next to the pspid file so
                // that when looking at the project dir files from outside 
                // the backup dir is known not to be a real project dir
                if (!archiveBackupFile)
                {
                    // the first component is the prod id - because the format is [<prodId>\<projName>_<prodId>_<suffix>]
                    // the rest are path elements - sub folder <projName>_<prodId>_<suffix> which holds the pspid
                    var list = path.Substring(projParentFolderPath.Length + 1).Split('\\', Path.DirectorySeparatorChar);

                    // The backup path is made relative by skipping the parent folder and one
                    // separator, then split on both separator styles. The first component becomes
                    // both the folder and the file name of the placeholder. For example, parent
                    // "C:\P" and backup "C:\P\Bk\Unit1_Bk_2" give relative "Bk\Unit1_Bk_2", first
                    // component "Bk", and placeholder "C:\P\Bk\Bk.backup".
                    string placeHolderPath = Path.Combine(projParentFolderPath, Path.Combine(list[0], list[0] + ".backup"));
                    // An existing placeholder is left untouched, so repeated backups into the same
                    // folder create it only once.
                    if (!File.Exists(placeHolderPath))
                    {
                        using (StreamWriter sw = File.CreateText(placeHolderPath))
                        {
                            sw.WriteLine("Placeholder");
                        }
                    }
                }

                return path;
            }
            catch (BackupException ex)
            {
                // The message is formatted from a resource, the inner exception is kept, and any
                // partly written backup is left where it is.
                throw new PlantSyncException(
                    String.Format(PlantToolsResources.Msg_BackupError, ex.Message), ex);
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Type-keyed collection of the active categories; it is filled only by
        /// CreateSyncCategories through AddCategory and is empty when the target failed to load.
        /// </summary>
        private readonly CategoriesCollection m_syncCategories = new CategoriesCollection();

        /// <summary>
        /// Set only in the constructor, from either the version check or the load exception, and
        /// null when the target loaded.
        /// </summary>
        private readonly Exception m_error;

        private readonly SyncPlantProject m_srcProject;
        private readonly string m_tgtProjectPath;
        /// <summary>
        /// Not readonly because failed version checks and Close set it to null; many members read
        /// it without a null check and rely on IsErrorState being checked first.
        /// </summary>
        private SyncPlantProject m_tgtProject;
        private readonly SyncConfiguration m_configuration;

        /// <summary>
        /// Fetches the logger from LogHelper on every access instead of caching it in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        #endregion
    }
}
