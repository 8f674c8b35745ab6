using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantSync;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Sync category for the P&amp;ID-to-3D class mapping file, which is copied as a whole from
    /// source to target when the two differ.
    /// </summary>
    internal class P3DPnIDObjectMappingSyncCategory : SyncCategory
    {
        #region Private Classes

        /// <summary>
        /// Holds the two file paths so synchronize can copy the file without rebuilding them.
        /// </summary>
        private class PnIDObjectMappingTag
        {
            private String m_sourcePath = null;
            private String m_targetPath = null;

            public PnIDObjectMappingTag(String srcPath, String tgtPath)
            {
                m_sourcePath = srcPath;
                m_targetPath = tgtPath;
            }

            public String SourcePath { get => m_sourcePath; set => m_sourcePath = value; }
            public String TargetPath { get => m_targetPath; set => m_targetPath = value; }
        }

        #endregion // Private Classes

        #region Private members

        private static log4net.ILog Log => LogHelper.Log();

        #endregion

        #region Internal members

        internal P3DPnIDObjectMappingSyncCategory(ProjectSynchronizer syncMng, SimpleSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        { }

        #endregion
        #region SyncCategory overrides

        public override string DisplayName
        {
            get { return PlantToolResources.Resources.PlantToolsResources.PnIDObjectMappingText; }
        }

        public override bool IsHierarchical
        {
            get { return false; }
        }

        /// <override/>
        /// <summary>
        /// Creates the compare result of the P3D object mapping between the source and the target project.
        /// Gather the differences in the P3D project for P&ID object mapping synchronization. This information is stored in the SyncCategories Items
        /// which is a tree of items, fields and child items.
        /// </summary>
        protected override void PresyncInternal()
        {
            SimpleSyncInfo syncInfo = m_syncInfo as SimpleSyncInfo;
            if (syncInfo == null)
                return;

            String title = String.Format(PlantToolResources.Resources.PlantToolsResources.PnIDObjectMappingText,
                                    PlantToolResources.Resources.PlantToolsResources.PnIDObjectMappingText);


            // Raise PnID mapping presync event (start)
            RaiseStatusEvent(this, title, true);

            SyncPlantProject srcPrj = m_prjSyncer.SourceProject;
            SyncPlantProject trgPrj = m_prjSyncer.TargetProject;

            SyncItem pnIDObjectMapItem = new SyncItem(PlantToolResources.Resources.PlantToolsResources.PnIDObjectMappingText);
            m_items.Add(pnIDObjectMapItem);

            if (syncInfo.Synchronize) // Synchronize PnID mapping
            {
                // The mapping file is expected directly in each project folder under a fixed name.
                String srcPath = srcPrj.ProjectPath + "\\" + "PIDTo3dClassMapping.xml";
                String trgPath = trgPrj.ProjectPath + "\\" + "PIDTo3dClassMapping.xml";

                // FromXml returns null for a missing or unreadable file; with a null source map
                // there is nothing to copy.
                Autodesk.ProcessPower.Common.PnPMap srcPnPMap = FromXml(srcPath) as Autodesk.ProcessPower.Common.PnPMap;
                Autodesk.ProcessPower.Common.PnPMap trgPnPMap = FromXml(trgPath) as Autodesk.ProcessPower.Common.PnPMap;

                // Difference is decided by the Equals of PnPMap; with a null target map the field
                // is always marked modified.
                if (srcPnPMap != null && !srcPnPMap.Equals(trgPnPMap))
                {
                    PnIDObjectMappingTag info = new PnIDObjectMappingTag(srcPath, trgPath);
                    pnIDObjectMapItem.AddModifiedField(PlantToolResources.Resources.PlantToolsResources.PnIDObjectMappingText, "PIDTo3dClassMapping", "PIDTo3dClassMapping", info);
                }
            }
        }

        /// <override/>
        /// <summary>
        /// This method is called indirec by the SyncCategoryBase Synchronize method.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            Autodesk.ProcessPower.P3dProjectParts.PipingProject trgProject = m_prjSyncer.TargetProject.P3DProjectPart as Autodesk.ProcessPower.P3dProjectParts.PipingProject;

            // ============= Synchronize all items and fields ========================

            foreach (SyncItemField syncField in m_items[0].Fields)
            {
                if (syncField.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncField.Name, syncField.DisabledFromPresnc);
                    continue;
                }

                PnIDObjectMappingTag pnIDInfo = syncField.Tag as PnIDObjectMappingTag;
                // Copying a file onto itself is skipped; deleting the target first would otherwise
                // destroy the source.
                if (!FenroNor.PlantToolsCommon.PathHelper.AreFilePathsEqual(pnIDInfo.SourcePath, pnIDInfo.TargetPath))
                {
                    try
                    {
                        if (System.IO.File.Exists(pnIDInfo.TargetPath))
                        {
                            // File.Copy without overwrite fails on an existing target, so it is
                            // deleted first; if the copy then fails the target stays deleted.
                            System.IO.File.Delete(pnIDInfo.TargetPath);
                        }
                        System.IO.File.Copy(pnIDInfo.SourcePath, pnIDInfo.TargetPath);
                    }
                    catch (System.Exception ex)
                    {
                        // Every failure in delete or copy is rethrown as a sync exception naming
                        // both paths.
                        throw new PlantSyncException(String.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotCopySourceToTarget,
                                                                   pnIDInfo.SourcePath, pnIDInfo.TargetPath), ex);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an object for an Xml serialized file
        /// </summary>
        /// <param name="fileName">Xml file name</param>
        /// <returns>serialized object from Xml file</returns>
        public static Autodesk.ProcessPower.Common.PnPMap FromXml(String fileName)
        {
            return FromXmlFile(fileName, typeof(Autodesk.ProcessPower.Common.PnPMap)) as Autodesk.ProcessPower.Common.PnPMap;
        }

        /// <summary>
        /// Deserializes an object of the given type from an Xml file
        /// </summary>
        /// <param name="fileName">Xml file name</param>
        /// <param name="type">type of the serialized object</param>
        /// <returns>deserialized object or null if the file could not be read</returns>
        protected static object FromXmlFile(String fileName, Type type)
        {
            // Any open or deserialize error yields null instead of an exception, so callers must
            // handle a null result.
            try
            {
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(type);
                    return serializer.Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
