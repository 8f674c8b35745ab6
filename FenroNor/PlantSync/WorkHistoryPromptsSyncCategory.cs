/*
 * Compares the work history prompt setting of the source and target PnIdProjectPart and copies the
 * source value across. When the SimpleSyncInfo asks to synchronize, PresyncInternal adds one item
 * with one field showing both settings as text, marked Modified if the enum values differ.
 * SynchronizeInternal then applies that single item to the target.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantSync;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantSync
{
    internal class WorkHistoryPromptsSyncCategory : SyncCategory
    {

        private static log4net.ILog Log => LogHelper.Log();

        #region Constructors

        internal WorkHistoryPromptsSyncCategory(ProjectSynchronizer syncMng, SimpleSyncInfo syncInfo) : base(syncMng, syncInfo) { }

        #endregion

        #region SyncCategory Overrides

        public override string DisplayName => PlantToolsResources.WorkHistoryPromptsText;

        public override bool IsHierarchical => false;

        protected override void PresyncInternal() {
            // Without a SimpleSyncInfo, or with Synchronize off, m_items stays empty and
            // SynchronizeInternal does nothing.
            SimpleSyncInfo simpleInfo = m_syncInfo as SimpleSyncInfo;
            if(simpleInfo == null)
                return;

            PnIdProject sourcePrj = m_prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject targetPrj = m_prjSyncer.TargetProject.PnIdProjectPart;

            if(simpleInfo.Synchronize) {
                SyncItem curPromptSyncItem = new SyncItem(PlantToolsResources.WorkHistoryPromptsText);
                // The field status compares enum values, not their descriptions. PowerUseOptions
                // against Manual is therefore Modified even though both display as empty text.
                SyncStatus status = targetPrj.WorkHistoryPromptType == sourcePrj.WorkHistoryPromptType ? SyncStatus.NotModified : SyncStatus.Modified;
                curPromptSyncItem.AddField(PlantToolsResources.WorkHistoryPromptsText, GetWorkHistoryPromptDescription(targetPrj.WorkHistoryPromptType),
                        GetWorkHistoryPromptDescription(sourcePrj.WorkHistoryPromptType), status);
                m_items.Add(curPromptSyncItem);
            }
        }

        protected override void SynchronizeInternal() {
            if(m_items.Count > 0) {
                // Only the single item and its one field (unticked in the preview or not) are
                // checked, and the enum value is copied, not the displayed text.
                if(m_items[0].Status == SyncStatus.Modified && !m_items[0].Fields[0].DisabledFromPresnc) {
                    PnIdProject sourcePrj = m_prjSyncer.SourceProject.PnIdProjectPart;
                    PnIdProject targetPrj = m_prjSyncer.TargetProject.PnIdProjectPart;
                    targetPrj.WorkHistoryPromptType = sourcePrj.WorkHistoryPromptType;
                }
            }
        }
        #endregion

        #region private supportive methods
        /// <summary>
        /// Maps a prompt type to display text. PowerUseOptions, Manual and any value not listed
        /// give an empty string.
        /// </summary>
        private string GetWorkHistoryPromptDescription(WorkHistoryPromptType promptType) {
            switch(promptType) {
                case WorkHistoryPromptType.PowerUseOptions:
                case WorkHistoryPromptType.Manual:
                    return string.Empty;
                case WorkHistoryPromptType.PromptOnOpening:
                    return PlantToolsResources.OpeningProjectDrawingsHistoryPromptText;
                case WorkHistoryPromptType.PromptOnClosing:
                    return PlantToolsResources.ClosingProjectDrawingsHistoryPromptText;
                case WorkHistoryPromptType.Never:
                    return PlantToolsResources.NeverHistoryPromptText;
            }
            return string.Empty;        
        }
        #endregion
    }
}
