/*
 * Copies the spec update settings file from the source project folder to the target project
 * folder. PresyncInternal adds one SyncItem and, when syncing is enabled and the source file
 * exists, a single Modified field whose tag holds both file paths. SynchronizeInternal then
 * replaces the target file with the source file for each enabled field of that item.
 */
using System;
using System.IO;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.P3dProjectParts;
using log4net;

namespace FenroNor.PlantSync
{
    internal class P3DSpecUpdateSettingsSyncCategory : SyncCategory
    {
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        internal P3DSpecUpdateSettingsSyncCategory(ProjectSynchronizer syncMng, SimpleSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #region SyncCategory Members

        public override string DisplayName
        {
            get { return PlantToolsResources.SpecUpdateSettingsText; }
        }

        public override bool IsHierarchical
        {
            get { return false; }
        }

        protected override void PresyncInternal()
        {
            SimpleSyncInfo syncInfo = m_syncInfo as SimpleSyncInfo;
            if(syncInfo == null)
                return;

            // Formats the resource text with itself as the argument and reports the result as a
            // status message.
            string templateFilePath = string.Format(PlantToolsResources.SpecUpdateSettingsText, PlantToolsResources.SpecUpdateSettingsText);
            RaiseStatusEvent(this, templateFilePath, true);

            SyncPlantProject srcPrj = m_prjSyncer.SourceProject;
            SyncPlantProject tgtPrj = m_prjSyncer.TargetProject;

            // Added before the Synchronize check, so m_items[0] exists for SynchronizeInternal
            // whenever the options were a SimpleSyncInfo.
            SyncItem syncItem = new SyncItem(PlantToolsResources.SpecUpdateSettingsText);
            m_items.Add(syncItem);

            if (syncInfo.Synchronize == true)
            {
                // The file has a fixed name and is joined to each project path with a backslash.
                string sourceSettingsFilePath = srcPrj.ProjectPath + @"\ProjectSetupSpecUpdateSettings.xml";
                string targetSettingsFilePath = tgtPrj.ProjectPath + @"\ProjectSetupSpecUpdateSettings.xml";

                // When the source file is missing, no field is added, so nothing is copied and the
                // target file is left as it is.
                if (File.Exists(sourceSettingsFilePath) == true)
                {
                    SpecUpdateSettingsTag tag = new SpecUpdateSettingsTag(sourceSettingsFilePath, targetSettingsFilePath);
                    syncItem.AddModifiedField(PlantToolsResources.SpecUpdateSettingsText, "ProjectSetupSpecUpdateSettings", "ProjectSetupSpecUpdateSettings", tag);
                }
            }
        }

        protected override void SynchronizeInternal()
        {
            PipingProject tgtPrjPart = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;

            // Reads only the first item, which is the single item PresyncInternal added.
            foreach (SyncItemField f in m_items[0].Fields)
            {
                if (f.DisabledFromPresnc == true)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", f.Name, f.DisabledFromPresnc);
                    continue;
                }

                SpecUpdateSettingsTag tag = f.Tag as SpecUpdateSettingsTag;
                // Skipped when both paths name the same file, because deleting the target first
                // would delete the source.
                if (PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath) == false)
                {
                    try
                    {
                        // File.Copy without the overwrite flag throws when the target exists,
                        // hence the delete first.
                        if (File.Exists(tag.TargetPath) == true)
                        {
                            File.Delete(tag.TargetPath);
                        }
                        File.Copy(tag.SourcePath, tag.TargetPath);
                    }
                    catch (Exception ex)
                    {
                        // Any I/O failure is wrapped with both paths, and the original exception
                        // is kept as the inner exception.
                        throw new PlantSyncException(
                            string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, tag.SourcePath, tag.TargetPath), 
                            ex);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Source and target paths of the settings file.
        /// </summary>
        private class SpecUpdateSettingsTag
        {
            private string m_sourcePath;
            private string m_targetPath;

            public SpecUpdateSettingsTag(string srcPath, string tgtPath)
            {
                m_sourcePath = srcPath;
                m_targetPath = tgtPath;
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
