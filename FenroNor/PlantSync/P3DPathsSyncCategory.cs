/*
 * Compares five piping project locations between the source and target project and then writes the
 * differing ones into the target: the spec sheet directory, equipment template directory,
 * import/export settings directory, DWG directory and DWT template file. PresyncInternal computes
 * a source value for each selected location and can rebase it from the source project folder onto
 * the target project folder. It records one field per location on a single parent SyncItem, and it
 * keeps the value to apply in a private field only when that value differs. SynchronizeInternal
 * later walks the fields of m_items[0], matches each modified one by name, assigns the stored
 * value to the target project and creates any missing directory. The public properties expose
 * those stored values to callers.
 */
using System;
using System.IO;
using FenroNor.PlantToolLogger;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantSync

{
    class P3DPathsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Values to apply to the target project. Each is set in PresyncInternal only when its
        /// location is selected and differs from the target; otherwise it keeps the default null.
        /// SynchronizeInternal reads them for fields whose status is Modified, the status
        /// PresyncInternal gives only when it also stores a value here.
        /// </summary>
        private string m_tgtP3DImpExpPath;
        private string m_tgtP3DDWGDirectory;
        private string m_tgtP3DDWTPath;
        private string m_tgtP3DSpecSheetDirectory;
        private string m_tgtP3DEquipmentTemplateDirectory;

        /// <summary>
        /// Fetches the logger from LogHelper on every access instead of holding it in a static
        /// field.
        /// </summary>
        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="syncMng">object of a ProjectSynchronizer class</param>
        /// <param name="syncInfo">object of a P3DPathsSyncInfo class</param>
        internal P3DPathsSyncCategory(ProjectSynchronizer syncMng,
                                      P3DPathsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.PathsText;
            }
        }

        public override bool IsHierarchical
        {
            get
            {
                // False because the five fields sit directly on the one parent node, not on child
                // items.
                return false;
            }
        }

        /// <summary>
        /// If P3D Specsheet directory is activated and presynchronized,
        /// the property contains the new value
        /// </summary>
        public string P3DSpecSheetDirectory
        {
            get
            {
                // Null unless PresyncInternal found a different spec sheet directory in the
                // source.
                return m_tgtP3DSpecSheetDirectory;
            }
        }

        /// <summary>
        /// If P3D Equipment Template directory is activated and presynchronized,
        /// the property contains the new value
        /// </summary>
        public string P3DEquipmentTemplateDirectory
        {
            get
            {
                // Null unless PresyncInternal found a different equipment template directory in
                // the source.
                return m_tgtP3DEquipmentTemplateDirectory;
            }
        }

        /// <summary>
        /// If P3D I/O directory is activated and presynchronized,
        /// the property contains the new value
        /// </summary>
        public string P3DImportExportPath
        {
            get
            {
                // Null unless PresyncInternal found a different import/export settings directory
                // in the source.
                return m_tgtP3DImpExpPath;
            }
        }

        /// <summary>
        /// If P3D DWG directory is activated and presynchronized,
        /// the property contains the new value
        /// </summary>
        public string P3DDWGDirectory
        {
            get
            {
                // Null unless PresyncInternal found a different DWG directory in the source.
                return m_tgtP3DDWGDirectory;
            }
        }

        /// <summary>
        /// If P3D DWT Path is activated and presynchronized,
        /// the property contains the new value
        /// </summary>
        public string P3DDWTPath
        {
            get
            {
                // Null unless PresyncInternal found a different DWT template path in the source.
                return m_tgtP3DDWTPath;
            }
        }

        /// <summary>
        /// Retrieves P3D Pathes that have been set from the source project
        /// and populates P3D Pathes list up with them. At the same time
        /// retrieves data from the target project and compares corresponding items
        /// from both projects.
        /// </summary>
        protected override void PresyncInternal()
        {
            var prjSyncInfo = m_syncInfo as P3DPathsSyncInfo;

            // If the info object is not a P3DPathsSyncInfo, presync stops here before any parent
            // node is added to m_items.
            if (prjSyncInfo == null)
            {
                return;
            }

            // Both parts are cast to PipingProject, which defines the location properties read
            // below.
            var prjSource = (PipingProject)m_prjSyncer.SourceProject.P3DProjectPart;
            var prjTarget = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;

            // The two project root paths are used only to detect and rewrite locations that lie
            // inside the source project.
            string sourcePrjPath = m_prjSyncer.GetSourceProjectPath();
            string targetPrjPath = m_prjSyncer.GetTargetProjectPath();

            
            //P3D Pathes node
            SyncItem parent = new SyncItem(PlantToolsResources.PathsText);

            // This single parent is the node SynchronizeInternal reaches through m_items[0].
            m_items.Add(parent);

            if (prjSyncInfo.P3DSpecSheetDirectory)
            {
                string p3dSpecSheetDirectorySourceValue;

                // A source location is rebased only if it starts with the source project path and
                // SubstituteProjectName is on; a location outside the project, or any location
                // when substitution is off, is offered unchanged. For example, with projects at
                // C:\Proj\A and C:\Proj\B, a spec directory under C:\Proj\A is proposed at the
                // matching place under C:\Proj\B instead of pointing back into the source project.
                if (PathHelper.CheckStartsWithPath(prjSource.SpecSheetsDirectory, sourcePrjPath) &&
                    m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    p3dSpecSheetDirectorySourceValue = PathHelper.ReplacePathFirstPart(prjSource.SpecSheetsDirectory, sourcePrjPath, targetPrjPath);
                }
                else
                {
                    p3dSpecSheetDirectorySourceValue = prjSource.SpecSheetsDirectory;
                }

                // The proposed value is compared with the target's current directory through
                // PathHelper.ArePathsEqual rather than plain string equality. A match gives
                // NotModified, and nothing is stored for sync.
                bool diff = !PathHelper.ArePathsEqual(p3dSpecSheetDirectorySourceValue, prjTarget.SpecSheetsDirectory);

                var syncStatus = diff ? SyncStatus.Modified : SyncStatus.NotModified;

                if (diff)
                {
                    // Only a differing value is stored, so the backing field stays null when the
                    // paths already match.
                    m_tgtP3DSpecSheetDirectory = p3dSpecSheetDirectorySourceValue;
                }

                // The field shows the target's current value as the old value and the proposed
                // source value as the new one, with the status computed above.
                parent.AddField(PlantToolsResources.P3DSpecSheetText,
                                prjTarget.SpecSheetsDirectory,
                                p3dSpecSheetDirectorySourceValue,
                                syncStatus);
            }


            if (prjSyncInfo.P3DEquipmentTemplateDirectory)
            {
                string p3dEquipmentTemplateDirectorySourceValue;

                // Same rebasing rule, applied to the equipment snapshot directory, which this
                // category presents as the equipment template location.
                if (PathHelper.CheckStartsWithPath(prjSource.EquipmentSnapshotDirectory, sourcePrjPath) &&
                    m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    p3dEquipmentTemplateDirectorySourceValue = PathHelper.ReplacePathFirstPart(prjSource.EquipmentSnapshotDirectory, sourcePrjPath, targetPrjPath);
                }
                else
                {
                    p3dEquipmentTemplateDirectorySourceValue = prjSource.EquipmentSnapshotDirectory;
                }

                bool diff = !PathHelper.ArePathsEqual(p3dEquipmentTemplateDirectorySourceValue, prjTarget.EquipmentSnapshotDirectory);

                var syncStatus = diff? SyncStatus.Modified : SyncStatus.NotModified;

                if (diff)
                {
                    m_tgtP3DEquipmentTemplateDirectory = p3dEquipmentTemplateDirectorySourceValue;
                }

                parent.AddField(PlantToolsResources.P3DEquipmentTemplateText,
                                prjTarget.EquipmentSnapshotDirectory,
                                p3dEquipmentTemplateDirectorySourceValue,
                                syncStatus);
            }


            if (prjSyncInfo.P3DImportExportPath)
            {
                string p3dImportExportPathSourceValue;

                // Same rebase, compare and store steps, applied to the import/export settings
                // directory.
                if (PathHelper.CheckStartsWithPath(prjSource.ImportExportSettingsDirectory, sourcePrjPath) &&
                    m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    p3dImportExportPathSourceValue = PathHelper.ReplacePathFirstPart(prjSource.ImportExportSettingsDirectory, sourcePrjPath, targetPrjPath);
                }
                else
                {
                    p3dImportExportPathSourceValue = prjSource.ImportExportSettingsDirectory;
                }

                bool diff = !PathHelper.ArePathsEqual(p3dImportExportPathSourceValue, prjTarget.ImportExportSettingsDirectory);

                var syncStatus = diff ? SyncStatus.Modified : SyncStatus.NotModified;

                if (diff)
                {
                    m_tgtP3DImpExpPath = p3dImportExportPathSourceValue;
                }

                parent.AddField(PlantToolsResources.ExportImportSettingsPathText,
                                prjTarget.ImportExportSettingsDirectory,
                                p3dImportExportPathSourceValue,
                                syncStatus);
            }


            if (prjSyncInfo.P3DDwgDirectory)
            {
                string p3dDwgDirectorySourceValue;

                // Same rebase, compare and store steps, applied to the project DWG directory.
                if (PathHelper.CheckStartsWithPath(prjSource.ProjectDwgDirectory, sourcePrjPath) &&
                    m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    p3dDwgDirectorySourceValue = PathHelper.ReplacePathFirstPart(prjSource.ProjectDwgDirectory, sourcePrjPath, targetPrjPath);
                }
                else
                {
                    p3dDwgDirectorySourceValue = prjSource.ProjectDwgDirectory;
                }

                bool diff = !PathHelper.ArePathsEqual(p3dDwgDirectorySourceValue, prjTarget.ProjectDwgDirectory);

                var syncStatus = diff ? SyncStatus.Modified : SyncStatus.NotModified;

                if (diff)
                {
                    m_tgtP3DDWGDirectory = p3dDwgDirectorySourceValue;
                }

                parent.AddField(PlantToolsResources.P3DDWGDirectoryText,
                                prjTarget.ProjectDwgDirectory,
                                p3dDwgDirectorySourceValue,
                                syncStatus);
            }


            if (prjSyncInfo.P3DDwtPath)
            {
                string p3dDwtPathSourceValue;

                // The DWT template is a file path rather than a directory, but it goes through the
                // same rebasing and comparison.
                if (PathHelper.CheckStartsWithPath(prjSource.DwtTemplateFile, sourcePrjPath) &&
                    m_prjSyncer.Configuration.SubstituteProjectName)
                {
                    p3dDwtPathSourceValue = PathHelper.ReplacePathFirstPart(prjSource.DwtTemplateFile, sourcePrjPath, targetPrjPath);
                }
                else
                {
                    p3dDwtPathSourceValue = prjSource.DwtTemplateFile;
                }

                bool diff = !PathHelper.ArePathsEqual(p3dDwtPathSourceValue, prjTarget.DwtTemplateFile);

                var syncStatus = diff ? SyncStatus.Modified : SyncStatus.NotModified;

                if (diff)
                {
                    m_tgtP3DDWTPath = p3dDwtPathSourceValue;
                }
                
                parent.AddField(PlantToolsResources.P3DDWTPathText,
                                prjTarget.DwtTemplateFile,
                                p3dDwtPathSourceValue,
                                syncStatus);
            }
        }

        /// <summary>
        /// Iterates through all data objects in the P3D Pathes list and executes updates
        /// on Data Objects if their current Status is Modified.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            var prjTarget = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;

            // Only the fields of the first item are processed, matching the single parent node
            // built in PresyncInternal.
            foreach (SyncItemField field in m_items[0].Fields)
            {
                if (field.DisabledFromPresnc)
                {
                    // A field the user disabled after presync is logged and skipped, so its
                    // location in the target stays as it was.
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }

                // Apply modifications to folder name
                if (field.Status == SyncStatus.Modified)
                {
                    // Fields are recognised by their resource display names, so these must match
                    // the names PresyncInternal passed to AddField.
                    if (field.Name == PlantToolsResources.P3DSpecSheetText)
                    {
                        // The target project's property is assigned before the directory is
                        // checked, so if creation fails below, the project already holds the new
                        // location.
                        prjTarget.SpecSheetsDirectory = m_tgtP3DSpecSheetDirectory;

                        // A missing directory is created so the new setting points at an existing
                        // folder; an existing folder is left as it is.
                        if (!Directory.Exists(m_tgtP3DSpecSheetDirectory))
                        {
                            try
                            {
                                Directory.CreateDirectory(m_tgtP3DSpecSheetDirectory);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                // Known failures become a PlantSyncException with a message
                                // specific to this directory, one each for access denied, an
                                // invalid path and other IO errors. DirectoryNotFoundException
                                // derives from IOException, so its catch must stay before the
                                // IOException catch.
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_PermisionReqToCreateSpecSheetsDirectory,
                                                  m_tgtP3DSpecSheetDirectory), ex);
                            }
                            catch (DirectoryNotFoundException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_InvalidSpecSheetsDirectory,
                                                  m_tgtP3DSpecSheetDirectory), ex);
                            }
                            catch (IOException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_FailedToCreateSpecSheetsDirectory,
                                                  m_tgtP3DSpecSheetDirectory), ex);
                            }
                            catch (Exception e)
                            {
                                // Any other exception is logged and rethrown unchanged, keeping
                                // its original stack trace.
                                Log.Error("[SynchronizeInternal] - exception", e);
                                throw;
                            }
                        }
                    }

                    if (field.Name == PlantToolsResources.P3DEquipmentTemplateText)
                    {
                        // The equipment template directory follows the same assign, create and
                        // error-mapping sequence, with its own messages.
                        prjTarget.EquipmentSnapshotDirectory = m_tgtP3DEquipmentTemplateDirectory;

                        if (!Directory.Exists(m_tgtP3DEquipmentTemplateDirectory))
                        {
                            try
                            {
                                Directory.CreateDirectory(m_tgtP3DEquipmentTemplateDirectory);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_PermisionReqToCreateEquipmentTempDir,
                                                  m_tgtP3DEquipmentTemplateDirectory), ex);
                            }
                            catch (DirectoryNotFoundException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_InvalidEquipmentTempDir,
                                                  m_tgtP3DEquipmentTemplateDirectory), ex);
                            }
                            catch (IOException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_FailedToCreateEquipmentTempDir,
                                                  m_tgtP3DEquipmentTemplateDirectory), ex);
                            }
                            catch (Exception e)
                            {
                                Log.Error("[SynchronizeInternal] - exception", e);
                                throw;
                            }
                        }
                    }

                    if (field.Name == PlantToolsResources.ExportImportSettingsPathText)
                    {
                        // The import/export settings directory follows the same assign, create and
                        // error-mapping sequence, with its own messages.
                        prjTarget.ImportExportSettingsDirectory = m_tgtP3DImpExpPath;

                        if (!Directory.Exists(m_tgtP3DImpExpPath))
                        {
                            try
                            {
                                Directory.CreateDirectory(m_tgtP3DImpExpPath);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_PermisionReqToCreateImpExpPath,
                                                  m_tgtP3DImpExpPath), ex);
                            }
                            catch (DirectoryNotFoundException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_InvalidImpExpPath,
                                                  m_tgtP3DImpExpPath), ex);
                            }
                            catch (IOException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_FailedToCreateImpExpPath,
                                                  m_tgtP3DImpExpPath), ex);
                            }
                            catch (Exception e)
                            {
                                Log.Error("[SynchronizeInternal] - exception", e);
                                throw;
                            }
                        }
                    }

                    if (field.Name == PlantToolsResources.P3DDWGDirectoryText)
                    {
                        // The DWG directory follows the same assign, create and error-mapping
                        // sequence, with its own messages.
                        prjTarget.ProjectDwgDirectory = m_tgtP3DDWGDirectory;

                        if (!Directory.Exists(m_tgtP3DDWGDirectory))
                        {
                            try
                            {
                                Directory.CreateDirectory(m_tgtP3DDWGDirectory);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_PermisionReqToCreateDWGDirectory,
                                                  m_tgtP3DDWGDirectory), ex);
                            }
                            catch (DirectoryNotFoundException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_InvalidDWGDirectory, m_tgtP3DDWGDirectory), ex);
                            }
                            catch (IOException ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_FailedToCreateDWGDirectory,
                                                  m_tgtP3DDWGDirectory), ex);
                            }
                            catch (Exception e)
                            {
                                Log.Error("[SynchronizeInternal] - exception", e);
                                throw;
                            }
                        }
                    }

                    if (field.Name == PlantToolsResources.P3DDWTPathText)
                    {
                        // The DWT template is a file, so only the property is set; no folder is
                        // created and the file's existence is not checked.
                        prjTarget.DwtTemplateFile = m_tgtP3DDWTPath;
                    }
                }
            }
        }
    }
}
