/*
 * Matches the P&ID data views of a source and a target project by name and lets the user add,
 * overwrite or remove target views. PresyncInternal walks the target views and then the source
 * views, recording each one as a field of a single sync item, and tags each field that needs work
 * with the source and target views it concerns. The options in OptionsSyncInfo decide which cases
 * produce such fields. SynchronizeInternal reads that item back from m_items[0] and acts on each
 * tagged field according to its status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;

using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    class ViewsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Pairs the source and target view behind a field; the source is null for a deletion and
        /// the target is null for a new view.
        /// </summary>
        private class ViewInfoTag
        {
            private readonly ProjectDataView m_srcDataView;
            private readonly ProjectDataView m_tgtDataView;

            public ViewInfoTag(ProjectDataView srcDataView, ProjectDataView tgtDataView)
            {
                m_srcDataView = srcDataView;
                m_tgtDataView = tgtDataView;
            }

            public ProjectDataView SourceDataView
            {
                get { return m_srcDataView; }
            }

            public ProjectDataView TargetDataView
            {
                get { return m_tgtDataView; }
            }
        }


        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }
        
        internal ViewsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.DataManagerConfigText;
            }
        }

        public override bool IsHierarchical
        {
            get { return false; }
        }

        /// <summary>
        /// Returns before adding any item when the sync info is not an OptionsSyncInfo.
        /// </summary>
        protected override void PresyncInternal()
        {
            OptionsSyncInfo syncInfo = m_syncInfo as OptionsSyncInfo;
            if (syncInfo == null)
                return;

            Project projectSrc = m_prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject projectTgt = m_prjSyncer.TargetProject.PnIdProjectPart;

            List<ProjectDataView> views_src = projectSrc.Views;
            List<ProjectDataView> views_tgt = projectTgt.Views;

            SyncItem viewItem = new SyncItem(PlantToolsResources.ViewText);
            m_items.Add(viewItem);

            // Tracks target view names that already got a modified or deleted field; Add throws on
            // a repeated key, so target view names are expected to be unique.
            Dictionary<string, string> names = new Dictionary<string, string>();
            foreach (ProjectDataView viewTgt in views_tgt)
            {
                if (PresyncCacel)
                {
                    throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                }
                ProjectDataView viewSrc = SearchView(views_src, viewTgt.Name);
                if (viewSrc != null)
                {
                    // Every name match becomes a modified field, without comparing the two views'
                    // contents.
                    if (syncInfo.OverwriteExistingItems)
                    {
                        ViewInfoTag tag = new ViewInfoTag(viewSrc, viewTgt);
                        viewItem.AddModifiedField(PlantToolsResources.ViewText, viewTgt.Name, viewTgt.Name, tag);
                        names.Add(viewTgt.Name, null);
                    }
                }
                else
                {
                    if (syncInfo.RemoveItemsNotInSource)
                    {
                        ViewInfoTag tag = new ViewInfoTag(null, viewTgt);
                        viewItem.AddDeletedField(PlantToolsResources.ViewText, viewTgt.Name, tag);
                        names.Add(viewTgt.Name, null);
                    }
                }
                // A target view that the options leave alone still gets an untagged not-modified
                // field, so it is listed but skipped by SynchronizeInternal.
                if (!names.ContainsKey(viewTgt.Name))
                {
                    viewItem.AddNotModifiedField(PlantToolsResources.ViewText, viewTgt.Name);
                }
            }

            // The second pass covers source views with no target view of the same name; each one
            // becomes a new field.
            if (syncInfo.AddMissingItems)
            {
                foreach (ProjectDataView viewSrc in views_src)
                {
                    if (PresyncCacel)
                    {
                        throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                    }
                    ProjectDataView viewTgt = SearchView(views_tgt, viewSrc.Name);
                    if (viewTgt == null)
                    {
                        ViewInfoTag tag = new ViewInfoTag(viewSrc, null);
                        viewItem.AddNewField(PlantToolsResources.ViewText, viewSrc.Name, tag);
                    }
                }
            }
        }

        /// <summary>
        /// Expects PresyncInternal to have put the view item at index 0.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            Project projectTgt = m_prjSyncer.TargetProject.PnIdProjectPart;

            foreach (SyncItemField field in m_items[0].Fields)
            {

                #region IsMissingItemsDisabled, IsUpdateItemsDisabled or IsDeleteItemsDisabled

                if (field.DisabledFromPresnc == true)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }
                #endregion
                // Untagged fields, which are the not-modified ones, fail this cast and are
                // skipped.
                ViewInfoTag tag = field.Tag as ViewInfoTag;
                if (tag != null)
                {
                    switch (field.Status)
                    {
                        case SyncStatus.NotModified:
                            break;
                        case SyncStatus.Modified:
                            {
                                // Only Levels and Scope are taken from a clone of the source view,
                                // so the target view keeps its own name and other settings.
                                ProjectDataView svClone = (ProjectDataView)tag.SourceDataView.Clone();
                                tag.TargetDataView.Levels = svClone.Levels;
                                tag.TargetDataView.Scope = svClone.Scope;
                            }
                            break;
                        case SyncStatus.New:
                            {
                                ProjectDataView svClone = (ProjectDataView)tag.SourceDataView.Clone();
                                if (svClone != null)
                                    projectTgt.Views.Add(svClone);
                            }
                            break;
                        case SyncStatus.Deleted:
                            // Removes the exact target view object recorded during presync.
                            projectTgt.Views.Remove(tag.TargetDataView);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first view whose name equals viewName exactly, with ordinal, case-sensitive
        /// comparison, so "Pumps" does not match "pumps"; returns null when none matches.
        /// </summary>
        private static ProjectDataView SearchView(List<ProjectDataView> views, string viewName)
        {
            foreach (ProjectDataView view in views)
            {
                if (viewName == view.Name) return view;
            }
            return null;
        }
    }
}
