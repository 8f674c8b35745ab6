/*
 * Compares drawing categories and their drawing properties between the source and target projects,
 * then applies the chosen differences to the target. PresyncInternal walks the target categories
 * first and the source categories second. It fills m_items with one SyncItem per category, whose
 * fields are that category's properties marked New, Deleted or NotModified according to the user's
 * options. SynchronizeInternal later reads those items, skips anything unticked in the preview,
 * and adds or removes categories and properties in the target project. DrawingPropsTag carries a
 * source property's name and description from the first pass to the second, so creating properties
 * needs no further reads of the source project.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Hierarchical category: each SyncItem is a drawing category and its fields are that
    /// category's drawing properties. The category named General is never listed, added or removed,
    /// on either side.
    /// </summary>
    class DrawingCategsPropsSyncCategory : SyncCategory
    {
        #region Private Fields

        /// <summary>
        /// Resolved through the logger helper on every access rather than stored in a field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Name of the category both passes skip; it is compared with ==, so the match is exact and
        /// case-sensitive.
        /// </summary>
        private const string General = "General"; 

        #endregion

        internal DrawingCategsPropsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo) : base(syncMng, syncInfo)
        {           
        }

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.DrawingCategAndPropText;
            }
        }

        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }

        protected override void PresyncInternal()
        {
            // Without OptionsSyncInfo no items are built, so a later SynchronizeInternal has
            // nothing to apply.
            OptionsSyncInfo userOptions = m_syncInfo as OptionsSyncInfo;
            if (userOptions == null)
                return;

            // Only the PnIdProjectPart of each project is compared here and changed later.
            Project sourceProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project targetProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            // Category
            List<DrawingCategory> srcDrawingCategs = sourceProject.GetDrawingCategoryMetadata();
            // Both category lists are read once; the lookups in this method scan these snapshots,
            // not the live projects.
            List<DrawingCategory> tgtDrawingCategs = targetProject.GetDrawingCategoryMetadata();
            // Skip General Category
            foreach (DrawingCategory tgtDrwCateg in tgtDrawingCategs)
            {
                // Cancellation is polled on every loop iteration. The exception ends
                // PresyncInternal, and items already added to m_items stay there.
                if (SyncCategoryBase.PresyncCacel == true)
                {
                    throw new PreSyncCacelException("cancel from DrawingCategsPropsSyncCategory");
                }

                if (tgtDrwCateg.Name == DrawingCategsPropsSyncCategory.General)
                    continue;

                // The target properties are needed in every branch below, whether for matching,
                // for deletion or for listing as unchanged.
                List<DrawingProperty> tgtDrwProperties = targetProject.GetDrawingPropertyMetadata(tgtDrwCateg.Name);                

                DrawingCategory sourcDrwCateg = FindCategory(tgtDrwCateg.Name, srcDrawingCategs);
                if (sourcDrwCateg != null)
                {
                    // A category present on both sides is listed as NotModified; what changes for
                    // it is recorded in its fields.
                    SyncItem srcDw = new SyncItem(SyncStatus.NotModified, tgtDrwCateg.Name);
                    m_items.Add(srcDw);

                    // Despite its name, this list is read from the source project. Target
                    // properties are checked against it, and it supplies the candidates for New
                    // fields.
                    List<DrawingProperty> targetDrwProperties = sourceProject.GetDrawingPropertyMetadata(sourcDrwCateg.Name);
                   
                    // Fill Fields for Not Modified case and for to Remove
                    foreach (DrawingProperty tgtDrwProperty in tgtDrwProperties)
                    {
                        if (SyncCategoryBase.PresyncCacel == true)
                        {
                            throw new PreSyncCacelException("cancel from DrawingCategsPropsSyncCategory");
                        }

                        DrawingProperty srcProperty = FindProperty(tgtDrwProperty.Name, targetDrwProperties);
                        // With both options on, target properties {A, B} and source properties {B,
                        // C} give A as Deleted, B as NotModified and C as New. With
                        // RemoveItemsNotInSource off, A would be NotModified instead.
                        if (userOptions.RemoveItemsNotInSource == true && srcProperty == null)
                        {
                            srcDw.AddDeletedField(PlantToolsResources.DrawingCategsProps_Property, tgtDrwProperty.Name);
                        }
                        else
                        {
                            srcDw.AddNotModifiedField(PlantToolsResources.DrawingCategsProps_Property, tgtDrwProperty.Name);
                        }
                    }

                    // Fill the Fields For the Missing Items
                    if (userOptions.AddMissingItems == true)
                    {
                        foreach (DrawingProperty srcProperty in targetDrwProperties)
                        {
                            if (SyncCategoryBase.PresyncCacel == true)
                            {
                                throw new PreSyncCacelException("cancel from DrawingCategsPropsSyncCategory");
                            }
                             
                            // Only source properties absent from the target become New fields;
                            // properties present on both sides were already listed above.
                            if (FindProperty(srcProperty.Name, tgtDrwProperties) == null)
                            {
                                // drawingpropsTag save tags for create new drawingproperty
                                DrawingPropsTag drawingpropsTag = new DrawingPropsTag(srcProperty.Name, srcProperty.Description);
                                srcDw.AddNewField(PlantToolsResources.DrawingCategsProps_Property, srcProperty.Name, drawingpropsTag);
                            }
                        }
                    }      

                }
                else
                {
                    // Category not found in sourceProject so removes!
                    if (userOptions.RemoveItemsNotInSource == true)
                    {
                        // A category missing from the source is listed as Deleted together with
                        // all its properties, so the preview shows everything that goes with it.
                        SyncItem srcDw = new SyncItem(SyncStatus.Deleted, tgtDrwCateg.Name);
                        m_items.Add(srcDw);
                        foreach(DrawingProperty drwProp in tgtDrwProperties)
                        {
                            if (SyncCategoryBase.PresyncCacel == true)
                            {
                                throw new PreSyncCacelException("cancel from DrawingCategsPropsSyncCategory");
                            }
                            srcDw.AddDeletedField(PlantToolsResources.DrawingCategsProps_Property, drwProp.Name);
                        }
                    }
                    else
                    {
                        // Category is not in sourceProject but we don't remove
                        SyncItem srcDw = new SyncItem(SyncStatus.NotModified, tgtDrwCateg.Name);
                        m_items.Add(srcDw);
                        // With RemoveItemsNotInSource off, the extra target category and its
                        // properties are listed unchanged, so they still appear in the preview.
                        foreach (DrawingProperty tgtDrwProperty in tgtDrwProperties)
                        {
                            if (SyncCategoryBase.PresyncCacel == true)
                            {
                                throw new PreSyncCacelException("cancel from DrawingCategsPropsSyncCategory");
                            }

                            srcDw.AddNotModifiedField(PlantToolsResources.DrawingCategsProps_Property, tgtDrwProperty.Name);
                        }
                    }
                }
            }

            // Second pass: source categories with no target counterpart become New items. General
            // is skipped here too, so it is never created.
            if (userOptions.AddMissingItems == true)
            {
                foreach (DrawingCategory srcDrwCateg in srcDrawingCategs)
                {
                    if (SyncCategoryBase.PresyncCacel == true)
                    {
                        throw new PreSyncCacelException("cancel from DrawingCategsPropsSyncCategory");
                    }
                    if (srcDrwCateg.Name == DrawingCategsPropsSyncCategory.General)
                        continue;

                    DrawingCategory tgtDrwCateg = FindCategory(srcDrwCateg.Name, tgtDrawingCategs);
                    if (tgtDrwCateg == null)
                    {
                        SyncItem targetDrw = new SyncItem(SyncStatus.New, srcDrwCateg.Name);
                        m_items.Add(targetDrw);

                        // Every property of a new category becomes a New field that carries its
                        // DrawingPropsTag.
                        List<DrawingProperty> srcDrwProperties = sourceProject.GetDrawingPropertyMetadata(srcDrwCateg.Name);
                        foreach (DrawingProperty srcDrwProperty in srcDrwProperties)
                        {
                            if (SyncCategoryBase.PresyncCacel == true)
                            {
                                throw new PreSyncCacelException("cancel from DrawingCategsPropsSyncCategory");
                            }
                            // drawingpropsTag save tags for create new drawingproperty
                            DrawingPropsTag drawingpropsTag = new DrawingPropsTag(srcDrwProperty.Name, srcDrwProperty.Description);
                            targetDrw.AddNewField(PlantToolsResources.DrawingCategsProps_Property, srcDrwProperty.Name, drawingpropsTag);
                        }
                    }
                }
            }
        }

        protected override void SynchronizeInternal()
        {
            // Exclusive mode is turned on before any metadata in the target project is changed.
            m_prjSyncer.TargetProject.SetExclusiveMode(true);

            Project targetProject = m_prjSyncer.TargetProject.PnIdProjectPart;            
            // Items are applied in m_items order, which is target categories first and new source
            // categories second. A PlantSyncException stops the loop, leaving earlier changes in
            // place and skipping SetDatabaseModified.
            foreach (SyncItem drw in m_items)
            {
                // A category unticked in the preview is left alone, fields included.
                if (drw.DisabledFromPresnc)
                    continue;
                switch (drw.Status)
                {
                    // Property-level changes are applied only to items whose Status is Modified at
                    // this point. New and Deleted items are handled as whole categories below.
                    case SyncStatus.Modified:                        
                        foreach (SyncItemField itemField in drw.Fields)
                        {
                            if (itemField.DisabledFromPresnc)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", itemField.Name, itemField.DisabledFromPresnc);
                                continue;
                            }

                            switch (itemField.Status)
                            {
                                case SyncStatus.New:
                                    // The tag set in PresyncInternal supplies the property. Its
                                    // Name is passed as both the second and third constructor
                                    // arguments, with drw.Name as the category.
                                    DrawingPropsTag drawingpropsTag = itemField.Tag as DrawingPropsTag;
                                    DrawingProperty newDrwProperty = new DrawingProperty(drw.Name, drawingpropsTag.Name, drawingpropsTag.Name, drawingpropsTag.Description);
                                    if (!targetProject.AddDrawingProperty(newDrwProperty))
                                    {
                                        throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotAddDrawingProperty, newDrwProperty.Name));
                                    }
                                    break;



                                case SyncStatus.Deleted:
                                    // The target list is re-read for each deletion, so the lookup
                                    // sees changes made earlier in this loop. The field's
                                    // ActualValue holds the property name.
                                    List<DrawingProperty> targetDrwProperties = targetProject.GetDrawingPropertyMetadata(drw.Name);
                                    DrawingProperty removeDrwProperty = FindProperty(itemField.ActualValue, targetDrwProperties);
                                    if (!targetProject.RemoveDrawingProperty(removeDrwProperty))
                                    {
                                        throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotRemoveDrawingProperty, removeDrwProperty.Name));
                                    }
                                    break;

                                
                            }
                        }
                        break;

                    case SyncStatus.New:
                        // The category name is used for both constructor arguments. The category
                        // is added before its properties, which name it as their category.
                        DrawingCategory newDrw = new DrawingCategory(drw.Name, drw.Name);
                        if (!targetProject.AddDrawingCategory(newDrw))
                        {
                            throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotAddDrawingCategory, newDrw.Name));
                        }

                        // Add properties
                        foreach (SyncItemField itemField in drw.Fields)
                        {
                            // Properties unticked in the preview are skipped, but the category
                            // itself is still created.
                            if (itemField.DisabledFromPresnc)
                                continue;
                            DrawingPropsTag drawingpropsTag = itemField.Tag as DrawingPropsTag;

                            DrawingProperty newDrwProperty = new DrawingProperty(newDrw.Name, drawingpropsTag.Name, drawingpropsTag.Name, drawingpropsTag.Description);
                            if (!targetProject.AddDrawingProperty(newDrwProperty))
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotAddDrawingProperty, newDrwProperty.Name));
                            }
                        }
                        break;

                    case SyncStatus.Deleted:
                        // Remove Category
                        List<DrawingCategory> targetDrawingCategs = targetProject.GetDrawingCategoryMetadata();
                        DrawingCategory removeDrwCateg = FindCategory(drw.Name, targetDrawingCategs);
                        // Now remove it from the Category Metadata.
                        if (!targetProject.RemoveDrawingCategory(removeDrwCateg))
                        {
                            throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotRemoveDrawingCategory, removeDrwCateg.Name));
                        }
                        break;

                    case SyncStatus.NotModified:
                        break;

                    default:
                        break;
                }
            }

            // Reached only when every change above succeeded without an exception.
            m_prjSyncer.TargetProject.SetDatabaseModified();
        }

        /// <summary>
        /// Linear scan that returns the first category whose Name equals name exactly, or null when
        /// none does. FindProperty works the same way for properties.
        /// </summary>
        DrawingCategory FindCategory(string name, List<DrawingCategory> list)
        {
            foreach (DrawingCategory cat in list)
            {
                if (name == cat.Name)
                    return cat;
            }
            return null;
        }

        DrawingProperty FindProperty(string name, List<DrawingProperty> list)
        {
            foreach (DrawingProperty prop in list)
            {
                if (name == prop.Name)
                    return prop;
            }
            return null;
        }

        /// <summary>
        /// Created only in PresyncInternal for New property fields, and read back from
        /// SyncItemField.Tag in SynchronizeInternal.
        /// </summary>
        class DrawingPropsTag
        {
            readonly string m_name;
            readonly string m_description;

            public DrawingPropsTag(string name, string description)
            {
                m_name = name;
                m_description = description;
            }

            public string Name
            {
                get { return m_name; }
            }

            public string Description
            {
                get { return m_description; }
            }
        }
    }
}
