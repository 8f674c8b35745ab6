/*
 * Compares five path settings of the P&ID part of the source and target projects and writes the
 * chosen ones into the target. PresyncInternal runs first. It builds one SyncItem and stores it at
 * index 0 of m_items. It then adds one field for each path the PathsSyncInfo enables, and keeps
 * each differing source value in a private field. SynchronizeInternal later walks that item's
 * fields and writes the kept value for each Modified field that is not disabled, creating the
 * folder for the three directory settings. Field names are resource texts, and that is how the two
 * passes pair a field with its kept value.
 */
using System.IO;

namespace FenroNor.PlantSync
{
    using System;
    using System.Windows.Forms;

    using log4net;

    using Autodesk.ProcessPower.DataLinks;
    using Autodesk.ProcessPower.ProjectManager;

    using FenroNor.PlantSyncCommon;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;


    /// <summary>
    /// Implements the sorted list of items in the Path category.
    /// </summary>
    internal class PathsSyncCategory : SyncCategory
    {
        #region Constructor.

        /// <summary>
        /// Initializes an instance of the class.
        /// </summary>
        /// <param name="syncMng">ProjectSynchronizer instance.</param>
        /// <param name="syncInfo">The data item to be included in this synchronization category.</param>
        internal PathsSyncCategory(ProjectSynchronizer syncMng, PathsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }
        #endregion

        #region Private Properties.

        /// <summary>  
        /// Returns an instance of the global log4net.
        /// </summary>  
        private static ILog Log
        {
            // Each read calls LogHelper.Log() again; nothing is cached in this class.
            get
            {
                return LogHelper.Log();
            }
        }
        #endregion

        /// <summary>
        /// Returns the name of this synchronization category.
        /// </summary>
        public override string DisplayName
        {
            get { return PlantToolsResources.PathsText; }
        }

        /// <summary>
        /// Returns the value indicating if this synchronization item has sub-items or not.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }

        /// <summary>
        /// Holds the source value only when PresyncInternal found the symbol and style cache file
        /// different from the target's. Otherwise it stays null, the same rule as for the other
        /// four New properties below.
        /// </summary>
        public string NewSymbolAndStyleCacheFile
        {
            get { return this.m_tgtSymbolStyleFile; }
        }

        /// <summary>
        /// Null until PresyncInternal finds a differing reports folder.
        /// </summary>
        public string NewReportsPath
        {
            get { return this.m_tgtNewReportsPath; }
        }

        public string NewImportExportPath
        {
            get { return this.m_tgtNewImpExpPath; }
        }

        public string NewDWGDirectory
        {
            get { return this.m_tgtNewDWGDirectory; }
        }

        public string NewDWTPath
        {
            get { return this.m_tgtNewDWTPath; }
        }

        #region Protected Methods.

