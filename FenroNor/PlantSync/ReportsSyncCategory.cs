/*
 * Compares the report lists of the P&ID parts of a source and a target project, then copies report
 * files and adds or erases reports in the target. All reports are collected as fields of a single
 * SyncItem, which keeps this category flat. Each field carries a ReportTag with the report name,
 * the source and target paths and the system flag, and SynchronizeInternal relies on that tag
 * alone. New report files go to the synchronizer's NewReportsPath, or to the target's
 * ReportQueriesDirectory when that path is empty.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolResources.Resources;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
    internal class ReportsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Folder that receives new report files. It is set in PresyncInternal and used there to
        /// build the target path of each new report.
        /// </summary>
        private string m_tgtReportsPath;

        private static ILog Log => LogHelper.Log();

        internal ReportsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get { return PlantToolsResources.ProjectReportsText; }
        }

        public override bool IsHierarchical
        {
            get { return false; }
        }

        protected override void PresyncInternal()
        {
            OptionsSyncInfo optionsInfo = m_syncInfo as OptionsSyncInfo;
            if (optionsInfo == null)
                return;

            Project srcPrj = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPrj = m_prjSyncer.TargetProject.PnIdProjectPart;

            m_tgtReportsPath = m_prjSyncer.NewReportsPath;
            if (string.IsNullOrEmpty(m_tgtReportsPath))
                m_tgtReportsPath = tgtPrj.ReportQueriesDirectory;

            StringCollection srcReports = srcPrj.GetReportNames();
            StringCollection tgtReports = tgtPrj.GetReportNames();

            // The single item that holds every report field. SynchronizeInternal reads only
            // m_items[0].
            SyncItem item = new SyncItem(PlantToolsResources.ProjectReportsText);
            m_items.Add(item);

            // Collects the names that already received a modified or deleted field, so the check
            // below does not add a second, not-modified field for them. StringDictionary keys are
            // case-insensitive, and Add throws if the same name is added twice.
            StringDictionary dblItemsDic = new StringDictionary();
            // first process target reports
            foreach (string reportName in tgtReports)
            {
                if (SyncCategoryBase.PresyncCacel)
                    throw new PreSyncCacelException("cancel from ReportsSyncCategory");

                if (srcReports.Contains(reportName))
                {
                    // A report found in both projects is marked modified only with
                    // OverwriteExistingItems. The system flag is taken from the source report.
                    if (optionsInfo.OverwriteExistingItems)
                    {
                        string srcPath = srcPrj.GetReportResolvedPathName(reportName);
                        string tgtPath = tgtPrj.GetReportResolvedPathName(reportName);
                        ReportTag tag = new ReportTag(reportName, srcPath, tgtPath, srcPrj.IsReportSystem(reportName));
                        item.AddModifiedField(PlantToolsResources.ReportText, reportName, reportName, tag);
                        dblItemsDic.Add(reportName, null);
                    }
                }
                else if (optionsInfo.RemoveItemsNotInSource)
                {
                    string tgtPath = tgtPrj.GetReportResolvedPathName(reportName);
                    // A deletion tag carries no source path and a false system flag, because
                    // erasing needs only the report name.
                    ReportTag tag = new ReportTag(reportName, null, tgtPath, false);
                    item.AddDeletedField(PlantToolsResources.ReportText, reportName, tag);
                    dblItemsDic.Add(reportName, null);
                }
                // Example: a report present in both projects with OverwriteExistingItems off is
                // never put into the dictionary, so it is listed as not modified.
                if (!dblItemsDic.ContainsKey(reportName)) // add item with not modified status
                    item.AddNotModifiedField(PlantToolsResources.ReportText, reportName);
            }
            if (optionsInfo.AddMissingItems)
            {
                // process only new report items
                foreach (string reportName in srcReports)
                {
                    if (SyncCategoryBase.PresyncCacel)
                        throw new PreSyncCacelException("cancel from ReportsSyncCategory");

                    if (!tgtReports.Contains(reportName))
                    {
                        string fileName = srcPrj.GetReportFileName(reportName);
                        string srcPath = srcPrj.GetReportResolvedPathName(reportName);
                        // The new file keeps the source file name inside the target reports
                        // folder. For example, file a.xml with folder D:\R gives D:\R\a.xml. The
                        // field shows the file name, not the report name.
                        string tgtPath = Path.Combine(m_tgtReportsPath, fileName);
                        // A source report whose resolved file does not exist is left out without
                        // any message.
                        if (File.Exists(srcPath))
                        {
                            ReportTag tag = new ReportTag(reportName, srcPath, tgtPath, srcPrj.IsReportSystem(reportName));
                            item.AddNewField(PlantToolsResources.ReportText, fileName, tag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies each enabled field of the single item according to its status. The first failure
        /// throws and stops the fields that remain.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            Project tgtPrj = m_prjSyncer.TargetProject.PnIdProjectPart;
            foreach (SyncItemField fieldItem in m_items[0].Fields)
            {
                if (fieldItem.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", fieldItem.Name, fieldItem.DisabledFromPresnc);
                    continue;
                }
                ReportTag tag = fieldItem.Tag as ReportTag;
                switch (fieldItem.Status)
                {
                    case SyncStatus.NotModified:
                        break;

                    case SyncStatus.Modified:
                        // Copying is skipped when both paths point to the same file. Otherwise the
                        // delete below would remove the source before it could be copied.
                        if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
                        {
                            try
                            {
                                // File.Copy without the overwrite flag throws if the target
                                // already exists, so any existing target file is deleted first.
                                if (File.Exists(tag.TargetPath))
                                    File.Delete(tag.TargetPath);
                                File.Copy(tag.SourcePath, tag.TargetPath);
                            }
                            catch (Exception ex)
                            {
                                // Any I/O failure is wrapped in a PlantSyncException that names
                                // both paths and keeps the original exception as its inner
                                // exception.
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, tag.SourcePath,
                                                  tag.TargetPath), ex);
                            }
                        }
                        break;

                    case SyncStatus.New:
                        if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
                        {
                            try
                            {
                                if (File.Exists(tag.TargetPath))
                                    File.Delete(tag.TargetPath);
                                File.Copy(tag.SourcePath, tag.TargetPath);
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, tag.SourcePath,
                                                  tag.TargetPath), ex);
                            }
                        }
                        // After the copy, the report is registered in the target under its name,
                        // at the target path, with the source's system flag.
                        if (!tgtPrj.AddReport(tag.ReportName, tag.TargetPath, tag.IsSystem))
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddReport,
                                                                       tag.ReportName));
                        break;

                    case SyncStatus.Deleted:
                        // Erasing works on the report name only; no file operation happens in this
                        // method.
                        if (!tgtPrj.EraseReport(tag.ReportName))
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotDeleteReport,
                                                                       tag.ReportName));
                        break;
                }
            }
        }

        /// <summary>
        /// Read-only record attached to each report field. It carries everything
        /// SynchronizeInternal needs to copy, add or erase a report.
        /// </summary>
        private class ReportTag
        {
            private readonly bool m_isSystem;
            private readonly string m_reportName;
            private readonly string m_sourcePath;
            private readonly string m_targetPath;

            public ReportTag(string reportName, string sourcePath, string targetPath, bool isSystem)
            {
                m_reportName = reportName;
                m_sourcePath = sourcePath;
                m_targetPath = targetPath;
                m_isSystem = isSystem;
            }

            public string ReportName
            {
                get { return m_reportName; }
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
    }
}
