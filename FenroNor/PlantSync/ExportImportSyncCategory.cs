/*
 * Synchronizes import/export mapping settings between projects, where each mapping is a named
 * entry in the project's ImportExportMaps tied to an XML file. PresyncInternal picks the folder
 * for new files. It then builds one SyncItem whose fields are mapping names marked Modified,
 * Deleted, NotModified or New, and each change carries an ImportExportTag with its file paths.
 * SynchronizeInternal reads that item back from m_items[0] and copies files from source to target
 * paths. It also registers new mappings in the target and removes deleted names from the target's
 * map list.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Collections.Specialized;
using Autodesk.ProcessPower.Common;
using log4net;

using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;




namespace FenroNor.PlantSync
{
    class ExportImportSyncCategory : SyncCategory
    {
        #region Private Data

        /// <summary>
        /// Folder where the files for New mappings are placed; it is set at the start of
        /// PresyncInternal.
        /// </summary>
        private string m_tgtFolder;

        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion

        internal ExportImportSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo) 
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.ExportImportSettingsText;
            }
        }

        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// PresyncInternal overwrites m_tgtFolder when it starts, so a value set here before it
        /// runs is replaced. The folder is read only while building New fields.
        /// </summary>
        public void SetTargetFolder(string targetFolder)
        {
            m_tgtFolder = targetFolder;
        }

        protected override void PresyncInternal()
        {
            OptionsSyncInfo userOptions = m_syncInfo as OptionsSyncInfo;
            if (userOptions == null)
                return;

            Autodesk.ProcessPower.ProjectManager.Project sourceProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            Autodesk.ProcessPower.ProjectManager.Project targetProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            // The synchronizer's NewImportExportPath takes priority; a null or empty value falls
            // back to the target project's ImportExportSettingsDirectory.
            m_tgtFolder = m_prjSyncer.NewImportExportPath;
            if (String.IsNullOrEmpty(m_tgtFolder))
                m_tgtFolder = targetProject.ImportExportSettingsDirectory;

            SyncItem impExSetts = new SyncItem(PlantToolsResources.ExportImportSettingsText);
            m_items.Add(impExSetts);

            // Used as a set of map names that already have a Modified or Deleted field; every
            // value added is null. StringDictionary compares keys case-insensitively.
            StringDictionary fileMap = new StringDictionary();
            // Modified and Deleted fields
            foreach (PnPMap map in targetProject.ImportExportMaps)
            {
                if (SyncCategoryBase.PresyncCacel == true)
                {
                    throw new PreSyncCacelException("cancel from ExportImportSyncCategory");
                }

                // Maps are matched by name. A name present on both sides becomes Modified only
                // when OverwriteExistingItems is on; otherwise it falls through to NotModified.
                if (sourceProject.ImportExportMaps.Contains(map.Name))
                {
                    if (userOptions.OverwriteExistingItems == true)
                    {
                        string srcPath = m_prjSyncer.SourceProject.GetImportExportMapFullFileName(map.Name);
                        string tgtPath = m_prjSyncer.TargetProject.GetImportExportMapFullFileName(map.Name);

                        ImportExportTag tag = new ImportExportTag(map.Name, srcPath, tgtPath);
                        impExSetts.AddModifiedField(PlantToolsResources.ExportImportSettingsText, map.Name, map.Name, tag);
                        fileMap.Add(map.Name, null);
                    }
                }
                else
                {
                    // The Deleted tag has no source path; only the map name and the target path
                    // are kept.
                    if (userOptions.RemoveItemsNotInSource == true)
                    {
                        string tgtPath = m_prjSyncer.TargetProject.GetImportExportMapFullFileName(map.Name);

                        ImportExportTag tag = new ImportExportTag(map.Name, null, tgtPath);
                        impExSetts.AddDeletedField(PlantToolsResources.ExportImportSettingsText, map.Name, tag);
                        fileMap.Add(map.Name, null);
                    }
                }

                // Not Modified fields
                if (fileMap.ContainsKey(map.Name) == false)
                    impExSetts.AddNotModifiedField(PlantToolsResources.ExportImportSettingsText, map.Name);

            } // End Modified and Deleted fields


            // New fields
            if (userOptions.AddMissingItems == true)
            {
                foreach (PnPMap map in sourceProject.ImportExportMaps)
                {
                    if (SyncCategoryBase.PresyncCacel == true)
                    {
                        throw new PreSyncCacelException("cancel from ExportImportSyncCategory");                    
                    }
                    if (targetProject.ImportExportMaps.Contains(map.Name) == false)
                    {
                        string srcPath = m_prjSyncer.SourceProject.GetImportExportMapFullFileName(map.Name);
                        // A source map whose file is missing on disk is skipped and gets no field.
                        if (File.Exists(srcPath))
                        {
                            // The new file keeps the source map's XmlFileName under m_tgtFolder;
                            // for a folder Settings and file Map1.xml, the target path is
                            // Settings\Map1.xml.
                            string targetPath = Path.Combine(m_tgtFolder, map.XmlFileName);
                            ImportExportTag tag = new ImportExportTag(map.Name, srcPath, targetPath);
                            impExSetts.AddNewField(PlantToolsResources.ExportImportSettingsText, map.Name, tag);
                        }
                    }
                }
            }
        } // End PresyncInternal

        protected override void SynchronizeInternal()
        {
            Autodesk.ProcessPower.ProjectManager.Project targetProject = m_prjSyncer.TargetProject.PnIdProjectPart;
            // m_items[0] is the single item PresyncInternal adds. Unticked fields are logged and
            // skipped.
            foreach (SyncItemField itemField in m_items[0].Fields)
            {
                if (itemField.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", itemField.Name, itemField.DisabledFromPresnc);
                    continue;
                }

                ImportExportTag tag = itemField.Tag as ImportExportTag;

                switch (itemField.Status)
                {
                    case SyncStatus.NotModified: // Do nothing for this, do nothing!
                        break;

                    // When the source and target paths name the same file, no copy is made.
                    // Otherwise the existing target file is deleted first, because File.Copy
                    // without overwrite throws when the destination exists.
                    case SyncStatus.Modified:
                        // From source to target
                        if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
                        {
                            try
                            {
                                if (File.Exists(tag.TargetPath))
                                    File.Delete(tag.TargetPath);
                                File.Copy(tag.SourcePath, tag.TargetPath);
                            }
                            catch (Exception e)
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, tag.SourcePath, tag.TargetPath), e);
                            }
                        }
                        break;

                    // Unlike Modified, this case tolerates a null tag. After any copy, the map is
                    // loaded from the target file and registered, so the file must already exist
                    // at TargetPath.
                    case SyncStatus.New:
                        // From source to target
                        if (tag != null)
                        {
                            try
                            {
                                if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
                                {
                                    if (File.Exists(tag.TargetPath))
                                        File.Delete(tag.TargetPath);
                                    File.Copy(tag.SourcePath, tag.TargetPath);
                                }
                                // Now add the new item's info in the project settings 
                                PnPMap newMap = PnPMap.FromXmlFile(tag.TargetPath);
                                targetProject.ImportExportMaps.Add(newMap);
                            }
                            catch (Exception e)
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, tag.SourcePath, tag.TargetPath), e);
                            }
                        }
                        break;

                    // Only the map entry is removed from the target's list, by name; no file is
                    // deleted here. A false return ends the sync with a PlantSyncException.
                    case SyncStatus.Deleted:
                        // Remove name
                        if (targetProject.ImportExportMaps.Remove(tag.ImpExpName) == false)
                        {
                            throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotDeleteImportExpFile, tag.ImpExpName));
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Carries one mapping's paths from PresyncInternal to SynchronizeInternal through
        /// SyncItemField.Tag; SourcePath is null for Deleted fields.
        /// </summary>
        class ImportExportTag
        {
            string m_impExpName;
            string m_sourcePath;
            string m_targetPath;

            public ImportExportTag(string impExpName, string srcPath, string tgtPath)
            {
                m_impExpName = impExpName;
                m_sourcePath = srcPath;
                m_targetPath = tgtPath;
            }

            public string ImpExpName
            {
                get { return m_impExpName; }
                set { m_impExpName = value; }
            }

            public string SourcePath
            {
                get { return m_sourcePath; }
                set { m_sourcePath = value; }
            }

            public string TargetPath
            {
                get { return m_targetPath; }
                set { m_targetPath = value; }
            }

        }
    }
}
