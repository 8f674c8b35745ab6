/*
 * Compares the regular selection lists (picklists) of a target P&ID project with those of a source
 * project, then applies the chosen differences to the target. Presync walks each regular target
 * list, and then, when adding missing items is enabled, each source list. It builds one SyncItem
 * per list, one field per entry and a description subfield, each with a status. Fields that need
 * an action carry a PickListItemTag with the value and description to write. SynchronizeInternal
 * later replays the enabled items in m_items, adding, removing or updating lists, entries and
 * their string table entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSyncCommon;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    class SelectionListsSyncCategory : SyncCategory
    {
        #region Static Fields

        /// <summary>
        /// The logger is fetched through LogHelper on every access instead of being kept in a
        /// field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion
        #region Nested Types

        /// <summary>
        /// Holds one entry's value and description and is attached as a field tag. Synchronization
        /// adds or removes entries only for fields that carry such a tag, so untagged fields are
        /// never written.
        /// </summary>
        class PickListItemTag
        {
            private readonly string m_value;
            private readonly string m_description;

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

        #endregion

        #region Constructors
        /// <summary>
        /// The options are read back later as OptionsSyncInfo, and presync produces nothing when
        /// syncInfo is of another type.
        /// </summary>
        internal SelectionListsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo): base(syncMng, syncInfo)
        {
        }

        #endregion

        #region Public Properties

        public override string DisplayName
        {
            get { return FenroNor.PlantToolResources.Resources.PlantToolsResources.SelectionListsText; }
        }

        /// <summary>
        /// True because each list item holds entry fields, and each of those holds a description
        /// subfield.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }

        #endregion
        #region Methods

        protected override void PresyncInternal()
        {
            // These options decide whether extra target content is removed and missing source
            // content is added. Without them m_items stays empty, and synchronization has nothing
            // to apply.
            OptionsSyncInfo info = m_syncInfo as OptionsSyncInfo;

            if(info == null)
                return;

            Project sourceProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject targetProject = m_prjSyncer.TargetProject.PnIdProjectPart;
            PnPPicklistCollection sourceCol = sourceProject.Picklists;
            PnPPicklistCollection targetCol = targetProject.Picklists;

            // First pass: each target list becomes an item that is kept, compared entry by entry,
            // or marked for deletion.
            foreach (PnPPicklist targetPicklist in targetCol)
            {
                // Cancellation is checked before each list and before each entry, and it aborts
                // presync by throwing.
                if (SyncCategoryBase.PresyncCacel)
                {
                    throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                }

                // Only regular lists take part, and the end connection list is excluded whether it
                // matches by name or by type.
                if (targetPicklist.Type != Project.PicklistRegular || targetPicklist.Name == Project.PicklistEndConnection || targetPicklist.Type == Project.PicklistEndConnection)
                {
                    continue;
                }

                // When the list exists in both projects, its item starts as NotModified and its
                // entries are matched by value.
                if (sourceCol.Contains(targetPicklist.Name))
                {
                    SyncItem sItem = new SyncItem(SyncStatus.NotModified, targetPicklist.Name);
                    m_items.Add(sItem);
                    PnPPicklist sourcePicklist = sourceCol[targetPicklist.Name];
                    foreach (PnPPicklistItem trItem in targetPicklist)
                    {
                        if (SyncCategoryBase.PresyncCacel)
                        {
                            throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                        }

                        // For an entry present on both sides, the value field is NotModified. The
                        // description subfield is Modified only when the two descriptions differ,
                        // e.g. target "Pump" against source "Centrifugal pump".
                        if (sourcePicklist.Contains(trItem.Value))
                        {
                            PnPPicklistItem srItem = sourcePicklist[trItem.Value];
                            PickListItemTag tag = new PickListItemTag(trItem.Value, trItem.Description);
                            SyncItemField valueField = sItem.AddNotModifiedField(PlantToolsResources.ValueText, trItem.Value, tag);
                            SyncStatus state = (trItem.Description == srItem.Description) ? SyncStatus.NotModified : SyncStatus.Modified;
                            valueField.AddSubField(PlantToolsResources.DescriptionText, trItem.Description, srItem.Description, state);
                        }
                        else if (info.RemoveItemsNotInSource)
                        {
                            // For a target-only entry with removal enabled, the field is marked
                            // deleted and its new description is null.
                            PickListItemTag tag = new PickListItemTag(trItem.Value, trItem.Description);
                            SyncItemField valueField = sItem.AddDeletedField(PlantToolsResources.ValueText, trItem.Value, tag);
                            valueField.AddSubField(PlantToolsResources.DescriptionText, trItem.Description, null, SyncStatus.Deleted);
                        }
                        else
                        {
                            // This field gets no tag, so synchronization has nothing to add or
                            // remove for this entry.
                            SyncItemField valueField = sItem.AddNotModifiedField(PlantToolsResources.ValueText, trItem.Value);
                            valueField.AddSubField(PlantToolsResources.DescriptionText, trItem.Description, trItem.Description, SyncStatus.NotModified);
                        }

                    }

                    // Source entries that the target list lacks become new tagged fields, with a
                    // null old description.
                    if (info.AddMissingItems)
                    {
                        foreach (PnPPicklistItem srItem in sourcePicklist)
                        {
                            if (SyncCategoryBase.PresyncCacel)
                            {
                                throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                            }

                            if (!targetPicklist.Contains(srItem.Value))
                            {
                                PickListItemTag tag = new PickListItemTag(srItem.Value, srItem.Description);
                                SyncItemField valueField = sItem.AddNewField(PlantToolsResources.ValueText, srItem.Value, tag);
                                valueField.AddSubField(PlantToolsResources.DescriptionText, null, srItem.Description, SyncStatus.New);
                            }
                        }
                    }
                }
                else if (info.RemoveItemsNotInSource)
                {
                    // A target-only list that is still in use is not deleted. It is listed
                    // unchanged with a warning instead.
                    if (m_prjSyncer.TargetProject.IsPickListInUse(targetPicklist.Name))
                    {
                        SyncItem sItem = new SyncItem(SyncStatus.NotModified, targetPicklist.Name);
                        sItem.Warning = PlantToolsResources.SelectionListInUse;
                        m_items.Add(sItem);
                    }
                    else
                    {
                        SyncItem sItem = new SyncItem(SyncStatus.Deleted, targetPicklist.Name);
                        m_items.Add(sItem);
                    }
                }
                else
                {
                    // With removal disabled, the extra list is shown only, with no change.
                    SyncItem sItem = new SyncItem(SyncStatus.NotModified, targetPicklist.Name);
                    m_items.Add(sItem);
                }
            }

            // Second pass: lists that exist only in the source are added with every entry they
            // hold, and they go through the same regular-type filter as the first pass.
            if (info.AddMissingItems)
            {
                foreach (PnPPicklist spPicklist in sourceCol)
                {
                    if (SyncCategoryBase.PresyncCacel)
                    {
                        throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                    }

                    if (spPicklist.Type != Project.PicklistRegular || spPicklist.Name == Project.PicklistEndConnection || spPicklist.Type == Project.PicklistEndConnection)
                    {
                        continue;
                    }

                    if (!targetCol.Contains(spPicklist.Name))
                    {
                        SyncItem sItem = new SyncItem(SyncStatus.New, spPicklist.Name);
                        m_items.Add(sItem);
                        foreach (PnPPicklistItem srItem in spPicklist)
                        {
                            if (SyncCategoryBase.PresyncCacel)
                            {
                                throw new PreSyncCacelException("cancel from SelectionListsSyncCategory");
                            }

                            PickListItemTag tag = new PickListItemTag(srItem.Value, srItem.Description);
                            SyncItemField valueField = sItem.AddNewField(PlantToolsResources.ValueText, srItem.Value, tag);
                            valueField.AddSubField(PlantToolsResources.DescriptionText, null, srItem.Description, SyncStatus.New);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies items in m_items order. Exclusive mode is requested before any change, and the
        /// database is flagged as modified after the loop. Any failed add or remove throws a
        /// PlantSyncException, which leaves the earlier changes already applied to the target.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            m_prjSyncer.TargetProject.SetExclusiveMode(true);
            PnIdProject targetProject = m_prjSyncer.TargetProject.PnIdProjectPart;
            PnPPicklistCollection picklistCol = targetProject.Picklists;
            foreach (SyncItem item in m_items)
            {
                // Items and fields that the user disabled during presync are logged and skipped.
                if (item.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItem: {0} - DisabledFromPresnc == {1}", item.Name, item.DisabledFromPresnc);
                    continue;
                }

                PnPPicklist picklist = null;
                switch (item.Status)
                {
                    case SyncStatus.Modified:
                        picklist = picklistCol[item.Name];
                        foreach (SyncItemField field in item.Fields)
                        {
                            if (field.DisabledFromPresnc)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                                continue;
                            }

                            PickListItemTag tag = field.Tag as PickListItemTag;
                            switch (field.Status)
                            {
                                case SyncStatus.NotModified:
                                    break;
                                case SyncStatus.New:
                                    if (tag != null)
                                    {
                                        // Add returns null on failure, and that is turned into an
                                        // exception naming both the entry and the list.
                                        if (picklist.Add(tag.Value, tag.Description) == null)
                                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddSelectionListEntry, tag.Value,
                                                                                       picklist.Name));
                                    }
                                    break;
                                case SyncStatus.Deleted:
                                    if (tag != null)
                                    {
                                        if (!picklist.Remove(tag.Value))
                                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotRemoveSelectionListEntry, tag.Value,
                                                                                       picklist.Name));
                                        //removing string table entries to avoid accumulation of garbage
                                        AppStringTableReader.StringTableType stringType =
                                            targetProject.GetStringTableTypeForPickListDescription();
                                        // The removed entry's localized description and value
                                        // strings are also removed. Both are keyed as
                                        // "list-value", e.g. "Valves-GV" for entry GV in list
                                        // Valves.
                                        targetProject.OwnerPlantProject.GetStringTableReader().RemoveLocalizedString(stringType, String.Format("{0}-{1}", picklist.Name, tag.Value));

                                        AppStringTableReader.StringTableType stringType2 =
                                         targetProject.GetStringTableTypeForPickLisValue();
                                        targetProject.OwnerPlantProject.GetStringTableReader().RemoveLocalizedString(stringType2, String.Format("{0}-{1}", picklist.Name, tag.Value));
                                    }
                                    break;
                                case SyncStatus.Modified:
                                    // Only the first subfield is used, which presync creates as
                                    // the description. Its NewValue is written to the entry and to
                                    // the localized description string.
                                    if (tag != null && field.SubFields.Count > 0)
                                    {
                                        picklist[tag.Value].Description = field.SubFields[0].NewValue;
                                        AppStringTableReader.StringTableType stringDescription = targetProject.GetStringTableTypeForPickListDescription();
                                        targetProject.OwnerPlantProject.GetStringTableReader().SetLocalizedString(stringDescription, picklist.Name, tag.Value, field.SubFields[0].NewValue);                                        
                                    }
                                    break;
                            }

                        }
                        break;
                    case SyncStatus.New:
                        // The new list is created with its name passed as both arguments. Each
                        // enabled, tagged field is then added as an entry.
                        picklist = picklistCol.Add(item.Name, item.Name);
                        if (picklist == null)
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddSelectionList, item.Name));

                        foreach (SyncItemField field in item.Fields)
                        {
                            if (field.DisabledFromPresnc)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                                continue;
                            }

                            PickListItemTag tag = field.Tag as PickListItemTag;
                            if (tag != null)
                            {
                                if (picklist.Add(tag.Value, tag.Description) == null)
                                    throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotAddSelectionListEntry, tag.Value,
                                                                               picklist.Name));
                            }

                        }
                        break;
                    case SyncStatus.Deleted:
                        // Remove reports failure with false, and that is raised as an exception
                        // naming the list.
                        if (!picklistCol.Remove(item.Name))
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotRemoveSelectionList, item.Name));
                        break;
                    case SyncStatus.NotModified:
                        break;
                }
            }

            m_prjSyncer.TargetProject.SetDatabaseModified();
        }

        #endregion
    }
}
