/*
 * Copies three line drawing settings from the source project to the target, each controlled by its
 * own option flag. PresyncInternal adds a separate item for each selected setting, showing the
 * target value first and the source value second, with the crossing style displayed as gap or
 * loop. SynchronizeInternal decides again from the option flags alone and writes the source values
 * straight over the target, without reading the fields built by presync.
 */
using System;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolResources.Resources;
using log4net;


namespace FenroNor.PlantSync
{
    internal class LineSettingsSyncCategory : SyncCategory
    {

        private static ILog Log => LogHelper.Log();

        #region Init

        internal LineSettingsSyncCategory(ProjectSynchronizer syncMng, LineSettingsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #endregion

        #region ISyncCategory Members

        public override String DisplayName
        {
            get { return PlantToolsResources.LineSettingsText; }
        }

        public override Boolean IsHierarchical
        {
            // True because each setting gets its own item with fields below it, unlike the
            // single-item categories.
            get { return true; }
        }

        protected override void PresyncInternal()
        {
            LineSettingsSyncInfo info = m_syncInfo as LineSettingsSyncInfo;
            if (info == null)
                return;

            PnIdProject srcProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject tgtProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            if (info.LineCrossingStyle)
            {
                SyncItem item = new SyncItem(PlantToolsResources.LineCrossingStyleText);
                m_items.Add(item);

                // IsGap is read from the project wrappers, while the width comes from the PnId
                // part. True shows as Gap and false as Loop.
                bool tgtValue = m_prjSyncer.TargetProject.IsGap;
                bool srcValue = m_prjSyncer.SourceProject.IsGap;
                item.AddField(PlantToolsResources.LineCrossingStyleText,
                              tgtValue ? PlantToolsResources.Gap : PlantToolsResources.Loop,
                              srcValue ? PlantToolsResources.Gap : PlantToolsResources.Loop);

                item.AddField(PlantToolsResources.GapLoopWidth,
                              tgtProject.GapWidth.ToString(),
                              srcProject.GapWidth.ToString());
            }
            if (info.ManualGapSymbol)
            {
                SyncItem item = new SyncItem(PlantToolsResources.ManualGapSymbolText);
                m_items.Add(item);

                item.AddField(PlantToolsResources.SymbolText, 
                              tgtProject.GapSymbolName, 
                              srcProject.GapSymbolName);
            }
            if (info.StandoffDistance)
            {
                SyncItem item = new SyncItem(PlantToolsResources.StandoffDistanceText);
                m_items.Add(item);

                // The distance appears as text from ToString without a culture, so its display
                // follows the current culture.
                item.AddField(PlantToolsResources.StandoffXText, 
                              tgtProject.StandOffDistance.ToString(), 
                              srcProject.StandOffDistance.ToString());
            }
        }

        protected override void SynchronizeInternal()
        {
            // Same type check as presync; with another info type nothing is written.
            LineSettingsSyncInfo info = m_syncInfo as LineSettingsSyncInfo;
            if (info == null)
                return;

            PnIdProject srcProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject tgtProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            // Line Crossing Style
            if (info.LineCrossingStyle)
            {
                // Style and width are copied together, matching the two fields shown under the
                // crossing style item.
                m_prjSyncer.TargetProject.IsGap = m_prjSyncer.SourceProject.IsGap;
                tgtProject.GapWidth = srcProject.GapWidth;
            }

            // Manual Gap Symbol
            if (info.ManualGapSymbol)
            {
                // The symbol is copied by name only.
                tgtProject.GapSymbolName = srcProject.GapSymbolName;
            }

            // Standoff Distance
            if (info.StandoffDistance)
            {
                tgtProject.StandOffDistance = srcProject.StandOffDistance;
            }
        }

        #endregion
    }
}
