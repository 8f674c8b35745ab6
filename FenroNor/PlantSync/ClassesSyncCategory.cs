/*
 * Compares the class hierarchy of a source plant project with a target project and then applies
 * the chosen differences to the target. The presync phase walks both class trees one level at a
 * time and matches classes by name. For each class it builds a SyncItem whose fields carry small
 * tag objects (ClassInfo, PropertyInfo, StyleInfo, ClassTagInfo, ClassAttributeInfo,
 * PropertyAttributeInfo) that record what should change. The five dictionaries store the value
 * each class or property ends up with, so that derived classes, which are processed after their
 * base, can resolve inherited values. The synchronize phase then walks the same item tree in four
 * passes (deleted classes, new classes, deleted fields, new and modified fields), writing to
 * target class definitions, the symbol style database, picklists and acquisition rules. The
 * presync must therefore run before synchronize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManager.Acquisition;
using Autodesk.ProcessPower.Common;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using Autodesk.AutoCAD.DatabaseServices;
using log4net;
using PnPObjectsDbMgd = Autodesk.ProcessPower.DataObjects;
using PnPStylesMgd = Autodesk.ProcessPower.Styles;
using PnPTagFormatsMgd = Autodesk.ProcessPower.TagFormats;
using System.Collections.Specialized;


using PlantClassDefinition = FenroNor.BelvoVia.Database.ClassDefinition;
using FenroNor.BelvoViaCommon;

namespace FenroNor.PlantSync
{
    #region Classes Sync Category class
    /// <summary>
    /// Manages synchronization of classes.
    /// </summary>

    internal class ClassesSyncCategory : SyncCategory
    {
        #region Class Info helper classes

        /// <summary>
        /// Tag on each class-level SyncItem. Items for existing and target-only classes carry only
        /// the target definition, and new classes carry only the source definition. Synchronize
        /// reads SourceClassDef to create a new class, TargetClassDef to remove a deleted one, and
        /// Name to look up both definitions of a modified class.
        /// </summary>
        private class ClassInfo
        {
            /// <summary>
            /// Internal class name; SynchronizeNonDeletedItem uses it as the lookup key in both
            /// class trees.
            /// </summary>
            private readonly string m_name;
            private readonly string m_displayName;
            /// <summary>
            /// Null for classes that exist in the target, because their item is built against the
            /// target definition only.
            /// </summary>
            private readonly IClassDefinition m_sourceClassDef;
            /// <summary>
            /// Null for source-only (new) classes; SynchronizeDeletedItems relies on it being set
            /// for Deleted items.
            /// </summary>
            private readonly IClassDefinition m_targetClassDef;

            public ClassInfo(string name, string displayName, IClassDefinition sourceClassDef, IClassDefinition targetClassDef)
            {
                m_name = name;
                m_displayName = displayName;
                m_sourceClassDef = sourceClassDef;
                m_targetClassDef = targetClassDef;
            }

            /// <summary>
            /// Used for source-only classes, where no target definition exists yet.
            /// </summary>
            public ClassInfo(string name, string displayName, IClassDefinition sourceClassDef)
                : this(name, displayName, sourceClassDef, null)
            { }

            public string Name
            {
                get
                {
                    return m_name;
                }
            }

            public string DisplayName
            {
                get
                {
                    return m_displayName;
                }
            }

            public IClassDefinition SourceClassDef
            {
                get
                {
                    return m_sourceClassDef;
                }
            }

            public IClassDefinition TargetClassDef
            {
                get
                {
                    return m_targetClassDef;
                }
            }
        }

        /// <summary>
        /// Tag on property fields, pairing a source and a target property definition; either side
        /// may be null. The pair is (source, null) for new properties, (null, target) for
        /// properties that exist only in the target, and both for matched properties. Inherited
        /// target properties marked for deletion get no PropertyInfo at all, so nothing is removed
        /// for them.
        /// </summary>
        private class PropertyInfo
        {
            /// <summary>
            /// Read by SynchronizeNonDeletedItem for New and Modified fields; it is the definition
            /// copied into the target and the source of attribute values.
            /// </summary>
            private readonly IClassPropertyDefinition m_sourcepropDef;
            /// <summary>
            /// Read for Modified and Deleted fields; RemoveProperty acts on this definition.
            /// </summary>
            private readonly IClassPropertyDefinition m_targetpropDef;

            public PropertyInfo(IClassPropertyDefinition sourcepropDef, IClassPropertyDefinition targetpropDef)
            {
                m_sourcepropDef = sourcepropDef;
                m_targetpropDef = targetpropDef;
            }

            public IClassPropertyDefinition SourcePropertyDef
            {
                get
                {
                    return m_sourcepropDef;
                }
            }

            public IClassPropertyDefinition TargetPropertyDef
            {
                get
                {
                    return m_targetpropDef;
                }
            }
        }

        /// <summary>
        /// Tag on symbol and annotation fields. The two flags are handed to StyleTagUtils.SyncStyle
        /// when a matched style is synchronized: OverwriteProperties controls whether style
        /// settings are overwritten, and OverwriteBlock controls whether the block is replaced.
        /// </summary>
        private class StyleInfo
        {
            private readonly string m_name;
            private readonly StyleType m_styleType;
            private readonly bool m_overwriteBlock;
            private readonly bool m_syncProperties;

            /// <summary>
            /// The argument order is (name, type, syncProperties, overwriteBlock), which differs
            /// from the field order; callers pass OverwriteExistingItems first and OverwriteBlocks
            /// second.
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
                get
                {
                    return m_name;
                }
            }

            public StyleType StyleType
            {
                get
                {
                    return m_styleType;
                }
            }

            public bool OverwriteBlock
            {
                get
                {
                    return m_overwriteBlock;
                }
            }

            /// <summary>
            /// Returns the syncProperties constructor argument, not a separately stored overwrite
            /// flag.
            /// </summary>
            public bool OverwriteProperties
            {
                get
                {
                    return m_syncProperties;
                }
            }
        }

        /// <summary>
        /// Tag on tag-format fields; the name is used to copy, sync or remove that tag format in
        /// the symbol style database.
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
                get
                {
                    return m_name;
                }
            }
        }

        /// <summary>
        /// A class-level attribute change that SyncClassAttributes later applies to a target class.
        /// The boxed NewValue type depends on the kind: string for the name kinds and the palette
        /// item, bool for Substitution and HasFlowDirection, and uint for SupportedStandards.
        /// Deleted entries carry null.
        /// </summary>
        private class ClassAttributeInfo
        {
            #region ClassAttributeType enum

            /// <summary>
            /// Each member matches one case in SyncClassAttributes; a kind that has no case there
            /// is ignored.
            /// </summary>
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

            #endregion

            private readonly ClassAttributeType m_type;
            /// <summary>
            /// Cast directly in SyncClassAttributes, so boxing a value of another type (for example
            /// int instead of uint) would throw InvalidCastException at apply time.
            /// </summary>
            private readonly object m_newValue;

            public ClassAttributeInfo(ClassAttributeType type, object newValue)
            {
                m_type = type;
                m_newValue = newValue;
            }

            public ClassAttributeType ClassAttribute
            {
                get
                {
                    return m_type;
                }
            }

            public object NewValue
            {
                get
                {
                    return m_newValue;
                }
            }
        }

        /// <summary>
        /// A property-level attribute change that SyncPropertyAttributes applies to a target
        /// property. Hidden and ReadOnly box bool, Acquisition boxes the PnPAcquisitionDefinition,
        /// and the others hold strings. A null value marks a Deleted entry that drops the target's
        /// own attribute.
        /// </summary>
        private class PropertyAttributeInfo
        {
            #region PropertyAttributeType enum

            /// <summary>
            /// Kinds handled by the switch in SyncPropertyAttributes.
            /// </summary>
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

            #endregion

            private readonly PropertyAttributeType m_type;
            /// <summary>
            /// Strings are read with "as string", so a non-string value would become null. Hidden
            /// and ReadOnly are unboxed directly and would throw if the value were not a bool.
            /// </summary>
            private readonly object m_newValue;

            public PropertyAttributeInfo(PropertyAttributeType type, object newValue)
            {
                m_type = type;
                m_newValue = newValue;
            }

            public PropertyAttributeType PropertyAttribute
            {
                get
                {
                    return m_type;
                }
            }

            public object NewValue
            {
                get
                {
                    return m_newValue;
                }
            }
        }

        #endregion

        /// <summary>
        /// Maps a class name to the annotation style name that class ends up with after this sync.
        /// It is filled while a class is presynced, and read by its derived classes when they
        /// inherit the attribute. Dictionary.Add throws on a duplicate key, so each class name can
        /// be recorded only once per instance.
        /// </summary>
        private readonly Dictionary<string, string> m_classesAnnotationsMap = new Dictionary<string, string>();
        /// <summary>
        /// Same role as the annotation map, but for tag format names; written by
        /// PresyncNewClassAttributes and PresyncTagFormatClassAttribute.
        /// </summary>
        private readonly Dictionary<string, string> m_classesTagsMap = new Dictionary<string, string>();
        /// <summary>
        /// Same role for graphical style (symbol) names; PresyncSubstitutionPaletteImage also reads
        /// a class's own entry from it.
        /// </summary>
        private readonly Dictionary<string, string> m_classesSymbolsMap = new Dictionary<string, string>();
        /// <summary>
        /// Selection list name per property. The key is the class name followed directly by the
        /// property name with no separator; for example, class "Valve" with property "Size" gives
        /// "ValveSize". A derived class looks up its base class name plus the same property name.
        /// </summary>
        private readonly Dictionary<string, string> m_propSelListMap = new Dictionary<string, string>();
        /// <summary>
        /// Default value per selection-list property, using the same concatenated key; it holds an
        /// empty string when the property has no list.
        /// </summary>
        private readonly Dictionary<string, string> m_propDefValueSelListMap = new Dictionary<string, string>();
        /// <summary>
        /// Set whenever a style or tag is copied, synced or removed, or a class is deleted, during
        /// one Synchronize run; it decides whether the target's symbol style drawing is flagged as
        /// modified at the end.
        /// </summary>
        private bool m_symbolStyleDwgModified;

        #region Constructor

        internal ClassesSyncCategory(ProjectSynchronizer syncMng, PidClassesSyncInfo syncInfo) :
            base(syncMng, syncInfo)
        {
        }

        #endregion

        /// <summary>
        /// Fetches the logger from the shared helper on each access instead of caching it.
        /// </summary>
        private static ILog Log {
            get {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }

        #region Abstract methods of SyncCategory

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.PIDClassesText;
            }
        }

        /// <summary>
        /// True, so items nest by class hierarchy: children of a class item are the items for its
        /// derived classes.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }

        #endregion


        
        /// <summary>
        /// performs synchronisation operation on the differences on category
        /// </summary>
        protected override void SynchronizeInternal()
        {

            // Exclusive mode is switched on before any change is written to the target project.
            m_prjSyncer.TargetProject.SetExclusiveMode(true);

            // Reset so that only changes made in this run cause the symbol style drawing to be
            // flagged.
            m_symbolStyleDwgModified = false;
            // sync delete first
            foreach (SyncItem item in this.m_items)
                SynchronizeDeletedItems(item);

            // non deleted
            foreach (SyncItem item in this.m_items)
                SynchronizeNonDeletedItem(item, true, false);

            // Second pass: only Deleted fields of Modified classes are acted on (syncDeletedFields
            // true). Properties, styles and tags are removed before the third pass adds anything.
            // PresyncProperties can emit a Deleted field and a New field with the same property
            // name when the types differ, so the old one must be gone first.
            foreach (SyncItem item in this.m_items)
                SynchronizeNonDeletedItem(item, false, true);

            // Third pass: New and Modified fields of existing classes are applied. New classes
            // were created in the first of these passes, so their derived classes and properties
            // already exist in the target.
            foreach (SyncItem item in this.m_items)
                SynchronizeNonDeletedItem(item, false, false);

            // Flags the target database as modified unconditionally, even if every item was
            // unchecked.
            m_prjSyncer.TargetProject.SetDatabaseModified();

            // The symbol style drawing is flagged only when a pass touched styles, tags or deleted
            // a class.
            if (m_symbolStyleDwgModified)
                m_prjSyncer.TargetProject.SetSymbolStyleDwgModified();
        }

        /// <summary>
        /// A null parent means a top-level class (a direct child of the root), which goes into the
        /// category's own item list; other items nest under their parent class item.
        /// </summary>
        private void AddChildSyncItem(SyncItem parentSyncItem, SyncItem childSyncItem)
        {
            if (null==parentSyncItem)
                m_items.Add(childSyncItem);
            else
                parentSyncItem.AddChild(childSyncItem);
        }

        /// <summary>
        /// performs pre synchronization operation on differences in categories
        /// </summary>
        protected override void PresyncInternal()
        {
            // The comparison starts from the direct children of each root class; the root classes
            // themselves are never compared or changed.
            SyncPlantProject srcPrj = m_prjSyncer.SourceProject;
            SyncPlantProject tgtPrj = m_prjSyncer.TargetProject;

            IClassDefinition srcBaseClass = srcPrj.GetRootClassDefinition();
            IClassDefinition tgtBaseClass = tgtPrj.GetRootClassDefinition();

            
            PresyncLevels(srcBaseClass.GetDerivedClasses(), tgtBaseClass.GetDerivedClasses(), null);
        }

        /// <summary>
        /// Compares one level of the two class trees and attaches the resulting items to
        /// parentSyncItem. Target classes are handled first and matched by name; a missing source
        /// match is passed as null. Then, if missing items are to be added, the source classes with
        /// no target match are handled. When the target level is null or empty, every source class
        /// is treated as new. Either list may be null. For example, with target {A, B} and source
        /// {B, C}: A is target-only, B is matched, and C is added as new after them.
        /// </summary>
        private void PresyncLevels(ReadOnlyCollection<IClassDefinition> src,
                            ReadOnlyCollection<IClassDefinition> tgt,
                            SyncItem parentSyncItem)
        {
            PidClassesSyncInfo Info = m_syncInfo as PidClassesSyncInfo;
            if (null!=tgt && tgt.Count > 0)
            {
                foreach (IClassDefinition tgtClass in tgt)
                {
                    // The static cancel flag is polled before each class; the exception unwinds
                    // the whole recursive presync.
                    if (SyncCategoryBase.PresyncCacel)
                        throw new PreSyncCacelException("cancel from syncCategory");
                    // Exact, case-sensitive name match; null when the source has no class of that
                    // name at this level.
                    IClassDefinition srcClass = FindClass(src, tgtClass.Name);
                    // In this loop tgtClass is never null, so every branch of PresyncClasses
                    // produces an item; the null check matters only for source-only classes.
                    SyncItem childSyncItem = PresyncClasses(srcClass, tgtClass);
                    if (null != childSyncItem)
                        AddChildSyncItem(parentSyncItem, childSyncItem);
                }

                // Source-only classes are appended after the target classes at the same level.
                if (Info.Classes.AddMissingItems)
                {
                    // add classes which exist in source but missing in target
                    // at this level
                    if (null!=src)
                    {
                        foreach (IClassDefinition srcClass in src)
                        {
                            if (SyncCategoryBase.PresyncCacel)
                                throw new PreSyncCacelException("cancel from syncCategory");
                            // Already handled in the first loop as a matched pair.
                            if (FindClass(tgt, srcClass.Name) != null)
                                continue;

                            SyncItem childSyncItem = PresyncClasses(srcClass, null);
                            if (null != childSyncItem)
                                AddChildSyncItem(parentSyncItem, childSyncItem);
                        }
                    }
                }
            }
            else
            {
                // add new classes
                if (Info.Classes.AddMissingItems)
                {
                    // No target classes exist at this level. This happens below a new class (its
                    // children are presynced with a null target list) or when the target class has
                    // no derived classes, so every source class here is new.
                    if (null!=src)
                    {
                        // foreach casts each element to PlantClassDefinition before it is passed
                        // on as IClassDefinition.
                        foreach (PlantClassDefinition srcClass in src)
                        {
                            if (SyncCategoryBase.PresyncCacel)
                                throw new PreSyncCacelException("cancel from syncCategory");
                            SyncItem childSyncItem = PresyncClasses(srcClass, null);
                            if (null != childSyncItem)
                                AddChildSyncItem(parentSyncItem, childSyncItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first test that stops at the first hit. A class counts as in use if it has
        /// instances or if the project reports it as used in control valves. Any derived class that
        /// is in use also marks the class as in use, so a parent of a used leaf cannot be deleted.
        /// </summary>
        private bool ClassIsInUse(SyncPlantProject project, IClassDefinition clsDef)
        {
            // check valve class first
            if (clsDef.HasInstances || project.IsValveUsedInControlValves(clsDef))
                return true;

            // check each derived class
            foreach (PlantClassDefinition dc in clsDef.GetDerivedClasses())
                if (ClassIsInUse(project, dc))
                    return true;

            return false;
        }


        /// <summary>
        /// Pre-sync for single class
        /// </summary>
        /// <param name="srcClass"></param>
        /// <param name="tgtClass"></param>
        /// <returns></returns>
        private SyncItem PresyncClasses(IClassDefinition srcClass,
                                IClassDefinition tgtClass)
        {
            // At least one of the two definitions must be non-null; the name comes from whichever
            // is present.
            string className = srcClass != null ? srcClass.Name : tgtClass.Name;
            string str = string.Format(PlantToolsResources.ClassProcessingMessage, className);
            RaiseStatusEvent(this, str, true);

            PidClassesSyncInfo Info = m_syncInfo as PidClassesSyncInfo;
            SyncItem si = null;
            SyncPlantProject srcSyncProject = m_prjSyncer.SourceProject;
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;
            // PnIdProjectPart is cast to Project here; these values are passed on to
            // PresyncProperties.
            Project srcProject = (Project)srcSyncProject.PnIdProjectPart;
            Project tgtProject = (Project)tgtSyncProject.PnIdProjectPart;

            // Target-only class. With RemoveItemsNotInSource it becomes Deleted, unless the class
            // or any descendant is in use, in which case it stays NotModified with a warning.
            // Without that option it stays NotModified and lists its current target contents as
            // display-only fields.
            if (srcClass == null && tgtClass != null) // the src isn't includes this class
            {
                if (Info.Classes.RemoveItemsNotInSource)
                {
                    // Use is checked over the whole subtree, because SynchronizeDeletedItems
                    // removes child classes too.
                    if (ClassIsInUse(tgtSyncProject, tgtClass))
                    {
                        ClassInfo ci = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null, tgtClass);
                        si = new SyncItem(SyncStatus.NotModified,
                                          tgtSyncProject.GetClassLocalizedName(tgtClass),
                                          SyncItemType.Generic, ci);
                        si.Warning = PlantToolsResources.ClassInUse;
                    }
                    else // presync class for deletion
                    {
                        // Deleted items must carry the target definition; SynchronizeDeletedItems
                        // passes TargetClassDef to RemoveClass.
                        ClassInfo ci = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null, tgtClass);
                        si = new SyncItem(SyncStatus.Deleted,
                                          tgtSyncProject.GetClassLocalizedName(tgtClass),
                                          SyncItemType.Generic, ci);
                    }
                }
                else 
                {
                    ClassInfo ci = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null, tgtClass);
                    si = new SyncItem(SyncStatus.NotModified,
                                      tgtSyncProject.GetClassLocalizedName(tgtClass),
                                      SyncItemType.Generic, ci);

                    // These fields carry no tag objects, so Synchronize ignores them; they only
                    // show what the target class currently has.
                    if (Info.Classes.Synchronize)
                        CreateNotModifiedFieldsForClassAttributes(tgtClass, si);

                    if (Info.Properties.Synchronize)
                        CreateNotModifiedFieldsForProperties(tgtClass, si);

                    if (Info.SymbolsAndLines.Synchronize)
                        CreateNotModifiedFieldsForSymbols(tgtSyncProject, tgtClass, si);

                    if (Info.Annotations.Synchronize)
                        CreateNotModifiedFieldsForAnnotations(tgtSyncProject, tgtClass, si);

                    if (Info.Tags.Synchronize)
                        CreateNotModifiedFieldsForTags(tgtSyncProject, tgtClass, si);
                }

                // Children are presynced with a null source list, so each derived class is also
                // target-only and is judged by the same in-use and remove rules.
                PresyncLevels(null, tgtClass.GetDerivedClasses(), si);
            }
            else if (srcClass != null && tgtClass == null) //the tgt isn't includes this class
            {
                // Returning null drops the whole source subtree, because its derived classes are
                // never visited.
                if (!Info.Classes.AddMissingItems)
                    return null;

                // presync for new class
                ClassInfo ci = new ClassInfo(srcClass.Name, srcClass.DisplayName, srcClass);
                // New items are labelled with the source project's localized class name.
                si = new SyncItem(SyncStatus.New, srcSyncProject.GetClassLocalizedName(srcClass), SyncItemType.Generic, ci);
                // Attributes come first because PresyncNewClassAttributes records this class in
                // the style and tag maps, and its derived classes, presynced below, look those
                // entries up.
                PresyncNewClassAttributes(srcClass, si);
                PresyncNewClassProperties(srcClass, si);

                // add symbols/annotations/tags
                if (!m_prjSyncer.IsProjSymbolStyleSynchronised)
                {
                    // Symbols, annotations and tags are listed only when the project-level symbol
                    // style sync has not already brought them over.
                    CreateNewFieldsForSymbols(srcClass, si);
                    CreateNewFieldsForAnnotations(srcClass, si);
                    CreateNewFieldsForTags(srcClass, si);
                }

                // Children are presynced with a null target list, so each derived source class is
                // also New.
                PresyncLevels(srcClass.GetDerivedClasses(), null, si);
            }
            else if (srcClass != null && tgtClass != null) // the classes are both in the src and the tgt project
            {
                // Matched class: the item is built from the target definition only, and
                // Synchronize later finds both definitions by ClassInfo.Name.
                ClassInfo ci = new ClassInfo(tgtClass.Name, tgtClass.DisplayName, null,tgtClass);
                si = new SyncItem(SyncStatus.NotModified,
                                  tgtSyncProject.GetClassLocalizedName(tgtClass),
                                  SyncItemType.Generic, ci);

                // Class attributes are compared, and the annotation, symbol and tag maps are
                // filled for this class, only when Classes.OverwriteExistingItems is set.
                // Otherwise derived classes find no map entry for this class and fall back to
                // their own values.
                if (Info.Classes.OverwriteExistingItems)
                    PresyncClassAttributes(srcClass, tgtClass, si);

                if (Info.Properties.Synchronize)
                    PresyncProperties(srcProject, tgtProject, srcClass, tgtClass,
                                      si, Info.Properties);

                if (Info.SymbolsAndLines.Synchronize)
                {
                    // When project symbol styles were already synchronized, symbols are only
                    // listed, not compared.
                    if (!m_prjSyncer.IsProjSymbolStyleSynchronised)
                        PresyncSymbols(srcSyncProject, tgtSyncProject,
                                       srcClass, tgtClass, si, Info.SymbolsAndLines);
                    else
                        CreateNotModifiedFieldsForSymbols(tgtSyncProject, tgtClass, si);
                }

                if (Info.Annotations.Synchronize)
                {
                    if (!m_prjSyncer.IsProjSymbolStyleSynchronised)
                        PresyncAnnotations(srcSyncProject, tgtSyncProject,
                                           srcClass, tgtClass, si, Info.Annotations);
                    else
                        CreateNotModifiedFieldsForAnnotations(tgtSyncProject, tgtClass, si);
                }

                if (Info.Tags.Synchronize)
                {
                    if (!m_prjSyncer.IsProjSymbolStyleSynchronised)
                        PresyncTags(srcSyncProject, tgtSyncProject, srcClass,
                                   tgtClass, si, Info.Tags);
                    else
                        CreateNotModifiedFieldsForTags(tgtSyncProject, tgtClass, si);
                }

                // Derived classes are presynced after this class's attribute fields are built, so
                // the maps already hold this class's resolved values when the children read them.
                PresyncLevels(srcClass.GetDerivedClasses(),
                              tgtClass.GetDerivedClasses(),
                              si);
            }
            

            return si;
        }


        /// <summary>
        /// Every property of a new source class gets a field. Properties declared by the class are
        /// New. Inherited ones are NotModified with a "*" label and no checkbox, because the target
        /// base class supplies them; during the new-class pass only New and Modified property
        /// fields are copied. Both kinds get attribute subfields, which also records the class's
        /// selection-list entries for its derived classes.
        /// </summary>
        private void PresyncNewClassProperties(IClassDefinition srcClass, SyncItem si)
        {
            SyncPlantProject tgtSyncProject = this.m_prjSyncer.TargetProject;
            SyncPlantProject srcSyncProject = this.m_prjSyncer.SourceProject;

            foreach (IClassPropertyDefinition srcPropDef in srcClass.Properties)
            {
                PropertyInfo pi = new PropertyInfo(srcPropDef, null);
                string srcDisplayName = srcSyncProject.GetPropertyLocalizedName(srcPropDef);
                string tag = PlantToolsResources.PropertyText;
                // The asterisk marks an inherited property in the displayed label.
                if (srcPropDef.IsInherited)
                    tag = "*" + tag;

                SyncItemField field = null;

                //if existing property is inherited from its base class not from this class definition, then set its sync status to "not modified"
                if (!srcPropDef.IsInherited)
                {
                    field = si.AddNewField(tag, srcPropDef.Name, pi);
                    // Subfields are built even for inherited properties, so m_propSelListMap and
                    // m_propDefValueSelListMap hold an entry keyed by this class.
                    CheckNewPropertyAttributes(srcPropDef, srcDisplayName, field);
                }
                else
                {
                    field = si.AddNotModifiedField(tag, srcPropDef.Name, pi);
                    CheckNewPropertyAttributes(srcPropDef, srcDisplayName, field);
                }

                // If inherited, do not allow to sync it
                if (srcPropDef.IsInherited)
                    field.HasCheckBox = false;
            }
        }

        /// <summary>
        /// Lists every tag format the source project has for the class as a New field. On
        /// synchronize, each one is copied from the source to the target symbol style database. A
        /// null or empty list adds nothing.
        /// </summary>
        private void CreateNewFieldsForTags(IClassDefinition srcClass, SyncItem si)
        {
            StringCollection tags = m_prjSyncer.SourceProject.GetClassTagNames(srcClass.Name);
            if (tags != null && tags.Count > 0)
            {
                foreach (string tagName in tags)
                {
                    ClassTagInfo info = new ClassTagInfo(tagName);
                    si.AddNewField(PlantToolsResources.TagText, tagName, info);
                }
            }
        }

        /// <summary>
        /// Every source annotation style of the class becomes a New field whose StyleInfo has both
        /// overwrite flags set; Synchronize copies such styles whole.
        /// </summary>
        private void CreateNewFieldsForAnnotations(IClassDefinition srcClass, SyncItem si)
        {
            StringCollection annotations = m_prjSyncer.SourceProject.GetClassAnnotationNames(srcClass.Name);
            if (annotations != null && annotations.Count > 0)
            {
                foreach (string styleName in annotations)
                {
                    StyleInfo info = new StyleInfo(styleName, StyleType.Annotation, true, true);
                    si.AddNewField(PlantToolsResources.AnnotationText,
                                   styleName, info);
                }
            }
        }

        /// <summary>
        /// Same as the annotation version, for symbol and line styles of the class.
        /// </summary>
        private void CreateNewFieldsForSymbols(IClassDefinition srcClass, SyncItem si)
        {
            StringCollection symbols = m_prjSyncer.SourceProject.GetClassSymbolNames(srcClass.Name);
            if (symbols != null && symbols.Count > 0)
            {
                foreach (string styleName in symbols)
                {
                    StyleInfo info = new StyleInfo(styleName, StyleType.Symbol, true, true);
                    si.AddNewField(PlantToolsResources.SymbolText,
                                   styleName, info);
                }
            }
        }

        /// <summary>
        /// Builds the attribute fields for a new class and records its resolved annotation,
        /// graphical style and tag format names. An attribute the class defines itself gets a
        /// ClassAttributeInfo, so it is written to the target. An inherited attribute gets a
        /// display-only field whose value is the base class's recorded entry, or the class's own
        /// value if the base has no entry. For example, if base "A" was recorded with annotation
        /// "X" and new class "B" inherits it, the field shows "X" and "B" maps to "X".
        /// </summary>
        private void PresyncNewClassAttributes(IClassDefinition srcClass, SyncItem si)
        {
            SyncPlantProject srcSyncProject = m_prjSyncer.SourceProject;

            ClassAttributeInfo attrInfoTag = 
                new ClassAttributeInfo(
                        ClassAttributeInfo.ClassAttributeType.DisplayName,
                        srcClass.DisplayName);
            // The display name is always written for a new class, whether or not it is inherited.
            si.AddNewField(PlantToolsResources.DisplayNameText,
                           srcClass.DisplayName,
                           attrInfoTag);
            string newAnnotationStyleName = srcClass.AnnotationStyleName;
            if (srcClass.IsAnnotationStyleInherited)
            {
                // Fallback when the base class was not recorded, for example when attributes of an
                // existing base were not presynced.
                string str = newAnnotationStyleName;
                if (srcClass.BaseClass != null &&
                    m_classesAnnotationsMap.ContainsKey(srcClass.BaseClass.Name))
                    str = m_classesAnnotationsMap[srcClass.BaseClass.Name];
                si.AddNewField(PlantToolsResources.AnnotationStyleNameText, str);
                newAnnotationStyleName = str;
            }
            else
            {
                attrInfoTag = 
                    new ClassAttributeInfo(
                        ClassAttributeInfo.ClassAttributeType.AnnotationStyleName,
                        srcClass.AnnotationStyleName);
                si.AddNewField(PlantToolsResources.AnnotationStyleNameText,
                               newAnnotationStyleName,
                               attrInfoTag);
            }
            // Recorded even when inherited, so that grandchildren resolve through this class.
            m_classesAnnotationsMap.Add(srcClass.Name, newAnnotationStyleName);

            string newGraphicalStyleName = srcClass.GraphicalStyleName;
            // A graphical style that is not among the source class's own symbol names is replaced
            // by an empty string before it is shown, applied or recorded.
            if (!string.IsNullOrEmpty(newGraphicalStyleName) && 
                !srcSyncProject.GetClassSymbolNames(srcClass.Name).Contains(newGraphicalStyleName))
                newGraphicalStyleName = string.Empty;

            if (srcClass.IsGraphicalStyleInherited)
            {
                string str = newGraphicalStyleName;
                if (srcClass.BaseClass != null &&
                    m_classesSymbolsMap.ContainsKey(srcClass.BaseClass.Name))
                    str = m_classesSymbolsMap[srcClass.BaseClass.Name];
                si.AddNewField(PlantToolsResources.GraphicalStyleNameText, str);
                newGraphicalStyleName = str;
            }
            else
            {
                attrInfoTag = 
                    new ClassAttributeInfo(
                        ClassAttributeInfo.ClassAttributeType.GraphicalStyleName,
                        newGraphicalStyleName);
                si.AddNewField(PlantToolsResources.GraphicalStyleNameText,
                               newGraphicalStyleName,
                               attrInfoTag);

            }
            // Stores the filtered or inherited name, which is what derived classes will see.
            m_classesSymbolsMap.Add(srcClass.Name, newGraphicalStyleName);

            // Tag format follows the same inherited and own rule as the two styles above.
            string newTagFormatName = srcClass.TagFormatName;
            if (srcClass.IsTagFormatNameInherited)
            {
                string str = newTagFormatName;
                if (srcClass.BaseClass != null &&
                    m_classesTagsMap.ContainsKey(srcClass.BaseClass.Name))
                    str = m_classesTagsMap[srcClass.BaseClass.Name];
                si.AddNewField(PlantToolsResources.TagFormatNameText, str);
                newTagFormatName = str;
            }
            else
            {
                attrInfoTag = 
                    new ClassAttributeInfo(
                        ClassAttributeInfo.ClassAttributeType.TagFormatName,
                        newTagFormatName);
                si.AddNewField(PlantToolsResources.TagFormatNameText, newTagFormatName, attrInfoTag);
            }
            m_classesTagsMap.Add(srcClass.Name, newTagFormatName);

            if (srcClass.IsSubstitutionInherited)
            {
                // Inherited substitution is shown as text only; no ClassAttributeInfo is attached,
                // so it is not written.
                si.AddNewField(PlantToolsResources.SubstitutionText, srcClass.Substitution.ToString());
            }
            else
            {
                attrInfoTag = new ClassAttributeInfo(
                                ClassAttributeInfo.ClassAttributeType.Substitution,
                                srcClass.Substitution);
                si.AddNewField(PlantToolsResources.SubstitutionText, srcClass.Substitution.ToString(), attrInfoTag);
            }

            if (srcClass.IsSupportedStandardsInherited)
            {
                si.AddNewField(PlantToolsResources.SupportedStandardsText, srcClass.SupportedStandards.ToString());
            }
            else
            {
                attrInfoTag = new ClassAttributeInfo(
                                   ClassAttributeInfo.ClassAttributeType.SupportedStandards,
                                        srcClass.SupportedStandards);
                si.AddNewField(PlantToolsResources.SupportedStandardsText, srcClass.SupportedStandards.ToString(), attrInfoTag);
            }

            // A palette image is looked up only for classes that have a base class and a non-empty
            // graphical style of their own. This test uses the unfiltered GraphicalStyleName.
            if (srcClass.BaseClass != null && !string.IsNullOrEmpty(srcClass.GraphicalStyleName))
            {
                // The image data is keyed by base class name and class name; an empty or null
                // result adds no field.
                string paletteItem = srcSyncProject.GetSubstitutionPaletteImageData(srcClass.BaseClass.Name, srcClass.Name);
                if (!string.IsNullOrEmpty(paletteItem))
                {
                    attrInfoTag = new ClassAttributeInfo(
                                        ClassAttributeInfo.ClassAttributeType.SubstitutionPaletteItem,
                                        paletteItem);
                    // Applied in SyncClassAttributes after the graphical style field above,
                    // because the palette call reads the target class's current graphical style.
                    si.AddNewField(PlantToolsResources.SubstitutionPaletteImage, paletteItem, attrInfoTag);
                }
            }
        }


        /// <summary>
        /// create not modified fields for the Class attributes
        /// </summary>
        /// <param name="tgtClass"></param>
        /// <param name="si"></param>
        private void CreateNotModifiedFieldsForClassAttributes(IClassDefinition tgtClass,
                                                               SyncItem si)
        {
            // add annotation style name
            si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtClass.AnnotationStyleName);

            // add tag format name
            si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtClass.TagFormatName);

            // add display name
            si.AddNotModifiedField(PlantToolsResources.DisplayNameText, tgtClass.DisplayName);

            // add substitution
            si.AddNotModifiedField(PlantToolsResources.SubstitutionText, tgtClass.Substitution.ToString());

            // add SupportedStandards
            si.AddNotModifiedField(PlantToolsResources.SupportedStandardsText, tgtClass.SupportedStandards.ToString());

            // add graphical style name
            si.AddNotModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtClass.GraphicalStyleName);
        }

        /// <summary>
        /// Display-only listing of the target's tag formats for the class; the fields carry no tag
        /// objects, so Synchronize skips them.
        /// </summary>
        private void CreateNotModifiedFieldsForTags(SyncPlantProject tgtSyncProject,
                                                    IClassDefinition tgtClass,
                                                    SyncItem si)
        {
            StringCollection tagNames = tgtSyncProject.GetClassTagNames(tgtClass.Name);
            foreach(string tagName in tagNames)
                si.AddNotModifiedField(PlantToolsResources.TagText, tagName);
        }

        /// <summary>
        /// Display-only listing of the target's annotation styles.
        /// </summary>
        private void CreateNotModifiedFieldsForAnnotations(SyncPlantProject tgtSyncProject,
                                                           IClassDefinition tgtClass,
                                                           SyncItem si)
        {
            StringCollection annoNames = tgtSyncProject.GetClassAnnotationNames(tgtClass.Name);
            foreach (string annoName in annoNames)
                si.AddNotModifiedField(PlantToolsResources.AnnotationText, annoName);
        }

        /// <summary>
        /// Display-only listing of the target's symbol and line styles.
        /// </summary>
        private void CreateNotModifiedFieldsForSymbols(SyncPlantProject tgtSyncProject,
                                                       IClassDefinition tgtClass,
                                                       SyncItem si)
        {
            StringCollection symbNames = tgtSyncProject.GetClassSymbolNames(tgtClass.Name);
            foreach (string symbName in symbNames)
                si.AddNotModifiedField(PlantToolsResources.SymbolText, symbName);
        }

        /// <summary>
        /// Lists target properties by UserDisplayName, unlike the compared fields, which are keyed
        /// by property Name.
        /// </summary>
        private void CreateNotModifiedFieldsForProperties(IClassDefinition tgtClass,
                                                          SyncItem si)
        {
            foreach (IClassPropertyDefinition tgtPropDef in tgtClass.Properties)
                si.AddNotModifiedField(PlantToolsResources.PropertyText, tgtPropDef.UserDisplayName);
        }

        /// <summary>
        /// Compares the tag formats assigned to a class in both projects. A tag in both is
        /// NotModified and, when existing items are overwritten, gets subfields for differing tag
        /// attributes. A tag only in the target is either Deleted, kept with a warning because it
        /// is in use and class attributes are not being overwritten, or left NotModified, depending
        /// on RemoveItemsNotInSource. A tag only in the source is added as New when AddMissingItems
        /// is set.
        /// </summary>
        private void PresyncTags(SyncPlantProject srcSyncProject,
                               SyncPlantProject tgtSyncProject,
                               IClassDefinition srcClass,
                               IClassDefinition tgtClass,
                               SyncItem si,
                               OptionsSyncInfo tagsSyncInfo)
        {
            StringCollection tgtClassTagNames = tgtSyncProject.GetClassTagNames(tgtClass.Name);
            StringCollection srcClassTagNames = srcSyncProject.GetClassTagNames(srcClass.Name);
            Project srcProject = srcSyncProject.PnIdProjectPart;
            Project tgtProject = tgtSyncProject.PnIdProjectPart;

            foreach (string tagName in tgtClassTagNames)
            {
                // Fields are labelled with the localized tag name, while ClassTagInfo keeps the
                // internal name used when the tag is synchronized.
                string tagLocalizedName = tgtSyncProject.GetTagLocalizedName(tagName);

                if (srcClassTagNames.Contains(tagName))
                {
                    ClassTagInfo info = new ClassTagInfo(tagName);
                    // A NotModified field that carries a tag can still be processed as Modified
                    // during synchronize if its status changes; PresyncTagAttributes adds the
                    // differing values as Modified subfields.
                    SyncItemField field = si.AddNotModifiedField(PlantToolsResources.TagText, tagLocalizedName, info);
                    if (tagsSyncInfo.OverwriteExistingItems)
                        PresyncTagAttributes(tgtClass.Name, tagName, field);

                }
                else
                {
                    ClassTagInfo info = new ClassTagInfo(tagName);
                    if (tagsSyncInfo.RemoveItemsNotInSource)
                    {
                        // if the class being overwritten the tag would be removed in any case
                        if (tgtSyncProject.IsTagInUse(tagName) && 
                            !IsClassesAttributesSynched)
                            si.AddNotModifiedWarningField(
                                PlantToolsResources.TagText,
                                tagLocalizedName,
                                info,
                                 PlantToolsResources.TagInUse);
                        else
                            si.AddDeletedField(PlantToolsResources.TagText, tagLocalizedName, info);
                    }
                    else
                        si.AddNotModifiedField(PlantToolsResources.TagText, tagLocalizedName, info);
                }
            }

            if (tagsSyncInfo.AddMissingItems)
            {
                // Only tags that the target class does not already have are added.
                foreach (string tagName in srcClassTagNames)
                {
                    if (!tgtClassTagNames.Contains(tagName))
                    {
                        string tagLocalizedName = srcSyncProject.GetTagLocalizedName(tagName);

                        ClassTagInfo info = new ClassTagInfo(tagName);
                        si.AddNewField(PlantToolsResources.TagText, tagLocalizedName, info);
                    }
                }
            }
        }

        /// <summary>
        /// Compares the annotation styles of a class between projects, following the same three-way
        /// rule as tags. A style in both projects carries the overwrite flags in its StyleInfo,
        /// gets subfields for each differing style setting when existing items are overwritten, and
        /// gets a Block subfield when blocks are overwritten. A style only in the target gets
        /// StyleInfo(false, false) and may be deleted. A style only in the source is New with both
        /// flags set.
        /// </summary>
        private void PresyncAnnotations(SyncPlantProject srcSyncProject,
                                       SyncPlantProject tgtSyncProject,
                                       IClassDefinition srcClass,
                                       IClassDefinition tgtClass,
                                       SyncItem si,
                                       BlockOptionsSyncInfo annotationsSyncInfo)
        {
            StringCollection tgtClassAnnotations = tgtSyncProject.GetClassAnnotationNames(tgtClass.Name);
            StringCollection srcClassAnnotations = srcSyncProject.GetClassAnnotationNames(srcClass.Name);
            Project srcProject = srcSyncProject.PnIdProjectPart;
            Project tgtProject = tgtSyncProject.PnIdProjectPart;
            foreach (string styleName in tgtClassAnnotations)
            {
                if (srcClassAnnotations.Contains(styleName))
                {
                    StyleInfo info =
                        new StyleInfo(styleName, StyleType.Annotation,
                                      annotationsSyncInfo.OverwriteExistingItems,
                                      annotationsSyncInfo.OverwriteBlocks);

                    SyncItemField field = si.AddNotModifiedField(PlantToolsResources.AnnotationText,
                                                                 styleName, info);
                    // PresyncStyles is called with source and target databases; the Presync
                    // overloads then put the target value first and the source value second in
                    // each subfield.
                    if (annotationsSyncInfo.OverwriteExistingItems)
                        PresyncStyles(styleName, StyleType.Annotation,
                                      srcSyncProject.SymbolStyleDb,
                                      tgtSyncProject.SymbolStyleDb,
                                      field);

                    // The Block subfield has empty old and new values and only marks the block as
                    // replaced; the copy itself is driven by StyleInfo.OverwriteBlock in
                    // StyleTagUtils.SyncStyle.
                    if (annotationsSyncInfo.OverwriteBlocks)
                        field.AddSubField(
                            PlantToolsResources.BlockText,
                            string.Empty,
                            string.Empty,
                            SyncStatus.Modified);
                }
                else
                {
                    StyleInfo info =
                        new StyleInfo(styleName, StyleType.Annotation, false, false);

                    if (annotationsSyncInfo.RemoveItemsNotInSource)
                    {
                        // An annotation in use is kept with a warning unless class attributes are
                        // overwritten as well.
                        if (tgtSyncProject.IsAnnotationInUse(styleName) && 
                            !IsClassesAttributesSynched)
                            si.AddNotModifiedWarningField(
                                PlantToolsResources.AnnotationText,
                                styleName, info,
                                PlantToolsResources.AnnotationInUse);
                        else
                            si.AddDeletedField(PlantToolsResources.AnnotationText, styleName, info);
                    }
                    else
                        si.AddNotModifiedField(PlantToolsResources.AnnotationText, styleName, info);
                }
            }

            if (annotationsSyncInfo.AddMissingItems)
            {
                foreach (string styleName in srcClassAnnotations)
                {
                    if (!tgtClassAnnotations.Contains(styleName))
                    {
                        StyleInfo info =
                            new StyleInfo(styleName, StyleType.Annotation, true, true);
                        si.AddNewField(PlantToolsResources.AnnotationText, styleName, info);
                    }
                }
            }
        }

        /// <summary>
        /// Same comparison as PresyncAnnotations for symbol and line styles, using the symbols
        /// options, IsSymbolLineInUse and the symbol resource texts.
        /// </summary>
        private void PresyncSymbols(SyncPlantProject srcSyncProject,
                                    SyncPlantProject tgtSyncProject,
                                    IClassDefinition srcClass,
                                    IClassDefinition tgtClass,
                                    SyncItem si,
                                    BlockOptionsSyncInfo symbolsSyncInfo)
        {
            StringCollection tgtClassSymbols = tgtSyncProject.GetClassSymbolNames(tgtClass.Name);
            StringCollection srcClassSymbols = srcSyncProject.GetClassSymbolNames(srcClass.Name);
            Project srcProject = srcSyncProject.PnIdProjectPart;
            Project tgtProject = tgtSyncProject.PnIdProjectPart;

            foreach (string styleName in tgtClassSymbols)
            {
                if (srcClassSymbols.Contains(styleName))
                {
                    StyleInfo info =
                        new StyleInfo(styleName, StyleType.Symbol,
                                      symbolsSyncInfo.OverwriteExistingItems,
                                      symbolsSyncInfo.OverwriteBlocks);

                    SyncItemField field = si.AddNotModifiedField(PlantToolsResources.SymbolText,
                                                                 styleName, info);
                    if (symbolsSyncInfo.OverwriteExistingItems)
                        PresyncStyles(styleName, StyleType.Symbol, 
                                       srcSyncProject.SymbolStyleDb,
                                       tgtSyncProject.SymbolStyleDb,
                                       field);

                    if (symbolsSyncInfo.OverwriteBlocks)
                        field.AddSubField(
                            PlantToolsResources.BlockText,
                            string.Empty,
                            string.Empty,
                            SyncStatus.Modified);
                }
                else
                {
                    StyleInfo info =
                        new StyleInfo(styleName, StyleType.Symbol, false, false);

                    if (symbolsSyncInfo.RemoveItemsNotInSource)
                    {
                        // A symbol in use is kept with a warning unless class attributes are also
                        // being overwritten.
                        if (tgtSyncProject.IsSymbolLineInUse(styleName) && 
                            !IsClassesAttributesSynched)
                            si.AddNotModifiedWarningField(
                                PlantToolsResources.SymbolText,
                                styleName, info,
                                PlantToolsResources.SymbolInUse);
                        else
                            si.AddDeletedField(PlantToolsResources.SymbolText, styleName, info);
                    }
                    else
                        si.AddNotModifiedField(PlantToolsResources.SymbolText, styleName, info);
                }
            }

            if (symbolsSyncInfo.AddMissingItems)
            {
                foreach (string styleName in srcClassSymbols)
                {
                    if (!tgtClassSymbols.Contains(styleName))
                    {
                        StyleInfo info =
                            new StyleInfo(styleName, StyleType.Symbol, true, true);
                        si.AddNewField(PlantToolsResources.SymbolText, styleName, info);
                    }
                }
            }
        }


        /// <summary>
        /// The order matters: the annotation, graphical style and tag format steps record this
        /// class in the maps, and the palette image step reads this class's graphical style entry,
        /// so it must follow the graphical style step. Field order also decides apply order in
        /// Synchronize, so the graphical style is written before the palette item reads it.
        /// </summary>
        private void PresyncClassAttributes(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            // Annotation style name property
            PresyncAnnotationStyleClassAttribute(srcClass, tgtClass, si);

            // Graphical style name property
            PresyncGraphicalStyleClassAttribute(srcClass, tgtClass, si);

            // Tag format name property
            PresyncTagFormatClassAttribute(srcClass, tgtClass, si);

            // Display name property
            PresyncDisplayNameClassAttribute(srcClass, tgtClass, si);

            // Substitution property
            PresyncSubstitutionClassAttribute(srcClass, tgtClass, si);

            // Supported standards property
            PresyncSupportedStandardsClassAttribute(srcClass, tgtClass, si);

            // Flow direction property
            PresyncFlowDirectionClassAttribute(srcClass, tgtClass, si);

            // Synchronize substitution palette image
            PresyncSubstitutionPaletteImage(srcClass, tgtClass, si);
        }

        
        /// <summary>
        /// Compares localized class names with case-sensitive equality. A difference yields a
        /// Modified field carrying the source name, which SyncClassAttributes writes to the
        /// localized string table or, failing that, to DisplayName.
        /// </summary>
        private void PresyncDisplayNameClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject tgtSyncProject = this.m_prjSyncer.TargetProject;
            string srcDisplayName = this.m_prjSyncer.SourceProject.GetClassLocalizedName(srcClass);
            string tgtDisplayName = tgtSyncProject.GetClassLocalizedName(tgtClass);
            if (!srcDisplayName.Equals(tgtDisplayName))
            {
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                                            ClassAttributeInfo.ClassAttributeType.DisplayName,
                                                            srcDisplayName);
                si.AddModifiedField(PlantToolsResources.DisplayNameText,
                                    tgtDisplayName, srcDisplayName, attrInfoTag);
            }
            else
            {
                si.AddNotModifiedField(PlantToolsResources.DisplayNameText, tgtDisplayName);
            }
        }

        /// <summary>
        /// Four-way rule, repeated for the other class and property attributes: (1) both inherited:
        /// a difference is shown without a tag, so nothing is written and the target keeps
        /// following its base; (2) source inherited, target own: Deleted with a null value, which
        /// drops the target's own attribute so it inherits; (3) source own, target inherited:
        /// always Modified with the source value; (4) both own: Modified only when the values
        /// differ. Example: source own True and target inherited True gives case 3, a True to True
        /// field with the overwrite remark, and the target gains its own attribute.
        /// </summary>
        private void PresyncFlowDirectionClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            bool srcHasFlowDir = srcClass.HasFlowDirection;
            bool tgtHasFlowDir = tgtClass.HasFlowDirection;
            bool srcHasFlowDirInherited = srcClass.IsFlowDirectionInherited;
            bool tgtHasFlowDirInherited = tgtClass.IsFlowDirectionInherited;

            if (srcHasFlowDirInherited && tgtHasFlowDirInherited)
            {
                if (srcHasFlowDir != tgtHasFlowDir)
                    si.AddField(PlantToolsResources.HasFlowDirection,
                                   tgtHasFlowDir.ToString(), srcHasFlowDir.ToString(),
                                   SyncStatus.Modified);
                else
                    si.AddNotModifiedField(
                               PlantToolsResources.HasFlowDirection,
                               tgtHasFlowDir.ToString());
            }
            else if (srcHasFlowDirInherited && !tgtHasFlowDirInherited)
            {
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                            ClassAttributeInfo.ClassAttributeType.HasFlowDirection, null);
                // The null value is never read for Deleted; SyncClassAttributes calls
                // DeleteHasFlowDirectionClassAttribute instead.
                SyncItemField field = si.AddField(PlantToolsResources.HasFlowDirection,
                                                  tgtHasFlowDir.ToString(), srcHasFlowDir.ToString(),
                                                  SyncStatus.Deleted, attrInfoTag);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcHasFlowDirInherited && tgtHasFlowDirInherited)
            {
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                    ClassAttributeInfo.ClassAttributeType.HasFlowDirection,
                                    srcHasFlowDir);
                SyncItemField field = si.AddModifiedField(PlantToolsResources.HasFlowDirection,
                                                          tgtHasFlowDir.ToString(), srcHasFlowDir.ToString(),
                                                          attrInfoTag);
                // The overwrite remark is shown only when the values already match, explaining why
                // an unchanged value is listed as Modified.
                field.Remark = srcHasFlowDir == tgtHasFlowDir ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                // Both classes define the attribute themselves, so only a real difference produces
                // a change.
                if (srcHasFlowDir != tgtHasFlowDir)
                {
                    ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                           ClassAttributeInfo.ClassAttributeType.HasFlowDirection,
                                           srcHasFlowDir);
                    si.AddModifiedField(PlantToolsResources.HasFlowDirection,
                                        tgtHasFlowDir.ToString(), srcHasFlowDir.ToString(),
                                        attrInfoTag);
                }
                else
                    si.AddNotModifiedField(
                               PlantToolsResources.HasFlowDirection,
                               tgtHasFlowDir.ToString());
            }
        }

        /// <summary>
        /// Same four-way rule as flow direction, applied to the uint supported-standards value and
        /// displayed in decimal through ToString.
        /// </summary>
        private void PresyncSupportedStandardsClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            uint srcSupportedStandards = srcClass.SupportedStandards;
            uint tgtSupportedStandards = tgtClass.SupportedStandards;
            bool srcSupportedStandardsInherited = srcClass.IsSupportedStandardsInherited;
            bool tgtSupportedStandardsInherited = tgtClass.IsSupportedStandardsInherited;

            if (srcSupportedStandardsInherited && tgtSupportedStandardsInherited)
            {
                if (srcSupportedStandards != tgtSupportedStandards)
                    si.AddField(PlantToolsResources.SupportedStandardsText,
                                   tgtSupportedStandards.ToString(), srcSupportedStandards.ToString(),
                                   SyncStatus.Modified);
                else
                    si.AddNotModifiedField(
                               PlantToolsResources.SupportedStandardsText,
                               tgtSupportedStandards.ToString());
            }
            else if (srcSupportedStandardsInherited && !tgtSupportedStandardsInherited)
            {
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                            ClassAttributeInfo.ClassAttributeType.SupportedStandards, null);
                SyncItemField field = si.AddField(PlantToolsResources.SupportedStandardsText,
                                                  tgtSupportedStandards.ToString(), srcSupportedStandards.ToString(),
                                                  SyncStatus.Deleted, attrInfoTag);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcSupportedStandardsInherited && tgtSupportedStandardsInherited)
            {
                // Value boxed as uint, as the SupportedStandards case in SyncClassAttributes
                // expects.
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                    ClassAttributeInfo.ClassAttributeType.SupportedStandards,
                                    srcSupportedStandards);
                SyncItemField field = si.AddModifiedField(PlantToolsResources.SupportedStandardsText,
                                                          tgtSupportedStandards.ToString(), srcSupportedStandards.ToString(),
                                                          attrInfoTag);
                field.Remark = srcSupportedStandards == tgtSupportedStandards ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcSupportedStandards != tgtSupportedStandards)
                {
                    ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                           ClassAttributeInfo.ClassAttributeType.SupportedStandards,
                                           srcSupportedStandards);
                    si.AddModifiedField(PlantToolsResources.SupportedStandardsText,
                                        tgtSupportedStandards.ToString(), srcSupportedStandards.ToString(),
                                        attrInfoTag);
                }
                else
                    si.AddNotModifiedField(
                               PlantToolsResources.SupportedStandardsText,
                               tgtSupportedStandards.ToString());
            }
        }

        /// <summary>
        /// Same four-way rule as flow direction, applied to the bool substitution flag.
        /// </summary>
        private void PresyncSubstitutionClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            bool srcSubstitution = srcClass.Substitution;
            bool tgtSubstitution = tgtClass.Substitution;
            bool srcSubstitutionInherited = srcClass.IsSubstitutionInherited;
            bool tgtSubstitutionInherited = tgtClass.IsSubstitutionInherited;

            if (srcSubstitutionInherited && tgtSubstitutionInherited)
            {
                if (srcSubstitution != tgtSubstitution)
                    si.AddField(PlantToolsResources.SubstitutionText,
                                   tgtSubstitution.ToString(), srcSubstitution.ToString(),
                                   SyncStatus.Modified);
                else
                    si.AddNotModifiedField(
                               PlantToolsResources.SubstitutionText,
                               tgtSubstitution.ToString());
            }
            else if (srcSubstitutionInherited && !tgtSubstitutionInherited)
            {
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                            ClassAttributeInfo.ClassAttributeType.Substitution, null);
                SyncItemField field = si.AddField(PlantToolsResources.SubstitutionText,
                                                          tgtSubstitution.ToString(), srcSubstitution.ToString(),
                                                          SyncStatus.Deleted, attrInfoTag);
                field.Remark = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcSubstitutionInherited && tgtSubstitutionInherited)
            {
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                    ClassAttributeInfo.ClassAttributeType.Substitution,
                                    srcSubstitution);
                SyncItemField field = si.AddModifiedField(PlantToolsResources.SubstitutionText,
                                                  tgtSubstitution.ToString(), srcSubstitution.ToString(),
                                                  attrInfoTag);
                field.Remark = srcSubstitution == tgtSubstitution ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcSubstitution != tgtSubstitution)
                {
                    ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                           ClassAttributeInfo.ClassAttributeType.Substitution,
                                           srcSubstitution);
                    si.AddModifiedField(PlantToolsResources.SubstitutionText,
                                        tgtSubstitution.ToString(), srcSubstitution.ToString(),
                                        attrInfoTag);
                }
                else
                    si.AddNotModifiedField(
                               PlantToolsResources.SubstitutionText,
                               tgtSubstitution.ToString());
            }
        }

        /// <summary>
        /// Tag format variant of the four-way rule, with a resolved base value and an availability
        /// check. newTagFormatName is the base class's recorded entry when one exists (the base was
        /// presynced earlier), otherwise the source value. Before an own source format replaces the
        /// target's, the format must be empty, or missing tags must be getting added, or the format
        /// must already be available to the class in the target; otherwise the target keeps its
        /// format with a warning. The chosen value is recorded for derived classes.
        /// </summary>
        private void PresyncTagFormatClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject tgtSyncProject = this.m_prjSyncer.TargetProject;
            SyncPlantProject srcSyncProject = this.m_prjSyncer.SourceProject;

            string srcTagFormatName = srcClass.TagFormatName;
            string tgtTagFormatName = tgtClass.TagFormatName;
            bool srcTagFormatNameInherited = srcClass.IsTagFormatNameInherited;
            bool tgtTagFormatNameInherited = tgtClass.IsTagFormatNameInherited;

            string newTagFormatName = srcTagFormatName;
            if (tgtClass.BaseClass != null &&
                   m_classesTagsMap.ContainsKey(tgtClass.BaseClass.Name))
                newTagFormatName = m_classesTagsMap[tgtClass.BaseClass.Name];
            
            // The base-resolved name is localized through the source project, because it may be a
            // name that exists only there.
            string newTagFormatNameLocalized = srcSyncProject.GetTagLocalizedName(newTagFormatName);
            string srcTagFormatNameLocalized = srcSyncProject.GetTagLocalizedName(srcTagFormatName);
            string tgtTagFormatNameLocalized = tgtSyncProject.GetTagLocalizedName(tgtTagFormatName);

            string definedTagFormatName = null;
            if (srcTagFormatNameInherited && tgtTagFormatNameInherited)
            {
                // Both inherited: the field only shows that the inherited value changes through
                // the base; it carries no tag, so nothing is written to this class.
                if (newTagFormatName != tgtTagFormatName)
                {
                    si.AddModifiedField(PlantToolsResources.TagFormatNameText,
                                        tgtTagFormatNameLocalized, newTagFormatNameLocalized);
                    // Recorded as the base value even though nothing is written here, so
                    // grandchildren compare against what the base will have.
                    definedTagFormatName = newTagFormatName;
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.TagFormatNameText,
                                           tgtTagFormatNameLocalized);
                    definedTagFormatName = tgtTagFormatName;
                }
            }
            else if (srcTagFormatNameInherited && !tgtTagFormatNameInherited)
            {
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                           ClassAttributeInfo.ClassAttributeType.TagFormatName,
                                           null);
                // The Deleted entry removes the target's own tag format so it inherits; the map
                // records the value it will then inherit.
                si.AddField(PlantToolsResources.TagFormatNameText,
                            tgtTagFormatNameLocalized, newTagFormatNameLocalized,
                            SyncStatus.Deleted, attrInfoTag).Remark =
                                                            PlantToolsResources.AttributeDeleteRemark;
                definedTagFormatName = newTagFormatName;
            }
            else if (!srcTagFormatNameInherited && tgtTagFormatNameInherited)
            {
                if (srcTagFormatName != tgtTagFormatName)
                {
                    // An empty source format is always allowed, since clearing needs no tag format
                    // in the target.
                    if (string.IsNullOrEmpty(srcTagFormatName) ||
                        this.AreMissingTagsAdded ||
                        tgtSyncProject.IsTagAvailableForClass(tgtClass, srcTagFormatName))
                    {
                        ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                                    ClassAttributeInfo.ClassAttributeType.TagFormatName,
                                                    srcTagFormatName);
                        si.AddModifiedField(PlantToolsResources.TagFormatNameText,
                                            tgtTagFormatNameLocalized, srcTagFormatNameLocalized,
                                            attrInfoTag);
                        definedTagFormatName = srcTagFormatName;
                    }
                    else
                    {
                        // Kept NotModified with a warning, and the target's own value is recorded
                        // instead.
                        si.AddNotModifiedField(
                                PlantToolsResources.TagFormatNameText,
                                tgtTagFormatName).Warning =
                            string.Format(PlantToolsResources.TagNotAvailableInTarget,
                                          srcTagFormatNameLocalized);
                        definedTagFormatName = tgtTagFormatName;
                    }
                }
                else
                {
                    // The values are equal, but the source defines the format itself, so the
                    // target also gets its own copy; the remark explains the unchanged value.
                    ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                           ClassAttributeInfo.ClassAttributeType.TagFormatName,
                                           srcTagFormatName);
                    si.AddModifiedField(PlantToolsResources.TagFormatNameText,
                                        tgtTagFormatNameLocalized, srcTagFormatNameLocalized,
                                        attrInfoTag).Remark = PlantToolsResources.AttributeOverwriteRemark;
                    definedTagFormatName = srcTagFormatName;
                }
            }
            else
            {
                if (srcTagFormatName != tgtTagFormatName)
                {
                    if (string.IsNullOrEmpty(srcTagFormatName) ||
                        this.AreMissingTagsAdded ||
                        tgtSyncProject.IsTagAvailableForClass(tgtClass, srcTagFormatName))
                    {
                        ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                                    ClassAttributeInfo.ClassAttributeType.TagFormatName,
                                                    srcTagFormatName);
                        si.AddModifiedField(PlantToolsResources.TagFormatNameText,
                                            tgtTagFormatNameLocalized,
                                            srcTagFormatNameLocalized, attrInfoTag);
                        definedTagFormatName = srcTagFormatName;
                    }
                    else
                    {
                        si.AddNotModifiedField(
                                PlantToolsResources.TagFormatNameText,
                                tgtTagFormatNameLocalized).Warning =
                            string.Format(PlantToolsResources.TagNotAvailableInTarget,
                                          srcTagFormatName);
                        definedTagFormatName = tgtTagFormatName;
                    }
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.TagFormatNameText, tgtTagFormatName);
                    definedTagFormatName = tgtTagFormatName;
                }

            }
            // Add throws if this class name was already recorded, for example by
            // PresyncNewClassAttributes.
            m_classesTagsMap.Add(tgtClass.Name, definedTagFormatName);
        }

        /// <summary>
        /// Graphical style variant of the tag format logic, using symbol availability and
        /// m_classesSymbolsMap. For a class named "EngineeringItems", a style that is not among the
        /// class's own symbol names is treated as empty on each side before comparison.
        /// </summary>
        private void PresyncGraphicalStyleClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject tgtSyncProject = this.m_prjSyncer.TargetProject;
            SyncPlantProject srcSyncProject = this.m_prjSyncer.SourceProject;

            string srcGraphicalStyleName = srcClass.GraphicalStyleName;
            if (srcClass.Name == "EngineeringItems" &&
                !string.IsNullOrEmpty(srcGraphicalStyleName) &&
                !srcSyncProject.GetClassSymbolNames(srcClass.Name).Contains(srcGraphicalStyleName))
                srcGraphicalStyleName = string.Empty;

            string tgtGraphicalStyleName = tgtClass.GraphicalStyleName;
            if (tgtClass.Name == "EngineeringItems" &&
                !string.IsNullOrEmpty(tgtGraphicalStyleName) &&
                !tgtSyncProject.GetClassSymbolNames(tgtClass.Name).Contains(tgtGraphicalStyleName))
                tgtGraphicalStyleName = string.Empty;

            // An inherited source style is replaced by the value already recorded for the base
            // class, so it is compared in its resolved form.
            bool srcGraphicalStyleNameInherited = srcClass.IsGraphicalStyleInherited;
            if (srcGraphicalStyleNameInherited &&
                tgtClass.BaseClass != null &&
                   m_classesSymbolsMap.ContainsKey(srcClass.BaseClass.Name))
                srcGraphicalStyleName = m_classesSymbolsMap[tgtClass.BaseClass.Name];

            // The target's inherited style is likewise replaced by the base class's recorded
            // value, so both sides are compared after resolution.
            bool tgtGraphicalStyleNameInherited = tgtClass.IsGraphicalStyleInherited;
            if (tgtGraphicalStyleNameInherited &&
                tgtClass.BaseClass != null &&
                   m_classesSymbolsMap.ContainsKey(tgtClass.BaseClass.Name))
                tgtGraphicalStyleName = m_classesSymbolsMap[tgtClass.BaseClass.Name];

            // The value the class would inherit after sync: the base class's recorded entry if
            // present, otherwise the source style.
            string newGraphicalStyleName = srcGraphicalStyleName;
            if (tgtClass.BaseClass != null &&
                   m_classesSymbolsMap.ContainsKey(tgtClass.BaseClass.Name))
                newGraphicalStyleName = m_classesSymbolsMap[tgtClass.BaseClass.Name];

            string defGraphicalStyleName = null;
            if (srcGraphicalStyleNameInherited && tgtGraphicalStyleNameInherited)
            {
                if (newGraphicalStyleName != tgtGraphicalStyleName)
                {
                    si.AddModifiedField(PlantToolsResources.GraphicalStyleNameText,
                                        tgtGraphicalStyleName, newGraphicalStyleName);
                    defGraphicalStyleName = newGraphicalStyleName;
                }
                else
                {
                    si.AddNotModifiedField(
                                PlantToolsResources.GraphicalStyleNameText,
                                tgtGraphicalStyleName);
                    defGraphicalStyleName = tgtGraphicalStyleName;
                }
            }
            else if (srcGraphicalStyleNameInherited && !tgtGraphicalStyleNameInherited)
            {
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                            ClassAttributeInfo.ClassAttributeType.GraphicalStyleName,
                                            null);
                si.AddField(PlantToolsResources.GraphicalStyleNameText,
                            tgtGraphicalStyleName, newGraphicalStyleName,
                            SyncStatus.Deleted, attrInfoTag).Remark = 
                                                        PlantToolsResources.AttributeDeleteRemark;
                defGraphicalStyleName = newGraphicalStyleName;
            }
            else if (!srcGraphicalStyleNameInherited && tgtGraphicalStyleNameInherited)
            {
                if (srcGraphicalStyleName != tgtGraphicalStyleName)
                {
                    // Same gate as tag formats: empty, missing symbols being added, or the style
                    // already available to the class in the target.
                    if (string.IsNullOrEmpty(srcGraphicalStyleName) ||
                        this.AreMissingSymbolsAdded ||
                        tgtSyncProject.IsGraphicalStyleAvailableForClass(tgtClass, srcGraphicalStyleName))
                    {
                        ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                             ClassAttributeInfo.ClassAttributeType.GraphicalStyleName, 
                                             srcGraphicalStyleName);
                        si.AddModifiedField(PlantToolsResources.GraphicalStyleNameText,
                                            tgtGraphicalStyleName, srcGraphicalStyleName, attrInfoTag);
                        defGraphicalStyleName = srcGraphicalStyleName;
                    }
                    else
                    {
                        si.AddNotModifiedField(
                                PlantToolsResources.GraphicalStyleNameText,
                                tgtGraphicalStyleName).Warning =
                            string.Format(PlantToolsResources.SymbolNotAvailableInTarget,
                                          srcGraphicalStyleName);
                        defGraphicalStyleName = tgtGraphicalStyleName;
                    }
                }
                else
                {
                    ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                             ClassAttributeInfo.ClassAttributeType.GraphicalStyleName, 
                                             srcGraphicalStyleName);
                    si.AddModifiedField(
                                PlantToolsResources.GraphicalStyleNameText,
                                tgtGraphicalStyleName, srcGraphicalStyleName, attrInfoTag).Remark =
                                                                PlantToolsResources.AttributeOverwriteRemark;
                    defGraphicalStyleName = srcGraphicalStyleName;
                }
            }
            else
            {
                if (srcGraphicalStyleName != tgtGraphicalStyleName)
                {
                    if (string.IsNullOrEmpty(srcGraphicalStyleName) ||
                        this.AreMissingSymbolsAdded ||
                        tgtSyncProject.IsGraphicalStyleAvailableForClass(tgtClass, srcGraphicalStyleName))
                    {
                        ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                              ClassAttributeInfo.ClassAttributeType.GraphicalStyleName,
                                              srcGraphicalStyleName);
                        si.AddModifiedField(
                            PlantToolsResources.GraphicalStyleNameText,
                            tgtGraphicalStyleName, srcGraphicalStyleName, attrInfoTag);
                        defGraphicalStyleName = srcGraphicalStyleName;
                    }
                    else
                    {
                        si.AddNotModifiedField(
                                PlantToolsResources.GraphicalStyleNameText,
                                tgtGraphicalStyleName).Warning =
                            string.Format(PlantToolsResources.SymbolNotAvailableInTarget,
                                          srcGraphicalStyleName);
                        defGraphicalStyleName = tgtGraphicalStyleName;
                    }
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.GraphicalStyleNameText, tgtGraphicalStyleName);
                    defGraphicalStyleName = tgtGraphicalStyleName;
                }

            }
            // This entry is read by PresyncSubstitutionPaletteImage for the same class and by
            // derived classes.
            m_classesSymbolsMap.Add(tgtClass.Name, defGraphicalStyleName);
        }

        /// <summary>
        /// Compares the substitution palette image data of a class and its base. It runs only when
        /// the class has a base and a non-empty resolved graphical style, which
        /// PresyncGraphicalStyleClassAttribute must already have recorded. With no source data,
        /// nothing is added. With no target data, the field is New. With differing data, the field
        /// is Modified. With equal data, no field is added. Both lookups use the source base class
        /// name.
        /// </summary>
        private void PresyncSubstitutionPaletteImage(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject srcProject = this.m_prjSyncer.SourceProject;
            SyncPlantProject tgtProject = this.m_prjSyncer.TargetProject;

            string newBaseGraphicalStyleName = null;
            // Reads this class's own entry, not the base's, so it depends on the graphical style
            // step having run first for this class.
            if (m_classesSymbolsMap.ContainsKey(tgtClass.Name))
                newBaseGraphicalStyleName = m_classesSymbolsMap[tgtClass.Name];

            if (srcClass.BaseClass != null && !string.IsNullOrEmpty(newBaseGraphicalStyleName))
            {
                string srcGUID = srcProject.GetSubstitutionPaletteImageData(srcClass.BaseClass.Name, srcClass.Name);
                string tgtGUID = tgtProject.GetSubstitutionPaletteImageData(srcClass.BaseClass.Name, srcClass.Name);

                if (srcGUID == null)
                {
                    return;
                }
                else
                {
                    ClassAttributeInfo attrInfoTag = 
                        new ClassAttributeInfo(
                               ClassAttributeInfo.ClassAttributeType.SubstitutionPaletteItem,
                               srcGUID);

                    if (tgtGUID == null)
                    {
                        si.AddNewField(
                            PlantToolsResources.SubstitutionPaletteImage,
                            srcGUID, attrInfoTag);
                    }
                    else if (!srcGUID.Equals(tgtGUID))
                    {
                        si.AddModifiedField(PlantToolsResources.SubstitutionPaletteImage,
                            tgtGUID, srcGUID, attrInfoTag);
                    }
                }
            }
        }

        /// <summary>
        /// Annotation style variant of the tag format logic, resolved through
        /// m_classesAnnotationsMap and gated by IsAnnotationAvailableForClass. The chosen value is
        /// recorded for derived classes.
        /// </summary>
        private void PresyncAnnotationStyleClassAttribute(IClassDefinition srcClass, IClassDefinition tgtClass, SyncItem si)
        {
            SyncPlantProject tgtSyncProject = this.m_prjSyncer.TargetProject;

            string srcAnnotationStyleName = srcClass.AnnotationStyleName;
            string tgtAnnotationStyleName = tgtClass.AnnotationStyleName;
            bool srcAnnotationStyleNameInherited = srcClass.IsAnnotationStyleInherited;
            bool tgtAnnotationStyleNameInherited = tgtClass.IsAnnotationStyleInherited;

            // Starts from the source value; it is replaced by the base class's recorded annotation
            // when one exists.
            string newAnnotationStyleName = srcAnnotationStyleName;
            if (tgtClass.BaseClass != null &&
                   m_classesAnnotationsMap.ContainsKey(tgtClass.BaseClass.Name))
                newAnnotationStyleName = m_classesAnnotationsMap[tgtClass.BaseClass.Name];

            string defAnnotationStyleName = null;
            if (srcAnnotationStyleNameInherited && tgtAnnotationStyleNameInherited)
            {
                if (newAnnotationStyleName != tgtAnnotationStyleName)
                {
                    si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText,
                                        tgtAnnotationStyleName, newAnnotationStyleName);
                    defAnnotationStyleName = newAnnotationStyleName;
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText,
                                           tgtAnnotationStyleName);
                    defAnnotationStyleName = tgtAnnotationStyleName;
                }
            }
            else if (srcAnnotationStyleNameInherited && !tgtAnnotationStyleNameInherited)
            {
                ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                        ClassAttributeInfo.ClassAttributeType.AnnotationStyleName,
                                        null);
                si.AddField(PlantToolsResources.AnnotationStyleNameText,
                            tgtAnnotationStyleName, newAnnotationStyleName,
                            SyncStatus.Deleted, attrInfoTag).Remark = 
                                                        PlantToolsResources.AttributeDeleteRemark;
                defAnnotationStyleName = newAnnotationStyleName;
            }
            else if (!srcAnnotationStyleNameInherited && tgtAnnotationStyleNameInherited)
            {
                if (srcAnnotationStyleName != tgtAnnotationStyleName)
                {
                    // An empty source name, missing annotations being added, or an annotation
                    // already available in the target lets the source value be written.
                    if (string.IsNullOrEmpty(srcAnnotationStyleName) ||
                        this.AreMissingAnnotationsAdded ||
                        tgtSyncProject.IsAnnotationAvailableForClass(tgtClass, srcAnnotationStyleName))
                    {
                        ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                                ClassAttributeInfo.ClassAttributeType.AnnotationStyleName,
                                                srcAnnotationStyleName);
                        si.AddModifiedField(PlantToolsResources.AnnotationStyleNameText,
                                            tgtAnnotationStyleName, srcAnnotationStyleName,
                                            attrInfoTag);
                        defAnnotationStyleName = srcAnnotationStyleName;
                    }
                    else
                    {
                        si.AddNotModifiedField(
                                PlantToolsResources.AnnotationStyleNameText,
                                tgtAnnotationStyleName).Warning =
                            string.Format(PlantToolsResources.AnnotationNotAvailableInTarget,
                                          srcAnnotationStyleName);
                        defAnnotationStyleName = tgtAnnotationStyleName;
                    }
                }
                else
                {
                    ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                         ClassAttributeInfo.ClassAttributeType.AnnotationStyleName,
                                         srcAnnotationStyleName);
                    si.AddModifiedField(
                                PlantToolsResources.AnnotationStyleNameText,
                                tgtAnnotationStyleName,
                                srcAnnotationStyleName, attrInfoTag).Remark =
                                                                PlantToolsResources.AttributeOverwriteRemark;
                    defAnnotationStyleName = srcAnnotationStyleName;
                }
            }
            else
            {
                if (srcAnnotationStyleName != tgtAnnotationStyleName)
                {
                    if (string.IsNullOrEmpty(srcAnnotationStyleName) ||
                        this.AreMissingAnnotationsAdded ||
                        tgtSyncProject.IsAnnotationAvailableForClass(tgtClass, srcAnnotationStyleName))
                    {
                        ClassAttributeInfo attrInfoTag = new ClassAttributeInfo(
                                                ClassAttributeInfo.ClassAttributeType.AnnotationStyleName,
                                                srcAnnotationStyleName);
                        si.AddModifiedField(
                            PlantToolsResources.AnnotationStyleNameText,
                            tgtAnnotationStyleName, srcAnnotationStyleName, attrInfoTag);
                        defAnnotationStyleName = srcAnnotationStyleName;
                    }
                    else
                    {
                        si.AddNotModifiedField(
                                PlantToolsResources.AnnotationStyleNameText,
                                tgtAnnotationStyleName).Warning =
                            string.Format(PlantToolsResources.AnnotationNotAvailableInTarget,
                                          srcAnnotationStyleName);
                        defAnnotationStyleName = tgtAnnotationStyleName;
                    }
                }
                else
                {
                    si.AddNotModifiedField(PlantToolsResources.AnnotationStyleNameText, tgtAnnotationStyleName);
                    defAnnotationStyleName = tgtAnnotationStyleName;
                }
            }
            // Add throws if this class was already recorded.
            m_classesAnnotationsMap.Add(tgtClass.Name, defAnnotationStyleName);
        }

        /// <summary>
        /// Compares the properties of a matched class. Each target property is matched to a source
        /// property of the same name unless the source inherits it while the target declares it
        /// itself; in that case it is handled as if absent from the source. Matched properties,
        /// when overwriting, are compared attribute by attribute if their types are equal, or
        /// replaced by a Deleted and New pair without checkboxes if the types differ. Unmatched
        /// target properties are Deleted or kept according to RemoveItemsNotInSource. Source-only
        /// properties are added as New when AddMissingItems is set.
        /// </summary>
        private void PresyncProperties(Project srcProject, Project tgtProject,
                                      IClassDefinition srcClass,
                                      IClassDefinition tgtClass,
                                      SyncItem si,
                                      OptionsSyncInfo propsSyncInfo)
        {
            SyncPlantProject tgtSyncPrj = m_prjSyncer.TargetProject;
            SyncPlantProject srcSyncPrj = m_prjSyncer.SourceProject;

            foreach (IClassPropertyDefinition tgtPropDef in tgtClass.Properties)
            {
                PropertyInfo pi = null;
                string tgtDisplayName = tgtSyncPrj.GetPropertyLocalizedName(tgtPropDef);
                string tag = PlantToolsResources.PropertyText;
                if (tgtPropDef.IsInherited)
                    tag = "*" + tag;

                bool addToSrc = false;
                IClassPropertyDefinition srcPropDef = null;
                if (srcClass.HasProperty(tgtPropDef.Name))
                {
                    srcPropDef = srcClass.GetProperty(tgtPropDef.Name);
                    // Example: the target class declares "Size" itself, but the source class
                    // inherits "Size" from its base. addToSrc stays false, so the target's own
                    // property counts as not in the source.
                    if (!srcPropDef.IsInherited || tgtPropDef.IsInherited)
                        addToSrc = true;
                }

                SyncItemField field = null;
                if (addToSrc)
                {
                    pi = new PropertyInfo(srcPropDef, tgtPropDef);

                    if (propsSyncInfo.OverwriteExistingItems)
                    {
                        // Ordinal, case-sensitive comparison of the property type strings.
                        if (string.Equals(srcPropDef.PropertyType, tgtPropDef.PropertyType))
                        {
                            field = si.AddNotModifiedField(tag, tgtPropDef.Name, pi);
                            PresyncPropertyAttributes(srcProject, tgtProject, srcPropDef, tgtPropDef, field);
                        }
                        else
                        {
                            // delete the existing field and disable it
                            if (!tgtPropDef.IsInherited)
                                pi = new PropertyInfo(null, tgtPropDef);
                            else
                                pi = null;
                            field = si.AddDeletedField(tag, tgtPropDef.Name, pi);
                            field.Warning = PlantToolsResources.DifferentPropertyType2;
                            // Neither field of a type change can be unchecked; the pair is applied
                            // as a unit, deleting in the second pass and adding in the third.
                            field.HasCheckBox = false;
                            
                            // add new field (PropType different as existing or as "not modified" field)
                            string newDisplayName = srcSyncPrj.GetPropertyLocalizedName(srcPropDef);
                            // The New half uses a fresh PropertyInfo with only the source side, so
                            // it is created from the source definition.
                            PropertyInfo pi1 = new PropertyInfo(srcPropDef, null);
                            field = si.AddNewField(tag, srcPropDef.Name, pi1);
                            field.Warning = PlantToolsResources.DifferentPropertyType2;
                            field.HasCheckBox = false;
                            CheckNewPropertyAttributes(srcPropDef, newDisplayName, field);
                        }
                    }
                    else
                    {
                        field = si.AddNotModifiedField(tag, tgtPropDef.Name, pi);
                    }
                }
                else
                {
                    // Without a PropertyInfo, an inherited target property marked Deleted is
                    // display-only.
                    if (propsSyncInfo.RemoveItemsNotInSource)
                    {
                        if (!tgtPropDef.IsInherited)
                            pi = new PropertyInfo(null, tgtPropDef);
                        field = si.AddDeletedField(tag, tgtPropDef.Name, pi);
                    }
                    else
                    {
                        // A PropertyInfo is attached here even though the field is NotModified;
                        // Synchronize ignores NotModified fields.
                        pi = new PropertyInfo(null, tgtPropDef);
                        field = si.AddNotModifiedField(tag, tgtPropDef.Name, pi);
                    }
                }

                // If inherited, do not allow to sync it
                if (tgtPropDef.IsInherited)
                    field.HasCheckBox = false;
            }

            // Source properties missing from the target are added; inherited ones are shown
            // without a checkbox, since their base class provides them.
            if (propsSyncInfo.AddMissingItems)
            {
                foreach (IClassPropertyDefinition srcPropDef in srcClass.Properties)
                {
                    string tag = PlantToolsResources.PropertyText;
                    if (srcPropDef.IsInherited)
                        tag = "*" + tag;

                    if (!tgtClass.HasProperty(srcPropDef.Name))
                    {
                        string srcDisplayName = srcSyncPrj.GetPropertyLocalizedName(srcPropDef);
                        PropertyInfo pi = new PropertyInfo(srcPropDef, null);
                        SyncItemField field = si.AddNewField(tag, srcPropDef.Name, pi);
                        // If inherited, do not allow to sync it
                        if (srcPropDef.IsInherited)
                            field.HasCheckBox = false;

                        CheckNewPropertyAttributes(srcPropDef, srcDisplayName, field);
                    }
                }
            }
        }

        /// <summary>
        /// Builds New subfields (old value null) for each attribute that the source property
        /// defines itself, and records selection-list and default-value entries for derived
        /// classes. A selection-list property resolves an inherited list name and default value
        /// through the base class's map entries. Other properties get a default value subfield only
        /// when they define it themselves. A property with an acquisition rule in the source gets a
        /// New acquisition subfield.
        /// </summary>
        private void CheckNewPropertyAttributes(IClassPropertyDefinition srcPropDef, 
                                                string srcDisplayName,
                                                SyncItemField field)
        {
            PropertyAttributeInfo attrInfoTag;
            if (!srcPropDef.IsDisplayNameAttributeInherited)
            {
                attrInfoTag = new PropertyAttributeInfo(
                                    PropertyAttributeInfo.PropertyAttributeType.DisplayName,
                                    srcDisplayName);
                field.AddSubField(PlantToolsResources.DisplayNameText,
                                 null,
                                 srcDisplayName, SyncStatus.New, attrInfoTag);
            }

            // The ReadOnly value is shown as "True" or "False"; the attribute info carries the
            // bool itself.
            bool readonlyStatus = srcPropDef.ReadOnly;
            string readOnly = readonlyStatus.ToString();
            if (!srcPropDef.IsReadOnlyInherited)
            {
                attrInfoTag = new PropertyAttributeInfo(
                                        PropertyAttributeInfo.PropertyAttributeType.ReadOnly,
                                        srcPropDef.ReadOnly);
                field.AddSubField(PlantToolsResources.ReadOnlyText,
                                 null, readOnly,
                                     SyncStatus.New, attrInfoTag);
            }

            bool hidden = srcPropDef.Hidden;
            // The variable is reused to hold visibility, the inverse of Hidden. For example,
            // Hidden true is shown as Visible "False", while the attribute info keeps Hidden true,
            // which is what SyncPropertyAttributes writes.
            readonlyStatus = !hidden;
            string visible = readonlyStatus.ToString();
            if (!srcPropDef.IsHiddenAttributeInherited)
            {
                attrInfoTag = new PropertyAttributeInfo(
                                      PropertyAttributeInfo.PropertyAttributeType.Hidden,
                                      hidden);
                field.AddSubField(PlantToolsResources.VisibleText,
                                 null, visible,
                                     SyncStatus.New, attrInfoTag);
            }

            string description = srcPropDef.Description;
            if (!srcPropDef.IsDescriptionInherited)
            {
                attrInfoTag = new PropertyAttributeInfo(
                                      PropertyAttributeInfo.PropertyAttributeType.Description,
                                      description);
                field.AddSubField(PlantToolsResources.DescriptionText,
                                 null, description,
                                     SyncStatus.New, attrInfoTag);
            }

            // Both regular and symbol picklist columns take the selection-list path.
            if (srcPropDef.IsRegularPickListColumn || srcPropDef.IsSymbolPickListColumn)
            {
                string selectionListValue = srcPropDef.GetPicklistName();

                string newSelectionListValue = selectionListValue;
                // The base class key is the base class name plus the property name; for example,
                // base "Valve" and property "Size" give "ValveSize".
                if (srcPropDef.ClassDefinition.BaseClass != null &&
                   m_propSelListMap.ContainsKey(srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name))
                    newSelectionListValue = m_propSelListMap[srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name];

                string definedselectionListValue;
                // An inherited list name takes the base class's recorded value and adds no
                // subfield.
                if (srcPropDef.IsSelectionListTypeInherited)
                {
                    definedselectionListValue = newSelectionListValue;
                }
                else
                {
                    attrInfoTag = new PropertyAttributeInfo(
                                           PropertyAttributeInfo.PropertyAttributeType.SelectionList,
                                           selectionListValue);
                    field.AddSubField(PlantToolsResources.SelectionList,
                                     null, selectionListValue,
                                     SyncStatus.New, attrInfoTag);
                    definedselectionListValue = selectionListValue;
                }

                // Add throws if this class and property pair was already recorded.
                m_propSelListMap.Add(srcPropDef.ClassDefinition.Name + srcPropDef.Name, definedselectionListValue);

                // A default value is tracked only when the property resolves to a list; otherwise
                // an empty default is recorded.
                if (!string.IsNullOrEmpty(definedselectionListValue))
                {
                    string existingDefValue = string.Empty;
                    if (srcPropDef.ClassDefinition.BaseClass != null &&
                        m_propDefValueSelListMap.ContainsKey(srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name))
                        existingDefValue = m_propDefValueSelListMap[srcPropDef.ClassDefinition.BaseClass.Name + srcPropDef.Name];

                    string defVal = srcPropDef.DefaultValue;
                    string definedDefValue;
                    // An inherited default takes the base's recorded default, or an empty string
                    // when the base has no entry.
                    if (srcPropDef.IsDefaultValueInherited)
                        definedDefValue = existingDefValue;
                    else
                    {
                        attrInfoTag =
                            new PropertyAttributeInfo(
                                    PropertyAttributeInfo.PropertyAttributeType.DefaultValue,
                                    defVal);
                        field.AddSubField(PlantToolsResources.DefaultValueText,
                                        null, defVal,
                                        SyncStatus.New, attrInfoTag);
                        definedDefValue = defVal;
                    }
                    m_propDefValueSelListMap.Add(srcPropDef.ClassDefinition.Name + srcPropDef.Name, definedDefValue);
                }
                else
                    m_propDefValueSelListMap.Add(srcPropDef.ClassDefinition.Name + srcPropDef.Name, string.Empty);
            }
            else if (!srcPropDef.IsDefaultValueInherited)
            {
                attrInfoTag =
                    new PropertyAttributeInfo(
                            PropertyAttributeInfo.PropertyAttributeType.DefaultValue,
                            srcPropDef.DefaultValue);
                field.AddSubField(PlantToolsResources.DefaultValueText,
                                null, srcPropDef.DefaultValue,
                                SyncStatus.New, attrInfoTag);
            }

            // Checks the source project for an acquisition rule targeting this property; a null
            // target makes PresyncAcquisitionRules emit a New subfield.
            if (m_prjSyncer.SourceProject.PnIdProjectPart.IsAcquisitionProperty(srcPropDef.ClassDefinition.Name,
                                                                                srcPropDef.Name))
            {
                this.PresyncAcquisitionRules(srcPropDef, null, field);
            }
        }

        /// <summary>
        /// performs a synchronization including modified and new items but not deleted classes
        /// </summary>
        /// <param name="syncItem"></param>
        /// <param name="syncNewClasses"></param>
        /// <param name="syncDeletedFields"></param>
        private void SynchronizeNonDeletedItem(SyncItem syncItem, bool syncNewClasses, bool syncDeletedFields)
        {
            // if it is disabled just return
            if (syncItem.DisabledFromPresnc)
                return;

            // Runs once per pass for each item, recursing into children; the two flags select
            // which work a pass does. Pass one (new classes) creates New classes with their
            // fields. Pass two (deleted fields) acts only on Deleted fields of Modified classes.
            // Pass three applies New and Modified fields of Modified classes. Class items with
            // other statuses are only recursed through.
            SyncPlantProject srcSyncProject = m_prjSyncer.SourceProject;
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;

            IClassDefinition srcRootClass = srcSyncProject.GetRootClassDefinition();
            IClassDefinition tgtRootClass = tgtSyncProject.GetRootClassDefinition();
            
            // An item without ClassInfo returns before the recursion below, so its children are
            // not visited either.
            ClassInfo ci = syncItem.Tag as ClassInfo;
            if (ci == null)
                return;

            switch (syncItem.Status)
            {
                case SyncStatus.New:
                    // New classes are created only in the first pass; later passes fall through to
                    // the recursion.
                    if (!syncNewClasses)
                        break;
                    // create it
                    IClassDefinition newClass = ci.SourceClassDef;
                    // The target parent is looked up by the source base class name. Because
                    // parents are handled before their children, a parent that was itself new has
                    // already been created. If no parent is found, the class is not created, but
                    // its children are still visited.
                    IClassDefinition newClassParent = tgtRootClass.GetDerivedClassDefinition(newClass.BaseClass.Name);
                    if (newClassParent != null)
                    {
                        newClassParent.AddNewClass(newClass);

                        // The created definition is fetched again by name, and all further changes
                        // are made to it.
                        IClassDefinition newTgtClass = newClassParent.GetDerivedClassDefinition(newClass.Name);

                        // load attributes and properties
                        if (syncItem.Fields.Count > 0)
                        {
                            //add attributes like annotation, tag, etc...            
                            foreach (SyncItemField si in syncItem.Fields)
                            {
                                // Fields the user unchecked are skipped.
                                if (si.DisabledFromPresnc) continue;
                                ClassAttributeInfo attrInfoTag = si.Tag as ClassAttributeInfo;
                                if (attrInfoTag != null)
                                {
                                    // Only fields carrying ClassAttributeInfo are applied;
                                    // inherited attributes were added without a tag and are
                                    // skipped.
                                    this.SyncClassAttributes(newTgtClass, attrInfoTag, si.Status);
                                }

                                //add property
                                PropertyInfo pi = si.Tag as PropertyInfo;
                                if (pi != null)
                                {
                                    IClassPropertyDefinition tgtPropDef = null;
                                    // New properties are created from the source definition;
                                    // inherited (NotModified) properties are skipped, since the
                                    // target base class provides them.
                                    if (si.Status == SyncStatus.New)
                                        tgtPropDef = newTgtClass.AddNewProperty(pi.SourcePropertyDef);
                                    else if(si.Status == SyncStatus.Modified)
                                        tgtPropDef  = newTgtClass.GetProperty(pi.SourcePropertyDef.Name);

                                    if (null!=tgtPropDef)
                                        this.SyncPropertyAttributes(pi.SourcePropertyDef, tgtPropDef, si);
                                }

                                StyleInfo styleInfoTag = si.Tag as StyleInfo;
                                // Only New styles and tags are copied for a new class, and the
                                // symbol style drawing is flagged.
                                if (styleInfoTag != null && si.Status == SyncStatus.New)
                                {
                                    m_symbolStyleDwgModified = true;
                                    StyleTagUtils.CopyStyle(styleInfoTag.Name, styleInfoTag.StyleType, srcSyncProject.SymbolStyleDb,
                                        tgtSyncProject.SymbolStyleDb);
                                }

                                ClassTagInfo tagInfoTag = si.Tag as ClassTagInfo;
                                if (tagInfoTag != null && si.Status == SyncStatus.New)
                                {
                                    m_symbolStyleDwgModified = true;
                                    StyleTagUtils.CopyTag(tagInfoTag.Name, srcSyncProject.SymbolStyleDb,
                                            tgtSyncProject.SymbolStyleDb);
                                }
                            }
                        }
                    }
                    break;
                case SyncStatus.Modified:
                    // Skipped in the first pass, and for items without fields.
                    if (syncNewClasses || syncItem.Fields.Count <= 0)
                        break;

                    // Both definitions are looked up again by class name; if either is missing,
                    // the fields are ignored but children are still visited.
                    IClassDefinition tgtClass2 = tgtRootClass.GetDerivedClassDefinition(ci.Name);
                    IClassDefinition srcClass = srcRootClass.GetDerivedClassDefinition(ci.Name);

 
                    if (tgtClass2 != null && srcClass != null)
                    {
                            //add attributes like annotation, tag, etc...            
                            foreach (SyncItemField si in syncItem.Fields)
                            {
                                if (si.DisabledFromPresnc) continue;
                                PropertyInfo pi = si.Tag as PropertyInfo;
                                StyleInfo siTag = si.Tag as StyleInfo;
                                ClassTagInfo tagInfoTag = si.Tag as ClassTagInfo;

                                ClassAttributeInfo attrInfoTag = si.Tag as ClassAttributeInfo;
                                // Class attributes are applied before the status switch, so for a
                                // Modified class they run in both the second and the third pass.
                                if (attrInfoTag != null)
                                {
                                    this.SyncClassAttributes(tgtClass2, attrInfoTag, si.Status);
                                }

                                switch (si.Status)
                                {
                                    case SyncStatus.New:
                                        // New fields wait for the third pass; continue moves on to
                                        // the next field.
                                        if (syncDeletedFields)
                                            continue;
                                        if (pi != null)
                                        {
                                            IClassPropertyDefinition tgtPropDef = tgtClass2.AddNewProperty(pi.SourcePropertyDef);
                                            this.SyncPropertyAttributes(pi.SourcePropertyDef, tgtPropDef, si);
                                            // When a property named "Tag" (any case) is added, the
                                            // target table is prepared for tagging. The column is
                                            // made non-removable, a PnPTagFormat table attribute
                                            // is added if none exists, the column is enlisted in
                                            // the tag registry, and then any TagFormatName
                                            // attribute fields of the class are applied again. Any
                                            // exception in this block is caught and discarded, and
                                            // processing continues with the next field.
                                            if (string.Equals(pi.SourcePropertyDef.Name, "Tag", StringComparison.OrdinalIgnoreCase))
                                            {
                                                try
                                                {
                                                    Project tgtProject = this.m_prjSyncer.TargetProject.PnIdProjectPart;
                                                    PnPObjectsDbMgd.PnPTable table =
                                                        tgtProject.DataLinksManager.GetPnPDatabase().Tables[tgtClass2.Name];

                                                    //make it unremovable
                                                    table.SetColumnAttribute(pi.SourcePropertyDef.Name, "ISREMOVABLE", "false");
                                                    StringCollection attributeNames = table.GetTableAttributeNames();
                                                    bool present = false;
                                                    for (int j = 0; j < attributeNames.Count; j++)
                                                    {
                                                        string elem = attributeNames[j];
                                                        // Searches the table attributes for one whose type
                                                        // is "PnPTagFormat", compared case-insensitively.
                                                        if (!string.IsNullOrEmpty(elem) && 0 == string.Compare(table.GetTableAttributeType(elem), "PnPTagFormat", true))
                                                        {
                                                            present = true;
                                                            break;
                                                        }
                                                    }
                                                    if (!present)
                                                    {
                                                        // Adds the attribute with a single-space value.
                                                        table.SetTableAttribute("TagFormatName", " ", "PnPTagFormat");
                                                    }
                                                    string regName = tgtProject.GetTagRegistryName(table.Name, "Tag");
                                                    tgtProject.DataLinksManager.EnlistColumnInTagRegistry(regName, table.Name, "Tag");

                                                    // Re-applies the tag format attribute now that the
                                                    // table can carry it.
                                                    foreach (SyncItemField si2 in syncItem.Fields)
                                                    {
                                                        if (si2.DisabledFromPresnc) continue;
                                                        ClassAttributeInfo attrInfoTag2 = si2.Tag as ClassAttributeInfo;
                                                        if (attrInfoTag2 != null && attrInfoTag2.ClassAttribute == ClassAttributeInfo.ClassAttributeType.TagFormatName)
                                                        {
                                                            //modify underlying table
                                                            this.SyncClassAttributes(tgtClass2, attrInfoTag2, si2.Status);
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }

                                        // New styles are copied whole from the source symbol style
                                        // database.
                                        if (siTag != null)
                                        {
                                            m_symbolStyleDwgModified = true;
                                            StyleTagUtils.CopyStyle(siTag.Name, siTag.StyleType, srcSyncProject.SymbolStyleDb,
                                                                    tgtSyncProject.SymbolStyleDb);
                                        }

                                        if (tagInfoTag != null)
                                        {
                                            m_symbolStyleDwgModified = true;
                                            StyleTagUtils.CopyTag(tagInfoTag.Name, srcSyncProject.SymbolStyleDb,
                                                    tgtSyncProject.SymbolStyleDb);
                                        }

                                        break;
                                    case SyncStatus.Modified:
                                        if (syncDeletedFields)
                                            continue;
                                        // Modified properties update attributes only; the property
                                        // itself already exists in the target.
                                        if (pi != null)
                                        {
                                            SyncPropertyAttributes(
                                               pi.SourcePropertyDef, pi.TargetPropertyDef, si);
                                        }

                                        if (siTag != null)
                                        {
                                            m_symbolStyleDwgModified = true;
                                            // Existing styles are merged using the flags chosen in
                                            // presync: properties, block, or both.
                                            StyleTagUtils.SyncStyle(siTag.Name, siTag.StyleType,
                                                srcSyncProject.SymbolStyleDb,
                                                tgtSyncProject.SymbolStyleDb, siTag.OverwriteProperties, siTag.OverwriteBlock);
                                        }

                                        if (tagInfoTag != null)
                                        {
                                            m_symbolStyleDwgModified = true;
                                            StyleTagUtils.SyncTag(tagInfoTag.Name,
                                                srcSyncProject.SymbolStyleDb,
                                                tgtSyncProject.SymbolStyleDb);
                                        }
                                        break;
                                    case SyncStatus.Deleted:
                                        // Deletions happen only in the second pass, before
                                        // anything is added.
                                        if (syncDeletedFields)
                                        {
                                            // Inherited target properties have no PropertyInfo, so
                                            // nothing is removed for them.
                                            if (pi != null)
                                                RemoveProperty(pi.TargetPropertyDef);

                                            if (siTag != null)
                                            {
                                                m_symbolStyleDwgModified = true;
                                                StyleTagUtils.RemoveStyle(tgtSyncProject.SymbolStyleDb,
                                                    siTag.Name, siTag.StyleType);
                                            }

                                            if (tagInfoTag != null)
                                            {
                                                m_symbolStyleDwgModified = true;
                                                StyleTagUtils.RemoveTag(tgtSyncProject.SymbolStyleDb,
                                                   tagInfoTag.Name);
                                            }
                                        }
                                        break;
                                    case SyncStatus.NotModified:
                                        break;
                                    default:
                                        break;
                                }
                            }
                    }
                    break;
                case SyncStatus.NotModified:
                default:
                    break;
            }

            //recursively call this function for each child of the node
            foreach (SyncItem si in syncItem.Items)
            {
                // Children are visited after the parent in every pass, so a new base class exists
                // before its new derived classes are created.
                SynchronizeNonDeletedItem(si, syncNewClasses, syncDeletedFields);
            }
        }

        /// <summary>
        /// performs a synchronization of deleted items
        /// </summary>
        /// <param name="syncItem"></param>
        private void SynchronizeDeletedItems(SyncItem syncItem)
        {
            // if it is disabled just return
            if (syncItem.DisabledFromPresnc)
                return;

            // Post-order: children are processed before their parent, so derived classes are
            // removed before their base. An unchecked item skips its whole subtree, including any
            // deleted children.
            foreach (SyncItem si in syncItem.Items)
            {
                this.SynchronizeDeletedItems(si);
            }

            if (syncItem.Status == SyncStatus.Deleted)
            {
                // Any deleted class flags the symbol style drawing.
                m_symbolStyleDwgModified = true;
                // Direct cast: a Deleted item must carry ClassInfo with a target definition.
                ClassInfo ci = (ClassInfo)syncItem.Tag;
                m_prjSyncer.TargetProject.RemoveClass(ci.TargetClassDef);
            }
        }

        /// <summary>
        /// Makes sure the picklist a source column refers to exists in the target before the column
        /// is pointed at it. A regular picklist is copied or merged only when the project-level
        /// sync has not already added missing selection lists. A symbol picklist is always handled.
        /// An existing target list gains only the source items whose value it lacks; a missing list
        /// is created with all source items.
        /// </summary>
        private void AddListsIfNeeded(IClassPropertyDefinition srcColumn)
        {
            Project srcProject = this.m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtProject = this.m_prjSyncer.TargetProject.PnIdProjectPart;
            if (srcColumn.IsRegularPickListColumn)
            {
                string pickListName = srcColumn.GetPicklistName();
                // A missing or empty list name means there is nothing to copy.
                if (!m_prjSyncer.AreMissingSelectionListsAdded && !string.IsNullOrEmpty(pickListName))
                {
                    PnPPicklist srcPicklist = null;
                    if (srcProject.Picklists.Contains(pickListName))
                        srcPicklist = (PnPPicklist)srcProject.Picklists[pickListName];

                    PnPPicklist tgtPicklist = null;
                    if (tgtProject.Picklists.Contains(pickListName))
                        tgtPicklist = (PnPPicklist)tgtProject.Picklists[pickListName];

                    if (srcPicklist != null)
                    {
                        if (tgtPicklist != null)
                        {
                            foreach (PnPPicklistItem item in srcPicklist)
                            {
                                // Entries are matched by value; a target item with the same value
                                // but a different description is left unchanged.
                                if (!tgtPicklist.Contains(item.Value))
                                    tgtPicklist.Add(item.Value, item.Description);
                            }
                        }
                        else
                        {
                            // The regular list is created with the source's name and display name.
                            tgtPicklist = tgtProject.Picklists.Add(srcPicklist.Name, srcPicklist.DisplayName);
                            foreach (PnPPicklistItem item in srcPicklist)
                            {
                                tgtPicklist.Add(item.Value, item.Description);
                            }
                        }
                    }
                }
            }

            if (srcColumn.IsSymbolPickListColumn)
            {
                string pickListName = srcColumn.GetPicklistName();
                if (!string.IsNullOrEmpty(pickListName))
                {
                    PnPSymbolPicklist srcPicklist = null;
                    if (srcProject.Picklists.Contains(pickListName))
                        srcPicklist = srcProject.Picklists[pickListName] as PnPSymbolPicklist;

                    PnPSymbolPicklist tgtPicklist = null;
                    if (tgtProject.Picklists.Contains(pickListName))
                        tgtPicklist = tgtProject.Picklists[pickListName] as PnPSymbolPicklist;

                    if (srcPicklist != null)
                    {
                        if (tgtPicklist != null)
                        {
                            foreach (PnPSymbolPicklistItem item in srcPicklist)
                            {
                                if (!tgtPicklist.Contains(item.Value))
                                    tgtPicklist.Add(item.Value, item.SymbolName);
                            }
                        }
                        else
                        {
                            // A symbol list is created from the column's class and property names
                            // and the source list's style, rather than from the list name.
                            tgtPicklist = tgtProject.Picklists.Add(srcColumn.ClassDefinition.Name, srcColumn.Name, srcPicklist.Style);
                            foreach (PnPSymbolPicklistItem item in srcPicklist)
                            {
                                tgtPicklist.Add(item.Value, item.SymbolName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one class attribute change to a target class. For New and Modified, the
        /// attribute is set from NewValue using the boxed type chosen in presync. For Deleted, the
        /// class's own attribute is removed so it inherits from its base. NotModified changes
        /// nothing. A Deleted display name or palette item has no case and does nothing.
        /// </summary>
        private void SyncClassAttributes(IClassDefinition tgtClassDef,
                                         ClassAttributeInfo attrInfoTag,
                                         SyncStatus syncStatus)
        {
            SyncPlantProject tgtPrj = this.m_prjSyncer.TargetProject;
            SyncPlantProject srcPrj = this.m_prjSyncer.SourceProject;

            try
            {
                switch (syncStatus)
                {
                    case SyncStatus.Modified:
                    case SyncStatus.New:
                        switch (attrInfoTag.ClassAttribute)
                        {
                            case ClassAttributeInfo.ClassAttributeType.AnnotationStyleName:
                                tgtClassDef.AnnotationStyleName = (string)attrInfoTag.NewValue;
                                break;
                            case ClassAttributeInfo.ClassAttributeType.Substitution:
                                tgtClassDef.Substitution = (bool)attrInfoTag.NewValue;
                                break;
                            case ClassAttributeInfo.ClassAttributeType.SupportedStandards:
                                tgtClassDef.SupportedStandards = (uint)attrInfoTag.NewValue;
                                break;
                            case ClassAttributeInfo.ClassAttributeType.DisplayName:
                                // The display name goes to the localized class string table first;
                                // DisplayName is set directly only when that call returns false.
                                if (!m_prjSyncer.TargetProject.SetOrAddLocalizedString(
                                    AppStringTableReader.StringTableType.Classes, tgtClassDef.Name, null,
                                    (string)attrInfoTag.NewValue))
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
                                // A palette entry needs a base class; it is keyed by base and
                                // class name and uses the target class's current graphical style,
                                // so that style must already have been written.
                                if (tgtClassDef.BaseClass != null)
                                {
                                    string srcGUID = (string)attrInfoTag.NewValue;
                                    tgtPrj.AddUpdateClassInSubstitutionPalette(tgtClassDef.BaseClass.Name,
                                                                               tgtClassDef.Name,
                                                                               tgtClassDef.GraphicalStyleName,
                                                                               srcGUID);
                                }
                                break;
                            default:
                                break;
                        }
                        break;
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
                            default:
                                break;
                        }

                        break;
                    case SyncStatus.NotModified:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes a property from the target project, including its acquisition rule and symbol list
        /// </summary>
        /// <param name="propDef">The property to remove</param>
        private void RemoveProperty(IClassPropertyDefinition propDef)
        {
            // Removes a target property along with its acquisition rule and any symbol picklists
            // built on it. If the data links manager or the database is unavailable, the method
            // returns after the acquisition step and the property itself is not removed.
            Project tgtProject = m_prjSyncer.TargetProject.PnIdProjectPart;
            if (tgtProject.IsAcquisitionProperty(propDef.ClassDefinition.Name, propDef.Name))
                tgtProject.RemoveAcquisitionDefinition(new PnPObjectProperty(propDef.ClassDefinition.Name, propDef.Name));

            Autodesk.ProcessPower.DataLinks.DataLinksManager dlm = tgtProject.DataLinksManager;
            if (dlm == null)
                return;

            PnPObjectsDbMgd.PnPDatabase pnpDB = dlm.GetPnPDatabase();
            if (pnpDB == null)
                return;

            // Symbol picklists are removed for this table and all its derived tables before the
            // property is dropped.
            RemoveSymbolsList(tgtProject, pnpDB, propDef.ClassDefinition.Name, propDef.Name);
            propDef.ClassDefinition.RemoveProperty(propDef);
        }

        /// <summary>
        /// Compares one matched property attribute by attribute. Description, visibility, read-only
        /// and display name are always compared. If the types differ, the default value is shown
        /// with a warning and nothing else is compared. If the source property has an acquisition
        /// rule, only that rule is compared and default and list values are skipped. Otherwise a
        /// target-only rule is marked for deletion, and then the selection list and default value,
        /// or the plain default value, are compared.
        /// </summary>
        private void PresyncPropertyAttributes(Project srcProject,
                                              Project tgtProject,
                                              IClassPropertyDefinition srcPropDef,
                                              IClassPropertyDefinition tgtPropDef,
                                              SyncItemField field)
        {
            // Description
            PresyncDescriptionAttribute(srcPropDef, tgtPropDef, field);

            // Visible
            PresyncVisibleAttribute(srcPropDef, tgtPropDef, field);

            // ReadOnly
            PresyncReadOnlyAttribute(srcPropDef, tgtPropDef, field);

            PresyncDisplayNameAttribute(srcPropDef, tgtPropDef, field);

            if (srcPropDef.PropertyType != tgtPropDef.PropertyType)
            {
                SyncItemField fieldName =
                    field.AddSubField(PlantToolsResources.DefaultValueText,
                                      tgtPropDef.DefaultValue,
                                      srcPropDef.DefaultValue,
                                      SyncStatus.NotModified);
                fieldName.Warning = PlantToolsResources.DifferentPropertyType;
                return;
            }

            bool srcIsAcqProperty = srcProject.IsAcquisitionProperty(
                srcPropDef.ClassDefinition.Name,
                srcPropDef.Name);
            bool tgtIsAcqProperty = tgtProject.IsAcquisitionProperty(
                tgtPropDef.ClassDefinition.Name,
                tgtPropDef.Name);

            // A source acquisition rule takes over: the default value and selection list are left
            // out of the comparison.
            if (srcIsAcqProperty)
            {
                PresyncAcquisitionRules(srcPropDef, tgtPropDef, field);
                return;
            }
            else if (tgtIsAcqProperty)
            {
                // Only the target has a rule, so a Deleted subfield is added and the remaining
                // comparison continues.
                PresyncAcquisitionRules(srcPropDef, tgtPropDef, field);
            }

            if (srcPropDef.IsRegularPickListColumn || srcPropDef.IsSymbolPickListColumn)
            {
                string newTgtPickListName = this.PresyncSelectionListValueProperty(srcPropDef, tgtPropDef, field);
                // The list name is resolved before the default value, which is checked against it.
                this.PresyncDefaultValueForSelectionListProperty(srcPropDef, tgtPropDef, field, newTgtPickListName);
            }
            else
            {
                this.PresyncDefaultValueForCommonProperty(srcPropDef, tgtPropDef, field);
            }
        }

        /// <summary>
        /// Emits at most one acquisition subfield. Both rules present and unequal gives Modified; a
        /// source rule only gives New; a target rule only gives Deleted. Equal rules or no rules
        /// add nothing. tgtPropDef is null for new properties, which always takes the New path when
        /// the source has a rule. The displayed value is each rule's SourceProperty as text.
        /// </summary>
        private void PresyncAcquisitionRules(IClassPropertyDefinition srcPropDef,
                                             IClassPropertyDefinition tgtPropDef,
                                             SyncItemField field)
        {
            Project srcProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            PnPAcquisitionDefinition srcAcquisitionDef = GetAcquisitionDefinition(srcProject, srcPropDef);
            PnPAcquisitionDefinition tgtAcquisitionDef = null;
            if (null != tgtPropDef)
                tgtAcquisitionDef = GetAcquisitionDefinition(tgtProject, tgtPropDef);

            if (srcAcquisitionDef != null && tgtAcquisitionDef != null)
            {
                if (!AreAcquisitionRulesEqual(srcAcquisitionDef, tgtAcquisitionDef))
                {
                    PropertyAttributeInfo attributeInfoTag =
                         new PropertyAttributeInfo(
                                PropertyAttributeInfo.PropertyAttributeType.Acquisition, srcAcquisitionDef);
                    field.AddSubField(
                        PlantToolsResources.AqcuisitionRuleText,
                        tgtAcquisitionDef.SourceProperty.ToString(),
                        srcAcquisitionDef.SourceProperty.ToString(),
                        SyncStatus.Modified,
                        attributeInfoTag);
                }
            }
            else if (srcAcquisitionDef != null && tgtAcquisitionDef == null)
            {
                PropertyAttributeInfo attributeInfoTag =
                       new PropertyAttributeInfo(
                               PropertyAttributeInfo.PropertyAttributeType.Acquisition, srcAcquisitionDef);
                field.AddSubField(
                    PlantToolsResources.AqcuisitionRuleText,
                    null,
                    srcAcquisitionDef.SourceProperty.ToString(),
                    SyncStatus.New,
                    attributeInfoTag);
            }
            else if (srcAcquisitionDef == null && tgtAcquisitionDef != null)
            {
                PropertyAttributeInfo attributeInfoTag =
                       new PropertyAttributeInfo(
                               PropertyAttributeInfo.PropertyAttributeType.Acquisition, tgtAcquisitionDef);
                field.AddSubField(
                    PlantToolsResources.AqcuisitionRuleText,
                    tgtAcquisitionDef.SourceProperty.ToString(),
                    null,
                    SyncStatus.Deleted,
                    attributeInfoTag);
            }
        }

        /// <summary>
        /// Default value comparison for properties without a selection list, following the four-way
        /// inheritance rule. Case one still emits a subfield without a tag, so the value is shown
        /// but not written. Case three always writes the source value and adds the overwrite remark
        /// when the values already match.
        /// </summary>
        private void PresyncDefaultValueForCommonProperty(IClassPropertyDefinition srcPropDef,
                                                          IClassPropertyDefinition tgtPropDef,
                                                          SyncItemField field)
        {
            string srcDefValue = srcPropDef.DefaultValue;
            string tgtDefValue = tgtPropDef.DefaultValue;
            bool srcDefValueInherited = srcPropDef.IsDefaultValueInherited;
            bool tgtDefValueInherited = tgtPropDef.IsDefaultValueInherited;

            if (srcDefValueInherited && tgtDefValueInherited)
            {
                if (srcDefValue != tgtDefValue)
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        tgtDefValue, srcDefValue,
                        SyncStatus.Modified);
                else
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        tgtDefValue, srcDefValue,
                        SyncStatus.NotModified);
            }
            else if (srcDefValueInherited && !tgtDefValueInherited)
            {
                // A null value with Deleted makes SyncPropertyAttributes call
                // RemoveDefaultValueAttribute.
                PropertyAttributeInfo attributeInfoTag =
                    new PropertyAttributeInfo(
                            PropertyAttributeInfo.PropertyAttributeType.DefaultValue,
                            null);
                field.AddSubField(PlantToolsResources.DefaultValueText,
                                  tgtDefValue, srcDefValue,
                                  SyncStatus.Deleted, attributeInfoTag).Remark =
                                                        PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcDefValueInherited && tgtDefValueInherited)
            {
                PropertyAttributeInfo attributeInfoTag =
                     new PropertyAttributeInfo(
                             PropertyAttributeInfo.PropertyAttributeType.DefaultValue,
                             srcDefValue);
                field.AddSubField(PlantToolsResources.DefaultValueText,
                                  tgtDefValue, srcDefValue,
                                  SyncStatus.Modified, attributeInfoTag).Remark =
                    srcDefValue == tgtDefValue ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcDefValue != tgtDefValue)
                {
                    PropertyAttributeInfo attributeInfoTag =
                          new PropertyAttributeInfo(
                                  PropertyAttributeInfo.PropertyAttributeType.DefaultValue,
                                srcDefValue);
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        tgtDefValue, srcDefValue,
                        SyncStatus.Modified, attributeInfoTag);
                }
                else
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        tgtDefValue, srcDefValue,
                        SyncStatus.NotModified);
            }
        }

        /// <summary>
        /// Compares selection list names using the four-way rule and records the resolved name for
        /// derived properties under the class name plus the property name. When inherited, the
        /// compared value is the base class's recorded list, otherwise the source list. The
        /// resolved name is returned.
        /// </summary>
        private string PresyncSelectionListValueProperty(IClassPropertyDefinition srcPropDef,
                                                         IClassPropertyDefinition tgtPropDef,
                                                         SyncItemField field)
        {
            Project srcPnIdPrj = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPnIdPrj = m_prjSyncer.TargetProject.PnIdProjectPart;

            string tgtPickListName = tgtPropDef.GetPicklistName();
            string srcPickListName = srcPropDef.GetPicklistName();
            bool srcSelectionListTypeInherited = srcPropDef.IsSelectionListTypeInherited;
            bool tgtSelectionListTypeInherited = tgtPropDef.IsSelectionListTypeInherited;

            string newTgtPickListName = srcPickListName;
            // Uses the base class of the target property's class to find the inherited list name.
            if (tgtPropDef.ClassDefinition.BaseClass != null &&
               m_propSelListMap.ContainsKey(tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name))
                newTgtPickListName = m_propSelListMap[tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name];

            string definedSelectionListValue;
            if (srcSelectionListTypeInherited && tgtSelectionListTypeInherited)
            {
                if (newTgtPickListName != tgtPickListName)
                {
                    field.AddSubField(
                        PlantToolsResources.SelectionList,
                        tgtPickListName, newTgtPickListName,
                        SyncStatus.Modified);
                    // Shown as a change without a tag, since the target inherits the list through
                    // its base.
                    definedSelectionListValue = newTgtPickListName;
                }
                else
                {
                    field.AddSubField(
                        PlantToolsResources.SelectionList,
                        tgtPickListName, tgtPickListName,
                        SyncStatus.NotModified);
                    definedSelectionListValue = tgtPickListName;
                }
            }
            else if (srcSelectionListTypeInherited && !tgtSelectionListTypeInherited)
            {
                PropertyAttributeInfo attributeInfoTag =
                          new PropertyAttributeInfo(
                                  PropertyAttributeInfo.PropertyAttributeType.SelectionList,
                                  null);
                field.AddSubField(PlantToolsResources.SelectionList,
                                  tgtPickListName, newTgtPickListName,
                                  SyncStatus.Deleted,
                                  attributeInfoTag).Remark = PlantToolsResources.AttributeDeleteRemark;
                definedSelectionListValue = newTgtPickListName;
            }
            else if (!srcSelectionListTypeInherited && tgtSelectionListTypeInherited)
            {
                // The source defines its own list while the target inherits; the source name is
                // always written, with a remark when the names already match.
                PropertyAttributeInfo attributeInfoTag =
                      new PropertyAttributeInfo(
                              PropertyAttributeInfo.PropertyAttributeType.SelectionList,
                              srcPickListName);
                SyncItemField fieldName =
                    field.AddSubField(PlantToolsResources.SelectionList,
                                      tgtPickListName, srcPickListName,
                                      SyncStatus.Modified,
                                      attributeInfoTag);
                definedSelectionListValue = srcPickListName;
                fieldName.Remark = srcPickListName == tgtPickListName
                    ? PlantToolsResources.AttributeOverwriteRemark
                    : string.Empty;
            }
            else
            {
                if (srcPickListName != tgtPickListName)
                {
                    PropertyAttributeInfo attributeInfoTag =
                          new PropertyAttributeInfo(
                                  PropertyAttributeInfo.PropertyAttributeType.SelectionList,
                                  srcPickListName);
                    field.AddSubField(
                        PlantToolsResources.SelectionList,
                        tgtPickListName, srcPickListName,
                        SyncStatus.Modified, attributeInfoTag);
                    definedSelectionListValue = srcPickListName;
                }
                else
                {
                    field.AddSubField(
                        PlantToolsResources.SelectionList,
                        tgtPickListName, srcPickListName,
                        SyncStatus.NotModified);
                    definedSelectionListValue = tgtPickListName;
                }

            }
            // Add throws if this class and property key was already recorded.
            m_propSelListMap.Add(tgtPropDef.ClassDefinition.Name + tgtPropDef.Name, definedSelectionListValue);

            return definedSelectionListValue;
        }

        /// <summary>
        /// Default value comparison for selection-list properties, using the four-way rule. An
        /// inherited value resolves through m_propDefValueSelListMap entries of the base class.
        /// Every outcome is recorded for derived properties under the class name plus the property
        /// name.
        /// </summary>
        private void PresyncDefaultValueForSelectionListProperty(IClassPropertyDefinition srcPropDef, 
                                                                 IClassPropertyDefinition tgtPropDef,
                                                                 SyncItemField field,
                                                                 string newTgtPickListName)
        {
            Project srcPnIdPrj = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPnIdPrj = m_prjSyncer.TargetProject.PnIdProjectPart;

            string srcDefaultValue = srcPropDef.DefaultValue;
            string tgtDefaultValue = tgtPropDef.DefaultValue;
            bool srcDefaultValueInherited = srcPropDef.IsDefaultValueInherited;
            bool tgtDefaultValueInherited = tgtPropDef.IsDefaultValueInherited;

            // Starts from the source default; it is replaced by the base class's recorded default
            // when present.
            string newTgtDefaultValue = srcDefaultValue;
            if (tgtPropDef.ClassDefinition.BaseClass != null &&
               m_propDefValueSelListMap.ContainsKey(tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name))
                newTgtDefaultValue = m_propDefValueSelListMap[tgtPropDef.ClassDefinition.BaseClass.Name + tgtPropDef.Name];

            string definedDefaultValue;
            if (srcDefaultValueInherited && tgtDefaultValueInherited)
            {
                if (newTgtDefaultValue != tgtDefaultValue)
                {
                    field.AddSubField(
                          PlantToolsResources.DefaultValueText,
                          tgtDefaultValue, newTgtDefaultValue,
                          SyncStatus.Modified);
                    definedDefaultValue = newTgtDefaultValue;
                }
                else
                {
                    field.AddSubField(
                          PlantToolsResources.DefaultValueText,
                          tgtDefaultValue, tgtDefaultValue,
                          SyncStatus.NotModified);
                    definedDefaultValue = tgtDefaultValue;
                }
            }
            else if (srcDefaultValueInherited && !tgtDefaultValueInherited)
            {
                PropertyAttributeInfo attributeInfoTag =
                      new PropertyAttributeInfo(
                              PropertyAttributeInfo.PropertyAttributeType.DefaultValue,
                              null);
                field.AddSubField(PlantToolsResources.DefaultValueText,
                                  tgtDefaultValue, newTgtDefaultValue,
                                  SyncStatus.Deleted, attributeInfoTag).Remark = 
                                                        PlantToolsResources.AttributeDeleteRemark;
                definedDefaultValue = newTgtDefaultValue;
            }
            else if (!srcDefaultValueInherited && tgtDefaultValueInherited)
            {
                PropertyAttributeInfo attributeInfoTag =
                      new PropertyAttributeInfo(
                              PropertyAttributeInfo.PropertyAttributeType.DefaultValue,
                              srcDefaultValue);

                if(srcDefaultValue == string.Empty)//if src project List entry is blank then do not sync
                    field.AddSubField(PlantToolsResources.DefaultValueText,
                        tgtDefaultValue, tgtDefaultValue,
                        SyncStatus.NotModified);
                else
                    field.AddSubField(
                            PlantToolsResources.DefaultValueText,
                            tgtDefaultValue, srcDefaultValue,
                            SyncStatus.Modified,
                            attributeInfoTag).Remark =
                                srcDefaultValue == tgtDefaultValue ?
                                    PlantToolsResources.AttributeOverwriteRemark : string.Empty;
                // Recorded even when no change is written, so derived properties compare against
                // the source value.
                definedDefaultValue = srcDefaultValue;
            }
            else
            {
                if (srcDefaultValue != tgtDefaultValue)
                {
                    PropertyAttributeInfo attributeInfoTag =
                          new PropertyAttributeInfo(
                                  PropertyAttributeInfo.PropertyAttributeType.DefaultValue,
                                  srcDefaultValue);
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        tgtDefaultValue, srcDefaultValue,
                        SyncStatus.Modified, attributeInfoTag);
                    definedDefaultValue = srcDefaultValue;
                }
                else
                {
                    field.AddSubField(
                        PlantToolsResources.DefaultValueText,
                        tgtDefaultValue, tgtDefaultValue,
                        SyncStatus.NotModified);
                    definedDefaultValue = tgtDefaultValue;
                }
            }
            // Add throws if this key was already recorded.
            m_propDefValueSelListMap.Add(tgtPropDef.ClassDefinition.Name + tgtPropDef.Name, definedDefaultValue);
        }

        /// <summary>
        /// Compares localized property names; a difference yields a Modified subfield that writes
        /// both the localized string and DisplayName.
        /// </summary>
        private void PresyncDisplayNameAttribute(IClassPropertyDefinition srcPropDef,
                                                IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            SyncPlantProject tgtSyncProject = m_prjSyncer.TargetProject;
            string srcDisplayName = this.m_prjSyncer.SourceProject.GetPropertyLocalizedName(srcPropDef);
            string tgtDisplayName = tgtSyncProject.GetPropertyLocalizedName(tgtPropDef);
            if (srcDisplayName != tgtDisplayName)
            {
                PropertyAttributeInfo attributeInfoTag =
                      new PropertyAttributeInfo(
                              PropertyAttributeInfo.PropertyAttributeType.DisplayName,
                              srcDisplayName);
                field.AddSubField(PlantToolsResources.DisplayNameText, 
                                  tgtDisplayName, srcDisplayName,
                                  SyncStatus.Modified, attributeInfoTag);
            }
            else
                field.AddSubField(PlantToolsResources.DisplayNameText, 
                                  tgtDisplayName, srcDisplayName,
                                  SyncStatus.NotModified);
        }

        /// <summary>
        /// Four-way inheritance rule for the read-only flag, with the bools shown as "True" or
        /// "False".
        /// </summary>
        private static void PresyncReadOnlyAttribute(IClassPropertyDefinition srcPropDef,
                                            IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            bool srcReadOnly = srcPropDef.ReadOnly;
            bool tgtReadOnly = tgtPropDef.ReadOnly;
            string strSrcReadOnly = srcReadOnly.ToString();
            string strTgtReadOnly = tgtReadOnly.ToString();
            bool srcReadOnlyInherited = srcPropDef.IsReadOnlyInherited;
            bool tgtReadOnlyInherited = tgtPropDef.IsReadOnlyInherited;

            if (srcReadOnlyInherited && tgtReadOnlyInherited)
            {
                if (srcReadOnly != tgtReadOnly)
                    field.AddSubField(
                        PlantToolsResources.ReadOnlyText,
                        strTgtReadOnly, strSrcReadOnly,
                        SyncStatus.Modified);
                else
                    field.AddSubField(
                        PlantToolsResources.ReadOnlyText,
                        strTgtReadOnly, strSrcReadOnly,
                        SyncStatus.NotModified);
            }
            else if (srcReadOnlyInherited && !tgtReadOnlyInherited)
            {
                PropertyAttributeInfo attributeInfoTag =
                    new PropertyAttributeInfo(
                            PropertyAttributeInfo.PropertyAttributeType.ReadOnly,
                            null);
                field.AddSubField(PlantToolsResources.ReadOnlyText,
                                  strTgtReadOnly, strSrcReadOnly,
                                  SyncStatus.Deleted, attributeInfoTag).Remark =
                                                        PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcReadOnlyInherited && tgtReadOnlyInherited)
            {
                // The source sets its own read-only flag while the target inherits it; the flag is
                // always written, with the remark when the values already agree.
                PropertyAttributeInfo attributeInfoTag =
                     new PropertyAttributeInfo(
                             PropertyAttributeInfo.PropertyAttributeType.ReadOnly,
                             srcReadOnly);
                field.AddSubField(PlantToolsResources.ReadOnlyText,
                                  strTgtReadOnly, strSrcReadOnly,
                                  SyncStatus.Modified, attributeInfoTag).Remark =
                    srcReadOnly == tgtReadOnly ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcReadOnly != tgtReadOnly)
                {
                    PropertyAttributeInfo attributeInfoTag =
                          new PropertyAttributeInfo(
                                  PropertyAttributeInfo.PropertyAttributeType.ReadOnly,
                                  srcReadOnly);
                    field.AddSubField(
                        PlantToolsResources.ReadOnlyText,
                        strTgtReadOnly, strSrcReadOnly,
                        SyncStatus.Modified, attributeInfoTag);
                }
                else
                    field.AddSubField(
                        PlantToolsResources.ReadOnlyText,
                        strTgtReadOnly, strSrcReadOnly,
                        SyncStatus.NotModified);
            }
        }

        /// <summary>
        /// Four-way rule for the hidden flag; the subfields show visibility (the inverse), while
        /// comparisons and the carried value use Hidden.
        /// </summary>
        private static void PresyncVisibleAttribute(IClassPropertyDefinition srcPropDef, 
                                            IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            bool srcHidden = srcPropDef.Hidden;
            bool tgtHidden = tgtPropDef.Hidden;
            // For example, a hidden source property is shown as Visible "False".
            string strSrcVisible = (!srcHidden).ToString();
            string strTgtVisible = (!tgtHidden).ToString();
            bool srcHiddenInherited = srcPropDef.IsHiddenAttributeInherited;
            bool tgtHiddenInherited = tgtPropDef.IsHiddenAttributeInherited;

            if (srcHiddenInherited && tgtHiddenInherited)
            {
                if (srcHidden != tgtHidden)
                    field.AddSubField(
                        PlantToolsResources.VisibleText,
                        strTgtVisible, strSrcVisible,
                        SyncStatus.Modified);
                else
                    field.AddSubField(
                        PlantToolsResources.VisibleText,
                        strTgtVisible, strSrcVisible,
                        SyncStatus.NotModified);
            }
            else if (srcHiddenInherited && !tgtHiddenInherited)
            {
                PropertyAttributeInfo attributeInfoTag =
                    new PropertyAttributeInfo(
                            PropertyAttributeInfo.PropertyAttributeType.Hidden,
                            null);
                field.AddSubField(PlantToolsResources.VisibleText,
                                  strTgtVisible, strSrcVisible,
                                  SyncStatus.Deleted, attributeInfoTag).Remark =
                                                        PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcHiddenInherited && tgtHiddenInherited)
            {
                PropertyAttributeInfo attributeInfoTag =
                     new PropertyAttributeInfo(
                             PropertyAttributeInfo.PropertyAttributeType.Hidden,
                             srcHidden);
                field.AddSubField(PlantToolsResources.VisibleText,
                                  strTgtVisible, strSrcVisible,
                                  SyncStatus.Modified, attributeInfoTag).Remark =
                    srcHidden == tgtHidden ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcHidden != tgtHidden)
                {
                    PropertyAttributeInfo attributeInfoTag =
                          new PropertyAttributeInfo(
                                  PropertyAttributeInfo.PropertyAttributeType.Hidden,
                                  srcHidden);
                    field.AddSubField(
                        PlantToolsResources.VisibleText,
                        strTgtVisible, strSrcVisible,
                        SyncStatus.Modified, attributeInfoTag);
                }
                else
                    field.AddSubField(
                        PlantToolsResources.VisibleText,
                        strTgtVisible, strSrcVisible,
                        SyncStatus.NotModified);
            }
        }

        /// <summary>
        /// Four-way inheritance rule for the property description; strings are compared with
        /// ordinal equality.
        /// </summary>
        private void PresyncDescriptionAttribute(IClassPropertyDefinition srcPropDef,
                                        IClassPropertyDefinition tgtPropDef, SyncItemField field)
        {
            string srcDescription = srcPropDef.Description;
            string tgtDescription = tgtPropDef.Description;
            bool srcDescriptionInherited = srcPropDef.IsDescriptionInherited;
            bool tgtDescriptionInherited = tgtPropDef.IsDescriptionInherited;

            if (srcDescriptionInherited && tgtDescriptionInherited)
            {
                if (srcDescription != tgtDescription)
                    field.AddSubField(
                        PlantToolsResources.DescriptionText,
                        tgtDescription, srcDescription,
                        SyncStatus.Modified);
                else
                    field.AddSubField(
                        PlantToolsResources.DescriptionText,
                        tgtDescription, srcDescription,
                        SyncStatus.NotModified);
            }
            else if (srcDescriptionInherited && !tgtDescriptionInherited)
            {
                PropertyAttributeInfo attributeInfoTag =
                    new PropertyAttributeInfo(
                            PropertyAttributeInfo.PropertyAttributeType.Description,
                            null);
                field.AddSubField(PlantToolsResources.DescriptionText,
                                  tgtDescription, srcDescription,
                                  SyncStatus.Deleted, attributeInfoTag).Remark 
                                                        = PlantToolsResources.AttributeDeleteRemark;
            }
            else if (!srcDescriptionInherited && tgtDescriptionInherited)
            {
                PropertyAttributeInfo attributeInfoTag =
                     new PropertyAttributeInfo(
                             PropertyAttributeInfo.PropertyAttributeType.Description,
                             srcDescription);
                field.AddSubField(PlantToolsResources.DescriptionText,
                                  tgtDescription, srcDescription,
                                  SyncStatus.Modified, attributeInfoTag).Remark =
                    srcDescription == tgtDescription ? PlantToolsResources.AttributeOverwriteRemark : string.Empty;
            }
            else
            {
                if (srcDescription != tgtDescription)
                {
                    PropertyAttributeInfo attributeInfoTag =
                          new PropertyAttributeInfo(
                                  PropertyAttributeInfo.PropertyAttributeType.Description,
                                  srcDescription);
                    field.AddSubField(
                        PlantToolsResources.DescriptionText,
                        tgtDescription, srcDescription,
                        SyncStatus.Modified, attributeInfoTag);
                }
                else
                    field.AddSubField(
                        PlantToolsResources.DescriptionText,
                        tgtDescription, srcDescription,
                        SyncStatus.NotModified);
            }
        }

        /// <summary>
        /// Two rules are equal when SourceProperty and InitializeOnly match and the relationship
        /// constraints match on source role, target role and relationship type names. Two null
        /// constraints count as equal. A null constraint paired with a non-null one is unequal, by
        /// the reference comparison in the else branch.
        /// </summary>
        private bool AreAcquisitionRulesEqual(PnPAcquisitionDefinition srcAcqDef, PnPAcquisitionDefinition tgtAcqDef)
        {
            if (srcAcqDef.SourceProperty != tgtAcqDef.SourceProperty ||
                srcAcqDef.InitializeOnly != tgtAcqDef.InitializeOnly)
                return false;

            if (srcAcqDef.RelationshipConstraint != null &&
                tgtAcqDef.RelationshipConstraint != null)
            {
                if (srcAcqDef.RelationshipConstraint.SourceRoleName !=
                    tgtAcqDef.RelationshipConstraint.SourceRoleName ||
                    srcAcqDef.RelationshipConstraint.TargetRoleName !=
                    tgtAcqDef.RelationshipConstraint.TargetRoleName ||
                    srcAcqDef.RelationshipConstraint.RelationshipTypeName !=
                    tgtAcqDef.RelationshipConstraint.RelationshipTypeName)
                    return false;
            }
            else if (srcAcqDef.RelationshipConstraint !=
                     tgtAcqDef.RelationshipConstraint)
                return false;
            return true;
        }

        /// <summary>
        /// Applies the attribute subfields of one property field to a target property. Picklists
        /// are added or merged first, so that a list name being set already exists in the target.
        /// Each subfield carrying PropertyAttributeInfo is then applied: New and Modified set the
        /// value, and Deleted removes the target's own attribute so it inherits. Subfields without
        /// a tag are ignored.
        /// </summary>
        private void SyncPropertyAttributes(IClassPropertyDefinition srcPropDef,
                                           IClassPropertyDefinition tgtPropDef,
                                           SyncItemField field)
        {
            Project srcProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            // Runs before any subfield is applied, so SetPicklistName below refers to a list
            // already present in the target.
            AddListsIfNeeded(srcPropDef);

            foreach (SyncItemField field2 in field.SubFields)
            {
                PropertyAttributeInfo attrInfoTag = field2.Tag as PropertyAttributeInfo;
                if (attrInfoTag != null)
                {
                    switch (attrInfoTag.PropertyAttribute)
                    {
                        case PropertyAttributeInfo.PropertyAttributeType.Description:
                            if (field2.Status == SyncStatus.Modified ||
                                field2.Status == SyncStatus.New)
                                tgtPropDef.Description = attrInfoTag.NewValue as string;
                            else if (field2.Status == SyncStatus.Deleted)
                                tgtPropDef.RemoveDescriptionAttribute();
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.Hidden:
                            if (field2.Status == SyncStatus.Modified ||
                                field2.Status == SyncStatus.New)
                                tgtPropDef.Hidden = (bool)attrInfoTag.NewValue;
                            else if (field2.Status == SyncStatus.Deleted)
                                tgtPropDef.RemoveHiddenAttribute();
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.ReadOnly:
                            if (field2.Status == SyncStatus.Modified ||
                                field2.Status == SyncStatus.New)
                                tgtPropDef.ReadOnly = (bool)attrInfoTag.NewValue;
                            else if (field2.Status == SyncStatus.Deleted)
                                tgtPropDef.RemoveReadOnlyAttribute();
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.DefaultValue:
                            if (field2.Status == SyncStatus.Modified ||
                                field2.Status == SyncStatus.New)
                                tgtPropDef.DefaultValue = attrInfoTag.NewValue as string;
                            else if (field2.Status == SyncStatus.Deleted)
                                tgtPropDef.RemoveDefaultValueAttribute();
                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.SelectionList:
                            if (field2.Status == SyncStatus.Modified ||
                                field2.Status == SyncStatus.New)
                            {
                                tgtPropDef.SetPicklistName(attrInfoTag.NewValue as string);
                            }
                            else if (field2.Status == SyncStatus.Deleted)
                                tgtPropDef.RemovePicklistAttribute();
                            break;
                        // A display name is written to the localized string table for the class
                        // and property and also set directly; a Deleted display name does nothing.
                        case PropertyAttributeInfo.PropertyAttributeType.DisplayName:
                            if (field2.Status == SyncStatus.Modified ||
                                field2.Status == SyncStatus.New)
                            {
                                m_prjSyncer.TargetProject.SetOrAddLocalizedString(
                                    AppStringTableReader.StringTableType.Classes,
                                    tgtPropDef.ClassDefinition.Name,
                                    tgtPropDef.Name,
                                    attrInfoTag.NewValue as string);

                                tgtPropDef.DisplayName = attrInfoTag.NewValue as string;
                            }

                            break;
                        case PropertyAttributeInfo.PropertyAttributeType.Acquisition:
                            // The source rule is read again from the source project, not taken
                            // from NewValue.
                            PnPAcquisitionDefinition srcAcquisitionDef 
                                = GetAcquisitionDefinition(srcProject, srcPropDef);
                            PnPObjectProperty pnpObjProp
                                = new PnPObjectProperty(tgtPropDef.ClassDefinition.Name, tgtPropDef.Name);
                            PnPAcquisitionDefinition tgtAcquisitionDef
                                = GetAcquisitionDefinition(tgtProject, tgtPropDef);
                            
                            // Modified replaces the rule by removing the target rule and then
                            // setting the source rule's target, source, initialize-only flag and
                            // constraint.
                            if (field2.Status == SyncStatus.Modified)
                            {
                                tgtProject.RemoveAcquisitionDefinition(pnpObjProp);
                                tgtProject.SetAcquisitionSource(
                                    srcAcquisitionDef.TargetProperty,
                                    srcAcquisitionDef.SourceProperty,
                                    (bool?)srcAcquisitionDef.InitializeOnly,
                                    srcAcquisitionDef.RelationshipConstraint);
                            }
                            else if (field2.Status == SyncStatus.New)
                            {
                                tgtProject.SetAcquisitionSource(
                                     srcAcquisitionDef.TargetProperty,
                                     srcAcquisitionDef.SourceProperty,
                                     (bool?)srcAcquisitionDef.InitializeOnly,
                                     srcAcquisitionDef.RelationshipConstraint);
                            }
                            else if (field2.Status == SyncStatus.Deleted)
                            {
                                // Deleted removes the rule only if the target still has one.
                                if (tgtAcquisitionDef != null)
                                    tgtProject.RemoveAcquisitionDefinition(pnpObjProp);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Removes not existing symbols list from Picklist collection
        /// </summary>
        /// <param name="prj">PnP project</param>
        /// <param name="pnpDB">Database  the table belongs to</param>
        /// <param name="className">Name of the table containing the column</param>
        /// <param name="deletedProp">The column</param>
        private static void RemoveSymbolsList(Project prj, PnPObjectsDbMgd.PnPDatabase pnpDB, string className, string deletedProp)
        {
            // Removes the symbol picklists that depend on a deleted column, first on this table
            // and then on every derived table through recursion. A picklist is removed only when
            // the column's type attribute is PnPPickListType and its pickListType matches the
            // symbol picklist kind, both compared case-insensitively. Its key comes from the
            // symbol picklist helper using the table and column names.
            PnPObjectsDbMgd.PnPTable table = pnpDB.Tables[className];
            if (table.AllColumns.Contains(deletedProp))
            {
                PnPObjectsDbMgd.PnPColumn col = table.AllColumns[deletedProp];
                if (col != null)
                {
                    string columnName = col.Name;
                    if (!string.IsNullOrEmpty(columnName))
                    {
                        if (0 == String.Compare(table.GetColumnAttribute(columnName, "type"), "PnPPickListType", true))
                        {
                            if (0 == String.Compare(table.GetColumnAttribute(columnName, "pickListType"), Project.PicklistSymbol, true))
                            {
                                string strKey = Autodesk.ProcessPower.ProjectManager.SymbolPicklists.PnPSymbolPicklistHelper.GetPicklistName(
                                    table.Name, columnName);
                                prj.Picklists.Remove(strKey);
                            }
                        }

                        // Derived tables inherit the column, so each may hold its own symbol list
                        // for it.
                        foreach (string derivedTableName in table.DerivedTables)
                            RemoveSymbolsList(prj, pnpDB, derivedTableName, deletedProp);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the equivalent of the class from the class list
        /// based on the class name
        /// </summary>
        /// <param name="collection">Class list</param>
        /// <param name="name">Class Name</param>
        /// <returns></returns>
        private static IClassDefinition FindClass(ReadOnlyCollection<IClassDefinition> collection, string name)
        {
            // Linear search with exact, case-sensitive name matching; a null list or no match
            // returns null.
            if (null==collection)
                return null;
            foreach (IClassDefinition cd in collection)
                if (cd.Name == name)
                    return cd;
            return null;
        }


        /// <summary>
        /// Compares one tag format between the source and target symbol style databases and adds a
        /// Modified subfield for each differing description, flag value or format string. A tag
        /// missing on either side throws, and every exception is logged and rethrown. The className
        /// argument is not used.
        /// </summary>
        private void PresyncTagAttributes(string className, string tagName, SyncItemField field)
        {
            Database srcStylesTagsDb = m_prjSyncer.SourceProject.SymbolStyleDb;
            Database tgtStylesTagsDb = m_prjSyncer.TargetProject.SymbolStyleDb;
            try
            {
                PnPTagFormatsMgd.TagFormat srcTagFormat = StyleTagUtils.GetTagFormat(srcStylesTagsDb, tagName);
                PnPTagFormatsMgd.TagFormat tgtTagFormat = StyleTagUtils.GetTagFormat(tgtStylesTagsDb, tagName);

                if (srcTagFormat == null || tgtTagFormat == null)
                    throw new ArgumentException("Invalid tagName", "tagName");

                if (srcTagFormat.Description != tgtTagFormat.Description)
                    field.AddSubField(PlantToolsResources.DescriptionText,
                        tgtTagFormat.Description, srcTagFormat.Description, SyncStatus.Modified);

                if (srcTagFormat.FlagValue != tgtTagFormat.FlagValue)
                    field.AddSubField(PlantToolsResources.FlagValueText,
                        tgtTagFormat.FlagValue.ToString(), srcTagFormat.FlagValue.ToString(), SyncStatus.Modified);

                if (srcTagFormat.FormatString != tgtTagFormat.FormatString)
                    field.AddSubField(PlantToolsResources.TagFormatText,
                        tgtTagFormat.FormatString, srcTagFormat.FormatString, SyncStatus.Modified);
            }
            catch (Exception ex)
            {
                Log.Error("[PresyncTagAttributes] - exception", ex);
                throw;
            }
        }

        /// <summary>
        /// Compares a named style in both databases and adds subfields for the settings that
        /// differ. Styles of different concrete types add nothing. The type checks go from
        /// AssetStyle to LineStyle to AnnotationStyle. The target style is passed first, so each
        /// subfield shows the target value as old and the source value as new. A style missing from
        /// either database throws, and exceptions are logged and rethrown.
        /// </summary>
        private static void PresyncStyles(string styleName, StyleType type,
                                          Database srcDb, Database tgtDb,
                                          SyncItemField field)
        {
            try
            {
                PnPStylesMgd.Style srcStyle = StyleTagUtils.GetStyleDBObject(srcDb, type, styleName);
                PnPStylesMgd.Style tgtStyle = StyleTagUtils.GetStyleDBObject(tgtDb, type, styleName);
                if (srcStyle == null || tgtStyle == null)
                    throw new ArgumentException("Invalid styleName", "styleName");

                if (srcStyle.GetType() != tgtStyle.GetType())
                    return;

                if (srcStyle is PnPStylesMgd.AssetStyle)
                {
                    PnPStylesMgd.AssetStyle srcAssetStyle = srcStyle as PnPStylesMgd.AssetStyle;
                    Presync(tgtStyle as PnPStylesMgd.AssetStyle, srcAssetStyle, field);
                }
                else if (srcStyle is PnPStylesMgd.LineStyle)
                {
                    PnPStylesMgd.LineStyle srcLineStyle = srcStyle as PnPStylesMgd.LineStyle;
                    Presync(tgtStyle as PnPStylesMgd.LineStyle, srcLineStyle, field);
                }
                else if (srcStyle is PnPStylesMgd.AnnotationStyle)
                {
                    PnPStylesMgd.AnnotationStyle srcAnnoStyle = srcStyle as PnPStylesMgd.AnnotationStyle;
                    Presync(tgtStyle as PnPStylesMgd.AnnotationStyle, srcAnnoStyle, field);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[AreStylesEqual] - exception", ex);
                throw;
            }
        }

        /// <summary>
        /// Compares the base style settings and then the asset-specific insert and scale options.
        /// The auto-nozzle style is compared only when both styles enable auto nozzle: by
        /// referenced style name when both ids are set, otherwise by raw id.
        /// </summary>
        private static void Presync(PnPStylesMgd.AssetStyle assetStyle1,
                                    PnPStylesMgd.AssetStyle assetStyle2,
                                    SyncItemField field)
        {
            Presync((PnPStylesMgd.Style)assetStyle1, (PnPStylesMgd.Style)assetStyle2, field);

            bool boolVal = assetStyle1.ScaleOnInsert;
            boolVal = assetStyle2.ScaleOnInsert;

            if (assetStyle1.ScaleOnInsert != assetStyle2.ScaleOnInsert)
                field.AddSubField(PlantToolsResources.ScaleOnInsertText,
                    assetStyle1.ScaleOnInsert.ToString(), assetStyle2.ScaleOnInsert.ToString(), SyncStatus.Modified);

            if (assetStyle1.MirrorOnInsert != assetStyle2.MirrorOnInsert)
                field.AddSubField(PlantToolsResources.MirrorOnInsertText,
                    assetStyle1.MirrorOnInsert.ToString(), assetStyle2.MirrorOnInsert.ToString(), SyncStatus.Modified);

            if (assetStyle1.RotateOnInsert != assetStyle2.RotateOnInsert)
                field.AddSubField(PlantToolsResources.RotateOnInsertText,
                    assetStyle1.RotateOnInsert.ToString(), assetStyle2.RotateOnInsert.ToString(), SyncStatus.Modified);

            if (assetStyle1.ScaleFactor != assetStyle2.ScaleFactor)
                field.AddSubField(PlantToolsResources.ScaleFactorText,
                    assetStyle1.ScaleFactor.ToString(), assetStyle2.ScaleFactor.ToString(), SyncStatus.Modified);

            if (assetStyle1.ScaleMode != assetStyle2.ScaleMode)
                field.AddSubField(PlantToolsResources.ScaleModeText,
                    assetStyle1.ScaleMode.ToString(), assetStyle2.ScaleMode.ToString(), SyncStatus.Modified);

            if (assetStyle1.JoinType != assetStyle2.JoinType)
                field.AddSubField(PlantToolsResources.JoinTypeText,
                    assetStyle1.JoinType.ToString(), assetStyle2.JoinType.ToString(), SyncStatus.Modified);

            if (assetStyle1.AutoNozzle != assetStyle2.AutoNozzle)
                field.AddSubField(PlantToolsResources.AutoNozzleText,
                    assetStyle1.AutoNozzle.ToString(), assetStyle2.AutoNozzle.ToString(),
                    SyncStatus.Modified);
            else
            {
                if (assetStyle1.AutoNozzle)
                {
                    // When both ids are set, the referenced nozzle styles are compared by name,
                    // because ids from two different databases cannot be compared directly.
                    if (assetStyle1.AutoNozzleStyleId != ObjectId.Null &&
                        assetStyle2.AutoNozzleStyleId != ObjectId.Null)
                    {
                        PnPStylesMgd.AssetStyle autonozzle1 =
                            StyleTagUtils.GetDBObject(
                                assetStyle1.Database,
                                assetStyle1.AutoNozzleStyleId) as PnPStylesMgd.AssetStyle;
                        PnPStylesMgd.AssetStyle autonozzle2 =
                            StyleTagUtils.GetDBObject(
                                assetStyle2.Database,
                                assetStyle2.AutoNozzleStyleId) as PnPStylesMgd.AssetStyle;

                        if (autonozzle1 != null && autonozzle2 != null)
                        {
                            if (autonozzle1.Name != autonozzle2.Name)
                                field.AddSubField(PlantToolsResources.AutoNozzleStyleText,
                                        autonozzle1.Name, autonozzle2.Name,
                                        SyncStatus.Modified);
                        }
                        else
                            Log.Error("autonozzle1 or autonozzle2 is null");
                    }
                    else
                    {
                        // When an id is null, the ids are compared and shown as text.
                        if (assetStyle1.AutoNozzleStyleId != assetStyle2.AutoNozzleStyleId)
                            field.AddSubField(PlantToolsResources.AutoNozzleStyleText,
                                assetStyle1.AutoNozzleStyleId.ToString(), assetStyle2.AutoNozzleStyleId.ToString(),
                                SyncStatus.Modified);
                    }
                }
            }
        }

        /// <summary>
        /// Compares the settings shared by all styles: color, tag type, line weight, linetype
        /// scale, the use-database flags, plot style, linetype and layer. Linetype and layer
        /// records are opened from each style's own database and compared by name. When only one
        /// side has a record, the missing side is shown as an empty string.
        /// </summary>
        private static void Presync(PnPStylesMgd.Style style1,
                                    PnPStylesMgd.Style style2,
                                    SyncItemField field)
        {
            if (style1.Color != style2.Color)
                field.AddSubField(PlantToolsResources.ColorText,
                    style1.Color.ColorNameForDisplay, style2.Color.ColorNameForDisplay, SyncStatus.Modified);

            if (style1.TagType != style2.TagType)
                field.AddSubField(PlantToolsResources.TaggingPromptText,
                    style1.TagType.ToString(), style2.TagType.ToString(), SyncStatus.Modified);

            if (style1.LineWeight != style2.LineWeight)
                field.AddSubField(PlantToolsResources.LineWeightText,
                    style1.LineWeight.ToString(), style2.LineWeight.ToString(), SyncStatus.Modified);

            if (style1.LinetypeScale != style2.LinetypeScale)
                field.AddSubField(PlantToolsResources.LinetypeScaleText,
                    style1.LinetypeScale.ToString(), style2.LinetypeScale.ToString(), SyncStatus.Modified);

            if (style1.UseDatabaseColor != style2.UseDatabaseColor)
                field.AddSubField(PlantToolsResources.UseDatabaseColorText,
                    style1.UseDatabaseColor.ToString(), style2.UseDatabaseColor.ToString(), SyncStatus.Modified);

            if (style1.UseDatabaseLayer != style2.UseDatabaseLayer)
                field.AddSubField(PlantToolsResources.UseDatabaseLayerText,
                    style1.UseDatabaseLayer.ToString(), style2.UseDatabaseLayer.ToString(), SyncStatus.Modified);

            if (style1.UseDatabaseLinetype != style2.UseDatabaseLinetype)
                field.AddSubField(PlantToolsResources.UseDatabaseLinetypeText,
                    style1.UseDatabaseLinetype.ToString(), style2.UseDatabaseLinetype.ToString(), SyncStatus.Modified);

            if (style1.UseDatabaseLinetypeScale != style2.UseDatabaseLinetypeScale)
                field.AddSubField(PlantToolsResources.UseDatabaseLinetypeScaleText,
                    style1.UseDatabaseLinetypeScale.ToString(), style2.UseDatabaseLinetypeScale.ToString(), SyncStatus.Modified);

            if (style1.UseDatabaseLineWeight != style2.UseDatabaseLineWeight)
                field.AddSubField(PlantToolsResources.UseDatabaseLineWeightText,
                    style1.UseDatabaseLineWeight.ToString(), style2.UseDatabaseLineWeight.ToString(), SyncStatus.Modified);

            if (style1.UseDatabasePlotStyle != style2.UseDatabasePlotStyle)
                field.AddSubField(PlantToolsResources.UseDatabasePlotStyleText,
                    style1.UseDatabasePlotStyle.ToString(), style2.UseDatabasePlotStyle.ToString(), SyncStatus.Modified);

            if (style1.PlotStyleName != style2.PlotStyleName)
                field.AddSubField("Plot Style",
                    style1.PlotStyleName, style2.PlotStyleName, SyncStatus.Modified);

            LinetypeTableRecord linetype1 = null;
            if (style1.LinetypeId != ObjectId.Null)
                linetype1 = StyleTagUtils.GetDBObject(style1.Database,
                    style1.LinetypeId) as LinetypeTableRecord;

            LinetypeTableRecord linetype2 = null;
            if (style2.LinetypeId != ObjectId.Null)
                linetype2 = StyleTagUtils.GetDBObject(style2.Database,
                    style2.LinetypeId) as LinetypeTableRecord;

            if (linetype1 != null && linetype2 != null)
            {
                // Resolves to the name-based Equals overloads below, not object.Equals.
                if (!Equals(linetype1, linetype2))
                    field.AddSubField(PlantToolsResources.LineTypeText,
                            linetype1.Name, linetype2.Name, SyncStatus.Modified);
            }
            else if (linetype1 != linetype2)
            {
                string ln1 = linetype1 != null ? linetype1.Name : string.Empty;
                string ln2 = linetype2 != null ? linetype2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.LineTypeText,
                    ln1, ln2, SyncStatus.Modified);
            }

            LayerTableRecord layer1 = null;
            if (style1.LayerId != ObjectId.Null)
                layer1 = StyleTagUtils.GetDBObject(style1.Database,
                    style1.LayerId) as LayerTableRecord;

            LayerTableRecord layer2 = null;
            if (style2.LayerId != ObjectId.Null)
                layer2 = StyleTagUtils.GetDBObject(style2.Database,
                    style2.LayerId) as LayerTableRecord;

            if (layer1 != null && layer2 != null)
            {
                if (!Equals(layer1, layer2))
                    field.AddSubField(PlantToolsResources.LayerText,
                            layer1.Name, layer2.Name, SyncStatus.Modified);
            }
            else if (layer1 != layer2)
            {
                string ln1 = layer1 != null ? layer1.Name : string.Empty;
                string ln2 = layer2 != null ? layer2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.LayerText, ln1, ln2, SyncStatus.Modified);
            }
        }

        /// <summary>
        /// Compares the base style settings and then the annotation-specific options.
        /// </summary>
        private static void Presync(PnPStylesMgd.AnnotationStyle annoStyle1,
                                    PnPStylesMgd.AnnotationStyle annoStyle2,
                                    SyncItemField field)
        {
            Presync((PnPStylesMgd.Style)annoStyle1, (PnPStylesMgd.Style)annoStyle2, field);

            if (annoStyle1.AnnotationAutoInsertOptions != annoStyle2.AnnotationAutoInsertOptions)
                field.AddSubField(PlantToolsResources.AnnotationAutoInsertOptionsText,
                   annoStyle1.AnnotationAutoInsertOptions.ToString(), annoStyle2.AnnotationAutoInsertOptions.ToString(), SyncStatus.Modified);

            if (annoStyle1.Linked != annoStyle2.Linked)
                field.AddSubField(PlantToolsResources.LinkedText,
                   annoStyle1.Linked.ToString(), annoStyle2.Linked.ToString(), SyncStatus.Modified);

            if (annoStyle1.PositionalOffset != annoStyle2.PositionalOffset)
                field.AddSubField(PlantToolsResources.PositionalOffsetText,
                   annoStyle1.PositionalOffset.ToString(), annoStyle2.PositionalOffset.ToString(), SyncStatus.Modified);

            if (annoStyle1.ScaleFactor != annoStyle2.ScaleFactor)
                field.AddSubField(PlantToolsResources.ScaleFactorText,
                   annoStyle1.ScaleFactor.ToString(), annoStyle2.ScaleFactor.ToString(), SyncStatus.Modified);

            if (annoStyle1.ScaleMode != annoStyle2.ScaleMode)
                field.AddSubField(PlantToolsResources.ScaleModeText,
                   annoStyle1.ScaleMode.ToString(), annoStyle2.ScaleMode.ToString(), SyncStatus.Modified);

            if (annoStyle1.ScaleOnInsert != annoStyle2.ScaleOnInsert)
                field.AddSubField(PlantToolsResources.ScaleOnInsertText,
                   annoStyle1.ScaleOnInsert.ToString(), annoStyle2.ScaleOnInsert.ToString(), SyncStatus.Modified);

            if (annoStyle1.UseTargetProps != annoStyle2.UseTargetProps)
                field.AddSubField(PlantToolsResources.UseTargetPropsText,
                   annoStyle1.UseTargetProps.ToString(), annoStyle2.UseTargetProps.ToString(), SyncStatus.Modified);
        }

        /// <summary>
        /// Compares the base style settings, the line-specific flags and types, and the flow arrow
        /// and mline styles. The last two are resolved from each style's database and compared by
        /// name, with an empty string for a missing side.
        /// </summary>
        private static void Presync(PnPStylesMgd.LineStyle lineStyle1, 
                                    PnPStylesMgd.LineStyle lineStyle2, 
                                    SyncItemField field)
        {
            Presync((PnPStylesMgd.Style)lineStyle1, (PnPStylesMgd.Style)lineStyle2, field);

            if (lineStyle1.ShowFlowDirection != lineStyle2.ShowFlowDirection)
                field.AddSubField(PlantToolsResources.ShowFlowArrowsText,
                    lineStyle1.ShowFlowDirection.ToString(),
                    lineStyle2.ShowFlowDirection.ToString(), SyncStatus.Modified);

            if (lineStyle1.FlagType != lineStyle2.FlagType)
                field.AddSubField(PlantToolsResources.TaggingPromptText,
                    lineStyle1.FlagType.ToString(), lineStyle2.FlagType.ToString(), SyncStatus.Modified);

            if (lineStyle1.GapPriority != lineStyle2.GapPriority)
                field.AddSubField(PlantToolsResources.GapPriorityText,
                        lineStyle1.GapPriority.ToString(),
                        lineStyle2.GapPriority.ToString(), SyncStatus.Modified);

            if (lineStyle1.SlineType != lineStyle2.SlineType)
                field.AddSubField(PlantToolsResources.SmartLineTypeText,
                   lineStyle1.SlineType.ToString(), lineStyle2.SlineType.ToString(), SyncStatus.Modified);

            PnPStylesMgd.AssetStyle assetStyle1 = null;
            if (lineStyle1.FlowArrowStyleId != ObjectId.Null)
                assetStyle1 = StyleTagUtils.GetDBObject(lineStyle1.Database,
                    lineStyle1.FlowArrowStyleId) as PnPStylesMgd.AssetStyle;

            PnPStylesMgd.AssetStyle assetStyle2 = null;
            if (lineStyle2.FlowArrowStyleId != ObjectId.Null)
                assetStyle2 = StyleTagUtils.GetDBObject(lineStyle2.Database,
                    lineStyle2.FlowArrowStyleId) as PnPStylesMgd.AssetStyle;

            if (assetStyle1 != null && assetStyle2 != null)
            {
                if (assetStyle1.Name != assetStyle2.Name)
                    field.AddSubField(PlantToolsResources.FlowArrowStyleText,
                            assetStyle1.Name, assetStyle2.Name, SyncStatus.Modified);
            }
            else if (assetStyle1 != assetStyle2)
            {
                string name1 = assetStyle1 != null ? assetStyle1.Name : string.Empty;
                string name2 = assetStyle2 != null ? assetStyle2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.FlowArrowStyleText,
                    name1, name2, SyncStatus.Modified);
            }

            PnPStylesMgd.AssetStyle mlineStyle1 = null;
            if (lineStyle1.MlineStyleId != ObjectId.Null)
                mlineStyle1 = StyleTagUtils.GetDBObject(lineStyle1.Database,
                    lineStyle1.MlineStyleId) as PnPStylesMgd.AssetStyle;

            PnPStylesMgd.AssetStyle mlineStyle2 = null;
            if (lineStyle2.MlineStyleId != ObjectId.Null)
                mlineStyle2 = StyleTagUtils.GetDBObject(lineStyle2.Database,
                    lineStyle2.MlineStyleId) as PnPStylesMgd.AssetStyle;

            if (mlineStyle1 != null && mlineStyle2 != null)
            {
                if (mlineStyle1.Name != mlineStyle2.Name)
                    field.AddSubField(PlantToolsResources.MlineStyleText,
                            mlineStyle1.Name, mlineStyle2.Name, SyncStatus.Modified);
            }
            else if (mlineStyle1 != mlineStyle2)
            {
                string name1 = mlineStyle1 != null ? mlineStyle1.Name : string.Empty;
                string name2 = mlineStyle2 != null ? mlineStyle2.Name : string.Empty;
                field.AddSubField(PlantToolsResources.MlineStyleText,
                    name1, name2, SyncStatus.Modified);
            }
        }

        /// <summary>
        /// Linetype records from different databases are treated as equal when their names match.
        /// </summary>
        private static bool Equals(LinetypeTableRecord linetype1, LinetypeTableRecord linetype2)
        {
            return linetype1.Name == linetype2.Name;
        }

        /// <summary>
        /// Layers are treated as equal by name.
        /// </summary>
        private static bool Equals(LayerTableRecord layer1, LayerTableRecord layer2)
        {
            return layer1.Name == layer2.Name;
        }

        /// <summary>
        /// Asset styles are treated as equal by name.
        /// </summary>
        private static bool Equals(PnPStylesMgd.AssetStyle assetStyle1, PnPStylesMgd.AssetStyle assetStyle2)
        {
            return assetStyle1.Name == assetStyle2.Name;
        }

        /// <summary>
        /// When class attributes are overwritten, in-use tags, annotations and symbols missing from
        /// the source may be deleted instead of kept with a warning.
        /// </summary>
        private bool IsClassesAttributesSynched
        {
            get
            {
                PidClassesSyncInfo info = (PidClassesSyncInfo)m_syncInfo;
                return info.Classes.OverwriteExistingItems;
            }
        }

        /// <summary>
        /// When missing symbols are being added, any source graphical style may be assigned without
        /// checking that it is already available in the target.
        /// </summary>
        private bool AreMissingSymbolsAdded
        {
            get
            {
                PidClassesSyncInfo info = (PidClassesSyncInfo)m_syncInfo;
                return info.SymbolsAndLines.AddMissingItems;
            }
        }

        /// <summary>
        /// When missing annotations are being added, the availability check for annotation style
        /// names is skipped.
        /// </summary>
        private bool AreMissingAnnotationsAdded
        {
            get
            {
                PidClassesSyncInfo info = (PidClassesSyncInfo)m_syncInfo;
                return info.Annotations.AddMissingItems;
            }
        }

        /// <summary>
        /// When missing tags are being added, the availability check for tag format names is
        /// skipped.
        /// </summary>
        private bool AreMissingTagsAdded
        {
            get
            {
                PidClassesSyncInfo info = (PidClassesSyncInfo)m_syncInfo;
                return info.Tags.AddMissingItems;
            }
        }

        /// <summary>
        /// Linear search of all acquisition definitions for the one whose target property matches
        /// the property's class name and name; returns null when there is none or when the project
        /// returns no list.
        /// </summary>
        private PnPAcquisitionDefinition GetAcquisitionDefinition(Project project, 
                                                                  IClassPropertyDefinition propDef)
        {
            List<PnPAcquisitionDefinition> acqDefs = project.GetAcquisitionDefinitions();
            if (acqDefs != null)
            {
                foreach (PnPAcquisitionDefinition acqDef in acqDefs)
                    if (acqDef.TargetProperty.ClassName == propDef.ClassDefinition.Name &&
                        acqDef.TargetProperty.PropertyName == propDef.Name)
                        return acqDef;
            }
            return null;
        }
    }

    #endregion
}
