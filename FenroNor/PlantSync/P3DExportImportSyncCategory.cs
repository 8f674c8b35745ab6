/*
 * Compares the import/export maps of a source and a target plant project and then applies the
 * chosen changes to the target. A presync pass adds one report item with one field per map name,
 * marked as modified, deleted, new or not modified according to the sync options. Each field
 * carries a tag holding the map name and the source and target file paths. The sync pass later
 * reads those fields back and copies files, registers new maps or removes maps in the target
 * project.
 */
using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.P3dProjectParts;
using System.IO;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources;
using System.Collections.Specialized;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Sync category for import/export mapping settings; its presync pass must run before its sync
    /// pass, because the sync pass reads the report item built during presync.
    /// </summary>
    class P3DExportImportSyncCategory : SyncCategory
    {
        /// <summary>
        /// Folder where new map files are written; presync sets it from the synchronizer's
        /// import/export path, or from the target project's settings directory when that path is
        /// empty.
        /// </summary>
        private string m_tgtFolder;
        private static ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }
        internal P3DExportImportSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }


        public override string DisplayName
        {
            get { return PlantToolResources.Resources.PlantToolsResources.ExportImportSettingsText; }
        }


        public override bool IsHierarchical
        {
            get { return false; }
        }

        /// <summary>
        /// Presync assigns the folder again, so a value set here before presync is replaced.
        /// </summary>
        public void SetTargetFolder(string targetFolder)
        {
            m_tgtFolder = targetFolder;
        }

        /// <summary>
        /// Lists target maps first, then source maps, checking the cancel flag before each map so a
        /// cancelled presync stops with an exception.
        /// </summary>
        protected override void PresyncInternal()
        {
            OptionsSyncInfo sInfo = m_syncInfo as OptionsSyncInfo;
            // With other option types the method returns without adding the report item.
            if (sInfo == null) { return; }

            PipingProject srcProject = (PipingProject)m_prjSyncer.SourceProject.P3DProjectPart;
            PipingProject tgtProject = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;

		    // An explicit path from the synchronizer takes precedence; only a null or empty value
		    // falls back to the target project's directory.
		    m_tgtFolder = m_prjSyncer.P3DImportExportPath;

            if (String.IsNullOrEmpty(m_tgtFolder))
            {
                m_tgtFolder = tgtProject.ImportExportSettingsDirectory;
            }

            // All fields go into this single item; the sync pass reads it back as the first entry
            // of the list.
            SyncItem reportProjectLeftOverlapItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.ExportImportSettingsText);
            m_items.Add(reportProjectLeftOverlapItem);

            // Holds the names that got a modified or deleted field, so the check below can mark
            // the rest as not modified.
            StringDictionary processedItems = new StringDictionary();
            foreach (Autodesk.ProcessPower.Common.PnPMap map in tgtProject.ImportExportMaps)
            {
                if (SyncCategoryBase.PresyncCacel)
                {
                    throw new PreSyncCacelException("cancel from ExportImportSyncCategory");
                }

                // For example, a map present in both projects gives a modified field when
                // overwriting is on, and a not-modified field when it is off.
                if (srcProject.ImportExportMaps.Contains(map.Name))
                {
                    if (sInfo.OverwriteExistingItems)
                    {
                        string srcFullFileName = m_prjSyncer.SourceProject.GetP3DImportExportMapFullFileName(map.Name);
                        string tgtFullFileName = m_prjSyncer.TargetProject.GetP3DImportExportMapFullFileName(map.Name);
                        ImportExportTag tag = new ImportExportTag(map.Name, srcFullFileName, tgtFullFileName);
                        reportProjectLeftOverlapItem.AddModifiedField(PlantToolResources.Resources.PlantToolsResources.ExportImportSettingsText,
                                            map.Name, map.Name, tag);
                        processedItems.Add(map.Name, null);
                    }
                }
                else
                {
                    // A map found only in the target is marked deleted only when removal is
                    // enabled; its tag has no source path.
                    if (sInfo.RemoveItemsNotInSource)
                    {
                        string tgtFullFileName = m_prjSyncer.TargetProject.GetP3DImportExportMapFullFileName(map.Name);
                        ImportExportTag tag = new ImportExportTag(map.Name, null, tgtFullFileName);
                        reportProjectLeftOverlapItem.AddDeletedField(PlantToolResources.Resources.PlantToolsResources.ExportImportSettingsText,
                                                                    map.Name, tag);
                        processedItems.Add(map.Name, null);
                    }
                }

                // Reached for shared maps with overwriting off and target-only maps with removal
                // off.
                if (!processedItems.ContainsKey(map.Name))
                {
                    reportProjectLeftOverlapItem.AddNotModifiedField(PlantToolResources.Resources.PlantToolsResources.ExportImportSettingsText,
                                                                     map.Name);
                }
            }

            // Only source maps absent from the target become new fields, and only when their file
            // exists on disk.
            if (sInfo.AddMissingItems)
            {
                foreach (Autodesk.ProcessPower.Common.PnPMap map in srcProject.ImportExportMaps)
                {
                    if (SyncCategoryBase.PresyncCacel)
                    {
                        throw new PreSyncCacelException("cancel from ExportImportSyncCategory");
                    }

                    if (!tgtProject.ImportExportMaps.Contains(map.Name))
                    {
                        string fullFileName = m_prjSyncer.SourceProject.GetP3DImportExportMapFullFileName(map.Name);
                        if (File.Exists(fullFileName))
                        {
                            // The new file's path is built from the target folder and the map's
                            // XML file name, not from the target project's lookup used for
                            // modified maps.
                            string tgtFullFileName = Path.Combine(m_tgtFolder, map.XmlFileName);
                            ImportExportTag tag = new ImportExportTag(map.Name, fullFileName, tgtFullFileName);
                            reportProjectLeftOverlapItem.AddNewField(PlantToolResources.Resources.PlantToolsResources.ExportImportSettingsText, map.Name, tag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies each field by its status; any failed copy or removal throws a sync exception and
        /// stops the remaining fields.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            PipingProject tgtProject = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;

            SyncItem reportProjectLeftOverlapItem = m_items[0];

            foreach (SyncItemField field in reportProjectLeftOverlapItem.Fields)
            {
                // Fields the user disabled after presync are logged and skipped.
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }

                ImportExportTag tag = field.Tag as ImportExportTag;
                switch (field.Status)
                {
                    // Unknown statuses share the not-modified branch and change nothing.
                    default:
                    case SyncStatus.NotModified:
                    {
                        break;
                    }
                    case SyncStatus.Modified:
                    {
                        // When both paths name the same file, copying is skipped, because deleting
                        // the target first would also remove the source.
                        if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
                        {
                            try
                            {
                                if (File.Exists(tag.TargetPath))
                                {
                                    // The target is deleted first because File.Copy without its
                                    // overwrite flag throws if the destination exists.
                                    File.Delete(tag.TargetPath);
                                }
                                File.Copy(tag.SourcePath, tag.TargetPath);
                            }
                            catch (System.Exception e)
                            {
                                // The original error is kept as the inner exception, and the
                                // message names both paths.
                                throw new PlantSyncException(
                                                            String.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotCopySourceToTarget,
                                                            tag.SourcePath, tag.TargetPath), e);
                            }
                        }
                        break;
                    }
                    case SyncStatus.New:
                    {
                        // A new field without a tag is skipped.
                        if (tag != null)
                        {
                            try
                            {
                                if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
                                {
                                    if (File.Exists(tag.TargetPath))
                                    {
                                        File.Delete(tag.TargetPath);
                                    }
                                    File.Copy(tag.SourcePath, tag.TargetPath);
                                }
                                // The map is loaded from the file at the target path, so the
                                // target project registers the copy in its own folder.
                                Autodesk.ProcessPower.Common.PnPMap map = Autodesk.ProcessPower.Common.PnPMap.FromXmlFile(tag.TargetPath);
                                tgtProject.ImportExportMaps.Add(map);
                            }
                            catch (System.Exception e)
                            {
                                throw new PlantSyncException(string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotCopySourceToTarget,
                                                                            tag.SourcePath, tag.TargetPath), e);
                            }
                        }
                        break;
                    }
                    case SyncStatus.Deleted:
                    {
                        // Removal is by map name; a false result is treated as a failure and
                        // raised as an exception.
                        Boolean res = tgtProject.ImportExportMaps.Remove(tag.ImpExpName);
                        if (!res)
                        {
                            throw new PlantSyncException(string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotDeleteImportExpFile,
                                                                           tag.ImpExpName));
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Carries a map's name and file paths from presync to sync through a field's tag; deleted
        /// maps have no source path.
        /// </summary>
        private class ImportExportTag
        {
            private string m_impExpName;
            private string m_sourcePath;
            private string m_targetPath;

            public ImportExportTag(string impExpName, string srcPath, string tgtPath)
            {
                m_impExpName = impExpName;
                m_sourcePath = srcPath;
                m_targetPath = tgtPath;
            }

            public string ImpExpName { get { return m_impExpName; } set { m_impExpName = value; } }
            public string SourcePath { get { return m_sourcePath; } set { m_sourcePath = value; } }
            public string TargetPath { get { return m_targetPath; } set { m_targetPath = value; } }
        }
    }
}
