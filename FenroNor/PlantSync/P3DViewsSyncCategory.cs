/*
 * Compares the data views of a source and a target piping project and applies the selected changes
 * to the target's view list. PresyncInternal builds a single SyncItem with one field per view.
 * Each field is tagged with a ViewInfoTag that holds the source view, the target view, or both.
 * SynchronizeInternal reads the fields of that first item and updates, adds or removes views.
 * Views are matched by exact name through SearchView.
 */
using System.Collections.Generic;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantSync
{
    internal class P3DViewsSyncCategory : SyncCategory
    {
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        internal P3DViewsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #region SyncCategory Members

        public override string DisplayName
        {
            get { return PlantToolsResources.DataManagerConfigText; }
        }

        public override bool IsHierarchical
        {
            get { return false; }
        }

        protected override void PresyncInternal()
        {
            OptionsSyncInfo syncInfo = m_syncInfo as OptionsSyncInfo;
            if (syncInfo == null)
                return;

            PipingProject srcPrjPart = (PipingProject)m_prjSyncer.SourceProject.P3DProjectPart;
            PipingProject tgtPrjPart = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;

            List<ProjectDataView> srcViews = srcPrjPart.Views;
            List<ProjectDataView> tgtViews = tgtPrjPart.Views;

            SyncItem syncItem = new SyncItem(PlantToolsResources.ViewText);
            m_items.Add(syncItem);

            // Records the target views that received a Modified or Deleted field, so every other
            // target view gets a NotModified field below. If two target views share a name and
            // both get a field, Add throws ArgumentException.
            Dictionary<string, string> names = new Dictionary<string, string>();

            // Target project views
            foreach (ProjectDataView newView in tgtViews)
            {
                if (PresyncCacel)
                {
                    throw new PreSyncCacelException("cancel from P3DSelectionListsSyncCategory");
                }

                // test if this view exist in the source project
                ProjectDataView view = SearchView(srcViews, newView.Name);
                // When the view exists on both sides but OverwriteExistingItems is off, no name is
                // recorded, and the view falls through to a NotModified field below.
                if (view != null)
                {
                    // overwrite exist for we update it
                    if (syncInfo.OverwriteExistingItems == true)
                    {
                        ViewInfoTag viewInfoTag = new ViewInfoTag(view, newView);
                        syncItem.AddModifiedField(PlantToolsResources.ViewText, newView.Name, newView.Name, viewInfoTag);
                        names.Add(newView.Name, null);
                    }

                    // overwrite and remove are false - do nothing
                }
                else
                {
                    // A target view missing from the source gets a Deleted field, tagged with only
                    // the target view, when removal is enabled.
                    if (syncInfo.RemoveItemsNotInSource == true)
                    {
                        ViewInfoTag viewInfoTag = new ViewInfoTag(null, newView);
                        syncItem.AddDeletedField(PlantToolsResources.ViewText, newView.Name, viewInfoTag);
                        names.Add(newView.Name, null);
                    }

                    // remove is false - do nothing
                }

                if (names.ContainsKey(newView.Name) == false)
                {
                    // This field has no tag, so SynchronizeInternal ignores it.
                    syncItem.AddNotModifiedField(PlantToolsResources.ViewText, newView.Name);
                }
            }

            // Source views with no target view of the same name are added as New fields, tagged
            // with only the source view.
            if (syncInfo.AddMissingItems == true)
            {
                foreach (ProjectDataView oldView in srcViews)
                {
                    if (PresyncCacel)
                    {
                        throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                    }

                    if (SearchView(tgtViews, oldView.Name) == null)
                    {
                        ViewInfoTag viewInfoTag = new ViewInfoTag(oldView, null);
                        syncItem.AddNewField(PlantToolsResources.ViewText, oldView.Name, viewInfoTag);
                    }
                }
            }
        }

        protected override void SynchronizeInternal()
        {
            PipingProject tgtPrjPart = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;

            // Relies on PresyncInternal having stored its single item at index 0.
            foreach (SyncItemField f in m_items[0].Fields)
            {
                if (f.DisabledFromPresnc == true)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", f.Name, f.DisabledFromPresnc);
                    continue;
                }

                ViewInfoTag tag = f.Tag as ViewInfoTag;
                // Fields without a ViewInfoTag, such as the NotModified ones, are skipped.
                if (tag != null)
                {
                    switch (f.Status)
                    {
                        case SyncStatus.NotModified:
                            break;

                        case SyncStatus.Modified:
                            // Only Levels and Scope are copied from a clone of the source view
                            // onto the existing target view. The target object stays in the list,
                            // and its other properties are unchanged.
                            ProjectDataView newView = (ProjectDataView)tag.SourceDataView.Clone();
                            tag.TargetDataView.Levels = newView.Levels;
                            tag.TargetDataView.Scope = newView.Scope;
                            break;

                        case SyncStatus.New:
                            // The clone is added, so the target list does not hold the source
                            // project's own view object.
                            ProjectDataView view = (ProjectDataView)tag.SourceDataView.Clone();
                            if (view != null)
                            {
                                tgtPrjPart.Views.Add(view);
                            }
                            break;

                        case SyncStatus.Deleted:
                            // Removes the target instance recorded during presync. List.Remove
                            // returns false without throwing if that instance is no longer
                            // present.
                            tgtPrjPart.Views.Remove(tag.TargetDataView);
                            break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Linear, case-sensitive search that returns the first view with the given name, or null
        /// when none matches.
        /// </summary>
        private static ProjectDataView SearchView(List<ProjectDataView> views, string viewName)
        {
            foreach (ProjectDataView view in views)
            {
                if (viewName == view.Name)
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>
        /// Користувацький тег для представлень.
        /// </summary>
        private class ViewInfoTag
        {
            private readonly ProjectDataView m_srcDataView;
            private readonly ProjectDataView m_tgtDataView;

            /// <summary>
            /// Користувацький тег для представлень.
            /// </summary>
            /// <param name="srcDataView"></param>
            /// <param name="tgtDataView"></param>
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
    }
}
