/*
 * Synchronizes the target project's list of drawing history statuses with the source project's
 * list. PresyncInternal builds a single SyncItem whose fields are status names. Target statuses
 * come first, each marked Deleted, NotModified, or NotModified with a warning when a status due
 * for removal is still in use; source-only statuses follow, marked New. SynchronizeInternal reads
 * that one item back through m_items[0]. It either appends the new statuses or, when anything is
 * to be deleted, clears the target list and rebuilds it.
 */
using System;
using System.Collections.Generic;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Flat category: one SyncItem holds every status as a field.
    /// </summary>
    class DrawingHistoryStatusSyncCategory : SyncCategory
    {
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        internal DrawingHistoryStatusSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.DrawingHistoryStatusText;
            }
        }

        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        protected override void PresyncInternal()
        {
            OptionsSyncInfo userOptions = m_syncInfo as OptionsSyncInfo;
            if (userOptions == null)
                return;

            Project sourceProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project targetProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            List<DrawingHistoryStatus> srcdrwHistStatuses = sourceProject.DrawingHistoryStatuses;
            List<DrawingHistoryStatus> tgtDrwHistStatuses = targetProject.DrawingHistoryStatuses;

            // Exactly one item is added here, which is the item SynchronizeInternal reads as
            // m_items[0].
            SyncItem targetStatus = new SyncItem(PlantToolsResources.DrawingHistoryStatusText);
            m_items.Add(targetStatus);

            // Remove and Not Modified
            foreach (DrawingHistoryStatus dwgStatus in tgtDrwHistStatuses)
            {
                if (SyncCategoryBase.PresyncCacel == true)
                {
                    throw new PreSyncCacelException("cancel from DrawingHistoryStatusSyncCategory");
                }
                // Statuses are matched by exact Name.
                if (FindStatus(srcdrwHistStatuses, dwgStatus) == null)
                {
                    if (userOptions.RemoveItemsNotInSource == true)
                    {
                        // A status still in use in the target is never marked Deleted. It stays as
                        // a NotModified field carrying the StatusInUse warning, so it is never
                        // removed through a Deleted field.
                        if (targetProject.IsDrawingHistoryStatusInUse(dwgStatus.Name))
                        {
                            targetStatus.AddNotModifiedWarningField(PlantToolsResources.DrawingHistoryStatusText, dwgStatus.Name, null, PlantToolsResources.StatusInUse);
                        }
                        else
                        {
                            targetStatus.AddDeletedField(PlantToolsResources.DrawingHistoryStatusText, dwgStatus.Name);
                        }
                    }
                    else
                    {
                        targetStatus.AddNotModifiedField(PlantToolsResources.DrawingHistoryStatusText, dwgStatus.Name);
                    }
                }
                else
                {
                    targetStatus.AddNotModifiedField(PlantToolsResources.DrawingHistoryStatusText, dwgStatus.Name);
                }
            }

            // ADD
            if (userOptions.AddMissingItems == true)
            {
                // Source statuses missing from the target become New fields, placed after the
                // target's own statuses.
                foreach (DrawingHistoryStatus dwgStatus in srcdrwHistStatuses)
                {
                    if (SyncCategoryBase.PresyncCacel == true)
                    {
                        throw new PreSyncCacelException("cancel from DrawingHistoryStatusSyncCategory");
                    }
                    if (FindStatus(tgtDrwHistStatuses, dwgStatus) == null)
                    {
                        targetStatus.AddNewField(PlantToolsResources.DrawingHistoryStatusText, dwgStatus.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Deleted fields are never removed one by one. When any field is Deleted, the whole list
        /// is cleared and rebuilt from the NotModified, New and unchecked Deleted fields in field
        /// order. Otherwise new statuses are only appended.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            Project targetProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            SyncItem dwgStatuses = m_items[0] as SyncItem;

            System.Collections.Specialized.StringCollection list = null;
            // The rebuild list exists only when at least one field is Deleted; a null list selects
            // the append-only path. For example, target Draft, Issued, Old and source Draft,
            // Issued, Final, with Old deletable, give the list Draft, Issued, Final, which then
            // replaces the target's statuses in that order.
            if (dwgStatuses.HasFieldsWithStatus(SyncStatus.Deleted))
                list = new System.Collections.Specialized.StringCollection();

            foreach (SyncItemField itemField in dwgStatuses.Fields)
            {
                if (itemField.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", itemField.Name, itemField.DisabledFromPresnc);
                    // A deleted status the user kept goes back into the rebuilt list.
                    if (list != null && itemField.Status == SyncStatus.Deleted)
                        list.Add(itemField.ActualValue);
                    continue;
                }

                switch (itemField.Status)
                {
                    case SyncStatus.Deleted:
                        continue; // ignore

                    case SyncStatus.New:
                        // In rebuild mode new statuses are collected in place, which keeps field
                        // order; otherwise each one is added to the target directly.
                        if (list != null)
                        {
                            list.Add(itemField.NewValue);
                            continue;
                        }
                        try  // try to do it item by item
                        {
                            targetProject.AddDrawingHistoryStatus(itemField.NewValue);
                        }
                        catch (Exception e)
                        {
                            throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotAddDrawingHistoryStatus, itemField.NewValue), e);
                        }
                        continue;

                    // Unchanged statuses matter only for the rebuild, because
                    // ClearDrawingHistoryStatuses removes them too.
                    case SyncStatus.NotModified: 
                        if (list != null)
                            list.Add(itemField.NewValue);
                        break;

                    default:
                        continue;
                }
            }

            if (list != null)
            {
                // Clearing happens only after the full list is collected. If an add below throws,
                // the target keeps just the names added before it.
                targetProject.ClearDrawingHistoryStatuses();

                foreach (string name in list)
                {
                    try  
                    {
                        targetProject.AddDrawingHistoryStatus(name);
                    }
                    catch (Exception e)
                    {
                        throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotAddDrawingHistoryStatus, name), e);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first status in list whose Name equals dwgStatus.Name, or null when there is
        /// none.
        /// </summary>
        private DrawingHistoryStatus FindStatus(List<DrawingHistoryStatus> list, DrawingHistoryStatus dwgStatus)
        {
            foreach (DrawingHistoryStatus stat in list)
            {
                if (stat.Name == dwgStatus.Name)
                    return stat;
            }
            return null;
        }
    }
}
