/*
 * Keeps the .rcf files under the target project folder in line with those under the source project
 * folder. PresyncInternal lists the .rcf files of both folders as paths relative to each folder,
 * leaving out top-level folders that carry a backup marker. It then adds one field per file to a
 * single SyncItem, as New, Deleted or Modified according to the OptionsSyncInfo flags.
 * SynchronizeInternal reads that item at index 0 and copies, overwrites or deletes the files, then
 * removes folders left empty by a deletion.
 */
using System.IO;

namespace FenroNor.PlantSync
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using log4net;

    using Autodesk.ProcessPower.DataLinks;
    using Autodesk.ProcessPower.ProjectManager;

    using FenroNor.PlantSyncCommon;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;


    /// <summary>
    /// Implements the sorted list of items in the PlantReporter file category.
    /// </summary>
    internal class PlantReporterFileSyncCategory : SyncCategory
    {
        #region Constructor.

        /// <summary>
        /// Initializes an instance of the class.
        /// </summary>
        /// <param name="syncMng">ProjectSynchronizer instance.</param>
        /// <param name="syncInfo">The data item to be included in this synchronization category.</param>
        internal PlantReporterFileSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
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
            get
            {
                return LogHelper.Log();
            }
        }
        #endregion

        private class PlantReporterFileTag
        {
            private readonly string m_plantReporterName;
            private readonly string m_sourcePath;
            private readonly string m_targetPath;
            private readonly bool m_isSystem;

            public PlantReporterFileTag(string plantReporterName, string sourcePath, string targetPath, bool isSystem)
            {
                this.m_plantReporterName = plantReporterName;
                this.m_sourcePath = sourcePath;
                this.m_targetPath = targetPath;
                this.m_isSystem = isSystem;
            }

            public string PlantReportName
            {
                get { return this.m_plantReporterName;}
            }

            public string SourcePath
            {
                get { return this.m_sourcePath; }
            }

            public string TargetPath
            {
                get { return this.m_targetPath; }
            }

            public bool IsSystem
            {
                get { return this.m_isSystem; }
            }
        }

        /// <summary>
        /// Returns the name of this synchronization category.
        /// </summary>
        public override string DisplayName
        {
            get { return PlantToolsResources.PlantReporterFileText; }
        }

        /// <summary>
        /// Returns the value indicating if this synchronization item has sub-items or not.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }

        #region Protected Methods.

        /// <summary>
        /// Populates this synchronization category with the synchronization items.
        /// </summary>
        protected override void PresyncInternal()
        {
            // When syncInfo is not an OptionsSyncInfo, no item is added.
            OptionsSyncInfo syncInfo = this.m_syncInfo as OptionsSyncInfo;
            if (syncInfo == null)
            {
                return;
            }

            var srcPrjPath = this.m_prjSyncer.GetSourceProjectPath();
            var tgtPrjPath = this.m_prjSyncer.GetTargetProjectPath();

            // Both lists hold .rcf paths relative to their own project folder, so entries compare
            // directly, ignoring case, so names that differ only in case count as the same file.
            var srcList = GetFileList(srcPrjPath, "*.rcf");
            var tgtList = GetFileList(tgtPrjPath, "*.rcf");

            // The item is added before any field so that it is m_items[0], which
            // SynchronizeInternal reads.
            var pathItem = new SyncItem(PlantToolsResources.PlantReporterFileText);
            this.m_items.Add(pathItem);

            if (syncInfo.AddMissingItems)
            {
                // A source file absent from the target gives a New field. Its current value is
                // empty and its new value is the source-relative path.
                foreach (string srcName in srcList)
                {
                    if (!tgtList.Contains(srcName, StringComparer.OrdinalIgnoreCase))
                    {
                        pathItem.AddField(
                            PlantToolsResources.PlantReporterFileSettingsText,
                            "",
                            srcName,
                            SyncStatus.New);
                    }
                }
            }

            // Both checks run for each target file. A file is either in the source list or not, so
            // it gets at most one field even when both flags are on.
            foreach (string tgtName in tgtList)
            {
                if (syncInfo.RemoveItemsNotInSource)
                {
                    if (!srcList.Contains(tgtName, StringComparer.OrdinalIgnoreCase))
                    {
                        pathItem.AddField(
                            PlantToolsResources.PlantReporterFileSettingsText,
                            tgtName,
                            "",
                            SyncStatus.Deleted);
                    }
                }
                if (syncInfo.OverwriteExistingItems)
                {
                    if (srcList.Contains(tgtName, StringComparer.OrdinalIgnoreCase))
                    {
                        // Both values are the target's relative name. SynchronizeInternal copies
                        // the source folder plus that name over the target folder plus that name,
                        // so a match that differs only in case is read through the target's
                        // spelling.
                        pathItem.AddField(
                            PlantToolsResources.PlantReporterFileSettingsText,
                            tgtName,
                            tgtName,
                            SyncStatus.Modified);
                    }
                }
            }
        }

        /// <summary>
        /// Performs the synchronization of this synchronization category.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            var srcPrjPath = this.m_prjSyncer.GetSourceProjectPath();
            var tgtPrjPath = this.m_prjSyncer.GetTargetProjectPath();

            foreach (SyncItemField field in this.m_items[0].Fields)
            {
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }
                
                // These two paths are used only in the error messages below.
                var srcFile = srcPrjPath + Path.DirectorySeparatorChar + field.ActualValue;
                var tgtFile = tgtPrjPath + Path.DirectorySeparatorChar + field.NewValue;

                switch (field.Status)
                {
                    case SyncStatus.NotModified:
                        break;
                    case SyncStatus.Modified:
                        try
                        {
                            // Overwrite is true, so an existing target file is replaced.
                            File.Copy(srcPrjPath + Path.DirectorySeparatorChar + field.ActualValue, tgtPrjPath + Path.DirectorySeparatorChar + field.NewValue, true);
                        }
                        catch (Exception ex)
                        {
                            throw new PlantSyncException(
                                        string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget,
                                                        srcFile,
                                                        tgtFile),
                                        ex);
                        }
                        break;
                    case SyncStatus.New:
                        try
                        {
                            // The new file's relative folder is created under the target first;
                            // CreateDirectory does nothing when it already exists. The copy reads
                            // the source through NewValue, which holds the source-relative name.
                            Directory.CreateDirectory(tgtPrjPath + Path.DirectorySeparatorChar + Path.GetDirectoryName(field.NewValue) );
                            // A target file that already exists is kept and not overwritten.
                            if (!File.Exists(tgtFile))
                                File.Copy(srcPrjPath + Path.DirectorySeparatorChar + field.NewValue, tgtFile);
                        }
                        catch (Exception ex)
                        {
                            throw new PlantSyncException(
                                        string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget,
                                                        srcFile,
                                                        tgtFile),
                                        ex);
                        }
                        break;
                    case SyncStatus.Deleted:
                        try
                        {
                            // A file that is already gone is not an error; the delete is skipped.
                            if (File.Exists(tgtPrjPath + Path.DirectorySeparatorChar + field.ActualValue))
                                File.Delete(tgtPrjPath + Path.DirectorySeparatorChar + field.ActualValue);
                        }
                        catch (Exception ex)
                        {
                            throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_FileCannotBeDeleted, field.ActualValue),
                                    ex);
                        }

                        // After the delete, empty folders are removed, starting from the file's
                        // own folder and moving upward.
                        string dirToDelete = Path.GetDirectoryName(field.ActualValue);

                        var tokens = dirToDelete.Split(Path.DirectorySeparatorChar);

                        try
                        {
                            // Example: ActualValue Rep\Sub\a.rcf gives tokens Rep and Sub. With i
                            // = 2 the code checks target\Rep\Sub, then with i = 1 it checks
                            // target\Rep, and each is deleted only if it holds no files and no
                            // subfolders. Going deepest first lets a parent become empty once its
                            // child is gone.
                            for (int i = tokens.Length; i > 0; i--)
                            {
                                dirToDelete = tgtPrjPath + Path.DirectorySeparatorChar + String.Join( Path.DirectorySeparatorChar.ToString(), tokens, 0, i);

                                if (Directory.GetFiles(dirToDelete).Length == 0 && Directory.GetDirectories(dirToDelete).Length == 0)
                                    Directory.Delete(dirToDelete);
                            }
                        }
                        catch (Exception ex)
                        {
                            // dirToDelete names the folder that was being checked when the error
                            // occurred.
                            throw new PlantSyncException(
                                    string.Format(PlantToolsResources.Msg_FolderCannotBeDeleted, dirToDelete),
                                    ex);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the paths, relative to projectPath, of files matching wildCard in projectPath
        /// and all its subfolders, leaving out top-level folders that carry a backup marker.
        /// </summary>
        private List<string> GetFileList(string projectPath, string wildCard )
        {
            var lstSourceFiles = new List<string>();

            string lastFolder = null;
            bool doDelete = true;
            var files = Directory.GetFiles(projectPath, wildCard, SearchOption.AllDirectories);
            foreach (var file in files)
            {
                // Removes projectPath and the separator after it: C:\P\Rep\a.rcf with projectPath
                // C:\P gives Rep\a.rcf.
                var fileName = file.Substring(projectPath.Length + 1);
                var tokens = fileName.Split(Path.DirectorySeparatorChar);

                // The marker test runs only when the top-level token changes from the previous
                // file. Its result, kept in doDelete, then applies to the following files with the
                // same top-level token.
                if (lastFolder != tokens[0])
                {
                    // Files under a top-level folder X are left out when X\X.backup (the backup's
                    // marker) exists in the project folder. For Rep that marker is C:\P\Rep\Rep.backup.
                    // A file lying directly in projectPath uses its own name as tokens[0].
                    var backFolderName = projectPath + Path.DirectorySeparatorChar + tokens[0] + Path.DirectorySeparatorChar + tokens[0] + ".backup";
                    lastFolder = tokens[0];

                    if (File.Exists(backFolderName))
                    {
                        doDelete = false;
                    }
                    else
                    {
                        doDelete = true;
                    }
                }

                // Despite its name, doDelete being true means the file is kept in the list.
                if (doDelete)
                {
                    lstSourceFiles.Add(fileName);
                }
            }

            return lstSourceFiles;
        }

        #endregion

    }
}
