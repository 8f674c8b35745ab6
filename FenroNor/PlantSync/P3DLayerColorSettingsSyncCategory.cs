/*
 * Compares the layer and colour settings of a source and a target piping project and writes the
 * differences into the target. PresyncInternal reads both projects and builds one root item with a
 * General child (the automation flag and the current scheme) and a Schemes child. Each scheme
 * field carries a SchemeInfo snapshot of the source scheme, and the automation flag field carries
 * the source flag as its tag. SynchronizeInternal then finds the root at m_items[0], so presync
 * must run first. It walks the children by name, skips fields disabled in the preview, and applies
 * the Modified, New and Deleted fields to the target. Cancellation is checked once per scheme
 * during presync and aborts the preview by throwing PreSyncCacelException.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Autodesk.AutoCAD.Colors;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Sync category for layer and colour settings. The preview is a tree: one root item with an
    /// optional General child and an optional Schemes child.
    /// </summary>
    class P3DLayerColorSettingsSyncCategory : SyncCategory
    {
        /// <summary>
        /// The logger is fetched from the helper on every access, and it is used only for debug
        /// lines about skipped fields.
        /// </summary>
        private static ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }
        /// <summary>
        /// PresyncInternal reads the General and Schemes options through an as-cast of this sync
        /// info and uses the result without a null check, so it must be a
        /// P3dLayerandColorSettingsSyncInfo.
        /// </summary>
        internal P3DLayerColorSettingsSyncCategory(ProjectSynchronizer syncMng,
            P3dLayerandColorSettingsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get { return PlantToolResources.Resources.PlantToolsResources.LayerAndColorSettingsText; }
        }

        public override bool IsHierarchical
        {
            // True marks the preview as a tree, which matches the root item with General and
            // Schemes children built in PresyncInternal.
            get { return true; }
        }

        protected override void PresyncInternal()
        {
            P3dLayerandColorSettingsSyncInfo sInfo = m_syncInfo as P3dLayerandColorSettingsSyncInfo;
            string msg = string.Format(PlantToolResources.Resources.PlantToolsResources.LayerAndColorSettingsText,
                                       PlantToolResources.Resources.PlantToolsResources.LayerAndColorSettingsText);
            RaiseStatusEvent(this, msg, true);

            P3dLayerandColorSettingsSyncInfo _syncInfo = m_syncInfo as P3dLayerandColorSettingsSyncInfo;
            SyncPlantProject sourceProject = m_prjSyncer.SourceProject;
            SyncPlantProject targetProject = m_prjSyncer.TargetProject;

            PipingProject srcProject = (PipingProject)sourceProject.P3DProjectPart;
            PipingProject tgtProject = (PipingProject)targetProject.P3DProjectPart;

            // This is the only entry added to m_items, which is why SynchronizeInternal can take
            // it from index 0.
            SyncItem layerAndColorItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.LayerAndColorSettingsText);
            
            m_items.Add(layerAndColorItem);
            // The General child is built and attached only when General.Synchronize is set. When
            // it is off, the root holds at most the Schemes child.
            if (sInfo.General.Synchronize)
            {
                // The two General settings are added independently, so this child is still
                // attached but left empty when both sub-options are off.
                SyncItem settingsItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.GeneralText);
                if (sInfo.General.LayerAndColor)
                {
                    Boolean srcLayerAndColor = false;
                    Boolean tgtLayerAndColor = false;

                    // Both flags start false and are filled through ref. For example, source true
                    // and target false give Modified, with the values shown as "False" and "True".
                    srcProject.GetAutomateLayerAndColor(ref srcLayerAndColor);
                    tgtProject.GetAutomateLayerAndColor(ref tgtLayerAndColor);

                    SyncStatus status = SyncStatus.NotModified;
                    if (srcLayerAndColor != tgtLayerAndColor)
                    {
                        status = SyncStatus.Modified;
                    }
                    // The field's Tag holds the source's flag, and SynchronizeInternal passes
                    // that to SetAutomateLayerAndColor.
                    settingsItem.AddField(PlantToolResources.Resources.PlantToolsResources.LayerAndColorAssignText,
                                          tgtLayerAndColor.ToString(), srcLayerAndColor.ToString(), status, srcLayerAndColor);
                }
                if (sInfo.General.CurrentSchemes)
                {
                    String srcCurScheme = "";
                    String tgtCurScheme = "";
                    
                    srcProject.GetCurrentAutomationScheme(ref srcCurScheme);
                    tgtProject.GetCurrentAutomationScheme(ref tgtCurScheme);
                
                    SyncStatus status = SyncStatus.NotModified;
                    // Ordinal comparison, so scheme names that differ only in case count as
                    // modified.
                    if (!String.Equals(srcCurScheme, tgtCurScheme))
                    {
                        status = SyncStatus.Modified;
                    }

                    // No tag is attached here, because SynchronizeInternal sets the target's
                    // current scheme straight from the field's NewValue.
                    settingsItem.AddField(PlantToolResources.Resources.PlantToolsResources.CurrentAutomationSchemeText,
                                          tgtCurScheme, srcCurScheme, status);
                }
                layerAndColorItem.AddChild(settingsItem);
            }
            if (sInfo.Schemes.Synchronize)
            {
                // Both name lists are read once. The loops below test membership against these two
                // collections, not against the live projects.
                StringCollection srcAllSchemes = srcProject.GetAllSchemes();
                StringCollection tgtAllSchemes = tgtProject.GetAllSchemes();

                SyncItem schemesItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.SchemesText);
                // The Schemes child is attached even if no field ends up in it, for example when
                // overwrite, remove and add are all off.
                layerAndColorItem.AddChild(schemesItem);

                // The first pass covers target schemes only. A scheme that also exists in the
                // source becomes Modified only when overwriting is on, and one absent from the
                // source becomes Deleted only when removal is on. Otherwise no field is added.
                foreach (String scheme in tgtAllSchemes)
                {
                    if (SyncCategoryBase.PresyncCacel)
                    {
                        throw new PreSyncCacelException("cancel from LayerColorSettingsSyncCategory");
                    }

                    // StringCollection.Contains is case-sensitive, so a scheme whose name differs
                    // only in case is treated as both missing and extra.
                    if (srcAllSchemes.Contains(scheme))
                    {
                        // A shared scheme is marked Modified without any comparison of values, so
                        // with overwriting on every shared scheme is rewritten, even one that is
                        // identical.
                        if (_syncInfo.Schemes.OverwriteExistingItems)
                        {
                            String colorBy = "";
                            String layerBy = "";
                            String pipeSupLayerTemplate = "";
                            // The Hashtable is passed by ref, so GetColorSettings may fill this
                            // instance or replace it. Either way, the SchemeInfo gets whatever the
                            // variable holds afterwards.
                            Hashtable settings = new Hashtable();

                            // All source properties are read now, during the preview. Changes made
                            // to the source after this are not applied.
                            srcProject.GetColorByProp(scheme, ref colorBy);
                            srcProject.GetLayerByProp(scheme, ref layerBy);
                            srcProject.GetPipeSupportsLayerTemplateProp(scheme, ref pipeSupLayerTemplate);
                            srcProject.GetColorSettings(scheme, ref settings);
                            
                            // Only source values are stored. Target values for the scheme are
                            // never read in the preview.
                            SchemeInfo info = new SchemeInfo(scheme, colorBy, layerBy, pipeSupLayerTemplate, settings);
                            schemesItem.AddModifiedField(PlantToolResources.Resources.PlantToolsResources.SchemesText,
                                                         scheme, scheme, info);
                        }
                    }
                    else
                    {
                        if (_syncInfo.Schemes.RemoveItemsNotInSource)
                        {
                            // No SchemeInfo is attached, because deletion needs only the name,
                            // which SynchronizeInternal reads back as ActualValue.
                            schemesItem.AddDeletedField(PlantToolResources.Resources.PlantToolsResources.SchemesText,
                                                        scheme, scheme);
                        }
                    }
                }

                // The second pass turns each source scheme missing from the target into a New
                // field. It carries the same kind of snapshot as an overwrite.
                if (_syncInfo.Schemes.AddMissingItems)
                {
                    foreach (String sScheme in srcAllSchemes)
                    {
                        if (SyncCategoryBase.PresyncCacel)
                        {
                            throw new PreSyncCacelException("cancel from LayerColorSettingsSyncCategory");
                        }

                        if (!tgtAllSchemes.Contains(sScheme))
                        {
                            String colorBy = "";
                            String layerBy = "";
                            String pipeSupLayerTemplate = "";
                            Hashtable settings = new Hashtable();
            
                            srcProject.GetColorByProp(sScheme, ref colorBy);
                            srcProject.GetLayerByProp(sScheme, ref layerBy);
                            srcProject.GetPipeSupportsLayerTemplateProp(sScheme, ref pipeSupLayerTemplate);
                            srcProject.GetColorSettings(sScheme, ref settings);
                            
                            SchemeInfo info = new SchemeInfo(sScheme, colorBy, layerBy, pipeSupLayerTemplate, settings);
                            schemesItem.AddNewField(PlantToolResources.Resources.PlantToolsResources.SchemesText, sScheme, info);
                        }
                    }
                }
            }
        }

        protected override void SynchronizeInternal()
        {
            PipingProject tgtProject = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;

            // The root is the single item PresyncInternal added, and its children are reached
            // through Items.
            SyncItem layerAndColorItem = m_items[0];
            SyncItem settingsItem = layerAndColorItem.Items[0];
            // Child items are matched by their display names, which must equal the resource
            // strings used in PresyncInternal.
            foreach (SyncItem item in layerAndColorItem.Items)
            {
                // Names are compared with string ==, which is ordinal and case-sensitive. A child
                // whose name matches neither resource string is skipped.
                if (item.Name == PlantToolResources.Resources.PlantToolsResources.GeneralText)
                {
                    foreach (SyncItemField field in item.Fields)
                    {
                        if (field.DisabledFromPresnc)
                        {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                            continue;
                        }

                        // In the General child only Modified fields cause a write. NotModified
                        // fields are passed over without touching the target.
                        if (field.Status == SyncStatus.Modified)
                        {
                            if (field.Name == PlantToolResources.Resources.PlantToolsResources.CurrentAutomationSchemeText)
                            {
                                tgtProject.SetCurrentAutomationScheme(field.NewValue);
                            }
                            if (field.Name == PlantToolResources.Resources.PlantToolsResources.LayerAndColorAssignText)
                            {
                                // The unboxing cast works because PresyncInternal stored a bool as
                                // this field's Tag.
                                bool refreshNeeded = (bool)field.Tag;
                                tgtProject.SetAutomateLayerAndColor(refreshNeeded);
                            }
                        }
                    }
                }
                else if (item.Name == PlantToolResources.Resources.PlantToolsResources.SchemesText)
                {
                    foreach (SyncItemField field in item.Fields)
                    {
                        if (field.DisabledFromPresnc)
                        {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                            continue;
                        }
                        if (field.Status == SyncStatus.Modified)
                        {
                            // For Modified fields PresyncInternal passed the same scheme name as
                            // both values, so ActualValue equals NewValue and the rename keeps the
                            // name.
                            SchemeInfo info = field.Tag as SchemeInfo;
                            // The rename runs first because every following update addresses the
                            // scheme by NewValue.
                            tgtProject.UpdateSchemeName(field.ActualValue, field.NewValue);
                            tgtProject.UpdateColorByProp(field.NewValue, info.ColorBy);
                            tgtProject.UpdateLayerByProp(field.NewValue, info.LayerBy);
                            tgtProject.UpdatePipeSupportsLayerTemplateProp(field.NewValue, info.PipeSupportLayerTemplate);
                            // Each snapshot entry overwrites the matching target colour. Target
                            // keys that are absent from the snapshot keep their current colours.
                            foreach (DictionaryEntry entry in info.Settings)
                            {
                                Color color = (Color)entry.Value;
                                tgtProject.UpdateColorSetting(field.NewValue, entry.Key.ToString(), color);
                            }
                        }
                        else if (field.Status == SyncStatus.New)
                        {
                            SchemeInfo info = field.Tag as SchemeInfo;
                            // A new scheme starts as a copy of "Default", or of the target's first
                            // scheme if "Default" is absent, and is then overwritten with the
                            // source values.
                            String defScheme = "Default";
                            // If the target has a "Default" scheme, it is the template. Otherwise
                            // the first name that GetAllSchemes returns for the target is used.
                            if (!tgtProject.CheckSchemeExists(defScheme))
                            {
                                StringCollection tgtAllSchemes = tgtProject.GetAllSchemes();
                                if (tgtAllSchemes != null)
                                {
                                    defScheme = tgtAllSchemes[0];
                                }
                            }

                            // The copy creates the scheme under the source name, so the Update
                            // calls below address a scheme that exists by then.
                            tgtProject.CreateLayerAndColorSchemeCopy(defScheme, field.NewValue);
                            tgtProject.UpdateColorByProp(field.NewValue, info.ColorBy);
                            tgtProject.UpdateLayerByProp(field.NewValue, info.LayerBy);
                            tgtProject.UpdatePipeSupportsLayerTemplateProp(field.NewValue, info.PipeSupportLayerTemplate);
                            foreach (DictionaryEntry entry in info.Settings)
                            {
                                Color color = (Color)entry.Value;
                                // The copied template may already contain this key, so each entry
                                // is both added and updated.
                                tgtProject.AddColorSetting(field.NewValue, entry.Key.ToString(), color);
                                tgtProject.UpdateColorSetting(field.NewValue, entry.Key.ToString(), color);
                            }
                        }
                        else if (field.Status == SyncStatus.Deleted)
                        {
                            // After the scheme is removed, its colour settings are cleared by the
                            // same name.
                            tgtProject.RemoveScheme(field.ActualValue);
                            // Deleted fields carry no SchemeInfo, so both calls use only the name
                            // that PresyncInternal recorded for the target scheme.
                            tgtProject.ClearColorSettings(field.ActualValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Snapshot of one source scheme taken during the preview. Each Settings entry maps a
        /// setting key to a Color, and SynchronizeInternal casts each value to Color, which throws
        /// for any other type.
        /// </summary>
        private class SchemeInfo
        {
            /// <summary>
            /// The fields are readonly, but Settings hands out the same Hashtable reference
            /// captured during the preview, so its entries can still change before
            /// SynchronizeInternal reads them.
            /// </summary>
            private readonly String m_name;
            private readonly string m_colorBy;
            private readonly string m_layerBy;
            private readonly string m_pipeSupportLayerTemplate;
            private readonly Hashtable m_settings;

            public SchemeInfo(String name, string colorBy, string layerBy, string pipeSupportLayerTemplate, Hashtable settings)
            {
                m_name = name;
                m_colorBy = colorBy;
                m_layerBy = layerBy;
                m_pipeSupportLayerTemplate = pipeSupportLayerTemplate;
                m_settings = settings;
            }

            public String Name { get { return m_name; } }
            public string ColorBy { get { return m_colorBy; } }
            public string LayerBy { get { return m_layerBy; } }
            public string PipeSupportLayerTemplate { get { return m_pipeSupportLayerTemplate; } }
            public Hashtable Settings { get { return m_settings; } }
        }
    }
}
