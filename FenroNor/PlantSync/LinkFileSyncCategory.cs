/*
 * Mirrors link configuration files between the source and target project folders. PresyncInternal
 * uses the newer nested configuration folder when it exists in the source and the older one
 * otherwise, and applies the same choice to the target. It lists every file below each folder as a
 * path relative to its project root. Those relative paths are matched without regard to case to
 * mark files as new, deleted or overwritten, all in one item. SynchronizeInternal then copies or
 * deletes files by joining the relative paths back onto the project roots, and after a deletion it
 * removes folders left empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolResources.Resources;
using log4net;


namespace FenroNor.PlantSync
{
    internal class LinkFileSyncCategory : SyncCategory
    {
        private const string OldLinkConfigFolder = "LinkConfigurations";
        /// <summary>
        /// Both folder constants are relative to a project root, and the nested one is preferred
        /// when present.
        /// </summary>
        private const string LinkConfigFolder = @"BradaTra\PlantLink\LinkConfigurations";

        private static ILog Log => LogHelper.Log();

        #region Helpers classes

        class LinkFileTag
        {
            private readonly string m_linkFileName;
            private readonly string m_sourcePath;
            private readonly string m_targetPath;
            private readonly bool m_isSystem;

            public LinkFileTag(string plantReporterName, string sourcePath, string targetPath, bool isSystem)
            {
                m_linkFileName = plantReporterName;
                m_sourcePath = sourcePath;
                m_targetPath = targetPath;
                m_isSystem = isSystem;
            }

            public string PlantReportName
            {
                get { return m_linkFileName; }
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

        #region Init

        internal LinkFileSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #endregion

        #region ISyncCategory Members

        public override String DisplayName
        {
            get { return PlantToolsResources.LinkFileText; }
        }

        public override Boolean IsHierarchical
        {
            get { return false; }
        }

        #region LinkConfigurationFolder

        /// <summary>
        /// Gets the Link-file folder for a given project, by checking for old folder name.
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        internal static string GetLinkConfigurationFolder(string projectPath)
        {
            // The older folder is returned whenever the newer one is missing, even if the older
            // one does not exist either, so callers still need to check that it exists.
            string res = Path.Combine(projectPath, LinkConfigFolder);
            if (!Directory.Exists(res))
            {
                res = Path.Combine(projectPath, OldLinkConfigFolder);
            }
            return res;
        }
        #endregion

        protected override void PresyncInternal()
        {
            OptionsSyncInfo info = m_syncInfo as OptionsSyncInfo;
            if (info == null)
                return;

            var srcProjectPath = m_prjSyncer.GetSourceProjectPath();
            var tgtProjectPath = m_prjSyncer.GetTargetProjectPath();

            string srcLinkFileFolder = Path.Combine(srcProjectPath, LinkConfigFolder);
            // The target side follows this flag instead of probing its own folders, so both sides
            // are compared in the same layout.
            bool usingNewLinkFolder = true;
            if (!Directory.Exists(srcLinkFileFolder))
            {
                usingNewLinkFolder = false;
                srcLinkFileFolder = Path.Combine(srcProjectPath, OldLinkConfigFolder);
            }

            List<string> srcReportFiles = new List<string>();

            if (Directory.Exists(srcLinkFileFolder))
            {
                // Every file at any depth is included, whatever its extension.
                var srcReports = Directory.GetFiles(srcLinkFileFolder, "*.*", SearchOption.AllDirectories);
                foreach (var srcReport in srcReports)
                {
                    // Cuts off the project root and the separator after it. For example, root
                    // C:\Proj and file C:\Proj\LinkConfigurations\a.xml give
                    // LinkConfigurations\a.xml.
                    srcReportFiles.Add(srcReport.Substring(srcProjectPath.Length + 1));
                }
            }

            List<string> tgtReportFiles = new List<string>();

            string tgtLinkFileFolder;
            if (usingNewLinkFolder)
                tgtLinkFileFolder = Path.Combine(tgtProjectPath, LinkConfigFolder);
            else
                tgtLinkFileFolder = Path.Combine(tgtProjectPath, OldLinkConfigFolder);

            if (Directory.Exists(tgtLinkFileFolder))
            {
                var tgtReports = Directory.GetFiles(tgtLinkFileFolder, "*.*", SearchOption.AllDirectories);
                foreach (var tgtReport in tgtReports)
                {
                    tgtReportFiles.Add(tgtReport.Substring(tgtProjectPath.Length + 1));
                }
            }

            SyncItem item = new SyncItem(PlantToolsResources.LinkFileText);
            m_items.Add(item);

            // new link-file reports
            if (info.AddMissingItems)
            {
                foreach (var reportPath in srcReportFiles)
                {
                    // Relative paths are matched ignoring case.
                    if (!tgtReportFiles.Contains(reportPath, StringComparer.OrdinalIgnoreCase))
                    {
                        // New fields have an empty actual value, and the relative path sits in
                        // NewValue.
                        item.AddField(PlantToolsResources.LinkFileSettingsText, String.Empty, reportPath, SyncStatus.New);
                    }
                }
            }

            // A target file is either absent from the source, and may be deleted, or present, and
            // may be overwritten, so it yields at most one field.
            foreach (var reportPath in tgtReportFiles)
            {
                if (info.RemoveItemsNotInSource)
                {
                    if (!srcReportFiles.Contains(reportPath, StringComparer.OrdinalIgnoreCase))
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, reportPath, String.Empty, SyncStatus.Deleted);
                    }
                }
                if (info.OverwriteExistingItems)
                {
                    if (srcReportFiles.Contains(reportPath, StringComparer.OrdinalIgnoreCase))
                    {
                        // Both values hold the target's own relative path, so the copy keeps the
                        // target file's name casing.
                        item.AddField(PlantToolsResources.LinkFileSettingsText, reportPath, reportPath, SyncStatus.Modified);
                    }
                }
            }
        }

        protected override void SynchronizeInternal()
        {
            var srcProjectPath = m_prjSyncer.GetSourceProjectPath();
            var tgtProjectPath = m_prjSyncer.GetTargetProjectPath();

            foreach (SyncItemField field in m_items[0].Fields)
            {
                // skip fields that are excluded from presynce
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }

                // These joined paths feed the error messages. For New fields ActualValue is empty,
                // so srcReportPath is just the root plus a separator.
                string srcReportPath = srcProjectPath + @"\" + field.ActualValue;
                string tgtReportPath = tgtProjectPath + @"\" + field.NewValue;

                switch (field.Status)
                {
                    case SyncStatus.NotModified:
                        break;
                    case SyncStatus.Modified:
                        {
                            try
                            {
                                // Overwrites the target file with the source file at the same
                                // relative path.
                                File.Copy(srcProjectPath + @"\" + field.ActualValue, tgtProjectPath + @"\" + field.NewValue, true);
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcReportPath, tgtReportPath), ex);
                            }
                            break;
                        }
                    case SyncStatus.New:
                        {
                            try
                            {
                                // Creates the whole relative folder chain first. An existing
                                // target file is left as it is, not overwritten.
                                Directory.CreateDirectory(tgtProjectPath + @"\" + Path.GetDirectoryName(field.NewValue));
                                if (!File.Exists(tgtReportPath))
                                {
                                    // The source is located with NewValue because a New field has
                                    // no actual value.
                                    File.Copy(srcProjectPath + @"\" + field.NewValue, tgtReportPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcReportPath, tgtReportPath), ex);
                            }
                            break;
                        }
                    case SyncStatus.Deleted:
                        {
                            try
                            {
                                if (File.Exists(tgtProjectPath + @"\" + field.ActualValue))
                                    File.Delete(tgtProjectPath + @"\" + field.ActualValue);  // delete the link-file

                                // Delete the containing folders
                                string childPath = Path.GetDirectoryName(field.ActualValue);
                                // parents holds each folder segment of the relative path, and
                                // childPath starts at the file's own folder inside the target.
                                var parents = childPath.Split(Path.DirectorySeparatorChar);
                                childPath = tgtProjectPath + @"\" + childPath;

                                // Walks upward one level per pass and removes a folder only when
                                // it has no files and no subfolders. For
                                // LinkConfigurations\sub\a.xml, pass 2 checks
                                // target\LinkConfigurations\sub and pass 1 checks
                                // target\LinkConfigurations. A non-empty folder is kept, and its
                                // parents are still checked but are kept too, since they contain
                                // it.
                                for (int i = parents.Length; i > 0; i--)
                                {
                                    if ((Directory.GetFiles(childPath).Length == 0) &&
                                        (Directory.GetDirectories(childPath).Length == 0))
                                        Directory.Delete(childPath);

                                    childPath = tgtProjectPath + @"\" + String.Join(@"\", parents, 0, i - 1);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, field.ActualValue, field.NewValue), ex);
                            }
                            break;
                        }
                }
            }
        }
        #endregion
    }
}