        /// <summary>
        /// Populates this synchronization category with the synchronization items.
        /// </summary>
        protected override void PresyncInternal()
        {
            // When syncInfo is not a PathsSyncInfo, nothing is added to m_items.
            PathsSyncInfo tgtInfo = this.m_syncInfo as PathsSyncInfo;
            if (tgtInfo == null)
            {
                return;
            }

            // Only the P&ID part of each project is read and compared here.
            Project srcProject = this.m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtProject = this.m_prjSyncer.TargetProject.PnIdProjectPart;

            // The two project folders are used only for the project-name substitution in each
            // block below.
            string srcPrjPath = this.m_prjSyncer.GetSourceProjectPath();
            string tgtPrjPath = this.m_prjSyncer.GetTargetProjectPath();

            // The item is added before any field so that it sits at index 0, the position
            // SynchronizeInternal reads. It is added even when all five flags are off, and then it
            // has no fields.
            var pathItem = new SyncItem(PlantToolsResources.PathsText);
            this.m_items.Add(pathItem);

            // Each of the five blocks follows the same steps for one setting: derive the source
            // value, compare it with the target's, keep it when different, and add a field with
            // the target's current value and the derived one.
            if (tgtInfo.ReportsPath)
            {
                string srcValue;
                // The source path is rewritten only when it lies under the source project folder
                // and SubstituteProjectName is on. A path outside that folder, or any path with
                // substitution off, is compared exactly as it stands.
                if (PathHelper.CheckStartsWithPath(srcProject.ReportQueriesDirectory, srcPrjPath) && this.m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    // The rewritten value comes from PathHelper.ReplacePathFirstPart, called with
                    // the path, the source project folder and the target project folder.
                    srcValue = PathHelper.ReplacePathFirstPart(
                                                    srcProject.ReportQueriesDirectory,
                                                    srcPrjPath,
                                                    tgtPrjPath);
                }
                else
                {
                    srcValue = srcProject.ReportQueriesDirectory;
                }

                // Despite its name, isEqual is true when the paths differ, because the
                // ArePathsEqual result is negated; true maps to Modified.
                bool isEqual = !PathHelper.ArePathsEqual(srcValue, tgtProject.ReportQueriesDirectory);
                SyncStatus status = isEqual ? SyncStatus.Modified : SyncStatus.NotModified;

                // Only a differing value is kept. A matching one leaves the field null, and
                // SynchronizeInternal does not read it because that field's status is NotModified.
                if (isEqual)
                {
                    this.m_tgtNewReportsPath = srcValue;
                }

                // Arguments are the name, the target's current value, the proposed value and the
                // status. The name must match the text SynchronizeInternal compares against.
                pathItem.AddField(
                    PlantToolsResources.ProjectReportsPathText,
                    tgtProject.ReportQueriesDirectory,
                    srcValue,
                    status);
            }

            // Same steps as the reports block, here for the import/export settings folder.
            if (tgtInfo.ImportExportPath)
            {
                string srcValue;
                if (PathHelper.CheckStartsWithPath(srcProject.ImportExportSettingsDirectory, srcPrjPath) && this.m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    srcValue = PathHelper.ReplacePathFirstPart(
                                                    srcProject.ImportExportSettingsDirectory,
                                                    srcPrjPath,
                                                    tgtPrjPath);
                }
                else
                {
                    srcValue = srcProject.ImportExportSettingsDirectory;
                }

                bool isEqual = !PathHelper.ArePathsEqual(srcValue, tgtProject.ImportExportSettingsDirectory);
                SyncStatus status = isEqual ? SyncStatus.Modified : SyncStatus.NotModified;

                if (isEqual)
                {
                    this.m_tgtNewImpExpPath = srcValue;
                }

                pathItem.AddField(
                    PlantToolsResources.ExportImportSettingsPathText,
                    tgtProject.ImportExportSettingsDirectory,
                    srcValue,
                    status);
            }

            // Same steps for the symbol and style cache file. It is a file path, so
            // SynchronizeInternal only assigns it and creates no folder.
            if (tgtInfo.PrjSymbolStylePath)
            {
                string srcValue;
                if (PathHelper.CheckStartsWithPath(srcProject.SymbolAndStyleCacheFile, srcPrjPath) && this.m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    srcValue = PathHelper.ReplacePathFirstPart(
                                                    srcProject.SymbolAndStyleCacheFile,
                                                    srcPrjPath,
                                                    tgtPrjPath);
                }
                else
                {
                    srcValue = srcProject.SymbolAndStyleCacheFile;
                }

                bool isEqual = !PathHelper.ArePathsEqual(srcValue, tgtProject.SymbolAndStyleCacheFile);
                SyncStatus status = isEqual ? SyncStatus.Modified : SyncStatus.NotModified;

                if (isEqual)
                {
                    this.m_tgtSymbolStyleFile = srcValue;
                }

                pathItem.AddField(
                    PlantToolsResources.ProjectSymbolsStyleText,
                    tgtProject.SymbolAndStyleCacheFile,
                    srcValue,
                    status);
            }

            // Same steps for the DWG folder, which SynchronizeInternal creates on disk if it is
            // missing.
            if (tgtInfo.DwgDirectory)
            {
                string srcValue;
                if (PathHelper.CheckStartsWithPath(srcProject.ProjectDwgDirectory, srcPrjPath) && this.m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    srcValue = PathHelper.ReplacePathFirstPart(
                                                    srcProject.ProjectDwgDirectory,
                                                    srcPrjPath,
                                                    tgtPrjPath);
                }
                else
                {
                    srcValue = srcProject.ProjectDwgDirectory;
                }

                bool isEqual = !PathHelper.ArePathsEqual(srcValue, tgtProject.ProjectDwgDirectory);
                SyncStatus status = isEqual ? SyncStatus.Modified : SyncStatus.NotModified;

                if (isEqual)
                {
                    this.m_tgtNewDWGDirectory = srcValue;
                }

                pathItem.AddField(
                    PlantToolsResources.DWGDirectoryText,
                    tgtProject.ProjectDwgDirectory,
                    srcValue,
                    status);
            }

            // Same steps for the DWT template file, which SynchronizeInternal only assigns.
            if (tgtInfo.DwtPath)
            {
                string srcValue;
                if (PathHelper.CheckStartsWithPath(srcProject.DwtTemplateFile, srcPrjPath) && this.m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    srcValue = PathHelper.ReplacePathFirstPart(
                                                    srcProject.DwtTemplateFile,
                                                    srcPrjPath,
                                                    tgtPrjPath);
                }
                else
                {
                    srcValue = srcProject.DwtTemplateFile;
                }

                bool isEqual = !PathHelper.ArePathsEqual(srcValue, tgtProject.DwtTemplateFile);
                SyncStatus status = isEqual ? SyncStatus.Modified : SyncStatus.NotModified;

                if (isEqual)
                {
                    this.m_tgtNewDWTPath = srcValue;
                }

                pathItem.AddField(
                    PlantToolsResources.DWTPathText,
                    tgtProject.DwtTemplateFile,
                    srcValue,
                    status);
            }
        }

        /// <summary>
        /// Performs the synchronization of this synchronization category.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // Writes go to the P&ID part, the same part PresyncInternal compared.
            Project tgtProject = this.m_prjSyncer.TargetProject.PnIdProjectPart;

