/*
 * Compares the .sdc files in the source and target projects' spec-driven folders and applies the
 * differences to the target. PresyncInternal scans both folders through GetFileList. It then
 * builds one SyncItem with a New, Deleted or Modified field per file name, as the AddMissingItems,
 * RemoveItemsNotInSource and OverwriteExistingItems options allow. SynchronizeInternal then walks
 * that item's enabled fields: it copies new files, overwrites matching ones, and deletes
 * target-only files, pruning folders left empty. PresyncInternal must run first, because
 * SynchronizeInternal indexes m_items[0]. Every file-system failure is rethrown as a
 * PlantSyncException that names the path involved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Previews and copies .sdc files directly under the spec-driven folder. One SyncItem holds a
    /// field per file name.
    /// </summary>
    class SpecDrivenFileSyncCategory : SyncCategory
    {
        #region Constants
        /// <summary>
        /// Relative to the project root, e.g. "C:\P1" gives "C:\P1\BelvoViaTools\PlantSpecDriven".
        /// </summary>
        public const string SpecDrivenRelativeFolder = "BelvoViaTools\\PlantSpecDriven";
        #endregion

        #region Static Fields

        /// <summary>
        /// Fetched from LogHelper on every access instead of being cached. GetFileList uses it to
        /// record an error before rethrowing.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Gives the same folder that GetFileList scans. Path.Combine inserts a separator only when
        /// projectPath does not already end with one.
        /// </summary>
        public static string GetSpecDrivenDirectory(string projectPath)
        {
            return Path.Combine(projectPath, SpecDrivenRelativeFolder);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Read-only holder whose four values are set once in the constructor and exposed through
        /// getters.
        /// </summary>
        class SpecDrivenFileTag
        {
            private readonly string m_specDrivenName;
            private readonly string m_sourcePath;
            private readonly string m_targetPath;
            private readonly bool m_isSystem;

            public SpecDrivenFileTag(string specDrivenName, string sourcePath, string targetPath, bool isSystem)
            {
                m_specDrivenName = specDrivenName;
                m_sourcePath = sourcePath;
                m_targetPath = targetPath;
                m_isSystem = isSystem;
            }

            public string SpecDrivenName
            {
                get { return m_specDrivenName; }
            }

            public string SourcePath
            {
                get { return m_sourcePath; }
            }

            public string TargetPath
            {
                get { return m_targetPath; }
            }

            public bool IsSystem
            {
                get { return m_isSystem; }
            }

        }
        #endregion

        #region Constructors
        /// <summary>
        /// Adds no state of its own; all setup is left to the SyncCategory base constructor.
        /// </summary>
        internal SpecDrivenFileSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo): base(syncMng, syncInfo)
        {
        }

        #endregion

        #region Public Properties

        public override string DisplayName
        { 
            get { return PlantToolsResources.SpecDrivenFileText; }
        }

        /// <summary>
        /// All files are listed as fields of one flat item, so the category reports no hierarchy.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Methods
        protected override void PresyncInternal()
        {
            // When the options are not an OptionsSyncInfo, the method returns before any item is
            // added, leaving m_items empty.
            OptionsSyncInfo info = m_syncInfo as OptionsSyncInfo;
            if (info == null)
                return;

            string sourcePath = m_prjSyncer.GetSourceProjectPath();
            string targetPath = m_prjSyncer.GetTargetProjectPath();

            // Both lists hold bare file names compared ignoring case, so "a.sdc" and "A.sdc"
            // count as the same file.
            List<string> sourceSDCRelativePaths = GetFileList(sourcePath);
            List<string> targetSDCRelativePaths = GetFileList(targetPath);

            // SynchronizeInternal reads only m_items[0], so this must stay the single item.
            SyncItem item = new SyncItem(PlantToolsResources.SpecDrivenFileText);
            m_items.Add(item);
            // Example: source {a.sdc, b.sdc} and target {B.SDC, c.sdc} with all three options on
            // give a.sdc New, c.sdc Deleted and B.SDC Modified.
            if (info.AddMissingItems)
            {
                foreach (string fileName in sourceSDCRelativePaths)
                {
                    if (!targetSDCRelativePaths.Contains(fileName, StringComparer.OrdinalIgnoreCase))
                    {
                        // New fields keep an empty actual value and the file name as the new
                        // value. SynchronizeInternal reads only NewValue for both the source and
                        // target paths of such a field.
                        item.AddField(PlantToolsResources.SpecDrivenFileSettingsText, "", fileName, SyncStatus.New);
                    }
                }
            }

            // A name in both lists never meets the delete test, so each name gets at most one
            // field.
            foreach (string fileName in targetSDCRelativePaths)
            {
                if (info.RemoveItemsNotInSource && !sourceSDCRelativePaths.Contains(fileName, StringComparer.OrdinalIgnoreCase))
                {
                    // Deleted fields keep the name as the actual value and leave the new value
                    // empty; deletion reads only ActualValue.
                    item.AddField(PlantToolsResources.SpecDrivenFileSettingsText, fileName, "", SyncStatus.Deleted);
                }

                // Files present in both are marked Modified by name alone, without comparing
                // contents.
                if (info.OverwriteExistingItems && sourceSDCRelativePaths.Contains(fileName, StringComparer.OrdinalIgnoreCase))
                {
                    // The name comes from the target list, so in the example above the copy reads
                    // and writes "B.SDC".
                    item.AddField(PlantToolsResources.SpecDrivenFileSettingsText, fileName, fileName, SyncStatus.Modified);
                }
            }
        }

        protected override void SynchronizeInternal()
        {
            string sourcePath = m_prjSyncer.GetSourceProjectPath();
            string targetPath = m_prjSyncer.GetTargetProjectPath();
            // Fields marked DisabledFromPresnc are skipped. Each remaining field acts on its own
            // path, so one failure stops the loop with earlier fields already applied.
            foreach (SyncItemField field in m_items[0].Fields)
            {
                if (!field.DisabledFromPresnc)
                {
                    // Built by plain concatenation. Source "C:\P1" gives
                    // "C:\P1\BelvoViaTools\PlantSpecDriven\", and the field's file name is
                    // appended directly to that.
                    string fromPath = sourcePath + Path.DirectorySeparatorChar + SpecDrivenRelativeFolder +
                                      Path.DirectorySeparatorChar;
                    string toPath = targetPath + Path.DirectorySeparatorChar + SpecDrivenRelativeFolder +
                                    Path.DirectorySeparatorChar;
                    switch (field.Status)
                    {
                        // PresyncInternal never creates NotModified fields, but they are accepted
                        // and need no file work.
                        case SyncStatus.NotModified:
                            break;
                        case SyncStatus.Modified:
                            try
                            {
                                // The final argument true replaces the existing target file.
                                File.Copy(fromPath + field.ActualValue, toPath + field.NewValue, true);
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget,
                                                  fromPath + field.ActualValue, toPath + field.NewValue), ex);
                            }
                            break;
                        case SyncStatus.New:
                            try
                            {
                                // For a bare name GetDirectoryName gives "", so this ensures the
                                // spec-driven folder itself exists. An existing folder is not an
                                // error.
                                Directory.CreateDirectory(toPath + Path.GetDirectoryName(field.NewValue));
                                // An existing target file is left as is for New entries.
                                if (!File.Exists(toPath + field.NewValue))
                                    File.Copy(fromPath + field.NewValue, toPath + field.NewValue);
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget,
                                                  fromPath + field.NewValue, toPath + field.NewValue), ex);
                            }
                            break;
                        case SyncStatus.Deleted:
                            try
                            {
                                // Checking first means a target file that is already gone is not
                                // an error.
                                if (File.Exists(toPath + field.ActualValue))
                                    File.Delete(toPath + field.ActualValue);
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.Msg_FileCannotBeDeleted, field.ActualValue), ex);
                            }
                            // Empty folders are pruned from the deepest up. "a\b\c.sdc" checks
                            // "a\b", then "a". A bare name checks only the spec-driven folder,
                            // which is removed once empty.
                            string fileTreePath = Path.GetDirectoryName(field.ActualValue);
                            // A bare file name gives an empty directory string, which splits into
                            // one empty segment, so the loop still runs once.
                            string[] folders = fileTreePath.Split(Path.DirectorySeparatorChar);
                            try
                            {
                                // Walks from the longest prefix to the shortest. With folders
                                // ["a","b"], i=2 checks toPath+"a\b" and i=1 checks toPath+"a". A
                                // folder that still holds anything is kept, and so is every parent
                                // of it.
                                for (int i = folders.Length; i > 0; i--)
                                {
                                    fileTreePath = toPath + String.Join(Path.DirectorySeparatorChar.ToString(), folders, 0, i);
                                    // Directory.Delete here is not recursive, so this emptiness
                                    // test is what allows the call to succeed.
                                    if (Directory.GetFiles(fileTreePath).Length == 0 &&
                                        Directory.GetDirectories(fileTreePath).Length == 0)
                                        Directory.Delete(fileTreePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                // fileTreePath still holds the folder being checked when the error
                                // occurred, so the message names that exact folder.
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.Msg_FolderCannotBeDeleted, fileTreePath), ex);
                            }
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Returns file names only, not paths. A missing folder gives an empty list. Errors are
        /// logged and rethrown.
        /// </summary>
        static List<string> GetFileList(string projectPath)
        {
            // Stays empty when the spec-driven folder does not exist, so a project without one
            // shows all source files as New or nothing to delete.
            List<string> result = new List<string>();

            try
            {
                string specDrivenDir = Path.Combine(projectPath, SpecDrivenRelativeFolder);

                if (Directory.Exists(specDrivenDir))
                {
                    DirectoryInfo di = new DirectoryInfo(specDrivenDir);
                    // GetFiles searches only the top folder, not subfolders. Name keeps only the
                    // file name, so the two lists can be compared name against name.
                    foreach (var variable in di.GetFiles("*.sdc"))
                        result.Add(variable.Name);
                }

            }
            catch (Exception ex)
            {
                Log.Error("[GetFileList] - Exception caught", ex);
                // A bare throw keeps the original exception and stack, so PresyncInternal receives
                // the same error after it has been logged.
                throw;
            }

            return result;
        }

        #endregion
    }
}
