/*
 * Proposes and applies the related files directory for the target project. PresyncInternal adds
 * one Paths item, and when the related files option is set it derives a new directory from the
 * source setting and records a field comparing it with the target. It keeps that value in
 * m_tgtNewRelatedFilesPath when it differs from the target. SynchronizeInternal later assigns the
 * stored value to the target project and creates the directory if needed, so the two calls share
 * state and must run in that order.
 */
using System;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using IOPath = System.IO.Path;
using log4net;


namespace FenroNor.PlantSync
{
    internal class GenPathsFileLocSyncCategory : SyncCategory
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Set only when presync finds a change. Otherwise it stays null, and no Modified field
        /// exists that would read it.
        /// </summary>
        string m_tgtNewRelatedFilesPath;

        #region Init

        internal GenPathsFileLocSyncCategory(ProjectSynchronizer syncMng, GenPathsAndFileLocSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #endregion

        #region ISyncCategory Members

        public override String DisplayName
        {
            get { return PlantToolsResources.GeneralPathsAndFileLocationsText; }
        }

        public override Boolean IsHierarchical
        {
            get { return false; }
        }

        protected override void PresyncInternal()
        {
            GenPathsAndFileLocSyncInfo info = m_syncInfo as GenPathsAndFileLocSyncInfo;
            if (info == null)
                return;

            var srcProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            var tgtProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            var srcProjectPath = m_prjSyncer.GetSourceProjectPath();
            var tgtProjectPath = m_prjSyncer.GetTargetProjectPath();

            // Create a sync item, it will be filled with fields
            SyncItem item = new SyncItem(PlantToolsResources.PathsText);
            m_items.Add(item);

            // Without this option the item stays empty and synchronization has nothing to apply.
            if (info.RelatedFilesPath)
            {
                string srcRelatedFilesDir = m_prjSyncer.SourceProject.RelatedFilesDirectory;
                string tgtRelatedFilesDir = m_prjSyncer.TargetProject.RelatedFilesDirectory;

                string newTgtRelatedFilesDir = null;

                // An empty source folder leaves the proposed value null, and the target folder is
                // then kept as it is.
                if (!String.IsNullOrEmpty(srcRelatedFilesDir))
                {
                    // The source path is rebased onto the target project path only when it lies
                    // inside the source project and name substitution is configured. Otherwise the
                    // source value is taken unchanged.
                    if (PathHelper.CheckStartsWithPath(srcRelatedFilesDir, srcProjectPath) && m_prjSyncer.Configuration.SubstituteProjectName)
                        newTgtRelatedFilesDir = PathHelper.ReplacePathFirstPart(srcRelatedFilesDir, srcProjectPath, tgtProjectPath);
                    else
                        newTgtRelatedFilesDir = srcRelatedFilesDir;
                }

                // Comparison goes through PathHelper.ArePathsEqual rather than string equality,
                // and a null or empty proposal always counts as unchanged.
                bool modified = !String.IsNullOrEmpty(newTgtRelatedFilesDir) && !PathHelper.ArePathsEqual(newTgtRelatedFilesDir, tgtRelatedFilesDir);
                SyncStatus status = modified ? SyncStatus.Modified : SyncStatus.NotModified;

                if (modified)
                    m_tgtNewRelatedFilesPath = newTgtRelatedFilesDir;

                item.AddField(PlantToolsResources.RelFilePathText, tgtRelatedFilesDir, newTgtRelatedFilesDir, status);
            }
        }

        protected override void SynchronizeInternal()
        {
            // Get the target project
            var tgtProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            foreach (SyncItemField field in m_items[0].Fields)
            {
                // skip fields that are excluded from presynce
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }

                if (field.Status == SyncStatus.Modified)
                {
                    // Only the related files field is acted on. A Modified field with any other
                    // name is skipped.
                    if (field.Name != PlantToolsResources.ProjectReportsPathText && field.Name == PlantToolsResources.RelFilePathText)
                    {
                        // The project setting is assigned before the directory check, so it stays
                        // changed even if creating the folder fails below.
                        m_prjSyncer.TargetProject.RelatedFilesDirectory = m_tgtNewRelatedFilesPath;

                        if (!System.IO.Directory.Exists(m_tgtNewRelatedFilesPath))
                        {
                            try
                            {
                                // Each known failure is rethrown as PlantSyncException with a
                                // message naming the path. DirectoryNotFoundException must be
                                // caught before IOException, its base type, or its handler would
                                // never run.
                                System.IO.Directory.CreateDirectory(m_tgtNewRelatedFilesPath);
                            }
                            catch (UnauthorizedAccessException uaex)
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.Msg_PermisionReqToCreateRelatedFilesPath, m_tgtNewRelatedFilesPath), uaex);
                            }
                            catch (System.IO.DirectoryNotFoundException dnfex)
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.Msg_InvalidRelatedFilesPath, m_tgtNewRelatedFilesPath), dnfex);
                            }
                            catch (System.IO.IOException ioex)
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.Msg_FailedToCreateRelatedFilesPath, m_tgtNewRelatedFilesPath), ioex);
                            }
                            catch (System.Exception ex)
                            {
                                // Any other exception is logged and rethrown unchanged.
                                Log.Error("[SynchronizeInternal] - exception", ex);
                                throw;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