            // Adding new Path properties.
            foreach (SyncItemField field in this.m_items[0].Fields)
            {
                // A field marked DisabledFromPresnc is only logged, and the target keeps its
                // current value.
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                }
                else if (field.Status == SyncStatus.Modified)
                {
                    // The field name is matched against the same resource texts PresyncInternal
                    // used when adding the field.
                    if (field.Name == PlantToolsResources.ProjectReportsPathText)
                    {
                        // The property is assigned before the folder check, so if creation throws,
                        // the target project already holds the new path.
                        tgtProject.ReportQueriesDirectory = this.m_tgtNewReportsPath;

                        // Directory.CreateDirectory also creates missing parent folders, so one
                        // call covers a nested path.
                        if (!Directory.Exists(this.m_tgtNewReportsPath))
                        {
                            try
                            {
                                Directory.CreateDirectory(this.m_tgtNewReportsPath);
                            }
                            catch (UnauthorizedAccessException uEx)
                            {
                                // Access denial becomes a PlantSyncException whose message names
                                // the folder, with the original exception kept as the inner one.
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_PermisionReqToCreateReportsPath,
                                                    this.m_tgtNewReportsPath),
                                    uEx);
                            }
                            catch (DirectoryNotFoundException dnfEx)
                            {
                                // DirectoryNotFoundException derives from IOException, so this
                                // catch must stay above the IOException one or it could never be
                                // reached.
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_InvalidReportsPath,
                                                    this.m_tgtNewReportsPath),
                                    dnfEx);
                            }
                            catch (IOException ioEx)
                            {
                                // Any other IO failure, such as a file already using that name,
                                // gets its own message.
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_FailedToCreateReportsPath,
                                                    this.m_tgtNewReportsPath),
                                    ioEx);
                            }
                            catch (Exception ex)
                            {
                                // Exceptions of any other type are logged and rethrown unchanged.
                                Log.Error("[SynchronizeInternal] - exception", ex);
                                throw;
                            }
                        }
                    }

                    if (field.Name == PlantToolsResources.ExportImportSettingsPathText)
                    {
                        // Same order of steps and the same exception mapping as for the reports
                        // folder, with import/export messages.
                        tgtProject.ImportExportSettingsDirectory = this.m_tgtNewImpExpPath;

                        if (!Directory.Exists(this.m_tgtNewImpExpPath))
                        {
                            try
                            {
                                Directory.CreateDirectory(this.m_tgtNewImpExpPath);
                            }
                            catch (UnauthorizedAccessException uEx)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_PermisionReqToCreateImpExpPath,
                                                    this.m_tgtNewImpExpPath),
                                    uEx);
                            }
                            catch (DirectoryNotFoundException dnfEx)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_InvalidImpExpPath,
                                                    this.m_tgtNewImpExpPath),
                                    dnfEx);
                            }
                            catch (IOException ioEx)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_FailedToCreateImpExpPath,
                                                    this.m_tgtNewImpExpPath),
                                    ioEx);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("[SynchronizeInternal] - exception", ex);
                                throw;
                            }
                        }
                    }
                    else if (field.Name == PlantToolsResources.ProjectSymbolsStyleText)
                    {
                        // The cache file is a file path, so no folder is created for it.
                        tgtProject.SymbolAndStyleCacheFile = this.m_tgtSymbolStyleFile;
                    }

                    if (field.Name == PlantToolsResources.DWGDirectoryText)
                    {
                        // Same order of steps and the same exception mapping as for the reports
                        // folder, with DWG messages.
                        tgtProject.ProjectDwgDirectory = this.m_tgtNewDWGDirectory;

                        if (!Directory.Exists(this.m_tgtNewDWGDirectory))
                        {
                            try
                            {
                                Directory.CreateDirectory(this.m_tgtNewDWGDirectory);
                            }
                            catch (UnauthorizedAccessException uEx)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_PermisionReqToCreateDWGDirectory,
                                                    this.m_tgtNewDWGDirectory),
                                    uEx);
                            }
                            catch (DirectoryNotFoundException dnfEx)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_InvalidDWGDirectory,
                                                    this.m_tgtNewDWGDirectory),
                                    dnfEx);
                            }
                            catch (IOException ioEx)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_FailedToCreateDWGDirectory,
                                                    this.m_tgtNewDWGDirectory),
                                    ioEx);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("[SynchronizeInternal] - exception", ex);
                                throw;
                            }
                        }
                    }

                    if (field.Name == PlantToolsResources.DWTPathText)
                    {
                        // The template file is only assigned; no folder or file is created.
                        tgtProject.DwtTemplateFile = this.m_tgtNewDWTPath;
                    }
                }
            }
        }

        #endregion

        #region Private Fields.

        /// <summary>
        /// Each field holds a value chosen by PresyncInternal and stays null unless that setting
        /// differed between the projects.
        /// </summary>
        private string m_tgtNewImpExpPath;
        private string m_tgtSymbolStyleFile;
        private string m_tgtNewReportsPath;
        private string m_tgtNewDWGDirectory;
        private string m_tgtNewDWTPath;
        #endregion


    }
}
