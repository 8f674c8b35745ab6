/*
 * Compares the project category and property definitions of the P&ID part of a source and a target
 * project, and applies the differences to the target. PresyncInternal fills m_items with one
 * SyncItem per category, holding one field per property, and picks each status from the
 * RemoveItemsNotInSource and AddMissingItems options. SynchronizeInternal reads only m_items, so
 * presync must run first; it then adds or removes categories and properties in the target,
 * skipping anything flagged DisabledFromPresnc. The category named General is left out on both
 * sides.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
    internal class ProjectCategsPropsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Name of the category left out of both the comparison and the synchronization.
        /// </summary>
        private const string General = "General";

        private static ILog Log => LogHelper.Log();

        internal ProjectCategsPropsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get { return PlantToolsResources.ProjectCategAndPropText; }
        }

        public override bool IsHierarchical
        {
            get { return true; }
        }

        /// <summary>
        /// Runs two passes. The first walks the target categories and the second adds the
        /// categories found only in the source. Example with both options on: the target has A and
        /// B and the source has A and C. A becomes NotModified with per-property fields, B becomes
        /// Deleted, and C becomes New.
        /// </summary>
        protected override void PresyncInternal()
        {
            OptionsSyncInfo optionsInfo = m_syncInfo as OptionsSyncInfo;
            // If the info is not an OptionsSyncInfo, no items are added and synchronization has
            // nothing to apply.
            if (optionsInfo == null)
                return;

            Project srcPrj = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPrj = m_prjSyncer.TargetProject.PnIdProjectPart;

            List<ProjectCategory> srcCgrs = srcPrj.GetProjectCategoryMetadata();
            List<ProjectCategory> tgtCgrs = tgtPrj.GetProjectCategoryMetadata();
            
            // first process target categories
            foreach (ProjectCategory tgtCgr in tgtCgrs)
            {
                // Cancellation is checked before each category and each property. The
                // PreSyncCacelException leaves m_items holding whatever was added up to that
                // point.
                if (SyncCategoryBase.PresyncCacel)
                    throw new PreSyncCacelException("cancel from ProjectCategsPropsSyncCategory");

                if (tgtCgr.Name == General)
                    continue;
                
                List<ProjectProperty> tgtProps = tgtPrj.GetProjectPropertyMetadata(tgtCgr.Name);
                ProjectCategory srcCgr = FindCategory(tgtCgr.Name, srcCgrs);
              
                // The category exists in both projects, so the item itself stays NotModified and
                // the property differences are recorded as its fields.
                if (srcCgr != null)
                {
                    SyncItem cgrItem = new SyncItem(SyncStatus.NotModified, tgtCgr.Name);
                    m_items.Add(cgrItem);

                    List<ProjectProperty> srcProps = srcPrj.GetProjectPropertyMetadata(srcCgr.Name);
                    foreach (ProjectProperty tgtProp in tgtProps)
                    {
                        if (SyncCategoryBase.PresyncCacel)
                            throw new PreSyncCacelException("cancel from ProjectCategsPropsSyncCategory");

                        ProjectProperty srcProp = FindProperty(tgtProp.Name, srcProps);
                        // A target property that is missing from the source is marked deleted only
                        // when RemoveItemsNotInSource is set. Otherwise it is listed as not
                        // modified.
                        if (optionsInfo.RemoveItemsNotInSource && srcProp == null)
                            cgrItem.AddDeletedField(PlantToolsResources.ProjectCategsProps_Property, tgtProp.Name);
                        else
                            cgrItem.AddNotModifiedField(PlantToolsResources.ProjectCategsProps_Property, tgtProp.Name);
                    }
                    // Source properties that are absent from the target become new fields of the
                    // shared category.
                    if (optionsInfo.AddMissingItems)
                    {
                        foreach (ProjectProperty srcProp in srcProps)
                        {
                            if (SyncCategoryBase.PresyncCacel)
                                throw new PreSyncCacelException("cancel from ProjectCategsPropsSyncCategory");

                            ProjectProperty tgProp = FindProperty(srcProp.Name, tgtProps);
                            if (tgProp == null)
                            {
                                cgrItem.AddNewField(PlantToolsResources.ProjectCategsProps_Property, srcProp.Name);
                            }
                        }
                    }
                }
                else if (optionsInfo.RemoveItemsNotInSource) // category does not exist in source project
                {
                    // Every property of a category that is being removed is listed as deleted.
                    // SynchronizeInternal removes only the category itself and does not handle
                    // these fields one by one.
                    SyncItem cgrItem = new SyncItem(SyncStatus.Deleted, tgtCgr.Name);
                    m_items.Add(cgrItem);

                    foreach (ProjectProperty property in tgtProps)
                    {
                        if (SyncCategoryBase.PresyncCacel)
                            throw new PreSyncCacelException("cancel from ProjectCategsPropsSyncCategory");

                        cgrItem.AddDeletedField(PlantToolsResources.ProjectCategsProps_Property, property.Name);
                    }
                }
                else
                {
                    // add item with not modified status
                    SyncItem cgrItem = new SyncItem(SyncStatus.NotModified, tgtCgr.Name);
                    m_items.Add(cgrItem);

                    foreach (ProjectProperty property in tgtProps)
                    {
                        if (SyncCategoryBase.PresyncCacel)
                            throw new PreSyncCacelException("cancel from ProjectCategsPropsSyncCategory");

                        cgrItem.AddNotModifiedField(PlantToolsResources.ProjectCategsProps_Property, property.Name);
                    }
                }
            }
            // Second pass: categories that exist only in the source become New items, with every
            // source property listed as a new field.
            if (optionsInfo.AddMissingItems)
            {
                // then process source categories
                foreach (ProjectCategory srCgr in srcCgrs)
                {
                    if (SyncCategoryBase.PresyncCacel)
                        throw new PreSyncCacelException("cancel from ProjectCategsPropsSyncCategory");

                    if (srCgr.Name == General)
                        continue;

                    // Matching is by exact, case-sensitive name, so categories whose names differ
                    // only in case are treated as different.
                    if (FindCategory(srCgr.Name, tgtCgrs) == null)
                    {
                        SyncItem item = new SyncItem(SyncStatus.New, srCgr.Name);
                        m_items.Add(item);

                        foreach (ProjectProperty property in srcPrj.GetProjectPropertyMetadata(srCgr.Name))
                        {
                            if (SyncCategoryBase.PresyncCacel)
                                throw new PreSyncCacelException("cancel from ProjectCategsPropsSyncCategory");

                            item.AddNewField(PlantToolsResources.ProjectCategsProps_Property, property.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the target into exclusive mode and then applies the items in order. Any failed add
        /// or remove throws a PlantSyncException, which stops the remaining items and leaves
        /// earlier changes in place. SetDatabaseModified is reached only when every item succeeds.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            m_prjSyncer.TargetProject.SetExclusiveMode(true);
            Project tgtPrj = m_prjSyncer.TargetProject.PnIdProjectPart;
            foreach (SyncItem item in m_items)
            {
                if (item.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItem: {0} - DisabledFromPresnc == {1}", item.Name, item.DisabledFromPresnc);
                    continue;
                }
                switch (item.Status)
                {
                    // For a Modified item, New fields add a property and Deleted fields remove one
                    // under the category named item.Name. Fields with any other status are
                    // ignored.
                    case SyncStatus.Modified:
                        foreach (SyncItemField fieldItem in item.Fields)
                        {
                            if (fieldItem.DisabledFromPresnc)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", fieldItem.Name, fieldItem.DisabledFromPresnc);
                                continue;
                            }
                            switch (fieldItem.Status)
                            {
                                case SyncStatus.New:
                                    // The field's NewValue is passed as both the second and the
                                    // third constructor argument, with an empty string last.
                                    ProjectProperty prop = new ProjectProperty(item.Name, fieldItem.NewValue,
                                                                               fieldItem.NewValue, string.Empty);
                                    if (!tgtPrj.AddProjectProperty(prop))
                                        throw new PlantSyncException(
                                            string.Format(PlantToolsResources.SyncEx_CannotAddProjectProperty, prop.Name));
                                    break;

                                case SyncStatus.Deleted:
                                    // The property is looked up again in the current target
                                    // metadata by the field's ActualValue, rather than reusing an
                                    // object captured during presync.
                                    List<ProjectProperty> props = tgtPrj.GetProjectPropertyMetadata(item.Name);
                                    ProjectProperty p1 = FindProperty(fieldItem.ActualValue, props);
                                    if (!tgtPrj.RemoveProjectProperty(p1))
                                        throw new PlantSyncException(
                                            string.Format(PlantToolsResources.SyncEx_CannotRemoveProjectProperty, p1.Name));
                                    break;
                            }
                        }
                        break;

                    case SyncStatus.New:
                        // The category is created with item.Name for both arguments. It is added
                        // before its properties, because those properties name it as their
                        // category.
                        ProjectCategory cgr = new ProjectCategory(item.Name, item.Name);
                        if (!tgtPrj.AddProjectCategory(cgr))
                            throw new PlantSyncException(
                                string.Format(PlantToolsResources.SyncEx_CannotAddProjectCategory, cgr.Name));
                        foreach (SyncItemField fieldItem in item.Fields)
                        {
                            if (fieldItem.DisabledFromPresnc)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", fieldItem.Name, fieldItem.DisabledFromPresnc);
                                continue;
                            }

                            ProjectProperty prop = new ProjectProperty(cgr.Name, fieldItem.NewValue,
                                                                       fieldItem.NewValue, string.Empty);
                            if (!tgtPrj.AddProjectProperty(prop))
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.SyncEx_CannotAddProjectProperty, prop.Name));
                        }
                        break;

                    case SyncStatus.Deleted:
                        // The category is fetched fresh from the target and removed as a whole.
                        // Its deleted fields are not processed individually.
                        List<ProjectCategory> cgrs = tgtPrj.GetProjectCategoryMetadata();
                        ProjectCategory c1 = FindCategory(item.Name, cgrs);
                        if (!tgtPrj.RemoveProjectCategory(c1))
                            throw new PlantSyncException(
                                string.Format(PlantToolsResources.SyncEx_CannotRemoveProjectCategory, c1.Name));
                        break;
                }
            }
            // Marks the target database as changed once all items have been applied.
            m_prjSyncer.TargetProject.SetDatabaseModified();
        }

        /// <summary>
        /// Linear search that returns the first category whose Name equals name exactly, or null if
        /// there is none.
        /// </summary>
        private ProjectCategory FindCategory(string name, List<ProjectCategory> list)
        {
            foreach (ProjectCategory cat in list)
            {
                if (name == cat.Name)
                    return cat;
            }
            return null;
        }

        /// <summary>
        /// Linear search that returns the first property whose Name equals name exactly, or null if
        /// there is none.
        /// </summary>
        private ProjectProperty FindProperty(string name, List<ProjectProperty> list)
        {
            foreach (ProjectProperty prop in list)
            {
                if (name == prop.Name)
                    return prop;
            }
            return null;
        }
    }
}
