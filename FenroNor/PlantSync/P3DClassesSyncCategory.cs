/*
 * Compares the piping class tree of a source plant project with that of a target project, then
 * applies the chosen differences to the target. Presync walks the target classes level by level
 * and matches each one to a source class of the same name. It builds a tree of SyncItem objects
 * whose fields and sub-fields carry tag objects (ClassInfo, PropertyInfo, StyleInfo, ClassTagInfo
 * and the two attribute-info classes) that describe what to change. Synchronize walks that tree
 * three times and turns each enabled, tagged field into calls on target class definitions,
 * picklists, acquisition rules, tag formats and symbol styles. Four dictionaries filled during
 * presync let a derived class compare against the value its parent will end up with, not the
 * parent's current value.
 */
namespace FenroNor.PlantSync
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    using FenroNor.BelvoViaCommon;
    using FenroNor.PlantSyncCommon;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;

    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.ProcessPower.Common;
    using Autodesk.ProcessPower.DataLinks;
    using Autodesk.ProcessPower.DataObjects;
    using Autodesk.ProcessPower.P3dProjectParts;
    using Autodesk.ProcessPower.ProjectManager;
    using Autodesk.ProcessPower.ProjectManager.Acquisition;
    using Autodesk.ProcessPower.ProjectManager.SymbolPicklists;
    using Autodesk.ProcessPower.Styles;

    using Project = Autodesk.ProcessPower.ProjectManager.Project;
    using Style = Autodesk.ProcessPower.Styles.Style;

    class P3DClassesSyncCategory : SyncCategory
    {
        /// <summary>
        /// SynchronizeInternal clears this flag at the start of each run. Any style copy, sync or
        /// removal in the three passes sets it, and only then is the target's symbol style drawing
        /// flagged as modified.
        /// </summary>
        private bool m_symbolStyleDwgModified;

        /// <summary>
        /// Each access asks LogHelper for the logger; nothing is cached in this class.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        // attribute's values changes collectors:
        // Annotation Style Name class attribute
        private readonly Dictionary<string, string> m_classesAnnotationsMap = new Dictionary<string, string>();
        // Tag Format Name class attribute
        private readonly Dictionary<string, string> m_classesTagsMap = new Dictionary<string, string>();
        // Selection List (Picklist Name) property attribute
        private readonly Dictionary<string, string> m_propSelListMap = new Dictionary<string, string>();
        // Default Value of selection list properties
        private readonly Dictionary<string, string> m_propDefValueSelListMap = new Dictionary<string, string>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="syncMng">ProjectSynchronizer.</param>
        /// <param name="syncInfo">SyncInfo object.</param>
        internal P3DClassesSyncCategory(ProjectSynchronizer syncMng, P3DClassesSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #region Properties

        /// <summary>
        /// The category caption comes from the resource table, not from the project.
        /// </summary>
        public override string DisplayName => PlantToolsResources.P3DClassesText;

        /// <summary>
        /// True because items nest by class derivation: each matched class becomes a child of its
        /// base class's item through AddChildSyncItem.
        /// </summary>
        public override bool IsHierarchical => true;

        #endregion

        #region Presync methods

        /// <summary>
        /// Comparison starts at the classes directly derived from each project's root piping class,
        /// so the root class itself never gets an item. A null parent makes the first level
        /// top-level entries of m_items.
        /// </summary>
        protected override void PresyncInternal()
        {
            SyncPlantProject srcProject = m_prjSyncer.SourceProject;
            SyncPlantProject tgtProject = m_prjSyncer.TargetProject;
            IClassDefinition srcRoot = srcProject.GetRootPipingClassDefinition();
            IClassDefinition tgtRoot = tgtProject.GetRootPipingClassDefinition();
            this.PresyncLevels(srcRoot.GetDerivedClasses(), tgtRoot.GetDerivedClasses(), null);
        }

        #endregion

        #region Synchronize methods

        /// <summary>
        /// Applies the presync tree to the target in three full passes over m_items, each recursing
        /// through child items. Pass one creates New classes with their fields. Pass two removes
        /// Deleted fields of Modified classes. Pass three applies New and Modified fields. Order
        /// matters: a property whose type differs yields a Deleted and a New field with the same
        /// name, and running deletions in their own earlier pass removes the old definition before
        /// the same-named property is added.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // Set target project in exclusive mode.
            m_prjSyncer.TargetProject.SetExclusiveMode(true);

            // Reset per run so that the symbol style drawing is flagged only when this run touched
            // a style.
            this.m_symbolStyleDwgModified = false;

            // Process New classes
            foreach (SyncItem si in m_items)
            {
                // Pass one: syncNewClasses is true, so only items with New status do anything,
                // because the Modified branch requires syncNewClasses to be false.
                this.SynchronizeNonDeletedItem(si, true, false);
            }

            // Process Deleted Fields
            foreach (SyncItem si in m_items)
            {
                // Pass two: Modified items apply their class attribute fields and remove fields
                // marked Deleted. New and Modified fields are skipped by the continue statements
                // in the status switch.
                this.SynchronizeNonDeletedItem(si, false, true);
            }

            // Process NotModified and Modified classes 
            foreach (SyncItem si in m_items)
            {
                // Pass three: Modified items add New fields and apply Modified ones. Class
                // attribute fields run again here, because they are handled before the per-status
                // switch rather than inside it.
                this.SynchronizeNonDeletedItem(si, false, false);
            }

            // Mark the target catalog as dirty
            m_prjSyncer.TargetProject.SetDatabaseModified();

            // Set only when a style was copied, synchronized or removed in one of the passes
            // above.
            if (this.m_symbolStyleDwgModified)
            {
                m_prjSyncer.TargetProject.SetSymbolStyleDwgModified();
            }
        }

        #endregion

        #region Add SyncItem to tree's Presync structure

        /// <summary>
        /// A null parent means a class directly under the root, which becomes a top-level item. Any
        /// other parent receives the item as a child, so the item tree mirrors class derivation.
        /// </summary>
        private void AddChildSyncItem(SyncItem parentSyncItem, SyncItem childSyncItem)
        {
            if (parentSyncItem == null) // root class case
            {
                m_items.Add(childSyncItem);
            }
            else
            {
                parentSyncItem.AddChild(childSyncItem);
            }
        }

        #endregion

        #region Classes Level traversal methods

        /// <summary>
        /// Compares one level of derived classes. Only target classes drive the loop: each is
        /// matched by exact name among the source siblings and handed to PresyncClasses, which
        /// recurses into the next level. A source class with no same-named target sibling gets no
        /// item here. A null or empty target list ends this branch of the walk.
        /// </summary>
        private void PresyncLevels(
            ReadOnlyCollection<IClassDefinition> src,
            ReadOnlyCollection<IClassDefinition> tgt,
            SyncItem parentSyncItem)
        {
            if (tgt != null && tgt.Count > 0)
            {
                foreach (IClassDefinition tcls in tgt)
                {
                    // expose cancel from sync category presync impl
                    if (SyncCategoryBase.PresyncCacel)
                    {
                        // The shared cancel flag is polled once per target class, so a long
                        // presync stops between classes. The exception unwinds the whole recursive
                        // walk, not only this level.
                        throw new PreSyncCacelException("cancel from syncCategory");
                    }
                    
                    // Find class in source catalog based on the Name
                    IClassDefinition scls = FindClass(src, tcls.Name);

                    // Process classes
                    SyncItem syncItem = PresyncClasses(scls, tcls);

                    // PresyncClasses returns null when the class has no source counterpart, so
                    // such target classes and their descendants stay out of the tree.
                    if (syncItem != null)
                    {
                        AddChildSyncItem(parentSyncItem, syncItem);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the item for one class pair and, through PresyncLevels, for all its descendants.
        /// An item is made only when the class exists in both projects; it starts as NotModified
        /// and carries a ClassInfo holding only the target definition. Each kind of comparison runs
        /// only when its option in P3DClassesSyncInfo is on. Class attributes are compared before
        /// the recursion at the end, so this class's entries in the tag and annotation maps exist
        /// when its derived classes read them.
        /// </summary>
        private SyncItem PresyncClasses(IClassDefinition srcClass, IClassDefinition tgtClass)
        {
            // Name used only for the progress message. It falls back to the target name when the
            // source class is missing.
            string name = srcClass != null ? srcClass.Name : tgtClass.Name;
            string msg = string.Format(PlantToolsResources.ClassProcessingMessage, name);
            // Progress is reported per class before any comparison work, so the message names the
            // class being compared.
            this.RaiseStatusEvent(this, msg, true);
            P3DClassesSyncInfo info = m_syncInfo as P3DClassesSyncInfo;
            SyncItem parentSyncItem = null;

            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;
            SyncPlantProject srcSyncProject = m_prjSyncer.SourceProject;

            Project srcProject = srcSyncProject.P3DProjectPart;
            Project tgtProject = tgtSyncProject.P3DProjectPart;

            // If either side is missing, no item is made and the method does not recurse, so
            // descendants of an unmatched class are never compared.
            if (srcClass != null && tgtClass != null) // modified class
            {
                ClassInfo cTag = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null, tgtClass);
                parentSyncItem = new SyncItem(SyncStatus.NotModified,
                    tgtSyncProject.GetClassLocalizedName(tgtClass), SyncItemType.Generic, cTag);

                // Class attributes are compared only when existing items may be overwritten.
                // Skipping this also leaves the tag and annotation maps without an entry for this
                // class, so derived classes then compare against their own source values.
                if (info.Classes.OverwriteExistingItems)
                {
                    this.PresyncClassAttributes(srcClass, tgtClass, parentSyncItem);
                }

                // Properties are compared independently of the class attribute option;
                // PresyncProperties reads the add, remove and overwrite choices from
                // info.Properties.
                if (info.Properties.Synchronize)
                {
                    PresyncProperties(srcProject, tgtProject, srcClass, tgtClass, parentSyncItem, info.Properties);
                }

                if (info.Annotations.Synchronize)
                {
                    // When IsProjSymbolStyleSynchronised is true, annotations are only listed as
                    // NotModified fields without a tag object, so Synchronize applies nothing for
                    // them.
                    if (!m_prjSyncer.IsProjSymbolStyleSynchronised)
                    {
                        PresyncAnnotations(srcSyncProject, tgtSyncProject, srcClass, tgtClass, parentSyncItem,
                            info.Annotations);
                    }
                    else
                    {
                        // Lists the target's annotation names for display only.
                        CreateNotModifiedFieldsForAnnotations(tgtSyncProject, tgtClass, parentSyncItem);
                    }
                }

                if (info.Tags.Synchronize)
                {
                    // Same rule as for annotations: tags are compared only when
                    // IsProjSymbolStyleSynchronised is false, and are otherwise listed untagged.
                    if (!m_prjSyncer.IsProjSymbolStyleSynchronised)
                    {
                        PresyncTags(srcSyncProject, tgtSyncProject, srcClass, tgtClass, parentSyncItem, info.Tags);
                    }
                    else
                    {
                        CreateNotModifiedFieldsForTags(tgtSyncProject, tgtClass, parentSyncItem);
                    }
                }

                // Recursion comes last, so derived classes see the map entries this class recorded
                // above and their items become children of this one.
                this.PresyncLevels(srcClass.GetDerivedClasses(), tgtClass.GetDerivedClasses(), parentSyncItem);
            }

            return parentSyncItem;
        }

        /// <summary>
        /// Lists every tag name the target assigns to the class as an untagged NotModified field.
        /// With no tag object attached, Synchronize does nothing for these fields.
        /// </summary>
        private void CreateNotModifiedFieldsForTags(
            SyncPlantProject tgtSyncProject, IClassDefinition tgtClass, SyncItem si)
        {
            foreach (string tagName in tgtSyncProject.GetClassTagNames(tgtClass.Name))
            {
                si.AddNotModifiedField(PlantToolsResources.TagText, tagName);
            }
        }

        /// <summary>
        /// Lists every annotation name the target assigns to the class as an untagged NotModified
        /// field, so nothing is applied for them.
        /// </summary>
        private void CreateNotModifiedFieldsForAnnotations(
            SyncPlantProject tgtSyncProject, IClassDefinition tgtClass, SyncItem si)
        {
            foreach (string annName in tgtSyncProject.GetClassAnnotationNames(tgtClass.Name))
            {
                si.AddNotModifiedField(PlantToolsResources.AnnotationText, annName);
            }
        }

        #endregion

        #region Presync methods

        /// <summary>
        /// Compares the tag format names of the class in both piping projects; coll1 is the target
        /// list and coll2 the source list. A name in both lists becomes a NotModified field with a
        /// ClassTagInfo, and its format text is compared when overwriting is on. A target-only name
        /// is deleted, kept with a warning, or left alone, depending on the options. Source-only
        /// names become New fields when missing items are added. Both project parts must be
        /// PipingProject instances, since the as casts below are dereferenced without a check.
        /// </summary>
        private void PresyncTags(
            SyncPlantProject srcSyncProject,
            SyncPlantProject tgtSyncProject,
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si,
            OptionsSyncInfo tagsSyncInfo)
        {
            PipingProject srcproject = srcSyncProject.P3DProjectPart as PipingProject;
            PipingProject tgtproject = tgtSyncProject.P3DProjectPart as PipingProject;

            // Both lists are asked for with the same flag, so they are comparable item by item.
            StringCollection coll1 = tgtproject.GetTagFormats(tgtClass.Name, true);
            StringCollection coll2 = srcproject.GetTagFormats(srcClass.Name, true);

            foreach (string tagName in coll1)
            {
                string taglocname = tgtSyncProject.GetTagLocalizedName(tagName);

                // StringCollection.Contains matches names exactly, including case, so tags that
                // differ only in case count as different tags.
                if (coll2.Contains(tagName))
                {
                    ClassTagInfo cti = new ClassTagInfo(tagName);
                    SyncItemField field = si.AddNotModifiedField(
                        PlantToolsResources.TagText, taglocname, cti);

                    // Format text is compared only when existing items may be overwritten. Any
                    // difference becomes a sub-field of this field.
                    if (tagsSyncInfo.OverwriteExistingItems)
                    {
                        this.PresyncTagAttributes(tgtClass.Name, tagName, field, srcproject, tgtproject);
                    }
                }
                else
                {
                    ClassTagInfo cti = new ClassTagInfo(tagName);

                    if (tagsSyncInfo.RemoveItemsNotInSource)
                    {
                        // A tag still in use in the target is deleted only when class attributes
                        // are also being overwritten. Otherwise it stays as a NotModified field
                        // carrying the in-use warning.
                        if (tgtSyncProject.IsTagInUse(tagName)
                            && !IsClassesAttributesSynched)
                        {
                            si.AddNotModifiedWarningField(
                                PlantToolsResources.TagText,
                                taglocname,
                                cti,
                                PlantToolsResources.TagInUse);
                        }
                        else
                        {
                            // A Deleted field with a ClassTagInfo makes the second sync pass
                            // delete this tag format from the target.
                            si.AddDeletedField(PlantToolsResources.TagText, taglocname, cti);
                        }
                    }
                    else
                    {
                        si.AddNotModifiedField(PlantToolsResources.TagText, taglocname, cti);
                    }
                }
            }

            // Source-only tags are added only when the tag options ask for missing items;
            // otherwise they are not shown at all.
            if (tagsSyncInfo.AddMissingItems)
            {
                foreach (string tagName in coll2)
                {
                    if (!coll1.Contains(tagName))
                    {
                        // The localized name is taken from the source, because the tag does not
                        // exist in the target yet.
                        string locname = srcSyncProject.GetTagLocalizedName(tagName);

                        ClassTagInfo cti = new ClassTagInfo(tagName);
                        si.AddNewField(PlantToolsResources.TagText, locname, cti);
                    }
                }
            }
        }

        /// <summary>
        /// Same three-way comparison as PresyncTags, applied to the class's 3D annotation style
        /// names. Each field carries a StyleInfo whose two flags tell Synchronize whether to
        /// overwrite style properties and blocks. Shared names take the flags from the options,
        /// target-only names get false for both, and source-only names get true for both;
        /// Synchronize copies New styles whole with CopyStyle. Style settings are compared only for
        /// shared names, and only when overwriting is on.
        /// </summary>
        private void PresyncAnnotations(
            SyncPlantProject srcSyncProject,
            SyncPlantProject tgtSyncProject,
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si,
            BlockOptionsSyncInfo annotationsSyncInfo)
        {
            // coll1 holds the target's names and coll2 the source's names, as in PresyncTags.
            StringCollection coll1 = tgtSyncProject.GetClass3DAnnotationNames(tgtClass.Name);
            StringCollection coll2 = srcSyncProject.GetClass3DAnnotationNames(srcClass.Name);

            Project srcProject = srcSyncProject.P3DProjectPart;
            Project tgtProject = tgtSyncProject.P3DProjectPart;

            foreach (string annName in coll1)
            {
                if (coll2.Contains(annName))
                {
                    // The StyleInfo flags are later passed unchanged to StyleTagUtils.SyncStyle
                    // for this Modified field.
                    StyleInfo sti = new StyleInfo(
                        annName, StyleType.P3DAnnotation,
                        annotationsSyncInfo.OverwriteExistingItems,
                        annotationsSyncInfo.OverwriteBlocks);
                    SyncItemField field = si.AddNotModifiedField(
                        PlantToolsResources.AnnotationText, annName, sti);

                    if (annotationsSyncInfo.OverwriteExistingItems)
                    {
                        // Compares the two style objects taken from the projects' SymbolStyleDbp3d
                        // databases. Each differing setting becomes a sub-field of this field.
                        PresyncStyles(
                            annName,
                            StyleType.P3DAnnotation,
                            srcSyncProject.SymbolStyleDbp3d,
                            tgtSyncProject.SymbolStyleDbp3d,
                            field);
                    }

                    // A Block sub-field with empty old and new values and Modified status marks
                    // that blocks will be overwritten. It carries no attribute tag.
                    if (annotationsSyncInfo.OverwriteBlocks)
                    {
                        field.AddSubField(PlantToolsResources.BlockText, string.Empty, string.Empty, SyncStatus.Modified);
                    }
                }
                else
                {
                    // Both flags are false because a target-only style is never synchronized from
                    // the source; at most it is removed.
                    StyleInfo sti = new StyleInfo(annName, StyleType.P3DAnnotation, false, false);

                    if (annotationsSyncInfo.RemoveItemsNotInSource)
                    {
                        // Same in-use rule as for tags: an annotation in use is deleted only when
                        // class attributes are also being overwritten.
                        if (tgtSyncProject.IsAnnotationInUse(annName)
                            && !IsClassesAttributesSynched)
                        {
                            si.AddNotModifiedWarningField(
                                PlantToolsResources.AnnotationText, annName, sti, PlantToolsResources.AnnotationInUse);
                        }
                        else
                        {
                            si.AddDeletedField(PlantToolsResources.AnnotationText, annName, sti);
                        }
                    }
                    else
                    {
                        si.AddNotModifiedField(PlantToolsResources.AnnotationText, annName, sti);
                    }
                }
            }

            // Source-only annotations appear only when missing items are added.
            if (annotationsSyncInfo.AddMissingItems)
            {
                foreach (string annName in coll2)
                {
                    if (!coll1.Contains(annName))
                    {
                        // Both flags are true for a brand-new style; Synchronize copies it with
                        // CopyStyle and does not read the flags.
                        StyleInfo sti = new StyleInfo(annName, StyleType.P3DAnnotation, true, true);
                        si.AddNewField(PlantToolsResources.AnnotationText, annName, sti);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one field per class attribute in a fixed order. The annotation style and tag format
        /// helpers also record each class's resulting value in their maps, which later derived
        /// classes read.
        /// </summary>
        private void PresyncClassAttributes(
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si)
        {
            this.PresyncAnnotationStyleClassAttribute(srcClass, tgtClass, si);
            this.PresyncTagFormatClassAttribute(srcClass, tgtClass, si);
            this.PresyncDisplayNameClassAttribute(srcClass, tgtClass, si);
            this.PresyncSubstitutionClassAttribute(srcClass, tgtClass, si);
            this.PresyncSupportedStandardsClassAttribute(srcClass, tgtClass, si);
            this.PresyncFlowDirectionClassAttribute(srcClass, tgtClass, si);
        }

        /// <summary>
        /// Compares localized class display names with case-sensitive, ordinal Equals. A difference
        /// becomes a Modified field whose DisplayName tag carries the source text. Inheritance is
        /// not considered for this attribute.
        /// </summary>
        private void PresyncDisplayNameClassAttribute(
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si)
        {
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;

            string srcDisplayName = m_prjSyncer.SourceProject.GetClassLocalizedName(srcClass);
            string tgtDisplayName = tgtSyncProject.GetClassLocalizedName(tgtClass);

            // Example: source text "Valve", target text "Valves"; the field shows "Valves" →
            // "Valve", and SyncClassAttributes later writes "Valve".
            if (!srcDisplayName.Equals(tgtDisplayName))
            {
                ClassAttributeInfo cai = new ClassAttributeInfo(
                    ClassAttributeInfo.ClassAttributeType.DisplayName, srcDisplayName);

                si.AddModifiedField(PlantToolsResources.DisplayNameText,
                    tgtDisplayName, srcDisplayName, cai);
            }
            else
            {
                si.AddNotModifiedField(PlantToolsResources.DisplayNameText, tgtDisplayName);
            }
        }

        /// <summary>
        /// Compares HasFlowDirection using the four inheritance cases shared by the other flag
        /// attributes. Both inherited: a difference is shown as Modified but carries no
        /// ClassAttributeInfo, so Synchronize leaves the attribute inherited. Source inherited,
        /// target own: a Deleted field removes the target's own value so it inherits again. Source
        /// own, target inherited: a Modified field writes the source value, with the overwrite
        /// remark when the values already match. Both own: a Modified field only when the values
        /// differ.
        /// </summary>
        private void PresyncFlowDirectionClassAttribute(
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si)
        {
            bool v1 = srcClass.HasFlowDirection;
            bool v2 = tgtClass.HasFlowDirection;
            bool inh1 = srcClass.IsFlowDirectionInherited;
            bool inh2 = tgtClass.IsFlowDirectionInherited;

            // Both inherit: any difference comes from the parents and is resolved when the parent
            // class is synchronized, so nothing is tagged here.
            if (inh1 && inh2)
            {
                if (v1 != v2)
                {
                    // Untagged, so this is shown for information only and nothing is written for
                    // it.
                    si.AddField(
                        PlantToolsResources.HasFlowDirection, 
                        v2.ToString(),
                        v1.ToString(),
                        SyncStatus.Modified);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.HasFlowDirection, v2.ToString());
                }
            }
            else if (inh1 && !inh2)
            {
                // Null new value: a deletion needs no value, and SyncClassAttributes calls the
                // matching Delete method instead.
                ClassAttributeInfo cai = new ClassAttributeInfo(
                    ClassAttributeInfo.ClassAttributeType.HasFlowDirection,
                    null);

                SyncItemField field = si.AddField(
                    PlantToolsResources.HasFlowDirection,
                    v2.ToString(),
                    v1.ToString(),
                    SyncStatus.Deleted, cai);
                // The remark tells the user that the class's own value will be dropped in favour
                // of the inherited one.
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!inh1 && inh2)
            {
                // The source value is boxed as bool, which SyncClassAttributes unboxes with a bool
                // cast.
                ClassAttributeInfo cai = new ClassAttributeInfo(
                    ClassAttributeInfo.ClassAttributeType.HasFlowDirection,
                    v1);

                SyncItemField field = si.AddModifiedField(
                    PlantToolsResources.HasFlowDirection, 
                    v2.ToString(),
                    v1.ToString(), 
                    cai);

                // Equal values still produce a tagged write, which turns the inherited value into
                // the class's own; the remark marks this case, and an empty remark covers a real
                // change.
                field.Remark = (v1 == v2) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                // Example: source false, target true, neither inherited; the field shows "True" →
                // "False" and its tag holds false.
                if (v1 != v2)
                {
                    ClassAttributeInfo cai = new ClassAttributeInfo(
                        ClassAttributeInfo.ClassAttributeType.HasFlowDirection,
                        v1);

                    si.AddModifiedField(
                        PlantToolsResources.HasFlowDirection, 
                        v2.ToString(),
                        v1.ToString(),
                        cai);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.HasFlowDirection, v2.ToString());
                }
            }
        }

        /// <summary>
        /// Same four inheritance cases as the flow direction attribute, applied to the unsigned
        /// SupportedStandards value, which is shown in decimal.
        /// </summary>
        private void PresyncSupportedStandardsClassAttribute(
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si)
        {
            // Kept as uint: the tag boxes this exact type, and SyncClassAttributes unboxes it with
            // a uint cast, which would throw for any other boxed type.
            uint v1 = srcClass.SupportedStandards;
            uint v2 = tgtClass.SupportedStandards;
            bool inh1 = srcClass.IsSupportedStandardsInherited;
            bool inh2 = tgtClass.IsSupportedStandardsInherited;

            if (inh1 && inh2)
            {
                // Example: both inherit, source 3, target 1; an untagged Modified field "1" → "3"
                // is shown and nothing is written.
                if (v1 != v2)
                {
                    si.AddField(
                        PlantToolsResources.SupportedStandardsText,
                        v2.ToString(),
                        v1.ToString(),
                        SyncStatus.Modified);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SupportedStandardsText, v2.ToString());
                }
            }
            else if (inh1 && !inh2)
            {
                ClassAttributeInfo cai = new ClassAttributeInfo(
                    ClassAttributeInfo.ClassAttributeType.SupportedStandards,
                    null);

                SyncItemField field = si.AddField(
                    PlantToolsResources.SupportedStandardsText, 
                    v2.ToString(), 
                    v1.ToString(),
                    SyncStatus.Deleted, cai);

                field.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!inh1 && inh2)
            {
                ClassAttributeInfo cai = new ClassAttributeInfo(
                    ClassAttributeInfo.ClassAttributeType.SupportedStandards, 
                    v1);

                SyncItemField field = si.AddModifiedField(
                    PlantToolsResources.SupportedStandardsText, 
                    v2.ToString(),
                    v1.ToString(), 
                    cai);

                // Example: source declares 2, target inherits 2; a tagged write of 2 still
                // happens, flagged with the overwrite remark.
                field.Remark = (v1 == v2) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (v1 != v2)
                {
                    ClassAttributeInfo cai = new ClassAttributeInfo(
                        ClassAttributeInfo.ClassAttributeType.SupportedStandards, 
                        v1);

                    si.AddModifiedField(
                        PlantToolsResources.SupportedStandardsText, 
                        v2.ToString(), 
                        v1.ToString(), 
                        cai);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SupportedStandardsText, v2.ToString());
                }
            }
        }

        /// <summary>
        /// Same four inheritance cases as the flow direction attribute, applied to the Substitution
        /// flag.
        /// </summary>
        private void PresyncSubstitutionClassAttribute(
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si)
        {
            bool v1 = srcClass.Substitution;
            bool v2 = tgtClass.Substitution;
            bool inh1 = srcClass.IsSubstitutionInherited;
            bool inh2 = tgtClass.IsSubstitutionInherited;

            if (inh1 && inh2)
            {
                if (v1 != v2)
                {
                    si.AddField(PlantToolsResources.SubstitutionText,
                        v2.ToString(), v1.ToString(), SyncStatus.Modified);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SubstitutionText, v2.ToString());
                }
            }
            else if (inh1 && !inh2)
            {
                ClassAttributeInfo cai = new ClassAttributeInfo(
                    ClassAttributeInfo.ClassAttributeType.Substitution, null);

                SyncItemField field = si.AddField(PlantToolsResources.SubstitutionText,
                    v2.ToString(), v1.ToString(), SyncStatus.Deleted, cai);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!inh1 && inh2)
            {
                ClassAttributeInfo cai = new ClassAttributeInfo(
                    ClassAttributeInfo.ClassAttributeType.Substitution, v1);

                SyncItemField field = si.AddModifiedField(PlantToolsResources.SubstitutionText,
                    v2.ToString(), v1.ToString(), cai);
                field.Remark = (v1 == v2) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (v1 != v2)
                {
                    ClassAttributeInfo cai = new ClassAttributeInfo(
                        ClassAttributeInfo.ClassAttributeType.Substitution, v1);

                    si.AddModifiedField(PlantToolsResources.SubstitutionText, v2.ToString(), v1.ToString(), cai);
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.SubstitutionText, v2.ToString());
                }
            }
        }

        /// <summary>
        /// Compares the tag format name assigned to the class and records in m_classesTagsMap the
        /// name the target class will have afterwards. When the target's base class already has an
        /// entry, that entry replaces the source name for comparison, because an inheriting class
        /// ends up with whatever its parent gets. Where the source name would become the class's
        /// own value, it is used only if it is empty, missing tags are being added, or the target
        /// already offers it for this class. Otherwise the target value stays and a warning names
        /// the source tag.
        /// </summary>
        private void PresyncTagFormatClassAttribute(
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si)
        {
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;

            SyncPlantProject srcSyncProject = m_prjSyncer.SourceProject;

            string tagName1 = srcClass.TagFormatName;
            string tagName2 = tgtClass.TagFormatName;
            bool inh1 = srcClass.IsTagFormatNameInherited;
            bool inh2 = tgtClass.IsTagFormatNameInherited;

            // Starts as the source name and is replaced by the parent's recorded result when one
            // exists.
            string tagToCompare = tagName1;
            // Example: the parent's entry says it will get tag B; this class inherits on both
            // sides and currently shows A, so the field reads A → B and B is recorded for this
            // class.
            if (tgtClass.BaseClass != null && this.m_classesTagsMap.ContainsKey(tgtClass.BaseClass.Name))
            {
                tagToCompare = m_classesTagsMap[tgtClass.BaseClass.Name];
            }

            // Localized names: tagLocName1 follows the comparison value for the inherited cases,
            // while tagLocNameForDisplay1 shows the source class's own name in the cases that
            // assign it.
            string tagLocName1 = srcSyncProject.GetTagLocalizedName(tagToCompare);
            string tagLocNameForDisplay1 = srcSyncProject.GetTagLocalizedName(tagName1);
            string tagLocName2 = tgtSyncProject.GetTagLocalizedName(tagName2);

            string newValue = null;
            // Set in every branch and recorded at the end, so derived classes can look it up.
            if (inh1 && inh2)
            {
                // Both inherit: display only, with no tag; the recorded value follows the parent's
                // result.
                if (tagToCompare != tagName2)
                {
                    si.AddModifiedField(PlantToolsResources.TagFormatNameText, tagLocName2, tagLocName1);
                    newValue = tagToCompare;
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tagLocName2);
                    newValue = tagName2;
                }
            }
            else if (inh1 && !inh2)
            {
                // Source inherits, target declares its own: the Deleted field removes the target's
                // own name, and the class is recorded with the value it will inherit.
                ClassAttributeInfo cai = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.TagFormatName, null);

                SyncItemField field = si.AddField(
                    PlantToolsResources.TagFormatNameText, tagLocName2, tagLocName1, SyncStatus.Deleted, cai);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;

                newValue = tagToCompare;
            }
            else if (!inh1 && inh2)
            {
                // Source declares a name of its own while the target inherits one.
                if (tagName1 != tagName2)
                {
                    // The availability check guards against assigning a tag format the target
                    // lacks. An empty source name and an enabled add-missing-tags option both pass
                    // it.
                    if (string.IsNullOrEmpty(tagName1) || this.AreMissingTagsAdded || tgtSyncProject.IsTagAvailableForClass(tgtClass, tagName1))
                    {
                        ClassAttributeInfo cai = new ClassAttributeInfo(
                            ClassAttributeInfo.ClassAttributeType.TagFormatName, tagName1);

                        si.AddModifiedField(
                            PlantToolsResources.TagFormatNameText, tagLocName2, tagLocNameForDisplay1, cai);

                        newValue = tagName1;
                    }
                    else
                    {
                        // Keeps the target's value, with a warning naming the unavailable source
                        // tag; the field is untagged, so nothing is written.
                        SyncItemField field = si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tagName2);

                        field.Warning = string.Format(PlantToolsResources.TagNotAvailableInTarget, tagLocNameForDisplay1);
                        newValue = tagName2;
                    }
                }
                else
                {
                    // Same name, but the target only inherits it: the value is written as the
                    // class's own and marked with the overwrite remark.
                    ClassAttributeInfo cai = new ClassAttributeInfo(
                        ClassAttributeInfo.ClassAttributeType.TagFormatName, tagName1);

                    SyncItemField field = si.AddModifiedField(
                        PlantToolsResources.TagFormatNameText, tagLocName2, tagLocNameForDisplay1, cai);

                    field.Remark = PlantToolsResources.AttributeOverwriteRemark;

                    newValue = tagName1;
                }
            }
            else
            {
                // Both declare their own names: same availability rule as above before the source
                // name is assigned.
                if (tagName1 != tagName2)
                {
                    if (string.IsNullOrEmpty(tagName1) || this.AreMissingTagsAdded || tgtSyncProject.IsTagAvailableForClass(tgtClass, tagName1))
                    {
                        ClassAttributeInfo cai = new ClassAttributeInfo(
                            ClassAttributeInfo.ClassAttributeType.TagFormatName, tagName1);

                        si.AddModifiedField(
                            PlantToolsResources.TagFormatNameText, tagLocName2, tagLocNameForDisplay1, cai);

                        newValue = tagName1;
                    }
                    else
                    {
                        SyncItemField field = si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tagLocName2);
                        field.Warning = string.Format(PlantToolsResources.TagNotAvailableInTarget, tagName1);

                        newValue = tagName2;
                    }
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tagName2);
                    newValue = tagName2;
                }
            }

            // Dictionary.Add throws on a duplicate key, so each target class name may pass through
            // here only once per instance of this category.
            this.m_classesTagsMap.Add(tgtClass.Name, newValue);
        }

        /// <summary>
        /// Same logic as the tag format attribute, applied to the annotation style name: it uses
        /// m_classesAnnotationsMap and the annotation availability check, and style names are shown
        /// as they are rather than localized.
        /// </summary>
        private void PresyncAnnotationStyleClassAttribute(
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si)
        {
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;

            string style1 = srcClass.AnnotationStyleName;
            string style2 = tgtClass.AnnotationStyleName;
            bool inh1 = srcClass.IsAnnotationStyleInherited;
            bool inh2 = tgtClass.IsAnnotationStyleInherited;

            // Starts as the source style and is replaced by the parent's recorded result when the
            // target's base class has one.
            string styleToCompare = style1;
            // The base class of the target class is used, because the map is keyed by target class
            // names.
            if (tgtClass.BaseClass != null && this.m_classesAnnotationsMap.ContainsKey(tgtClass.BaseClass.Name))
            {
                styleToCompare = m_classesAnnotationsMap[tgtClass.BaseClass.Name];
            }

            string newValue = null;
            // Both inherit: a difference is displayed untagged and the recorded value follows the
            // parent's result.
            if (inh1 && inh2)
            {
                if (styleToCompare != style2)
                {
                    si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText, style2, styleToCompare);
                    newValue = styleToCompare;
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, style2);
                    newValue = style2;
                }
            }
            else if (inh1 && !inh2)
            {
                ClassAttributeInfo cai = new ClassAttributeInfo(ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, null);

                SyncItemField field = si.AddField(
                    PlantToolsResources.AnnotationStyleNameText, style2, styleToCompare, SyncStatus.Deleted, cai);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;

                newValue = styleToCompare;
            }
            else if (!inh1 && inh2)
            {
                if (style1 != style2)
                {
                    // A non-empty source style is assigned only when missing annotations are being
                    // added or the target already offers it for this class.
                    if (string.IsNullOrEmpty(style1) || this.AreMissingAnnotationsAdded  || tgtSyncProject.IsAnnotationAvailableForClass(tgtClass, style1))
                    {
                        ClassAttributeInfo cai = new ClassAttributeInfo(
                            ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, style1);

                        si.AddModifiedField(
                            PlantToolsResources.AnnotationStyleNameText, style2, style1, cai);

                        newValue = style1;
                    }
                    else
                    {
                        // Keeps the target style, with a warning naming the unavailable source
                        // style; nothing is written for this field.
                        SyncItemField field = si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, style2);

                        field.Warning = string.Format(PlantToolsResources.AnnotationNotAvailableInTarget, style1);
                        newValue = style2;
                    }
                }
                else
                {
                    ClassAttributeInfo cai = new ClassAttributeInfo(
                        ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, style1);

                    SyncItemField field = si.AddModifiedField(
                        PlantToolsResources.AnnotationStyleNameText, style2, style1, cai);

                    field.Remark = PlantToolsResources.AttributeOverwriteRemark;

                    newValue = style1;
                }
            }
            else
            {
                if (style1 != style2)
                {
                    if (string.IsNullOrEmpty(style1) || this.AreMissingAnnotationsAdded || tgtSyncProject.IsAnnotationAvailableForClass(tgtClass, style1))
                    {
                        ClassAttributeInfo cai = new ClassAttributeInfo(
                            ClassAttributeInfo.ClassAttributeType.AnnotationStyleName, style1);

                        si.AddModifiedField(
                            PlantToolsResources.AnnotationStyleNameText, style2, style1, cai);

                        newValue = style1;
                    }
                    else
                    {
                        SyncItemField field = si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, style2);
                        field.Warning = string.Format(PlantToolsResources.AnnotationNotAvailableInTarget, style1);

                        newValue = style2;
                    }
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, style2);
                    newValue = style2;
                }
            }

            // Recorded so that derived classes compare against this class's result; a duplicate
            // class name would make Add throw.
            this.m_classesAnnotationsMap.Add(tgtClass.Name, newValue);
        }

        /// <summary>
        /// Compares the properties of a matched class pair. Each target property is matched by name
        /// in the source, and counts as matched unless the source only inherits it while the target
        /// declares it itself. Matched properties of equal type get attribute sub-fields. Those of
        /// different type become a Deleted plus a New field shown without check boxes. Unmatched
        /// ones are deleted or kept according to the options. Source properties the target lacks
        /// become New fields when missing items are added. Captions of inherited properties start
        /// with an asterisk.
        /// </summary>
        private void PresyncProperties(
            Project srcProject,
            Project tgtProject,
            IClassDefinition srcClass,
            IClassDefinition tgtClass,
            SyncItem si,
            OptionsSyncInfo propsSyncInfo)
        {
            SyncPlantProject srcSyncProject = m_prjSyncer.SourceProject;
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;

            // Check for properties of target class missing in source class
            foreach (IClassPropertyDefinition tgtPropDef in tgtClass.Properties)
            {
                PropertyInfo pi = null;
                string tgtLocName2 = tgtSyncProject.GetPropertyLocalizedName(tgtPropDef);
                string propCaption = PlantToolsResources.PropertyText;

                // The asterisk prefix is the only visible marker that the property is inherited.
                if (tgtPropDef.IsInherited)
                {
                    propCaption = "*" + propCaption;
                }

                bool eqVar1 = false;
                IClassPropertyDefinition  src = null;

                // Lookup by property name; a target property absent from the source leaves eqVar1
                // false.
                if (srcClass.HasProperty(tgtPropDef.Name))
                {
                    src = srcClass.GetProperty(tgtPropDef.Name);
                    // Example: the target class declares Size itself while the source class only
                    // inherits Size; eqVar1 stays false, and the target's Size is treated as
                    // absent from the source.
                    if (!src.IsInherited || tgtPropDef.IsInherited)
                    {
                        eqVar1 = true;
                    }
                }

                SyncItemField field;

                if (eqVar1) // modified property
                {
                    pi = new PropertyInfo(src, tgtPropDef);

                    // Without the overwrite option a matched property is listed unchanged, with no
                    // attribute sub-fields.
                    if (propsSyncInfo.OverwriteExistingItems)
                    {
                        // Attribute-by-attribute comparison only makes sense for properties of the
                        // same type.
                        if (string.Equals(src.PropertyType, tgtPropDef.PropertyType))
                        {
                            field = si.AddNotModifiedField(propCaption, tgtPropDef.Name, pi);

                            this.PresyncPropertyAttributes(srcProject, tgtProject, src, tgtPropDef, field);
                        }
                        else // different type properties can't be synchronized 
                        {
                            // For a property the class declares itself, the Deleted field points
                            // only at the target definition, which the second sync pass passes to
                            // RemoveProperty.
                            if (!tgtPropDef.IsInherited)
                            {
                                pi = new PropertyInfo(null, tgtPropDef);
                            }

                            // The Deleted and New fields share the property name. The
                            // deleted-field pass runs before the pass that adds properties, so the
                            // old definition is removed first.
                            field = si.AddDeletedField(propCaption, tgtPropDef.Name, pi);
                            field.Warning = PlantToolsResources.DifferentPropertyType2;
                            // Without check boxes, the delete and re-add of a retyped property are
                            // shown as a pair with no per-field check box.
                            field.HasCheckBox = false;

                            string srcLocName = srcSyncProject.GetPropertyLocalizedName(src);
                            PropertyInfo pInfoNew = new PropertyInfo(src, null);
                            field = si.AddNewField(propCaption, src.Name, pInfoNew);
                            field.Warning = PlantToolsResources.DifferentPropertyType2;
                            field.HasCheckBox = false;

                            // The replacement is described like any brand-new property: every
                            // source attribute defined on this class becomes a New sub-field.
                            this.CheckNewPropertyAttributes(src, srcLocName, field);
                        }
                    }
                    else
                    {
                        field = si.AddNotModifiedField(propCaption, tgtPropDef.Name, pi);
                    }
                }
                else
                {
                    // Target property with no matching source property.
                    if (propsSyncInfo.RemoveItemsNotInSource)
                    {
                        // An inherited target property gets a Deleted field with no tag, so
                        // Synchronize removes nothing for it; only properties the class declares
                        // itself can be removed here.
                        if (!tgtPropDef.IsInherited)
                        {
                            pi = new PropertyInfo(null, tgtPropDef);
                        }

                        field = si.AddDeletedField(propCaption, tgtPropDef.Name, pi);
                    }
                    else
                    {
                        // Kept unchanged, still tagged with the target definition so the field
                        // refers to a concrete property.
                        pi = new PropertyInfo(null, tgtPropDef);
                        field = si.AddNotModifiedField(propCaption, tgtPropDef.Name, pi);
                    }
                }

                // Inherited properties are shown without a check box, whatever their status.
                if (tgtPropDef.IsInherited)
                {
                    field.HasCheckBox = false;
                }
            }

            // Source properties the target lacks appear only when missing items are added.
            if (propsSyncInfo.AddMissingItems)
            {
                foreach (IClassPropertyDefinition srcProPropDef in srcClass.Properties)
                {
                    string propCaption = PlantToolsResources.PropertyText;

                    if (srcProPropDef.IsInherited)
                    {
                        propCaption = "*" + propCaption;
                    }

                    // Only properties the target class has under no name match at all are new;
                    // name matches were already handled in the loop above.
                    if (!tgtClass.HasProperty(srcProPropDef.Name)) // new property
                    {
                        string srcLocName = srcSyncProject.GetPropertyLocalizedName(srcProPropDef);
                        PropertyInfo pi = new PropertyInfo(srcProPropDef, null);
                        SyncItemField field = si.AddNewField(propCaption, srcProPropDef.Name, pi);

                        if (srcProPropDef.IsInherited)
                        {
                            field.HasCheckBox = false;
                        }

                        this.CheckNewPropertyAttributes(srcProPropDef, srcLocName, field);
                    }
                }
            }
        }

        /// <summary>
        /// Describes a property that has no target counterpart. Each attribute the source defines
        /// on this class, rather than inherits, becomes a New sub-field whose tag holds the value
        /// to write. For selection-list properties it also records the picklist name and default
        /// value in the two property maps, so new properties of derived classes compare against
        /// them. An acquisition sub-field is added when the source project has an acquisition rule
        /// for the property.
        /// </summary>
        private void CheckNewPropertyAttributes(IClassPropertyDefinition srcPropDef, string srcDisplayName, SyncItemField field)
        {
            // DisplayName
            if (!srcPropDef.IsDisplayNameAttributeInherited)
            {
                PropertyAttributeInfo pai = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.DisplayName,
                    srcDisplayName);

                field.AddSubField(PlantToolsResources.DisplayNameText, null, srcDisplayName, SyncStatus.New, pai);
            }

            // Read-Only
            bool bVisible = srcPropDef.ReadOnly;
            // The read-only flag is shown as "True" or "False", the output of bool.ToString.
            string value = bVisible.ToString();

            if (!srcPropDef.IsReadOnlyInherited)
            {
                PropertyAttributeInfo pai = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.ReadOnly, srcPropDef.ReadOnly);

                field.AddSubField(PlantToolsResources.ReadOnlyText, null, value, SyncStatus.New, pai);
            }

            // Visible
            bool bReadonly = srcPropDef.Hidden;
            // Shown as Visible, the negation of Hidden; the tag keeps the Hidden value, because
            // SyncPropertyAttributes assigns it to the Hidden property.
            bVisible = !bReadonly;
            value = bVisible.ToString();

            if (!srcPropDef.IsHiddenAttributeInherited)
            {
                PropertyAttributeInfo pai = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.Hidden, bReadonly);

                field.AddSubField(PlantToolsResources.VisibleText, null, value, SyncStatus.New, pai);
            }

            // Description
            string desc = srcPropDef.Description;

            if (!srcPropDef.IsDescriptionInherited)
            {
                PropertyAttributeInfo pai = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.Description, desc);

                field.AddSubField(PlantToolsResources.DescriptionText, null, desc, SyncStatus.New, pai);
            }

            // SelectionList (PicklistName)
            if (srcPropDef.IsRegularPickListColumn || srcPropDef.IsSymbolPickListColumn)
            {
                // The same picklist name accessor serves regular and symbol picklist properties.
                string seltype = srcPropDef.GetPicklistName();
                string seltypeToCompare = seltype;

                // Map keys are the class name and property name joined with no separator, for
                // example "Pipe" + "Size" → "PipeSize". A base class entry stands for the value
                // this property inherits.
                if (srcPropDef.ClassDefinition.BaseClass != null
                    && this.m_propSelListMap.ContainsKey(
                    srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name))
                {
                    seltypeToCompare = m_propSelListMap[
                        srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name];
                }

                string newSeltype;
                // An inherited list adds no sub-field; the recorded value is the parent's recorded
                // name, or the property's own name when the parent has no entry.
                if (srcPropDef.IsSelectionListTypeInherited)
                {
                    newSeltype = seltypeToCompare;
                }
                else
                {
                    PropertyAttributeInfo pai = new PropertyAttributeInfo(
                        PropertyAttributeInfo.PropertyAttributeType.SelectionList,
                        seltype);

                    field.AddSubField(PlantToolsResources.SelectionList, null, seltype, SyncStatus.New, pai);
                    newSeltype = seltype;
                }

                // Recorded under this class's key so that derived classes visited later can
                // inherit it; Add throws if the key already exists.
                this.m_propSelListMap.Add(srcPropDef.ClassDefinition.Name + srcPropDef.Name, newSeltype);

                // Default Value
                string newDefVal;
                // A property without a picklist name records an empty default and adds no
                // default-value sub-field.
                if (!string.IsNullOrEmpty(newSeltype))
                {
                    string defVal = string.Empty;

                    if (srcPropDef.ClassDefinition.BaseClass != null
                        && this.m_propDefValueSelListMap.ContainsKey(
                        srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name))
                    {
                        defVal = m_propDefValueSelListMap[
                            srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name];
                    }

                    string srcDefVal = srcPropDef.DefaultValue;

                    // An inherited default records the parent's recorded default, or an empty
                    // string when the parent has none.
                    if (srcPropDef.IsDefaultValueInherited)
                    {
                        newDefVal = defVal;
                    }
                    else
                    {
                        PropertyAttributeInfo pai = new PropertyAttributeInfo(
                            PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcDefVal);

                        field.AddSubField(PlantToolsResources.DefaultValueText, null, srcDefVal, SyncStatus.New, pai);

                        newDefVal = srcDefVal;
                    }
                }
                else
                {
                    // Empty default recorded for a property whose resulting picklist name is
                    // empty.
                    newDefVal = string.Empty;
                }

                this.m_propDefValueSelListMap.Add(srcPropDef.ClassDefinition.Name + srcPropDef.Name, newDefVal);
            }
            else if (!srcPropDef.IsDefaultValueInherited)
            {
                // Properties that are not selection lists add a default-value sub-field only when
                // the source defines the default on this class, and record nothing in the maps.
                PropertyAttributeInfo pai = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.DefaultValue, srcPropDef.DefaultValue);

                field.AddSubField(PlantToolsResources.DefaultValueText,
                    null, srcPropDef.DefaultValue, SyncStatus.New, pai);
            }

            // Acquisition rules (if needed)
            if (m_prjSyncer.SourceProject.P3DProjectPart.IsAcquisitionProperty(
                srcPropDef.ClassDefinition.Name, srcPropDef.Name))
            {
                // A null target definition means the acquisition comparison can only produce a New
                // sub-field here.
                PresyncAcquisitionRules(srcPropDef, null, field);
            }
        }
        #endregion

        #region Synchronize methods

        /// <summary>
        /// Applies one item and then, recursively, its children with the same pass flags. Items
        /// switched off in presync are skipped together with their whole subtree, as are items
        /// without a ClassInfo tag. New items act only in the first pass. Modified items act only
        /// in the later passes, where syncDeletedFields selects between removing Deleted fields and
        /// applying New and Modified ones. Items with any other status only recurse.
        /// </summary>
        private void SynchronizeNonDeletedItem(
            SyncItem syncItem, bool syncNewClasses, bool syncDeletedFields)
        {
            // Returning before the recursion at the end skips this item's descendants as well.
            if (syncItem.DisabledFromPresnc)
                return;

            SyncPlantProject srcSyncProject = m_prjSyncer.SourceProject;
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;

            PipingProject srcproject = srcSyncProject.P3DProjectPart as PipingProject;
            PipingProject tgtproject = tgtSyncProject.P3DProjectPart as PipingProject;

            IClassDefinition srcRootDef = srcSyncProject.GetRootPipingClassDefinition();
            IClassDefinition tgtRootDef = tgtSyncProject.GetRootPipingClassDefinition();

            ClassInfo info = syncItem.Tag as ClassInfo;

            // Items tagged with anything else are skipped along with their subtree.
            if (info == null)
                return;

            switch (syncItem.Status)
            {
                case SyncStatus.New:
                    if (syncNewClasses)
                    {
                        IClassDefinition srcClassDef = info.SourceClassDef;
                        // The new class is attached under the target class whose name matches the
                        // source class's base class, searched among the root's derived classes.
                        IClassDefinition tgtClassParent = tgtRootDef.GetDerivedClassDefinition(srcClassDef.BaseClass.Name);

                        // Without such a parent the class and its fields are skipped, but the
                        // break still lets its children be visited below.
                        if (tgtClassParent == null)
                            break;
                        
                        tgtClassParent.AddNewClass(srcClassDef);
                        // Looked up again by name after AddNewClass to get the target definition
                        // that the fields are applied to.
                        IClassDefinition tgtClassDef = tgtClassParent.GetDerivedClassDefinition(srcClassDef.Name);

                        if (syncItem.Fields.Count > 0)
                        {
                            foreach (SyncItemField field in syncItem.Fields)
                            {
                                // Fields switched off in presync are ignored; the field's tag type
                                // selects the action.
                                if (!field.DisabledFromPresnc)
                                {
                                    ClassAttributeInfo cai = field.Tag as ClassAttributeInfo;
                                    if (cai != null)
                                    {
                                        SyncClassAttributes(tgtClassDef, cai, field.Status);
                                    }

                                    PropertyInfo pf = field.Tag as PropertyInfo;
                                    if (pf != null)
                                    {
                                        IClassPropertyDefinition propDef = null;
                                        // A New property is added from the source definition, and
                                        // a Modified one is looked up on the new class by name.
                                        // Any other status leaves propDef null, and nothing is
                                        // applied.
                                        if (field.Status == SyncStatus.New)
                                        {
                                            propDef = tgtClassDef.AddNewProperty(pf.SourcePropertyDef);
                                        }
                                        else if (field.Status == SyncStatus.Modified)
                                        {
                                            propDef = tgtClassDef.GetProperty(pf.SourcePropertyDef.Name);
                                        }

                                        if (propDef != null)
                                        {
                                            SyncPropertyAttributes(pf.SourcePropertyDef, propDef, field);
                                        }
                                    }
                                    
                                    StyleInfo styleInfo = field.Tag as StyleInfo;
                                    // Only New annotation fields copy a style for a new class;
                                    // other statuses do nothing here.
                                    if (styleInfo != null && field.Status == SyncStatus.New)
                                    {
                                        this.m_symbolStyleDwgModified = true;
                                        StyleTagUtils.CopyStyle(
                                            styleInfo.Name, styleInfo.StyleType,
                                            srcSyncProject.SymbolStyleDb, tgtSyncProject.SymbolStyleDb);
                                    }

                                    ClassTagInfo cti = field.Tag as ClassTagInfo;
                                    if (cti != null && field.Status == SyncStatus.New)
                                    {
                                        string tagformat;
                                        string iscustom;
                                        // The tag format text and custom flag are read from the
                                        // source and written to the target under the same tag
                                        // name.
                                        srcproject.GetTagFormat(cti.Name, out tagformat, out iscustom);
                                        tgtproject.SetTagFormat(cti.Name, tagformat, iscustom, true);
                                    }
                                }
                            }
                        }
                    }

                    break;

                case SyncStatus.Modified:
                    // Modified items do nothing in pass one, which is reserved for new classes.
                    if (!syncNewClasses)
                    {
                        // Process class attributes
                        if (syncItem.Fields.Count > 0)
                        {
                            // Both classes are found by the name stored in ClassInfo, searched
                            // among each project's root derived classes.
                            IClassDefinition tgtClassDef = tgtRootDef.GetDerivedClassDefinition(info.Name);
                            IClassDefinition srcClassDef = srcRootDef.GetDerivedClassDefinition(info.Name);

                            // If either class cannot be found, none of the item's fields are
                            // applied, though its children are still visited.
                            if (tgtClassDef != null && srcClassDef != null)
                            {
                                foreach (SyncItemField field in syncItem.Fields)
                                {
                                    if (!field.DisabledFromPresnc)
                                    {
                                        PropertyInfo propInfo = field.Tag as PropertyInfo;
                                        StyleInfo styleInfo = field.Tag as StyleInfo;
                                        ClassTagInfo cti = field.Tag as ClassTagInfo;

                                        ClassAttributeInfo cai = field.Tag as ClassAttributeInfo;
                                        if (cai != null)
                                        {
                                            // Class attribute changes are applied before the
                                            // status switch, so they run in both the deleted-field
                                            // pass and the final pass.
                                            SyncClassAttributes(tgtClassDef, cai, field.Status);
                                        }

                                        switch (field.Status)
                                        {
                                            case SyncStatus.New:
                                                // This continue moves on to the next field, so New
                                                // fields are applied only in the third pass.
                                                if (syncDeletedFields) { continue; }

                                                if (propInfo != null)
                                                {
                                                    // The property is created from the source
                                                    // definition, then its tagged sub-fields are applied
                                                    // to the new target property.
                                                    IClassPropertyDefinition propDef = tgtClassDef.AddNewProperty(propInfo.SourcePropertyDef);
                                                    SyncPropertyAttributes(propInfo.SourcePropertyDef, propDef, field);
                                                }

                                                if (styleInfo != null)
                                                {
                                                    this.m_symbolStyleDwgModified = true;
                                                    StyleTagUtils.CopyStyle(
                                                        styleInfo.Name, styleInfo.StyleType,
                                                        srcSyncProject.SymbolStyleDb, tgtSyncProject.SymbolStyleDb);
                                                }

                                                if (cti != null)
                                                {
                                                    string tagformat;
                                                    string iscustom;
                                                    srcproject.GetTagFormat(cti.Name, out tagformat, out iscustom);
                                                    tgtproject.SetTagFormat(cti.Name, tagformat, iscustom, true);
                                                }
                                                break;

                                            case SyncStatus.Modified:
                                                // Modified fields are likewise left for the third
                                                // pass.
                                                if (syncDeletedFields) { continue; }

                                                if (propInfo != null)
                                                {
                                                    // Uses the target definition captured at presync
                                                    // time rather than looking it up again.
                                                    SyncPropertyAttributes(propInfo.SourcePropertyDef, propInfo.TargetPropertyDef, field);
                                                }

                                                if (styleInfo != null)
                                                {
                                                    this.m_symbolStyleDwgModified = true;
                                                    // The StyleInfo flags decide whether style
                                                    // properties and blocks are overwritten.
                                                    StyleTagUtils.SyncStyle(
                                                        styleInfo.Name, styleInfo.StyleType,
                                                        srcSyncProject.SymbolStyleDb, tgtSyncProject.SymbolStyleDb,
                                                        styleInfo.OverwriteProperties, styleInfo.OverwriteBlock);
                                                }

                                                if (cti != null)
                                                {
                                                    string tagformat;
                                                    string iscustom;
                                                    srcproject.GetTagFormat(cti.Name, out tagformat, out iscustom);
                                                    // The existing format is deleted before the source
                                                    // format is written under the same name.
                                                    tgtproject.DeleteTagFormat(cti.Name, true);
                                                    tgtproject.SetTagFormat(cti.Name, tagformat, iscustom, true);
                                                }

                                                break;
                                            case SyncStatus.Deleted:
                                                // Deleted fields act only in the second pass, before
                                                // anything is added in the third.
                                                if (syncDeletedFields)
                                                {
                                                    if (propInfo != null)
                                                    {
                                                        // Removes the property together with its acquisition
                                                        // rule and symbol picklists.
                                                        RemoveProperty(propInfo.TargetPropertyDef);
                                                    }

                                                    if (styleInfo != null)
                                                    {
                                                        this.m_symbolStyleDwgModified = true;
                                                        StyleTagUtils.RemoveStyle(
                                                            tgtSyncProject.SymbolStyleDb, styleInfo.Name, styleInfo.StyleType);
                                                    }

                                                    if (cti != null)
                                                    {
                                                        tgtproject.DeleteTagFormat(cti.Name, true);
                                                    }
                                                }

                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
            }

            // Children are visited after their parent in every pass, so within one pass a parent
            // class is processed before its derived classes.
            foreach (SyncItem si in syncItem.Items)
            {
                this.SynchronizeNonDeletedItem(si, syncNewClasses, syncDeletedFields);
            }
        }

        /// <summary>
        /// Makes sure the picklist behind a selection-list source property exists in the target.
        /// Missing items are appended to an existing target list, matched by value, and a missing
        /// list is created with all source items. Regular picklists are handled only when the
        /// synchronizer's AreMissingSelectionListsAdded flag is off, while symbol picklists are
        /// handled regardless of it. Items already in the target are left unchanged.
        /// </summary>
        private void AddListsIfNeeded(IClassPropertyDefinition srcColumn)
        {
            Project srcProject = m_prjSyncer.SourceProject.P3DProjectPart;
            Project tgtProject = m_prjSyncer.TargetProject.P3DProjectPart;

            // Regular and symbol checks are separate if statements, so a column flagged as both
            // would go through both.
            if (srcColumn.IsRegularPickListColumn)
            {
                // Synchronize pick lists
                string picklistName = srcColumn.GetPicklistName();

                // An empty picklist name means there is no list to copy.
                if (!m_prjSyncer.AreMissingSelectionListsAdded && !string.IsNullOrEmpty(picklistName))
                {
                    PnPPicklist srcPick = srcProject.Picklists.Contains(picklistName) 
                        ? srcProject.Picklists[picklistName] : null;

                    PnPPicklist tgtPick = tgtProject.Picklists.Contains(picklistName) 
                        ? tgtProject.Picklists[picklistName] : null;

                    if (srcPick != null)
                    {
                        if (tgtPick != null)
                        {
                            foreach (PnPPicklistItem item in srcPick)
                            {
                                // Matched by item value; descriptions of items that are already
                                // present are not updated.
                                if (!tgtPick.Contains(item.Value))
                                {
                                    tgtPick.Add(item.Value, item.Description);
                                }
                            }
                        }
                        else
                        {
                            // A missing regular list is created with the source list's name and
                            // display name.
                            tgtPick = tgtProject.Picklists.Add(srcPick.Name, srcPick.DisplayName);
                            foreach (PnPPicklistItem item in srcPick)
                            {
                                tgtPick.Add(item.Value, item.Description);
                            }
                        }
                    }
                }
            }

            if (srcColumn.IsSymbolPickListColumn)
            {
                // Synchronize pick lists
                string picklistName = srcColumn.GetPicklistName();

                // Symbol picklists are looked up by the same name, and the as cast yields null for
                // a list of another kind.
                if (!string.IsNullOrEmpty(picklistName))
                {
                    PnPSymbolPicklist srcPick = srcProject.Picklists.Contains(picklistName) 
                        ? srcProject.Picklists[picklistName] as PnPSymbolPicklist : null;

                    PnPSymbolPicklist tgtPick = tgtProject.Picklists.Contains(picklistName) 
                        ? tgtProject.Picklists[picklistName] as PnPSymbolPicklist : null;

                    if (srcPick != null)
                    {
                        if (tgtPick != null)
                        {
                            foreach (PnPSymbolPicklistItem item in srcPick)
                            {
                                if (!tgtPick.Contains(item.Value))
                                {
                                    tgtPick.Add(item.Value, item.SymbolName);
                                }
                            }
                        }
                        else
                        {
                            // A new symbol picklist is created from the class name, the property
                            // name and the source list's style, not from the source list's name.
                            tgtPick = tgtProject.Picklists.Add(
                                srcColumn.ClassDefinition.Name, srcColumn.Name, srcPick.Style);

                            foreach (PnPSymbolPicklistItem item in srcPick)
                            {
                                tgtPick.Add(item.Value, item.SymbolName);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes one class attribute from its ClassAttributeInfo. New and Modified assign NewValue
        /// with a cast that must match the boxed type stored at presync: string for names, bool for
        /// flags, uint for SupportedStandards. Deleted calls the attribute's Delete method and is
        /// used when the source class inherits the attribute. Deleted has no case for DisplayName
        /// or SubstitutionPaletteItem, and other statuses do nothing.
        /// </summary>
        private void SyncClassAttributes(
            IClassDefinition tgtClassDef,
            ClassAttributeInfo attrInfoTag,
            SyncStatus syncStatus)
        {
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;

            try
            {
                // New and Modified share one assignment path, since both mean writing the source
                // value.
                switch (syncStatus)
                {
                    case SyncStatus.Modified:
                    case SyncStatus.New:
                        switch (attrInfoTag.ClassAttribute)
                        {
                            case ClassAttributeInfo.ClassAttributeType.AnnotationStyleName:
                                // A null NewValue would be cast to a null string without error.
                                tgtClassDef.AnnotationStyleName = (string)attrInfoTag.NewValue;
                                break;

                            case ClassAttributeInfo.ClassAttributeType.Substitution:
                                tgtClassDef.Substitution = (bool)attrInfoTag.NewValue;
                                break;

                            case ClassAttributeInfo.ClassAttributeType.SupportedStandards:
                                tgtClassDef.SupportedStandards = (uint)attrInfoTag.NewValue;
                                break;

                            case ClassAttributeInfo.ClassAttributeType.DisplayName:
                                // The localized string table entry is tried first; DisplayName
                                // itself is set only when SetOrAddLocalizedString returns false.
                                if(!m_prjSyncer.TargetProject.SetOrAddLocalizedString(
                                    default(AppStringTableReader.StringTableType),
                                    tgtClassDef.Name, null, (string)attrInfoTag.NewValue))
                                {
                                    tgtClassDef.DisplayName = (string)attrInfoTag.NewValue;
                                }
                                break;

                            case ClassAttributeInfo.ClassAttributeType.TagFormatName:
                                tgtClassDef.TagFormatName = (string)attrInfoTag.NewValue;
                                break;

                            case ClassAttributeInfo.ClassAttributeType.GraphicalStyleName:
                                tgtClassDef.GraphicalStyleName = (string)attrInfoTag.NewValue;
                                break;

                            case ClassAttributeInfo.ClassAttributeType.HasFlowDirection:
                                tgtClassDef.HasFlowDirection = (bool)attrInfoTag.NewValue;
                                break;

                            case ClassAttributeInfo.ClassAttributeType.SubstitutionPaletteItem:
                                // Needs a base class because the palette entry is added under the
                                // base class name; the class's graphical style name is passed
                                // along with the new value.
                                if (tgtClassDef.BaseClass != null)
                                {
                                    string name = (string)attrInfoTag.NewValue;
                                    tgtSyncProject.AddUpdateClassInSubstitutionPalette(
                                        tgtClassDef.BaseClass.Name, tgtClassDef.Name, tgtClassDef.GraphicalStyleName, name);
                                }
                                break;
                        }

                        break;

                        // Deletion cases drop the class's own value for each attribute that
                        // supports it.
                        case SyncStatus.Deleted:
                        switch (attrInfoTag.ClassAttribute)
                        {
                            case ClassAttributeInfo.ClassAttributeType.AnnotationStyleName:
                                tgtClassDef.DeleteAnnotationStyleClassAttribute();
                                break;

                            case ClassAttributeInfo.ClassAttributeType.Substitution:
                                tgtClassDef.DeleteSubstitutionClassAttribute();
                                break;

                            case ClassAttributeInfo.ClassAttributeType.SupportedStandards:
                                tgtClassDef.DeleteSupportedStandardsClassAttribute();
                                break;

                            case ClassAttributeInfo.ClassAttributeType.TagFormatName:
                                tgtClassDef.DeleteTagFormatNameClassAttribute();
                                break;

                            case ClassAttributeInfo.ClassAttributeType.GraphicalStyleName:
                                tgtClassDef.DeleteGraphicalStyleNameClassAttribute();
                                break;

                            case ClassAttributeInfo.ClassAttributeType.HasFlowDirection:
                                tgtClassDef.DeleteHasFlowDirectionClassAttribute();
                                break;
                        }

                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes a target property and what depends on it: first its acquisition rule, then any
        /// symbol picklists for its column in the class table and derived tables, and finally the
        /// property itself. Without a DataLinksManager or a PnP database the method returns early,
        /// leaving the property in place.
        /// </summary>
        private void RemoveProperty(IClassPropertyDefinition propDef)
        {
            Project prj = m_prjSyncer.TargetProject.P3DProjectPart;

            // The acquisition rule is keyed by class name and property name, the same pair used by
            // GetAcquisitionDefinition.
            if (prj.IsAcquisitionProperty(propDef.ClassDefinition.Name, propDef.Name))
            {
                prj.RemoveAcquisitionDefinition(
                    new PnPObjectProperty(propDef.ClassDefinition.Name, propDef.Name));
            }

            DataLinksManager mgr = prj.DataLinksManager;
            // Returning here also skips removing the property itself.
            if(mgr == null)
                return;

            PnPDatabase pnpDB = mgr.GetPnPDatabase();
            if(pnpDB == null)
                return;

            // Picklists are cleaned up while the column still exists, since RemoveSymbolsList
            // reads the column's attributes from the table.
            RemoveSymbolsList(prj, pnpDB, propDef.ClassDefinition.Name, propDef.Name);

            // Removed through the property's own class definition.
            propDef.ClassDefinition.RemoveProperty(propDef);
        }
        
        /// <summary>
        /// Adds attribute sub-fields for a property found on both sides. Description, visibility,
        /// read-only and display name are always compared. When the types differ, only a warned,
        /// untagged default-value sub-field follows. A property with an acquisition rule in the
        /// source gets only that rule compared after the four common attributes. A rule only in the
        /// target is compared and then the remaining attributes follow. Selection-list properties
        /// compare the picklist name before the default value.
        /// </summary>
        private void PresyncPropertyAttributes(
            Project srcProject,
            Project tgtProject,
            IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef, 
            SyncItemField field)
        {
            // Description
            this.PresyncDescriptionAttribute(srcPropDef, tgtPropDef, field);
            // Visible
            PresyncVisibleAttribute(srcPropDef, tgtPropDef, field);
            // Read-Only
            PresyncReadOnlyAttribute(srcPropDef, tgtPropDef, field);
            // Display name
            this.PresyncDisplayNameAttribute(srcPropDef, tgtPropDef, field);

            // Different types make default values incomparable, so the default is shown with a
            // warning and no tag, and no further attributes are compared.
            if (srcPropDef.PropertyType != tgtPropDef.PropertyType)
            {
                SyncItemField subField = field.AddSubField(
                    PlantToolsResources.DefaultValueText,
                    tgtPropDef.DefaultValue, 
                    srcPropDef.DefaultValue, 
                    SyncStatus.NotModified);

                subField.Warning = PlantToolsResources.DifferentPropertyType;
                return;
            }

            // Each flag is read from its own project, using its own class and property names.
            bool eq1 = srcProject.IsAcquisitionProperty(srcPropDef.ClassDefinition.Name, srcPropDef.Name);
            bool eq2 = tgtProject.IsAcquisitionProperty(tgtPropDef.ClassDefinition.Name, tgtPropDef.Name);

            // Acquisition
            if (eq1)
            {
                // Returning here skips selection-list and default-value comparison for a property
                // whose value comes from acquisition in the source.
                this.PresyncAcquisitionRules(srcPropDef, tgtPropDef, field);
                return;
            }
            else if (eq2)
            {
                // A rule only in the target is listed for deletion, and the other attributes are
                // then compared as usual.
                this.PresyncAcquisitionRules(srcPropDef, tgtPropDef, field);
            }

            // Picklist properties compare the list name first; the name they end up with is passed
            // on to the default-value comparison.
            if (srcPropDef.IsRegularPickListColumn || srcPropDef.IsSymbolPickListColumn)
            {
                // SelectionList (PicklistName)
                string newSel = this.PresyncSelectionListValueProperty(srcPropDef, tgtPropDef, field);
                // Default Value
                this.PresyncDefaultValueForSelectionListProperty(
                    srcPropDef, tgtPropDef, field, newSel);
            }
            else
            {
                // Default Value for the props of not selecion list types
                this.PresyncDefaultValueForCommonProperty(srcPropDef, tgtPropDef, field);
            }
        }
        
        /// <summary>
        /// Compares the acquisition rules that target the property in each project; tgtPropDef may
        /// be null for a property the target lacks. Rules present in both that differ give a
        /// Modified sub-field, a source-only rule gives New, a target-only rule gives Deleted, and
        /// no rule on either side gives nothing. Values are shown as the text of each rule's source
        /// property.
        /// </summary>
        private void PresyncAcquisitionRules(
            IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef,
            SyncItemField field)
        {
            Project srcProject = m_prjSyncer.SourceProject.P3DProjectPart;
            Project trgProject = m_prjSyncer.TargetProject.P3DProjectPart;

            PnPAcquisitionDefinition acq1 = this.GetAcquisitionDefinition(srcProject, srcPropDef);
            PnPAcquisitionDefinition acq2 = null;

            // A null target definition leaves acq2 null, so the result can only be New or nothing.
            if (tgtPropDef != null)
            {
                acq2 = this.GetAcquisitionDefinition(trgProject, tgtPropDef);
            }

            // Equal rules produce no sub-field at all, not even a NotModified one.
            if ((acq1 != null) && (acq2 != null))
            {
                if (!this.AreAcquisitionRulesEqual(acq1, acq2))
                {
                    PropertyAttributeInfo cas = new PropertyAttributeInfo(
                        PropertyAttributeInfo.PropertyAttributeType.Acquisition, acq1);

                    field.AddSubField(
                        PlantToolsResources.AqcuisitionRuleText, acq2.SourceProperty.ToString(),
                        acq1.SourceProperty.ToString(), SyncStatus.Modified, cas);
                }
            }
            else if (acq1 != null && acq2 == null)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.Acquisition, acq1);

                field.AddSubField(
                    PlantToolsResources.AqcuisitionRuleText, (string)null,
                    acq1.SourceProperty.ToString(), SyncStatus.New, cas);
            }
            else if (acq1 == null && acq2 != null)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.Acquisition, acq2);

                field.AddSubField(
                    PlantToolsResources.AqcuisitionRuleText, acq2.SourceProperty.ToString(),
                    (string)null, SyncStatus.Deleted, cas);
            }
        }

        /// <summary>
        /// Default value for properties without a picklist, using the same four inheritance cases
        /// as the class flag attributes. Unchanged values, and differences where both sides
        /// inherit, get no tag, so nothing is written for them.
        /// </summary>
        private void PresyncDefaultValueForCommonProperty(
            IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef,
            SyncItemField field)
        {
            string v1 = srcPropDef.DefaultValue;
            string v2 = tgtPropDef.DefaultValue;
            bool inh1 = srcPropDef.IsDefaultValueInherited;
            bool inh2 = tgtPropDef.IsDefaultValueInherited;

            // Example: both declare their own default, source "10", target "5"; a tagged Modified
            // sub-field "5" → "10" is added.
            if (inh1 && inh2)
            {
                if (v1 != v2)
                {
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        v2, v1, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        v2, v1, SyncStatus.NotModified);
                }
            }
            else if (inh1 && !inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.DefaultValue, null);

                SyncItemField subfield = field.AddSubField(
                    PlantToolsResources.DefaultValueText,
                    v2, v1, SyncStatus.Deleted, cas);

                subfield.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!inh1 && inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.DefaultValue, v1);

                SyncItemField subfield = field.AddSubField(PlantToolsResources.DefaultValueText,
                    v2, v1, SyncStatus.Modified, cas);

                subfield.Remark = (v1 == v2) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (v1 != v2)
                {
                    PropertyAttributeInfo cas = new PropertyAttributeInfo(
                        PropertyAttributeInfo.PropertyAttributeType.DefaultValue, v1);

                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        v2, v1, SyncStatus.Modified, cas);
                }
                else
                {
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        v2, v1, SyncStatus.NotModified);
                }
            }
        }

        /// <summary>
        /// Compares picklist names and returns the name the target property will end up with, also
        /// recording it in m_propSelListMap under class name plus property name. Here v1 is the
        /// target's name and v2 the source's name. In the inherited cases the comparison value is
        /// the base class's recorded name when there is one, so a derived class follows its
        /// parent's new list.
        /// </summary>
        private string PresyncSelectionListValueProperty(
            IClassPropertyDefinition srcPropDef, 
            IClassPropertyDefinition tgtPropDef,
            SyncItemField field)
        {
            Project srcProject = m_prjSyncer.SourceProject.P3DProjectPart;
            Project trgProject = m_prjSyncer.TargetProject.P3DProjectPart;

            // Note the order: v1 comes from the target and v2 from the source.
            string v1 = tgtPropDef.GetPicklistName();
            string v2 = srcPropDef.GetPicklistName();
            bool inh1 = srcPropDef.IsSelectionListTypeInherited;
            bool inh2 = tgtPropDef.IsSelectionListTypeInherited;

            // Example: the base class recorded "ListB"; this class inherits on both sides and
            // currently has "ListA", so an untagged Modified sub-field "ListA" → "ListB" is shown
            // and "ListB" is returned.
            string valueToCompare = v2;
            if (tgtPropDef.ClassDefinition.BaseClass != null 
                && this.m_propSelListMap.ContainsKey(
                tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name))
            {
                valueToCompare = m_propSelListMap[
                    tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name];
            }

            string newValue;
            // Both inherit: display only, with no tag; the result follows the parent.
            if (inh1 && inh2)
            {
                if (valueToCompare != v1)
                {
                    field.AddSubField(
                        PlantToolsResources.SelectionList,
                        v1, valueToCompare, SyncStatus.Modified);

                    newValue = valueToCompare;
                }
                else
                {
                    field.AddSubField(
                        PlantToolsResources.SelectionList, v1, v1, SyncStatus.NotModified);

                    newValue = v1;
                }
            }
            else if (inh1 && !inh2)
            {
                // Source inherits, target declares its own: the tagged Deleted sub-field removes
                // the target's own list name.
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.SelectionList, null);

                SyncItemField sf = field.AddSubField(
                    PlantToolsResources.SelectionList, v1, valueToCompare, SyncStatus.Deleted, cas);

                sf.Remark = PlantToolsResources.AttributeDeleteRemark;

                newValue = valueToCompare;
            }
            else if (!inh1 && inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.SelectionList, v2);

                SyncItemField sf = field.AddSubField(
                    PlantToolsResources.SelectionList, v1, v2, SyncStatus.Modified, cas);

                newValue = v2;

                sf.Remark = (v2 == v1) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (v2 != v1)
                {
                    PropertyAttributeInfo cas = new PropertyAttributeInfo(
                        PropertyAttributeInfo.PropertyAttributeType.SelectionList, v2);

                    field.AddSubField(
                        PlantToolsResources.SelectionList, v1, v2, SyncStatus.Modified, cas);

                    newValue = v2;
                }
                else
                {
                    field.AddSubField(
                        PlantToolsResources.SelectionList, v1, v2, SyncStatus.NotModified);
                    newValue = v1;
                }
            }

            // Store/collect a new variable
            this.m_propSelListMap.Add(tgtPropDef.ClassDefinition.Name + tgtPropDef.Name, newValue);

            // The caller passes this on as the picklist the property will end up with.
            return newValue;
        }

        /// <summary>
        /// Default value for selection-list properties. The same four inheritance cases apply, but
        /// the inherited cases compare against the base class's recorded default from
        /// m_propDefValueSelListMap, and the resulting default is recorded for derived classes.
        /// When the target inherits and the source's own default is an empty string, the sub-field
        /// is shown unchanged and nothing is written.
        /// </summary>
        private void PresyncDefaultValueForSelectionListProperty(
            IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef,
            SyncItemField field,
            string newTgtPickListName)
        {
            Project srcProject = m_prjSyncer.SourceProject.P3DProjectPart;
            Project trgProject = m_prjSyncer.TargetProject.P3DProjectPart;

            string v1 = srcPropDef.DefaultValue;
            string v2 = tgtPropDef.DefaultValue;
            bool inh1 = srcPropDef.IsDefaultValueInherited;
            bool inh2 = tgtPropDef.IsDefaultValueInherited;

            // Starts as the source default and is replaced by the parent's recorded result when
            // the target's base class has one.
            string valueToCompare = v1;
            if (tgtPropDef.ClassDefinition.BaseClass != null
                && this.m_propDefValueSelListMap.ContainsKey(
                tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name))
            {
                valueToCompare = m_propDefValueSelListMap[
                    tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name];
            }

            string newValue;
            if (inh1 && inh2)
            {
                if (valueToCompare != v2)
                {
                    field.AddSubField(
                       PlantToolsResources.DefaultValueText, v2, valueToCompare, SyncStatus.Modified);
                    newValue = valueToCompare;
                }
                else
                {
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText, v2, v2, SyncStatus.NotModified);
                    newValue = v2;
                }
            }
            else if (inh1 && !inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.DefaultValue, null);

                SyncItemField subfield = field.AddSubField(
                    PlantToolsResources.DefaultValueText, v2, valueToCompare, SyncStatus.Deleted, cas);

                subfield.Remark = PlantToolsResources.AttributeDeleteRemark;

                newValue = valueToCompare;
            }
            else if (!inh1 && inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.DefaultValue, v1);

                // An empty source default on an inheriting target gives an untagged NotModified
                // sub-field, though the empty string is still recorded as this class's result.
                if (v1 == string.Empty)
                {
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText, v2, v2, SyncStatus.NotModified);

                    newValue = v1;
                }
                else
                {
                    SyncItemField subfield = field.AddSubField(
                        PlantToolsResources.DefaultValueText, v2, v1, SyncStatus.Modified, cas);
                    subfield.Remark = (v1 == v2) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;

                    newValue = v1;
                }
            }
            else
            {
                if (v1 == v2)
                {
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText, v2, v1, SyncStatus.NotModified);
                    newValue = v1;
                }
                else
                {
                    PropertyAttributeInfo cas = new PropertyAttributeInfo(
                        PropertyAttributeInfo.PropertyAttributeType.DefaultValue, v1);

                    field.AddSubField(
                        PlantToolsResources.DefaultValueText, v2, v1, SyncStatus.Modified, cas);
                    newValue = v1;
                }
            }

            // store/collect a new variable
            this.m_propDefValueSelListMap.Add(tgtPropDef.ClassDefinition.Name + tgtPropDef.Name, newValue);
        }

        /// <summary>
        /// Compares localized property names; any difference is written, with no inheritance cases.
        /// </summary>
        private void PresyncDisplayNameAttribute(
            IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef,
            SyncItemField field)
        {
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;

            string v1 = m_prjSyncer.SourceProject.GetPropertyLocalizedName(srcPropDef);
            string v2 = tgtSyncProject.GetPropertyLocalizedName(tgtPropDef);

            if (v1 != v2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.DisplayName, v1);

                field.AddSubField(PlantToolsResources.DisplayNameText, v2, v1,
                    SyncStatus.Modified, cas);
            }
            else
            {
                field.AddSubField(
                    PlantToolsResources.DisplayNameText, v2, v1, SyncStatus.NotModified);
            }
        }

        /// <summary>
        /// Read-only flag, compared with the same four inheritance cases as the class flag
        /// attributes and shown as "True" or "False".
        /// </summary>
        private static void PresyncReadOnlyAttribute(
            IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef,
            SyncItemField field)
        {
            bool i1 = srcPropDef.ReadOnly;
            bool i2 = tgtPropDef.ReadOnly;
            string v1 = i1.ToString();
            string v2 = i2.ToString();
            bool inh1 = srcPropDef.IsReadOnlyInherited;
            bool inh2 = tgtPropDef.IsReadOnlyInherited;

            if (inh1 && inh2)
            {
                if (i1 != i2)
                {
                    field.AddSubField(PlantToolsResources.ReadOnlyText, v2, v1,
                        SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.ReadOnlyText, v2, v1,
                        SyncStatus.NotModified);
                }
            }
            else if (inh1 && !inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.ReadOnly, null);

                SyncItemField sf = field.AddSubField(
                    PlantToolsResources.ReadOnlyText, v2, v1, SyncStatus.Deleted, cas);

                sf.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!inh1 && inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.ReadOnly, i1);

                SyncItemField sf = field.AddSubField(
                    PlantToolsResources.ReadOnlyText, v2, v1, SyncStatus.Modified, cas);

                sf.Remark = (i1 == i2) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (i1 != i2)
                {
                    PropertyAttributeInfo cas = new PropertyAttributeInfo(
                        PropertyAttributeInfo.PropertyAttributeType.ReadOnly, i1);

                    field.AddSubField(PlantToolsResources.ReadOnlyText, v2, v1, 
                        SyncStatus.Modified, cas);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.ReadOnlyText, v2, v1, 
                        SyncStatus.NotModified);
                }
            }
        }

        /// <summary>
        /// Compared on Hidden but displayed as Visible, its negation; the tag stores the Hidden
        /// value that SyncPropertyAttributes assigns. Example: source Hidden true, target Hidden
        /// false, both declared; the sub-field shows "True" → "False" and its tag holds true.
        /// </summary>
        private static void PresyncVisibleAttribute(
            IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef,
            SyncItemField field)
        {
            bool i1 = srcPropDef.Hidden;
            bool i2 = tgtPropDef.Hidden;
            bool b1 = !i1;
            bool b2 = !i2;
            string v1 = b1.ToString();
            string v2 = b2.ToString();
            bool inh1 = srcPropDef.IsHiddenAttributeInherited;
            bool inh2 = tgtPropDef.IsHiddenAttributeInherited;

            if (inh1 && inh2)
            {
                if (i1 != i2)
                {
                    field.AddSubField(PlantToolsResources.VisibleText, v2, v1,
                        SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.VisibleText, v2, v1,
                        SyncStatus.NotModified);
                }
            }
            else if (inh1 && !inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.Hidden, null);

                SyncItemField sf = field.AddSubField(
                    PlantToolsResources.VisibleText, v2, v1,
                    SyncStatus.Deleted, cas);
                sf.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!inh1 && inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.Hidden, i1);

                SyncItemField sf = field.AddSubField(
                    PlantToolsResources.VisibleText, v2, v1, SyncStatus.Modified, cas);

                sf.Remark = (i1 == i2) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (i1 != i2)
                {
                    PropertyAttributeInfo cas = new PropertyAttributeInfo(
                        PropertyAttributeInfo.PropertyAttributeType.Hidden, i1);

                    field.AddSubField(PlantToolsResources.VisibleText, v2, v1,
                        SyncStatus.Modified, cas);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.VisibleText, v2, v1,
                        SyncStatus.NotModified);
                }
            }
        }

        /// <summary>
        /// Description text, compared with the same four inheritance cases; differences where both
        /// sides inherit are shown untagged.
        /// </summary>
        private void PresyncDescriptionAttribute(IClassPropertyDefinition srcPropDef, IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            string v1 = srcPropDef.Description;
            string v2 = tgtPropDef.Description;
            bool inh1 = srcPropDef.IsDescriptionInherited;
            bool inh2 = tgtPropDef.IsDescriptionInherited;

            if (inh1 && inh2)
            {
                if (v1 != v2)
                {
                    field.AddSubField(PlantToolsResources.DescriptionText,
                        v2, v1, SyncStatus.Modified);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DescriptionText,
                        v2, v1, SyncStatus.NotModified);
                }
            }
            else if (inh1 && !inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.Description, null);

                SyncItemField sf = field.AddSubField(
                    PlantToolsResources.DescriptionText, v2, v1,
                    SyncStatus.Deleted, cas);

                sf.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!inh1 && inh2)
            {
                PropertyAttributeInfo cas = new PropertyAttributeInfo(
                    PropertyAttributeInfo.PropertyAttributeType.Description, v1);

                SyncItemField sf = field.AddSubField(PlantToolsResources.DescriptionText,
                    v2, v1, SyncStatus.Modified, cas);

                sf.Remark = (v1 == v2) ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (v1 != v2)
                {
                    PropertyAttributeInfo cas = new PropertyAttributeInfo(
                        PropertyAttributeInfo.PropertyAttributeType.Description, v1);

                    field.AddSubField(PlantToolsResources.DescriptionText,
                        v2, v1, SyncStatus.Modified, cas);
                }
                else
                {
                    field.AddSubField(PlantToolsResources.DescriptionText,
                        v2, v1, SyncStatus.NotModified);
                }
            }
        }

        /// <summary>
        /// Two rules are equal when their source property and InitializeOnly flag match and their
        /// relationship constraints agree on source role, target role and relationship type names.
        /// Two null constraints count as equal; exactly one null constraint makes the rules differ.
        /// </summary>
        private bool AreAcquisitionRulesEqual(
            PnPAcquisitionDefinition srcAcqDef,
            PnPAcquisitionDefinition tgtAcqDef)
        {
            // The cheapest checks come first and end the comparison early.
            if (srcAcqDef.SourceProperty != tgtAcqDef.SourceProperty
                || srcAcqDef.InitializeOnly != tgtAcqDef.InitializeOnly)
            {
                return false;
            }

            if (srcAcqDef.RelationshipConstraint != null && tgtAcqDef.RelationshipConstraint != null)
            {
                if (srcAcqDef.RelationshipConstraint.SourceRoleName != tgtAcqDef.RelationshipConstraint.SourceRoleName
                    || srcAcqDef.RelationshipConstraint.TargetRoleName != tgtAcqDef.RelationshipConstraint.TargetRoleName
                    || srcAcqDef.RelationshipConstraint.RelationshipTypeName != tgtAcqDef.RelationshipConstraint.RelationshipTypeName)
                {
                    return false;
                }
            }
            else if (srcAcqDef.RelationshipConstraint != tgtAcqDef.RelationshipConstraint)
            {
                // Reached when at least one constraint is null, so they are equal only when both
                // are null.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies every tagged sub-field of one property field to the target definition. New and
        /// Modified assign the tag's value, and Deleted removes the attribute so the property
        /// inherits it. Sub-fields without a PropertyAttributeInfo tag are skipped. Picklists are
        /// ensured first through AddListsIfNeeded, whether or not any selection-list sub-field
        /// exists.
        /// </summary>
        private void SyncPropertyAttributes(IClassPropertyDefinition srcPropDef,
            IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            Project srcproject = m_prjSyncer.SourceProject.P3DProjectPart;
            Project tgtproject = m_prjSyncer.TargetProject.P3DProjectPart;

            // Runs before the sub-fields, so a picklist named by a selection-list sub-field is
            // already in the target when SetPicklistName assigns it.
            this.AddListsIfNeeded(srcPropDef);

            foreach (SyncItemField subfield in field.SubFields)
            {
                PropertyAttributeInfo attrInfoTag = subfield.Tag as PropertyAttributeInfo;

                // Display-only sub-fields, such as the untagged inherited differences and the
                // Block marker, are skipped here.
                if (attrInfoTag == null)
                {
                    continue;
                }

                switch (attrInfoTag.PropertyAttribute)
                {
                    case PropertyAttributeInfo.PropertyAttributeType.Description:

                        if (subfield.Status.Equals(SyncStatus.Modified) || subfield.Status.Equals(SyncStatus.New))
                        {
                            tgtPropDef.Description = attrInfoTag.NewValue as string;
                        }
                        else if (subfield.Status == SyncStatus.Deleted)
                        {
                            tgtPropDef.RemoveDescriptionAttribute();
                        }

                        break;

                    case PropertyAttributeInfo.PropertyAttributeType.Hidden:

                        if (subfield.Status.Equals(SyncStatus.Modified) || subfield.Status.Equals(SyncStatus.New))
                        {
                            // The tag holds the Hidden value itself, not the displayed Visible
                            // value.
                            tgtPropDef.Hidden = (bool)attrInfoTag.NewValue;
                        }
                        else if (subfield.Status == SyncStatus.Deleted)
                        {
                            tgtPropDef.RemoveHiddenAttribute();
                        }

                        break;

                    case PropertyAttributeInfo.PropertyAttributeType.ReadOnly:
                        if (subfield.Status.Equals(SyncStatus.Modified) || subfield.Status.Equals(SyncStatus.New))
                        {
                            tgtPropDef.ReadOnly = (bool)attrInfoTag.NewValue;
                        }
                        else if (subfield.Status == SyncStatus.Deleted)
                        {
                            tgtPropDef.RemoveReadOnlyAttribute();
                        }

                        break;

                    case PropertyAttributeInfo.PropertyAttributeType.DefaultValue:
                        if (subfield.Status.Equals(SyncStatus.Modified) || subfield.Status.Equals(SyncStatus.New))
                        {
                            tgtPropDef.DefaultValue = attrInfoTag.NewValue as string;
                        }
                        else if (subfield.Status == SyncStatus.Deleted)
                        {
                            tgtPropDef.RemoveDefaultValueAttribute();
                        }

                        break;

                    case PropertyAttributeInfo.PropertyAttributeType.SelectionList:
                        if (subfield.Status.Equals(SyncStatus.Modified) || subfield.Status.Equals(SyncStatus.New))
                        {
                            tgtPropDef.SetPicklistName(attrInfoTag.NewValue as string);
                        }
                        else if (subfield.Status == SyncStatus.Deleted)
                        {
                            tgtPropDef.RemovePicklistAttribute();
                        }

                        break;

                    case PropertyAttributeInfo.PropertyAttributeType.DisplayName:
                        if (subfield.Status.Equals(SyncStatus.Modified) || subfield.Status.Equals(SyncStatus.New))
                        {
                            // The display name is written both to the localized string table and
                            // to the property definition.
                            m_prjSyncer.TargetProject.SetOrAddLocalizedString(
                                default(AppStringTableReader.StringTableType),
                                tgtPropDef.ClassDefinition.Name,
                                tgtPropDef.Name,
                                attrInfoTag.NewValue as string);

                            tgtPropDef.DisplayName = attrInfoTag.NewValue as string;
                        }

                        break;
                    case PropertyAttributeInfo.PropertyAttributeType.Acquisition:
                        {
                            // The acquisition rule is read again from the source project here
                            // rather than taken from the tag, so it reflects the source as it is
                            // now.
                            PnPAcquisitionDefinition acqSrcNew = GetAcquisitionDefinition(srcproject, srcPropDef);
                            PnPObjectProperty property = new PnPObjectProperty(tgtPropDef.ClassDefinition.Name, tgtPropDef.Name);
                            PnPAcquisitionDefinition acqTgt = this.GetAcquisitionDefinition(tgtproject, tgtPropDef);

                            // Modified removes the target's rule before setting the source rule;
                            // Deleted removes it only if the target still has one.
                            if (subfield.Status.Equals(SyncStatus.Modified))
                            {
                                tgtproject.RemoveAcquisitionDefinition(property);
                                tgtproject.SetAcquisitionSource(
                                    acqSrcNew.TargetProperty,
                                    acqSrcNew.SourceProperty,
                                    acqSrcNew.InitializeOnly,
                                    acqSrcNew.RelationshipConstraint);
                            }
                            else if (subfield.Status.Equals(SyncStatus.New))
                            {
                                tgtproject.SetAcquisitionSource(
                                    acqSrcNew.TargetProperty,
                                    acqSrcNew.SourceProperty,
                                    acqSrcNew.InitializeOnly,
                                    acqSrcNew.RelationshipConstraint);
                            }
                            else if (subfield.Status.Equals(SyncStatus.Deleted) && acqTgt != null)
                            {
                                tgtproject.RemoveAcquisitionDefinition(property);
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Removes the symbol picklist bound to a deleted column in the class table and,
        /// recursively, in every derived table that also has the column. A picklist is removed only
        /// for columns whose type attribute is PnPPickListType and whose pickListType attribute
        /// equals Project.PicklistSymbol, both compared ignoring case. Recursion stops at a table
        /// that lacks the column.
        /// </summary>
        private static void RemoveSymbolsList(Project prj, PnPDatabase pnpDB, string className, string deletedProp)
        {
             PnPTable pnpTable = pnpDB.Tables[className];
             // A table without the column ends this branch, so its derived tables are not visited.
             if (pnpTable.AllColumns.Contains(deletedProp))
             {
                 PnPColumn column = pnpTable.AllColumns[deletedProp];
                 if (column != null)
                 {
                     string colName = column.Name;
                     if (!string.IsNullOrEmpty(colName))
                     {
                         // Both attribute checks must pass; regular picklists are left in place.
                         if (string.Compare(
                             pnpTable.GetColumnAttribute(
                             colName, "type"),
                             "PnPPickListType", true) == 0
                             && string.Compare(
                             pnpTable.GetColumnAttribute(
                             colName, "pickListType"),
                             Project.PicklistSymbol, true) == 0)
                         {
                             string picklistName = PnPSymbolPicklistHelper.GetPicklistName(pnpTable.Name, colName);
                             prj.Picklists.Remove(picklistName);
                         }

                         // Derived tables are visited whether or not this table's column was a
                         // symbol picklist.
                         foreach (string derivedTableName in pnpTable.DerivedTables)
                         {
                             RemoveSymbolsList(prj, pnpDB, derivedTableName, deletedProp);
                         }
                     }
                 }
             }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Linear search for the first class with exactly this name, compared ordinally and
        /// case-sensitively. Returns null for a null collection or when no class matches.
        /// </summary>
        private static IClassDefinition FindClass(
            ReadOnlyCollection<IClassDefinition> collection, string name)
        {
            if (collection == null)
                return null;

            foreach (IClassDefinition cls in collection)
            {
                if (cls.Name == name)
                {
                    return cls;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares the format text of one tag name in the source and target piping projects, and
        /// adds a Modified sub-field when they differ. Only the format text is compared. Exceptions
        /// are logged and then rethrown to the caller.
        /// </summary>
        private void PresyncTagAttributes(
            string className, string tagName, SyncItemField field, PipingProject srcproject, PipingProject tgtproject)
        {
            try
            {
                string tagformat1;
                string iscustom1;
                srcproject.GetTagFormat(tagName, out tagformat1, out iscustom1);

                string tagformat2;
                string iscustom2;
                tgtproject.GetTagFormat(tagName, out tagformat2, out iscustom2);

                // Equal formats add nothing, so an unchanged tag has no sub-fields.
                if (tagformat1 != tagformat2)
                {
                    field.AddSubField(
                        PlantToolsResources.TagFormatText, tagformat2, tagformat1, SyncStatus.Modified);
                }
            }
            catch (Exception exc)
            {
                Log.Error("[PresyncTagAttributes] - exception", exc);

                throw;
            }
        }

        /// <summary>
        /// Loads the named style from each database and compares its settings according to its
        /// concrete type. A missing style throws ArgumentException, and styles of different
        /// concrete types produce no sub-fields. The target style is passed first, so each
        /// sub-field lists the target value before the source value, the same order as the other
        /// comparisons. Exceptions are logged and rethrown.
        /// </summary>
        private static void PresyncStyles(
            string styleName, StyleType type, Database srcDb, Database tgtDb, SyncItemField field)
        {
            try
            {
                Style style1 = StyleTagUtils.GetStyleDBObject(srcDb, type, styleName);
                Style style2 = StyleTagUtils.GetStyleDBObject(tgtDb, type, styleName);

                if (style1 == null || style2 == null)
                {
                    throw new ArgumentException("Invalid styleName", "styleName");
                }

                // Styles of different kinds are not compared setting by setting.
                if (style1.GetType() != style2.GetType())
                {
                    return;
                }

                if (style1 is AssetStyle)
                {
                    AssetStyle assetStyle1 = style1 as AssetStyle;
                    // The cast style objects select the matching Presync overload at compile time.
                    Presync(style2 as AssetStyle, assetStyle1, field);
                }
                else if (style1 is LineStyle)
                {
                    LineStyle lineStyle1 = style1 as LineStyle;
                    Presync(style2 as LineStyle, lineStyle1, field);
                }
                else if (style1 is AnnotationStyle)
                {
                    AnnotationStyle annoStyle1 = style1 as AnnotationStyle;
                    Presync(style2 as AnnotationStyle, annoStyle1, field);
                }
            }
            catch (Exception exc)
            {
                Log.Error("[AreStylesEqual] - exception", exc);

                throw;
            }
        }

        /// <summary>
        /// Compares the base style settings, then the asset-specific insert flags, scale and join
        /// settings. The auto-nozzle style is compared only when both styles have auto-nozzle on.
        /// It is compared by name when both ids resolve, with an error logged if either lookup
        /// fails, and by raw id when only one id is null.
        /// </summary>
        private static void Presync(AssetStyle assetStyle1, AssetStyle assetStyle2, SyncItemField field)
        {
            Presync(assetStyle1 as Style, assetStyle2 as Style, field);

            bool bVal1 = assetStyle1.ScaleOnInsert;
            bool bVal2 = assetStyle2.ScaleOnInsert;

            // Each difference adds an untagged Modified sub-field, shown for information only.
            if (assetStyle1.ScaleOnInsert != assetStyle2.ScaleOnInsert)
            {
                field.AddSubField(
                    PlantToolsResources.ScaleOnInsertText,
                    assetStyle1.ScaleOnInsert.ToString(),
                    assetStyle2.ScaleOnInsert.ToString(),
                    SyncStatus.Modified);
            }

            if (assetStyle1.MirrorOnInsert != assetStyle2.MirrorOnInsert)
            {
                field.AddSubField(
                    PlantToolsResources.MirrorOnInsertText,
                    assetStyle1.MirrorOnInsert.ToString(),
                    assetStyle2.MirrorOnInsert.ToString(),
                    SyncStatus.Modified);
            }

            if (assetStyle1.RotateOnInsert != assetStyle2.RotateOnInsert)
            {
                field.AddSubField(
                PlantToolsResources.RotateOnInsertText,
                assetStyle1.RotateOnInsert.ToString(),
                assetStyle2.RotateOnInsert.ToString(),
                SyncStatus.Modified);
            }

            if (assetStyle1.ScaleFactor != assetStyle2.ScaleFactor)
            {
                field.AddSubField(
                    PlantToolsResources.ScaleFactorText,
                    assetStyle1.ScaleFactor.ToString(),
                    assetStyle2.ScaleFactor.ToString(),
                    SyncStatus.Modified);
            }

            if (assetStyle1.ScaleMode != assetStyle2.ScaleMode)
            {
                field.AddSubField(
                    PlantToolsResources.ScaleModeText,
                    assetStyle1.ScaleMode.ToString(),
                    assetStyle2.ScaleMode.ToString(),
                    SyncStatus.Modified);
            }

            if (assetStyle1.JoinType != assetStyle2.JoinType)
            {
                field.AddSubField(
                    PlantToolsResources.JoinTypeText,
                    assetStyle1.JoinType.ToString(),
                    assetStyle2.JoinType.ToString(),
                    SyncStatus.Modified);
            }

            if (assetStyle1.AutoNozzle != assetStyle2.AutoNozzle)
            {
                field.AddSubField(
                    PlantToolsResources.AutoNozzleText,
                    assetStyle1.AutoNozzle.ToString(),
                    assetStyle2.AutoNozzle.ToString(),
                    SyncStatus.Modified);
            }
            else if (assetStyle1.AutoNozzle)
            {
                // Both ids must be set before the referenced styles are loaded from their own
                // databases.
                if (assetStyle1.AutoNozzleStyleId != ObjectId.Null && assetStyle2.AutoNozzleStyleId != ObjectId.Null)
                {
                    AssetStyle p1 = StyleTagUtils.GetDBObject(
                        assetStyle1.Database, assetStyle1.AutoNozzleStyleId) as AssetStyle;
                    AssetStyle p2 = StyleTagUtils.GetDBObject(
                        assetStyle2.Database, assetStyle2.AutoNozzleStyleId) as AssetStyle;

                    if (p1 != null && p2 != null)
                    {
                        if (p1.Name != p2.Name)
                        {
                            field.AddSubField(
                                PlantToolsResources.AutoNozzleStyleText,
                                p1.Name,
                                p2.Name,
                                SyncStatus.Modified);
                        }
                    }
                    else
                    {
                        Log.Error("autonozzle1 or autonozzle2 is null");
                    }
                }
                else if (assetStyle1.AutoNozzleStyleId != assetStyle2.AutoNozzleStyleId)
                {
                    // Reached when at least one id is null, so the ids differ only when exactly
                    // one is set.
                    field.AddSubField(
                        PlantToolsResources.AutoNozzleStyleText,
                        assetStyle1.AutoNozzleStyleId.ToString(),
                        assetStyle2.AutoNozzleStyleId.ToString(),
                        SyncStatus.Modified);
                }
            }
        }

        /// <summary>
        /// Compares the settings shared by every style kind and adds an untagged Modified sub-field
        /// for each difference. Linetype and layer are resolved from their ids and compared by
        /// name; when only one side has one, the missing side is shown as an empty string.
        /// </summary>
        private static void Presync(Style style1, Style style2, SyncItemField field)
        {
            if (style1.Color != style2.Color)
            {
                field.AddSubField(
                    PlantToolsResources.ColorText,
                    style1.Color.ColorNameForDisplay,
                    style2.Color.ColorNameForDisplay,
                    SyncStatus.Modified);
            }

            if (style1.TagType != style2.TagType)
            {
                field.AddSubField(
                    PlantToolsResources.TaggingPromptText,
                    style1.TagType.ToString(),
                    style2.TagType.ToString(),
                    SyncStatus.Modified);
            }

            if (style1.LineWeight != style2.LineWeight)
            {
                field.AddSubField(
                    PlantToolsResources.LineWeightText,
                    style1.LineWeight.ToString(),
                    style2.LineWeight.ToString(),
                    SyncStatus.Modified);
            }

            if (style1.LinetypeScale != style2.LinetypeScale)
            {
                field.AddSubField(
                    PlantToolsResources.LinetypeScaleText,
                    style1.LinetypeScale.ToString(),
                    style2.LinetypeScale.ToString(),
                    SyncStatus.Modified);
            }

            if (style1.UseDatabaseColor != style2.UseDatabaseColor)
            {
                field.AddSubField(
                    PlantToolsResources.UseDatabaseColorText,
                    style1.UseDatabaseColor.ToString(),
                    style2.UseDatabaseColor.ToString(),
                    SyncStatus.Modified);
            }

            if (style1.UseDatabaseLayer != style2.UseDatabaseLayer)
            {
                field.AddSubField(
                    PlantToolsResources.UseDatabaseLayerText,
                    style1.UseDatabaseLayer.ToString(),
                    style2.UseDatabaseLayer.ToString(),
                    SyncStatus.Modified);
            }

            if (style1.UseDatabaseLinetype != style2.UseDatabaseLinetype)
            {
                field.AddSubField(
                    PlantToolsResources.UseDatabaseLinetypeText,
                    style1.UseDatabaseLinetype.ToString(),
                    style2.UseDatabaseLinetype.ToString(),
                    SyncStatus.Modified);
            }

            if (style1.UseDatabaseLinetypeScale != style2.UseDatabaseLinetypeScale)
            {
                field.AddSubField(
                    PlantToolsResources.UseDatabaseLinetypeScaleText,
                    style1.UseDatabaseLinetypeScale.ToString(),
                    style2.UseDatabaseLinetypeScale.ToString(),
                    SyncStatus.Modified);
            }

            if (style1.UseDatabaseLineWeight != style2.UseDatabaseLineWeight)
            {
                field.AddSubField(
                    PlantToolsResources.UseDatabaseLineWeightText,
                    style1.UseDatabaseLineWeight.ToString(),
                    style2.UseDatabaseLineWeight.ToString(),
                    SyncStatus.Modified);
            }

            if (style1.UseDatabasePlotStyle != style2.UseDatabasePlotStyle)
            {
                field.AddSubField(
                    PlantToolsResources.UseDatabasePlotStyleText,
                    style1.UseDatabasePlotStyle.ToString(),
                    style2.UseDatabasePlotStyle.ToString(),
                    SyncStatus.Modified);
            }

            if (style1.PlotStyleName != style2.PlotStyleName)
            {
                field.AddSubField("Plot Style", style1.PlotStyleName, style2.PlotStyleName, SyncStatus.Modified);
            }

            LinetypeTableRecord linetype1 = null;

            // A null id is not resolved, leaving the record null.
            if (style1.LinetypeId != ObjectId.Null)
            {
                linetype1 = StyleTagUtils.GetDBObject(style1.Database, style1.LinetypeId) as LinetypeTableRecord;
            }

            LinetypeTableRecord linetype2 = null;

            if (style2.LinetypeId != ObjectId.Null)
            {
                linetype2 = StyleTagUtils.GetDBObject(style2.Database, style2.LinetypeId) as LinetypeTableRecord;
            }

            if (linetype1 != null && linetype2 != null)
            {
                // Resolves to the private name-based overload, which is a better match than
                // object.Equals for these parameter types.
                if (!Equals(linetype1, linetype2))
                {
                    field.AddSubField(
                        PlantToolsResources.LineTypeText,
                        linetype1.Name,
                        linetype2.Name,
                        SyncStatus.Modified);
                }
            }
            else if (linetype1 != linetype2)
            {
                // Exactly one side is null here; it is shown as an empty name.
                string linetypename1 = linetype1 != null ? linetype1.Name : string.Empty;
                string linetypename2 = linetype2 != null ? linetype2.Name : string.Empty;

                field.AddSubField(
                    PlantToolsResources.LineTypeText,
                    linetypename1,
                    linetypename2,
                    SyncStatus.Modified);
            }

            LayerTableRecord layer1 = null;

            if (style1.LayerId != ObjectId.Null)
            {
                layer1 = StyleTagUtils.GetDBObject(style1.Database, style1.LayerId) as LayerTableRecord;
            }

            LayerTableRecord layer2 = null;

            if (style2.LayerId != ObjectId.Null)
            {
                layer2 = StyleTagUtils.GetDBObject(style2.Database, style2.LayerId) as LayerTableRecord;
            }

            if (layer1 != null && layer2 != null)
            {
                if (!Equals(layer1, layer2))
                {
                    field.AddSubField(
                        PlantToolsResources.LayerText,
                        layer1.Name,
                        layer2.Name,
                        SyncStatus.Modified);
                }
            }
            else if (layer1 != layer2)
            {
                string layername1 = layer1 != null ? layer1.Name : string.Empty;
                string layername2 = layer2 != null ? layer2.Name : string.Empty;

                field.AddSubField(
                    PlantToolsResources.LayerText,
                    layername1,
                    layername2,
                    SyncStatus.Modified);
            }
        }

        /// <summary>
        /// Compares the base style settings, then the annotation-specific insert, link, offset,
        /// scale and target-property settings.
        /// </summary>
        private static void Presync(
            AnnotationStyle annoStyle1, AnnotationStyle annoStyle2, SyncItemField field)
        {
            Presync(annoStyle1 as Style, annoStyle2 as Style, field);

            if (annoStyle1.AnnotationAutoInsertOptions != annoStyle2.AnnotationAutoInsertOptions)
            {
                field.AddSubField(
                    PlantToolsResources.AnnotationAutoInsertOptionsText,
                    annoStyle1.AnnotationAutoInsertOptions.ToString(),
                    annoStyle2.AnnotationAutoInsertOptions.ToString(),
                    SyncStatus.Modified);
            }

            if (annoStyle1.Linked != annoStyle2.Linked)
            {
                field.AddSubField(
                    PlantToolsResources.LinkedText,
                    annoStyle1.Linked.ToString(),
                    annoStyle2.Linked.ToString(),
                    SyncStatus.Modified);
            }

            if (annoStyle1.PositionalOffset != annoStyle2.PositionalOffset)
            {
                field.AddSubField(
                    PlantToolsResources.PositionalOffsetText,
                    annoStyle1.PositionalOffset.ToString(),
                    annoStyle2.PositionalOffset.ToString(),
                    SyncStatus.Modified);
            }

            if (annoStyle1.ScaleFactor != annoStyle2.ScaleFactor)
            {
                field.AddSubField(
                    PlantToolsResources.ScaleFactorText,
                    annoStyle1.ScaleFactor.ToString(),
                    annoStyle2.ScaleFactor.ToString(),
                    SyncStatus.Modified);
            }

            if (annoStyle1.ScaleMode != annoStyle2.ScaleMode)
            {
                field.AddSubField(
                    PlantToolsResources.ScaleModeText,
                    annoStyle1.ScaleMode.ToString(),
                    annoStyle2.ScaleMode.ToString(),
                    SyncStatus.Modified);
            }

            if (annoStyle1.ScaleOnInsert != annoStyle2.ScaleOnInsert)
            {
                field.AddSubField(
                    PlantToolsResources.ScaleOnInsertText,
                    annoStyle1.ScaleOnInsert.ToString(),
                    annoStyle2.ScaleOnInsert.ToString(),
                    SyncStatus.Modified);
            }

            if (annoStyle1.UseTargetProps != annoStyle2.UseTargetProps)
            {
                field.AddSubField(
                    PlantToolsResources.UseTargetPropsText,
                    annoStyle1.UseTargetProps.ToString(),
                    annoStyle2.UseTargetProps.ToString(),
                    SyncStatus.Modified);
            }
        }

        /// <summary>
        /// Compares the base style settings, then the line-specific flags, gap priority and line
        /// type. Flow arrow and multiline styles are resolved as asset styles and compared by name,
        /// with a missing side shown as an empty string.
        /// </summary>
        private static void Presync(LineStyle lineStyle1, LineStyle lineStyle2, SyncItemField field)
        {
            Presync(lineStyle1 as Style, lineStyle2 as Style, field);

            if (lineStyle1.ShowFlowDirection != lineStyle2.ShowFlowDirection)
            {
                field.AddSubField(
                    PlantToolsResources.ShowFlowArrowsText,
                    lineStyle1.ShowFlowDirection.ToString(),
                    lineStyle2.ShowFlowDirection.ToString(),
                    SyncStatus.Modified);
            }

            if (lineStyle1.FlagType != lineStyle2.FlagType)
            {
                field.AddSubField(
                    PlantToolsResources.TaggingPromptText,
                    lineStyle1.FlagType.ToString(),
                    lineStyle2.FlagType.ToString(),
                    SyncStatus.Modified);
            }

            if (lineStyle1.GapPriority != lineStyle2.GapPriority)
            {
                field.AddSubField(
                    PlantToolsResources.GapPriorityText,
                    lineStyle1.GapPriority.ToString(),
                    lineStyle2.GapPriority.ToString(),
                    SyncStatus.Modified);
            }

            if (lineStyle1.SlineType != lineStyle2.SlineType)
            {
                field.AddSubField(
                    PlantToolsResources.SmartLineTypeText,
                    lineStyle1.SlineType.ToString(),
                    lineStyle2.SlineType.ToString(),
                    SyncStatus.Modified);
            }

            AssetStyle asset1 = null;

            // The referenced style is loaded from the line style's own database.
            if (lineStyle1.FlowArrowStyleId != ObjectId.Null)
            {
                asset1 = StyleTagUtils.GetDBObject(
                    lineStyle1.Database, lineStyle1.FlowArrowStyleId) as AssetStyle;
            }

            AssetStyle asset2 = null;

            if (lineStyle2.FlowArrowStyleId != ObjectId.Null)
            {
                asset2 = StyleTagUtils.GetDBObject(
                    lineStyle2.Database, lineStyle2.FlowArrowStyleId) as AssetStyle;
            }

            // Compared by name, so identical styles in different drawings count as equal.
            if (asset1 != null && asset2 != null)
            {
                if (asset1.Name != asset2.Name)
                {
                    field.AddSubField(
                        PlantToolsResources.FlowArrowStyleText,
                        asset1.Name,
                        asset2.Name,
                        SyncStatus.Modified);
                }
            }
            else if (asset1 != asset2)
            {
                string assetname1 = asset1 != null ? asset1.Name : string.Empty;
                string assetname2 = asset2 != null ? asset2.Name : string.Empty;

                field.AddSubField(
                    PlantToolsResources.FlowArrowStyleText,
                    assetname1,
                    assetname2,
                    SyncStatus.Modified);
            }

            AssetStyle mlineStyle1 = null;

            if (lineStyle1.MlineStyleId != ObjectId.Null)
            {
                mlineStyle1 = StyleTagUtils.GetDBObject(
                    lineStyle1.Database, lineStyle1.MlineStyleId) as AssetStyle;
            }

            AssetStyle mlineStyle2 = null;

            if (lineStyle2.MlineStyleId != ObjectId.Null)
            {
                mlineStyle2 = StyleTagUtils.GetDBObject(
                    lineStyle2.Database, lineStyle2.MlineStyleId) as AssetStyle;
            }

            if (mlineStyle1 != null && mlineStyle2 != null)
            {
                if (mlineStyle1.Name != mlineStyle2.Name)
                {
                    field.AddSubField(
                        PlantToolsResources.MlineStyleText,
                        mlineStyle1.Name,
                        mlineStyle2.Name,
                        SyncStatus.Modified);
                }
            }
            else if (mlineStyle1 != mlineStyle2)
            {
                string mlinename1 = mlineStyle1 != null ? mlineStyle1.Name : string.Empty;
                string mlinename2 = mlineStyle2 != null ? mlineStyle2.Name : string.Empty;

                field.AddSubField(
                    PlantToolsResources.MlineStyleText,
                    mlinename1,
                    mlinename2,
                    SyncStatus.Modified);
            }
        }

        /// <summary>
        /// Linetypes are equal when their names match.
        /// </summary>
        private static bool Equals(LinetypeTableRecord linetype1, LinetypeTableRecord linetype2)
        {
            return linetype1.Name == linetype2.Name;
        }

        private static bool Equals(LayerTableRecord layer1, LayerTableRecord layer2)
        {
            return layer1.Name == layer2.Name;
        }

        /// <summary>
        /// Asset styles are equal when their names match.
        /// </summary>
        private static bool Equals(AssetStyle assetStyle1, AssetStyle assetStyle2)
        {
            return assetStyle1.Name == assetStyle2.Name;
        }

        #endregion

        #region Private properties

        /// <summary>
        /// True when existing classes may be overwritten; it also lets tags and annotations that
        /// are still in use be deleted.
        /// </summary>
        private bool IsClassesAttributesSynched
        {
            get { return (m_syncInfo as P3DClassesSyncInfo).Classes.OverwriteExistingItems; }
        }

        /// <summary>
        /// Lets the annotation style attribute be set to a style the target does not offer yet,
        /// because missing annotations are being added.
        /// </summary>
        private bool AreMissingAnnotationsAdded
        {
            get { return (m_syncInfo as P3DClassesSyncInfo).Annotations.AddMissingItems; }
        }

        /// <summary>
        /// Lets the tag format attribute be set to a tag the target does not offer yet, because
        /// missing tags are being added.
        /// </summary>
        private bool AreMissingTagsAdded
        {
            get { return (m_syncInfo as P3DClassesSyncInfo).Tags.AddMissingItems; }
        }

        #endregion

        #region Private classes

        /// <summary>
        /// Tag of a class SyncItem, read by SynchronizeNonDeletedItem. Name locates Modified
        /// classes under each project's root, and SourceClassDef is the definition added for New
        /// items.
        /// </summary>
        private class ClassInfo
        {
            private readonly string m_name;
            private readonly string m_displayName;
            private readonly IClassDefinition m_sourceClassDef;
            private readonly IClassDefinition m_targetClassDef;

            public ClassInfo(string name, string displayName, IClassDefinition sourceClassDef, IClassDefinition targetClassDef)
            {
                m_name = name;
                m_displayName = displayName;
                m_sourceClassDef = sourceClassDef;
                m_targetClassDef = targetClassDef;
            }

            /// <summary>
            /// Leaves the target definition null.
            /// </summary>
            public ClassInfo(string name, string displayName, IClassDefinition sourceClassDef)
                : this(name, displayName, sourceClassDef, null)
            {
            }

            public string Name
            {
                get { return m_name; }
            }

            public string DisplayName
            {
                get { return m_displayName; }
            }

            public IClassDefinition SourceClassDef
            {
                get { return m_sourceClassDef; }
            }

            public IClassDefinition TargetClassDef
            {
                get { return m_targetClassDef; }
            }
        }

        /// <summary>
        /// Tag of a property field. Either side may be null: source only for a property to add,
        /// target only for a property absent from the source, both for a matched pair.
        /// </summary>
        private class PropertyInfo
        {
            private readonly IClassPropertyDefinition m_sourcepropDef;
            private readonly IClassPropertyDefinition m_targetpropDef;

            public PropertyInfo(
                IClassPropertyDefinition sourcepropDef, IClassPropertyDefinition targetpropDef)
            {
                m_sourcepropDef = sourcepropDef;
                m_targetpropDef = targetpropDef;
            }

            public IClassPropertyDefinition SourcePropertyDef
            {
                get { return m_sourcepropDef; }
            }

            public IClassPropertyDefinition TargetPropertyDef
            {
                get { return m_targetpropDef; }
            }
        }

        /// <summary>
        /// Tag of an annotation field. The two flags are passed to StyleTagUtils.SyncStyle for
        /// Modified fields.
        /// </summary>
        private class StyleInfo
        {
            private readonly string m_name;
            private readonly StyleType m_styleType;
            private readonly bool m_overwriteBlock;
            private readonly bool m_syncProperties;

            /// <summary>
            /// The syncProperties argument is what OverwriteProperties returns.
            /// </summary>
            public StyleInfo(string name, StyleType type, bool syncProperties, bool overwriteBlock)
            {
                m_styleType = type;
                m_name = name;
                m_overwriteBlock = overwriteBlock;
                m_syncProperties = syncProperties;
            }

            public string Name
            {
                get { return m_name; }
            }

            public StyleType StyleType
            {
                get { return m_styleType; }
            }

            public bool OverwriteBlock
            {
                get { return m_overwriteBlock; }
            }

            public bool OverwriteProperties
            {
                get { return m_syncProperties; }
            }
        }

        /// <summary>
        /// Tag of a tag-format field. Name is the tag format read from the source and written to,
        /// or deleted from, the target.
        /// </summary>
        private class ClassTagInfo
        {
            private readonly string m_name;

            public ClassTagInfo(string name)
            {
                m_name = name;
            }

            public string Name
            {
                get { return m_name; }
            }
        }

        /// <summary>
        /// Tag of a class attribute field: which attribute to change and the value to write.
        /// </summary>
        private class ClassAttributeInfo
        {
            public enum ClassAttributeType
            {
                AnnotationStyleName,
                Substitution,
                SupportedStandards,
                DisplayName,
                TagFormatName,
                GraphicalStyleName,
                HasFlowDirection,
                SubstitutionPaletteItem
            }

            private readonly ClassAttributeType m_type;
            /// <summary>
            /// Boxed as string for names, bool for flags and uint for SupportedStandards, or null
            /// for deletions; SyncClassAttributes unboxes it with exactly these types.
            /// </summary>
            private readonly object m_newValue;

            public ClassAttributeInfo(ClassAttributeType type, object newValue)
            {
                m_type = type;
                m_newValue = newValue;
            }

            public ClassAttributeType ClassAttribute
            {
                get { return m_type; }
            }

            public object NewValue
            {
                get { return m_newValue; }
            }
        }

        /// <summary>
        /// Tag of a property attribute sub-field: which attribute to change and the value to write.
        /// </summary>
        private class PropertyAttributeInfo
        {
            public enum PropertyAttributeType
            {
                Description,
                Hidden,
                ReadOnly,
                DefaultValue,
                SelectionList,
                DisplayName,
                Acquisition
            }

            private readonly PropertyAttributeType m_type;
            /// <summary>
            /// Holds a string, a bool for Hidden and ReadOnly, or a PnPAcquisitionDefinition for
            /// acquisition; it is null for deletions.
            /// </summary>
            private readonly object m_newValue;

            public PropertyAttributeInfo(PropertyAttributeType type, object newValue)
            {
                m_type = type;
                m_newValue = newValue;
            }

            public PropertyAttributeType PropertyAttribute
            {
                get { return m_type; }
            }

            public object NewValue
            {
                get { return m_newValue; }
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Linear search over all of the project's acquisition definitions for the first whose
        /// target property matches the property's class name and property name. Returns null when
        /// none match or when the project returns no list.
        /// </summary>
        private PnPAcquisitionDefinition GetAcquisitionDefinition(Project project, IClassPropertyDefinition propDef)
        {
            List<PnPAcquisitionDefinition> definitions = project.GetAcquisitionDefinitions();

            if (definitions != null)
            {
                foreach (PnPAcquisitionDefinition definition in definitions)
                {
                    if (definition.TargetProperty.ClassName == propDef.ClassDefinition.Name &&
                        definition.TargetProperty.PropertyName == propDef.Name)
                    {
                        return definition;
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
