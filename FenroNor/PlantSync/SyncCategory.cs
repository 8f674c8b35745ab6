/*
 * Base for categories that need the ProjectSynchronizer, passed in once and exposing the source
 * and target projects.
 */
using FenroNor.PlantSyncCommon;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantSync
{
    abstract class SyncCategory: SyncCategoryBase
    {
        protected readonly ProjectSynchronizer m_prjSyncer;

        public SyncCategory(ProjectSynchronizer syncMng, ISyncInfo syncInfo): base(syncInfo)
        {
            m_prjSyncer = syncMng;
        }
    }
}
