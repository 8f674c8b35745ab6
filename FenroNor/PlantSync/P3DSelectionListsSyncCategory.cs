/*
 * Compares the regular pick lists (selection lists) of a source and a target piping project, then
 * applies the chosen differences to the target. PresyncInternal walks every target list, then
 * optionally every source-only list, and fills m_items with one SyncItem per list. Each field of a
 * SyncItem stands for one list entry and carries a PickListItemTag holding the value and the
 * description to write. SynchronizeInternal later reads those items back, skips any the user
 * disabled, and adds, removes or updates lists and entries in the target. PresyncInternal must run
 * first, because SynchronizeInternal acts only on what it recorded.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// The result is hierarchical: each pick list is a SyncItem, each entry is a field keyed by its
    /// value, and each field has a Description sub-field.
    /// </summary>
    internal class P3DSelectionListsSyncCategory : SyncCategory
    {
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        internal P3DSelectionListsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #region SyncCategory Members

        public override string DisplayName
        {
            get { return PlantToolsResources.SelectionListsText; }
        }

        public override bool IsHierarchical
        {
            get { return true; }
        }

        /// <summary>
        /// Does nothing when the options are not an OptionsSyncInfo. Lists are matched by Name and
        /// entries by Value. Each cancellation check throws PreSyncCacelException, which leaves
        /// m_items holding whatever had already been added.
        /// </summary>
        protected override void PresyncInternal()
        {
            OptionsSyncInfo syncInfo = m_syncInfo as OptionsSyncInfo;
            if (syncInfo == null)
                return;

            PipingProject srcPrjPart = (PipingProject)m_prjSyncer.SourceProject.P3DProjectPart;
            PipingProject tgtPrjPart = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;

            PnPPicklistCollection srcPicklists = srcPrjPart.Picklists;
            PnPPicklistCollection tgtPicklists = tgtPrjPart.Picklists;

            // visit all pick lists in the target project
            foreach (PnPPicklist tgtPicklist in tgtPicklists)
            {
                if (PresyncCacel)
                {
                    throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                }

                // Only regular lists whose name and type differ from Project.PicklistEndConnection
                // are compared; any other list gets no SyncItem, so SynchronizeInternal never
                // touches it.
                if (tgtPicklist.Type == Project.PicklistRegular &&
                    tgtPicklist.Name != Project.PicklistEndConnection &&
                    tgtPicklist.Type != Project.PicklistEndConnection)
                {
                    //
                    // both target and source projects contains pick list with this name - compare onot by one items
                    //
                    if (srcPicklists.Contains(tgtPicklist.Name))
                    {
                        // The list itself is recorded as NotModified, and its differences are
                        // carried by the fields added below.
                        SyncItem syncItem = new SyncItem(SyncStatus.NotModified, tgtPicklist.Name);
                        m_items.Add(syncItem);

                        PnPPicklist srcPicklist = srcPicklists[tgtPicklist.Name];

                        // visit the content of the pick list 
                        foreach (PnPPicklistItem tgtPicklistItem in tgtPicklist)
                        {
                            if (PresyncCacel)
                            {
                                throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                            }

                            // both source and target pick lists contains the same item - compare description
                            if (srcPicklist.Contains(tgtPicklistItem.Value))
                            {
                                // Example: a target list has A ("x") and B, and the source list
                                // has A ("y") and C, with both options on. A gets a NotModified
                                // field whose Description sub-field is Modified from "x" to "y",
                                // tagged (A, "y"). B gets a Deleted field tagged with its target
                                // description. C, in the loop further down, gets a New field
                                // tagged (C, source description).
                                PnPPicklistItem srcPicklistItem = srcPicklist[tgtPicklistItem.Value];
                                // The tag keeps the source description. The sub-field is Modified
                                // only when target and source descriptions differ.
                                PickListItemTag itemTag = new PickListItemTag(tgtPicklistItem.Value, srcPicklistItem.Description);
                                SyncItemField itemField = syncItem.AddNotModifiedField(PlantToolsResources.ValueText, tgtPicklistItem.Value, itemTag);
                                // The sub-field is Modified only when the two descriptions differ
                                // as strings.
                                SyncStatus st = tgtPicklistItem.Description != srcPicklistItem.Description ? SyncStatus.Modified : SyncStatus.NotModified;
                                itemField.AddSubField(PlantToolsResources.DescriptionText, tgtPicklistItem.Description, srcPicklistItem.Description, st);
                            }
                            // the target item is not in the source pick list
                            else
                            {
                                // user vant to remove not in source picklist an
                                if (syncInfo.RemoveItemsNotInSource == true)
                                {
                                    // The tag keeps the target value so SynchronizeInternal can
                                    // remove the entry by that value.
                                    PickListItemTag itemTag = new PickListItemTag(tgtPicklistItem.Value, tgtPicklistItem.Description);
                                    syncItem.AddDeletedField(PlantToolsResources.ValueText, tgtPicklistItem.Value, itemTag)
                                            .AddSubField(PlantToolsResources.DescriptionText, tgtPicklistItem.Description, null, SyncStatus.Deleted);
                                }
                                // item is NotModified
                                else
                                {
                                    // This field has no tag, so SynchronizeInternal finds nothing
                                    // to apply; it is kept so the entry still appears in the
                                    // comparison.
                                    SyncItemField v = syncItem.AddNotModifiedField(PlantToolsResources.ValueText, tgtPicklistItem.Value);
                                    v.AddSubField(PlantToolsResources.DescriptionText, tgtPicklistItem.Description, tgtPicklistItem.Description, SyncStatus.NotModified);
                                }
                            }
                        }

                        // Runs after the target entries, so entries found only in the source are
                        // appended after all existing ones.
                        if (syncInfo.AddMissingItems == true)
                        {
                            // visit all source picklist item and synchronize only missing from target (i.e. new) items without any deleted
                            foreach (PnPPicklistItem srcPicklistItem in srcPicklist)
                            {
                                if (PresyncCacel)
                                {
                                    throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                                }

                                // Only source entries whose value is absent from the target list
                                // become New fields.
                                if(tgtPicklist.Contains(srcPicklistItem.Value) == false)
                                {
                                    PickListItemTag itemTag = new PickListItemTag(srcPicklistItem.Value, srcPicklistItem.Description);
                                    syncItem.AddNewField(PlantToolsResources.ValueText, srcPicklistItem.Value, itemTag)
                                            .AddSubField(PlantToolsResources.DescriptionText, null, srcPicklistItem.Description, SyncStatus.New);
                                }
                            }
                        }
                    }
                    // target pick list not exist in the source project, possible need to delete or notModified it or may be not.
                    else
                    {
                        if (syncInfo.RemoveItemsNotInSource == true)
                        {
                            // A list still in use in the target is kept as NotModified with a
                            // warning instead of being marked for deletion.
                            if (m_prjSyncer.TargetProject.IsPickListInUse(tgtPicklist.Name) == true)
                            {
                                SyncItem syncItem = new SyncItem(SyncStatus.NotModified, tgtPicklist.Name) { Warning = PlantToolsResources.SelectionListInUse };
                                m_items.Add(syncItem);
                            }
                            else
                            {
                                // A Deleted list carries no fields; SynchronizeInternal removes
                                // the whole list by name.
                                SyncItem syncItem = new SyncItem(SyncStatus.Deleted, tgtPicklist.Name);
                                m_items.Add(syncItem);
                            }
                        }
                        else
                        {
                            SyncItem syncItem = new SyncItem(SyncStatus.NotModified, tgtPicklist.Name);
                            m_items.Add(syncItem);
                        }
                    }
                }
            }

            // Runs after the target pass. It uses the same type and name filter and picks only
            // source lists whose name is absent from the target.
            if (syncInfo.AddMissingItems == true)
            {
                // visit all source picklists and synchronize only missing from target (i.e. new) items without any deleted
                foreach (PnPPicklist srcPicklist in srcPicklists)
                {
                    if (PresyncCacel)
                    {
                        throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                    }

                    if (srcPicklist.Type == Project.PicklistRegular &&
                        srcPicklist.Name != Project.PicklistEndConnection &&
                        srcPicklist.Type != Project.PicklistEndConnection &&
                        tgtPicklists.Contains(srcPicklist.Name) == false)
                    {
                        // Each entry of the source-only list becomes a New field, tagged with its
                        // source value and description.
                        SyncItem syncItem = new SyncItem(SyncStatus.New, srcPicklist.Name);
                        m_items.Add(syncItem);

                        foreach (PnPPicklistItem srcPicklistItem in srcPicklist)
                        {
                            if (PresyncCacel)
                            {
                                throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                            }

                            PickListItemTag itemTag = new PickListItemTag(srcPicklistItem.Value, srcPicklistItem.Description);
                            syncItem.AddNewField(PlantToolsResources.ValueText, srcPicklistItem.Value, itemTag)
                                    .AddSubField(PlantToolsResources.DescriptionText, null, srcPicklistItem.Description, SyncStatus.New);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the target project into exclusive mode before making any change and processes
        /// m_items in the order PresyncInternal built them. A failed Add or Remove throws
        /// PlantSyncException, which stops the remaining items, so changes already made stay in
        /// place.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            m_prjSyncer.TargetProject.SetExclusiveMode(true);

            PnPPicklistCollection tgtPicklists = ((PipingProject)(m_prjSyncer.TargetProject.P3DProjectPart)).Picklists;

            // visit all pick lists in the target project
            foreach (SyncItem syncItem in m_items)
            {
                // Items the user disabled are skipped whole, including all of their fields.
                if (syncItem.DisabledFromPresnc == true)
                {
                    Log.DebugFormat("SyncItem: {0} - DisabledFromPresnc == {1}", syncItem.Name, syncItem.DisabledFromPresnc);
                    continue;
                }

                PnPPicklist tgtPicklist = null;
                switch (syncItem.Status)
                {
                    // The target list is looked up by the item's name. Enabled fields are then
                    // applied by their own status: NotModified is skipped, New is added, Deleted
                    // is removed, and Modified overwrites the description.
                    case SyncStatus.Modified: // existing pick list in the target project - compare item by item
                        tgtPicklist = tgtPicklists[syncItem.Name];
                        foreach (SyncItemField syncItemField in syncItem.Fields)
                        {
                            if (syncItemField.DisabledFromPresnc == true)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncItemField.Name, syncItemField.DisabledFromPresnc);
                                continue;
                            }

                            PickListItemTag itemTag = syncItemField.Tag as PickListItemTag;
                            switch (syncItemField.Status)
                            {
                                case SyncStatus.NotModified:
                                    continue;
                                case SyncStatus.New:
                                    if (itemTag != null)
                                    {
                                        if (tgtPicklist.Add(itemTag.Value, itemTag.Description) == null)
                                        {
                                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddSelectionListEntry, itemTag.Value, tgtPicklist.Name));
                                        }
                                    }
                                    continue;
                                case SyncStatus.Deleted:
                                    if (itemTag != null)
                                    {
                                        if (tgtPicklist.Remove(itemTag.Value) == false)
                                        {
                                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotRemoveSelectionListEntry, itemTag.Value, tgtPicklist.Name));
                                        }
                                    }
                                    continue;
                                case SyncStatus.Modified:
                                    // Only Modified breaks out of the inner switch to the
                                    // description update below; every other case continues with
                                    // the next field.
                                    break;
                                default:
                                    continue;
                            }
                            // Modified
                            if (itemTag != null)
                            {
                                // For a matched entry, the tag holds the source description, so
                                // this copies the source text into the target entry.
                                tgtPicklist[itemTag.Value].Description = itemTag.Description;
                            }
                        }
                        break;

                    case SyncStatus.New:   // new pick list in the target project
                        // The list name is passed for both arguments.
                        tgtPicklist = tgtPicklists.Add(syncItem.Name, syncItem.Name);
                        if (tgtPicklist == null)
                        {
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddSelectionList, syncItem.Name));
                        }

                        foreach (SyncItemField syncItemField in syncItem.Fields)
                        {
                            if (syncItemField.DisabledFromPresnc == true)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncItemField.Name, syncItemField.DisabledFromPresnc);
                                continue;
                            }

                            PickListItemTag itemTag = syncItemField.Tag as PickListItemTag;
                            if (itemTag != null)
                            {
                                // Every enabled field's tag is added as a new entry; Add returning
                                // null is treated as failure.
                                if (tgtPicklist.Add(itemTag.Value, itemTag.Description) == null)
                                {
                                    throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddSelectionListEntry, itemTag.Value, tgtPicklist.Name));
                                }
                            }
                        }
                        break;

                    case SyncStatus.Deleted: // pick list to be removed
                        // Remove returning false is treated as failure.
                        if (tgtPicklists.Remove(syncItem.Name) == false)
                        {
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotRemoveSelectionList, syncItem.Name));
                        }
                        break;

                    default:
                        // NotModified lists and any other status are left unchanged.
                        continue; // not modified
                }
            }
           // Reached only when no item threw.
           m_prjSyncer.TargetProject.SetDatabaseModified();
        }

        #endregion

        /// <summary>
        /// An immutable value and description pair attached to each field that SynchronizeInternal
        /// has to apply.
        /// </summary>
        private class PickListItemTag
        {
            private readonly string m_value;
            private readonly string m_description;

            /// <param name="value"></param>
            /// <param name="description"></param>
            public PickListItemTag(string value, string description)
            {
                m_value = value;
                m_description = description;
            }

            public string Value
            {
                get { return m_value; }
            }

            public string Description
            {
                get { return m_description; }
            }
        }
    }
}
