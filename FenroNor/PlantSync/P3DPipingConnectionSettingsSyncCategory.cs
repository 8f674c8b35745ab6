/*
 * Compares the piping connection settings of a source and a target Plant 3D project and copies the
 * differences into the target. PresyncInternal builds one root SyncItem in m_items. Under it go
 * joint differences, read from both projects' connectors XML files and split into simple and
 * compound joints, and scalar fields for pipe length, weld gaps, weld dot diameter and wafer bolt
 * rounding. SynchronizeInternal later walks m_items[0].Items, picks each section by its display
 * name, and writes Modified values to the target project. For joints it loads, edits and saves the
 * target connectors file once per field, so presync must run first.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantSync;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantSync
{
    internal class P3DPipingConnectionSettingsSyncCategory : SyncCategory
    {
        #region Private members

        /// <summary>
        /// The logger is fetched from LogHelper on each access rather than stored in a field.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();

        #endregion

        #region Internal members

        /// <summary>
        /// Only the sync manager and the piping connection sync info are passed on to the base
        /// class; this class keeps no state of its own beyond what the base holds.
        /// </summary>
        internal P3DPipingConnectionSettingsSyncCategory(ProjectSynchronizer syncMng, P3dPipingConnectionSettingsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        { }

        #endregion

        #region SyncCategory overrides

        public override string DisplayName
        {
            get { return (PlantToolResources.Resources.PlantToolsResources.PipingConnectionSettingsText); }
        }

        /// <summary>
        /// True because the result is a nested tree: the root holds section items, and the joint
        /// section holds simple and compound child items.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return (true); }
        }

        /// <override/>
        /// <summary>
        /// Gather the differences in the P3D project for pipe connection settings synchronization. This information is stored in the SyncCategories Items
        /// which is a tree of items, fields and child items.
        /// </summary>
        protected override void PresyncInternal()
        {
            // The constructor only accepts this sync info type, which is why the cast is expected
            // to succeed here. Its Joints, PipeSegments, WeldGaps, WeldDots and WaferBolts
            // switches decide which sections are compared.
            P3dPipingConnectionSettingsSyncInfo syncInfo = m_syncInfo as P3dPipingConnectionSettingsSyncInfo;
            // The display text is used both as format and argument; if it contains no placeholder
            // the title is just the text itself.
            String title = String.Format(PlantToolResources.Resources.PlantToolsResources.PipingConnectionSettingsText,
                                            PlantToolResources.Resources.PlantToolsResources.PipingConnectionSettingsText);
            // Raise pipe connections presync event (start)
            RaiseStatusEvent(this, title, true);

            SyncPlantProject srcPrj = m_prjSyncer.SourceProject;
            SyncPlantProject trgPrj = m_prjSyncer.TargetProject;
            // Both projects are read as piping projects, since every section below reads
            // piping-specific properties and file paths from them.
            Autodesk.ProcessPower.P3dProjectParts.PipingProject srcProject = srcPrj.P3DProjectPart as Autodesk.ProcessPower.P3dProjectParts.PipingProject;
            Autodesk.ProcessPower.P3dProjectParts.PipingProject trgProject = trgPrj.P3DProjectPart as Autodesk.ProcessPower.P3dProjectParts.PipingProject;

            SyncItem connSettingsItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.PipingConnectionSettingsText);
            // The root item is added even when no section is enabled. SynchronizeInternal always
            // reads m_items[0], so this item must exist and must be the first entry.
            m_items.Add(connSettingsItem);

            // ========== Compare joints ================
            if (syncInfo.Joints.Synchronize) // Synchronize joints
            {
                // The simple and compound items collect fields for the joint section, and only the
                // non-empty ones are attached to it at the end.
                SyncItem jointSettingsItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.JointSettingsText);
                SyncItem simpleJointItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.SimpleJointText);
                SyncItem compoundJointsItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.CompoundJointsText);

                // Check both connector files exist locally
                string srcConnectorsFile = srcProject.DefaultConnectorsConfigFile;
                // Both files are checked before anything is parsed, so a missing file stops the
                // whole presync with a not-found message instead of an XML load error.
                if (!File.Exists(srcConnectorsFile))
                    throw new SystemException(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_PathNotFound, srcConnectorsFile));
                string trgConnectorsFile = trgProject.DefaultConnectorsConfigFile;
                if (!File.Exists(trgConnectorsFile))
                    throw new SystemException(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_PathNotFound, trgConnectorsFile));

                // Open the source connector settings file
                XmlDocument srcDocument = new XmlDocument();
                srcDocument.Load(srcConnectorsFile);
                // GetElementsByTagName matches Joint elements at any depth below the root, not
                // only direct children.
                XmlNodeList srcJointNodeList = srcDocument.DocumentElement.GetElementsByTagName("Joint");

                // Open the target connector settings file
                XmlDocument trgDocument = new XmlDocument();
                trgDocument.Load(trgConnectorsFile);
                XmlNodeList trgJointNodeList = trgDocument.DocumentElement.GetElementsByTagName("Joint");

                // First check for modified or deleted items, compare target to source
                foreach (XmlNode trgJoint in trgJointNodeList)
                {
                    // Cancellation is checked once per target joint, so a long file can be stopped
                    // between joints.
                    if (SyncCategoryBase.PresyncCacel)
                        throw new PreSyncCacelException("cancel from PipeConnectionSyncCategory");

                    bool jointFound = false;
                    bool isCompoundJoint = false;
                    XmlNode srcJoint = null;

                    // Check if joint is a compound joint, the fitting child node will have child nodes. This way we can separate simple and compound joints.  
                    XmlNode fitting = trgJoint.SelectSingleNode("FittingElements");
                    if (fitting != null && fitting.HasChildNodes)
                        isCompoundJoint = true;

                    // Checks if Name exists in Source
                    foreach (XmlNode s in srcJointNodeList)
                    {
                        // Joints are matched by the value of their first attribute, by plain
                        // linear search over the source list. A target joint whose first attribute
                        // equals no source value counts as missing from the source.
                        if (s.Attributes[0].Value == trgJoint.Attributes[0].Value) // Name
                        {
                            jointFound = true;
                            srcJoint = s;
                            break;
                        }
                    }

                    // A name match alone marks the joint as modified; the joint contents are not
                    // compared. With overwrite enabled, every joint present in both files is
                    // listed.
                    if (jointFound)
                    {
                        // modifed? Overwrite
                        if (syncInfo.Joints.OverwriteExistingItems)
                        {
                            // The source node is stored so that SynchronizeInternal can import it
                            // into the target file in place of the joint with the same name.
                            JointInfo info = new JointInfo(srcJoint);
                            if (isCompoundJoint)
                                compoundJointsItem.AddModifiedField(PlantToolResources.Resources.PlantToolsResources.JointText, trgJoint.Attributes[0].Value, trgJoint.Attributes[0].Value, info);
                            else
                                simpleJointItem.AddModifiedField(PlantToolResources.Resources.PlantToolsResources.JointText, trgJoint.Attributes[0].Value, trgJoint.Attributes[0].Value, info);
                        }
                    }
                    else //  deleted?
                       if (syncInfo.Joints.RemoveItemsNotInSource)
                    {
                        // For deletions the target node is stored, because only its first
                        // attribute value is needed later to find and remove the joint.
                        JointInfo info = new JointInfo(trgJoint);
                        if (isCompoundJoint)
                            compoundJointsItem.AddDeletedField(PlantToolResources.Resources.PlantToolsResources.JointText, trgJoint.Attributes[0].Value, info);
                        else
                            simpleJointItem.AddDeletedField(PlantToolResources.Resources.PlantToolsResources.JointText, trgJoint.Attributes[0].Value, info);
                    }
                } // foreach (XmlNode trgJoint in trgJointNodeList)

                // Check for new items, compare source to target
                if (syncInfo.Joints.AddMissingItems)
                {
                    // This pass runs only when adding is enabled, and the compound check here uses
                    // the source joint's FittingElements.
                    foreach (XmlNode srcJoint in srcJointNodeList)
                    {
                        if (SyncCategoryBase.PresyncCacel)
                            throw new PreSyncCacelException("cancel from PipeConnectionSyncCategory");

                        // jointFound starts true and is cleared when a target joint has the same
                        // first attribute value, so true here means the joint is new to the
                        // target.
                        bool jointFound = true;
                        bool isCompoundJoint = false;

                        // Check if joint is a compound joint, the fitting child node will have child nodes. This way we can separate simple and compound joints.  
                        XmlNode fitting = srcJoint.SelectSingleNode("FittingElements");
                        if (fitting != null && fitting.HasChildNodes)
                            isCompoundJoint = true;

                        // Checks if Name exists in Target
                        foreach (XmlNode trgJoint in trgJointNodeList)
                        {
                            if (srcJoint.Attributes[0].Value == trgJoint.Attributes[0].Value) // Name
                            {
                                jointFound = false;
                                break;
                            }
                        }
                        if (jointFound) // new item?
                        {
                            JointInfo info = new JointInfo(srcJoint);
                            if (isCompoundJoint)
                                compoundJointsItem.AddNewField(PlantToolResources.Resources.PlantToolsResources.JointText, srcJoint.Attributes[0].Value, info);
                            else
                                simpleJointItem.AddNewField(PlantToolResources.Resources.PlantToolsResources.JointText, srcJoint.Attributes[0].Value, info);
                        }
                    }
                } // foreach (XmlNode srcJoint in srcJointNodeList)

                // Empty child items are not attached, and the joint section itself is attached
                // only if at least one child remains. SynchronizeInternal therefore only sees
                // sections with content.
                if (simpleJointItem.Fields.Count > 0)
                    jointSettingsItem.AddChild(simpleJointItem);
                if (compoundJointsItem.Fields.Count > 0)
                    jointSettingsItem.AddChild(compoundJointsItem);
                if (jointSettingsItem.Items.Count > 0)
                    connSettingsItem.AddChild(jointSettingsItem);
            } // // Synchronize joints

            //============ Pipe Segments ==================
            if (syncInfo.PipeSegments.Synchronize)
            {
                SyncItem pipeSegmentsItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.PipeSegmentsText);
                // The values are compared with exact equality. A field is added even when they
                // match, with status OK, so the root item always shows the section once it is
                // enabled.
                SyncStatus syncStatus = (srcProject.MinimumPipeLength == trgProject.MinimumPipeLength) ? SyncStatus.OK : SyncStatus.Modified;
                // The target value is passed before the source value, and the raw source value
                // goes into the field tag. SynchronizeInternal unboxes that tag as a double, so
                // the stored value must be exactly a double.
                pipeSegmentsItem.AddField(PlantToolResources.Resources.PlantToolsResources.MinimumLengthText,
                                          trgProject.MinimumPipeLength.ToString(),
                                          srcProject.MinimumPipeLength.ToString(),
                                          syncStatus,
                                          srcProject.MinimumPipeLength);

                connSettingsItem.AddChild(pipeSegmentsItem);
            }

            // ============== Weld Gaps ============================
            if (syncInfo.WeldGaps.Synchronize)
            {
                SyncItem weldGapItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.WeldGapsText);
                // Field order matters: UseWeldGaps must be the first field and WeldGapSize the
                // second, because SynchronizeInternal reads them as Fields[0] and Fields[1].
                SyncStatus syncStatus = (srcProject.UseWeldGaps == trgProject.UseWeldGaps) ? SyncStatus.OK : SyncStatus.Modified;
                weldGapItem.AddField(PlantToolResources.Resources.PlantToolsResources.UseWeldGapsText,
                                     trgProject.UseWeldGaps.ToString(),
                                     srcProject.UseWeldGaps.ToString(),
                                     syncStatus,
                                     srcProject.UseWeldGaps);

                // The gap size is compared on its own. For example, equal UseWeldGaps flags with
                // different sizes give fields with status OK and Modified.
                syncStatus = (srcProject.WeldGapSize == trgProject.WeldGapSize) ? SyncStatus.OK : SyncStatus.Modified;

                weldGapItem.AddField(PlantToolResources.Resources.PlantToolsResources.GapSizeText,
                                     trgProject.WeldGapSize.ToString(),
                                     srcProject.WeldGapSize.ToString(),
                                     syncStatus,
                                     srcProject.WeldGapSize);

                connSettingsItem.AddChild(weldGapItem);
            }

            // ============== Weld Diameter ============================
            if (syncInfo.WeldDots.Synchronize)
            {
                SyncItem weldDotItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.WeldDotsText);
                // Same pattern as pipe segments: a single diameter field whose tag holds the
                // source value as a double.
                SyncStatus syncStatus = (srcProject.WeldDiameter == trgProject.WeldDiameter) ? SyncStatus.OK : SyncStatus.Modified;

                weldDotItem.AddField(PlantToolResources.Resources.PlantToolsResources.DiameterText,
                                     trgProject.WeldDiameter.ToString(),
                                     srcProject.WeldDiameter.ToString(),
                                     syncStatus,
                                     srcProject.WeldDiameter);

                connSettingsItem.AddChild(weldDotItem);
            }

            // ============== Wafer Bolts ============================
            if (syncInfo.WaferBolts.Synchronize)
            {
                SyncItem waferBoltsItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.WaferBoltsText);
                // The rounding value is compared and stored the same way; the tag is later unboxed
                // as a double.
                SyncStatus syncStatus = (srcProject.WaferBoltRounding == trgProject.WaferBoltRounding) ? SyncStatus.OK : SyncStatus.Modified;

                waferBoltsItem.AddField(PlantToolResources.Resources.PlantToolsResources.RoundUpToNearestText,
                                        trgProject.WaferBoltRounding.ToString(),
                                        srcProject.WaferBoltRounding.ToString(),
                                        syncStatus,
                                         srcProject.WaferBoltRounding);

                connSettingsItem.AddChild(waferBoltsItem);
            }
        }

        /// <override/>
        /// <summary>
        /// Synchronize pipe connection settings using previously gathered information
        /// This method is called indirect by the SyncCategoryBase Synchronize method.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // All writes below go either to this target project's properties or to its connectors
            // file. The source project is not touched here.
            Autodesk.ProcessPower.P3dProjectParts.PipingProject trgProject = m_prjSyncer.TargetProject.P3DProjectPart as Autodesk.ProcessPower.P3dProjectParts.PipingProject;

            // ============= Synchronize all items and fields ========================
            foreach (SyncItem connSettingsItem in m_items[0].Items)
            {
                #region WeldGaps

                if (connSettingsItem.Name == PlantToolResources.Resources.PlantToolsResources.WeldGapsText)
                {
                    // The disabled flag of the first weld gap field governs both fields. When it
                    // is set, the gap size in Fields[1] is skipped too, and in the else branch
                    // Fields[1] is applied without its own flag being checked.
                    SyncItemField syncField = connSettingsItem.Fields[0];
                    if (syncField.DisabledFromPresnc)
                    {
                        Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncField.Name, syncField.DisabledFromPresnc);
                    }
                    else
                    {
                        if (syncField.Status == SyncStatus.Modified)
                        {
                            // The tag was stored as a bool in presync, so it is unboxed as a bool
                            // here, unlike the other settings.
                            bool srcUseWeldGaps = (bool)syncField.Tag;
                            trgProject.UseWeldGaps = srcUseWeldGaps;
                        }
                        syncField = connSettingsItem.Fields[1];
                        if (syncField.Status == SyncStatus.Modified)
                        {
                            double srcWeldGapSize = (double)syncField.Tag;
                            trgProject.WeldGapSize = srcWeldGapSize;
                        }
                    }
                }
                #endregion

                #region WeldDots

                else if (connSettingsItem.Name == PlantToolResources.Resources.PlantToolsResources.WeldDotsText)
                {
                    // Only Modified fields are written. Fields with status OK leave the target
                    // value as it is.
                    SyncItemField syncField = connSettingsItem.Fields[0];
                    if (syncField.DisabledFromPresnc)
                    {
                        Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncField.Name, syncField.DisabledFromPresnc);
                    }
                    else if (syncField.Status == SyncStatus.Modified)
                    {
                        double srcWeldDiameter = (double)syncField.Tag;
                        trgProject.WeldDiameter = srcWeldDiameter;
                    }
                }
                #endregion

                #region PipeSegments

                else if (connSettingsItem.Name == PlantToolResources.Resources.PlantToolsResources.PipeSegmentsText)
                {
                    SyncItemField syncField = connSettingsItem.Fields[0];
                    if (syncField.DisabledFromPresnc)
                    {
                        Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncField.Name, syncField.DisabledFromPresnc);
                    }
                    else if (syncField.Status == SyncStatus.Modified)
                    {
                        double srcMinimumPipeLength = (double)syncField.Tag;
                        trgProject.MinimumPipeLength = srcMinimumPipeLength;
                    }
                }
                #endregion

                #region WaferBolts
                else if (connSettingsItem.Name == PlantToolResources.Resources.PlantToolsResources.WaferBoltsText)
                {
                    SyncItemField syncField = connSettingsItem.Fields[0];
                    if (syncField.DisabledFromPresnc)
                    {
                        Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncField.Name, syncField.DisabledFromPresnc);
                    }
                    else if (syncField.Status == SyncStatus.Modified)
                    {
                        double srcWaferBoltRounding = (double)syncField.Tag;
                        trgProject.WaferBoltRounding = srcWaferBoltRounding;
                    }
                }
                #endregion

                #region JointSettings

                // Synchronize all joints
                else if (connSettingsItem.Name == PlantToolResources.Resources.PlantToolsResources.JointSettingsText)
                {
                    // This loop walks the simple and compound joint items, whichever were attached
                    // in presync. Their fields are handled the same way.
                    foreach (SyncItem jointSettingsItem in connSettingsItem.Items)
                    {
                        // Each field's status selects one of three actions: replace (Modified),
                        // append (New) or remove (Deleted). Each action reloads and saves the
                        // target file by itself.
                        foreach (SyncItemField sf in jointSettingsItem.Fields)
                        {
                            if (sf.DisabledFromPresnc)
                            {
                                Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", sf.Name, sf.DisabledFromPresnc);
                            }
                            else
                            {
                                if (sf.Status == SyncStatus.Modified)
                                {
                                    // Open the target connector settings file
                                    XmlDocument trgDocument = new XmlDocument();
                                    // The file is checked again because it was read during
                                    // presync, and it may have been changed or removed since then.
                                    if (!File.Exists(trgProject.DefaultConnectorsConfigFile))
                                        throw new SystemException(String.Format(PlantToolResources.Resources.PlantToolsResources.Msg_PathNotFound, trgProject.DefaultConnectorsConfigFile));
                                    trgDocument.Load(trgProject.DefaultConnectorsConfigFile);
                                    XmlElement element = trgDocument.DocumentElement;

                                    JointInfo info = sf.Tag as JointInfo;
                                    // Check every joint from source with every joint from target for equalness and replace it.
                                    XmlNode importedNode = trgDocument.ImportNode(info.Node, true);
                                    foreach (XmlNode joint in element.GetElementsByTagName("Joint"))
                                    {
                                        // Only the first target joint with the same first
                                        // attribute value is replaced. If none matches, the file
                                        // is saved back without change.
                                        if (joint.Attributes[0].Value == info.Node.Attributes[0].Value) // compare names
                                        {
                                            joint.ParentNode.ReplaceChild(importedNode, joint);
                                            break;
                                        }
                                    }
                                    trgDocument.Save(trgProject.DefaultConnectorsConfigFile);
                                }
                                else
                                {
                                    if (sf.Status == SyncStatus.New)
                                    {
                                        // Every error in adding a new joint is swallowed,
                                        // including the not-found exception thrown just below. A
                                        // missing file or a missing Joints element therefore skips
                                        // the joint without notice.
                                        try
                                        {
                                            // Open the target connector settings file
                                            XmlDocument trgDocument = new XmlDocument();
                                            if (!File.Exists(trgProject.DefaultConnectorsConfigFile))
                                                throw new SystemException(String.Format(PlantToolResources.Resources.PlantToolsResources.Msg_PathNotFound, trgProject.DefaultConnectorsConfigFile));
                                            trgDocument.Load(trgProject.DefaultConnectorsConfigFile);
                                            XmlElement rootTarget = trgDocument.DocumentElement;

                                            JointInfo info = sf.Tag as JointInfo;
                                            XmlNode importedNode = trgDocument.ImportNode(info.Node, true);
                                            // New joints are appended to the first child element
                                            // of the root named Joints.
                                            trgDocument.DocumentElement["Joints"].AppendChild(importedNode);
                                            trgDocument.Save(trgProject.DefaultConnectorsConfigFile);
                                        }
                                        catch (Exception)
                                        {
                                            // ignore
                                        }
                                    }
                                    else
                                        if (sf.Status == SyncStatus.Deleted)
                                        {
                                            // Open the target connector settings file
                                            XmlDocument trgDocument = new XmlDocument();
                                            if (!File.Exists(trgProject.DefaultConnectorsConfigFile))
                                                throw new SystemException(String.Format(PlantToolResources.Resources.PlantToolsResources.Msg_PathNotFound, trgProject.DefaultConnectorsConfigFile));
                                            trgDocument.Load(trgProject.DefaultConnectorsConfigFile);
                                            XmlElement element = trgDocument.DocumentElement;

                                            JointInfo info = sf.Tag as JointInfo;
                                            // The joint is found by its first attribute value and
                                            // only the first match is removed from its parent.
                                            foreach (XmlNode joint in element.GetElementsByTagName("Joint"))
                                            {
                                                if (joint.Attributes[0].Value == info.Node.Attributes[0].Value) // compare names
                                                {
                                                    joint.ParentNode.RemoveChild(joint);
                                                    break;
                                                }
                                            }
                                            trgDocument.Save(trgProject.DefaultConnectorsConfigFile);
                                        }
                                }
                            }
                        } // foreach(SyncItemField sf in jointSettingsItem.Fields)
                    } // foreach for JointSettings
                }
                #endregion
            } // foreach (SyncItem connSettingsItem in m_items[0].Items)
        }

        #endregion

        #region Inner class JointInfo

        /// <summary>
        /// stores an XmlNode
        /// </summary>
        private class JointInfo
        {
            /// <summary>
            /// The node still belongs to the document it was read from in presync: the source file
            /// for new or modified joints, the target file for deleted ones.
            /// </summary>
            private readonly XmlNode m_node;

            /// <summary>
            /// parameterized constructor
            /// </summary>
            /// <param name="node">XML node</param>
            public JointInfo(XmlNode node)
            {
                m_node = node;
            }

            /// <summary>
            /// get the XML node
            /// </summary>
            public XmlNode Node
            {
                get { return m_node; }
            }
        }
        #endregion
    }
}
