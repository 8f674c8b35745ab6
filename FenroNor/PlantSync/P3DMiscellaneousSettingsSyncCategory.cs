/*
 * Builds and applies a two-level comparison of miscellaneous piping project settings between a
 * source and a target project: the pipe bend default configuration file and the spec sheet files.
 * PresyncInternal reads both projects and puts one parent SyncItem at the front of m_items. It
 * hangs a pipe bend child and a spec child under that parent, and each field carries a
 * MiscellaneousSettingsTag with full source and target paths. SynchronizeInternal later walks
 * those children by name and copies or deletes files using the paths in the tags, so it must run
 * after PresyncInternal has filled m_items. The P3DMiscellaneousSettingsSyncInfo options decide
 * whether each group is compared and which kinds of spec difference are recorded.
 */
using System;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.IO;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSync
{
    class P3DMiscellaneousSettingsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Pairs the full source and target path for one compared entry. It is stored as a field's
        /// Tag during presync and read back in SynchronizeInternal, which never recomputes the
        /// paths. For the pipe bend entry the paths name the file itself; for spec sheets they are
        /// extensionless bases to which ".pspx" and ".pspc" are appended.
        /// </summary>
        private class MiscellaneousSettingsTag
        {
            private string m_sourcePath;
            private string m_targetPath;

            public MiscellaneousSettingsTag(string srcPath, string tgtPath)
            {
                m_sourcePath = srcPath;
                m_targetPath = tgtPath;
            }

            public string SourcePath
            {
                get
                {
                    return m_sourcePath;
                }
                set
                {
                    m_sourcePath = value;
                }
            }

            public string TargetPath
            {
                get
                {
                    return m_targetPath;
                }
                set
                {
                    m_targetPath = value;
                }
            }
        }

        /// <summary>
        /// Fetches the logger from LogHelper on every access instead of holding it in a static
        /// field.
        /// </summary>
        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Contructor
        /// </summary>
        internal P3DMiscellaneousSettingsSyncCategory(ProjectSynchronizer syncMng,
                                                 P3DMiscellaneousSettingsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.MiscellaneousSettingsText;
            }
        }

        /// <summary>
        /// True because the fields sit on child items under one parent node, not on the parent
        /// itself.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Retrieves P3D Misc. Settings that have been set from the source project
        /// and populates P3d Misc. Settings list up with them. At the same time
        /// retrieves data from the target project and compares corresponding items
        /// from both projects.
        /// </summary>
        protected override void PresyncInternal()
        {
            // Every option consulted below, PipeBendDefault and SpecSheets, is read from this
            // object.
            var prjSyncInfo = m_syncInfo as P3DMiscellaneousSettingsSyncInfo;
            string message = string.Format(PlantToolsResources.MiscellaneousSettingsText, PlantToolsResources.MiscellaneousSettingsText);
            // Raises a status event with the category's display text before any project data is
            // read.
            RaiseStatusEvent(this, message, true);

            SyncPlantProject sourceProject = m_prjSyncer.SourceProject;
            SyncPlantProject targetProject = m_prjSyncer.TargetProject;

            // Both project parts are cast to PipingProject, which defines the spec sheet and pipe
            // bend properties used below; a part of another type makes the cast throw
            // InvalidCastException.
            var prjSource = (PipingProject)sourceProject.P3DProjectPart;
            var prjTarget = (PipingProject)targetProject.P3DProjectPart;


            //P3D Misc. Settings node
            SyncItem parent = new SyncItem(PlantToolsResources.MiscellaneousSettingsText);
            // SynchronizeInternal reads m_items[0].Items, so this parent has to be the first entry
            // in m_items, and every child must be attached to it.
            m_items.Add(parent);

            //P3d Misc. Settings - Pipe Bend Default Spec and Config
            if (prjSyncInfo.PipeBendDefault.Synchronize)
            {
                SyncItem child;
                // A pipe bend field is added whenever the option is on, even if both projects name
                // the same file; SynchronizeInternal then skips the copy when the two full paths
                // are equal.
                child = new SyncItem(PlantToolsResources.PipeBendDefalutText);
                string src = prjSource.PipeBendConfigFile;
                string tgt = prjTarget.PipeBendConfigFile;
                var miscellaneousSettingsTag = new MiscellaneousSettingsTag(src, tgt);
                // The displayed old and new values are only file names, taken from the target and
                // source paths, while the tag keeps the full paths that the copy needs.
                child.AddModifiedField(PlantToolsResources.PipeBendDefalutText, Path.GetFileName(tgt),
                                       Path.GetFileName(src), miscellaneousSettingsTag);

                parent.AddChild(child);
            }

            //P3D Misc. Settings - Spec Sheets
            if (prjSyncInfo.SpecSheets.Synchronize)
            {
                // Spec sheets are matched by name only, and StringCollection.Contains compares
                // case-sensitively, so names that differ only in case count as different sheets.
                // Example: source {A, B} and target {B, C} give B as modified when overwriting, C
                // as deleted when removing, and A as new when adding missing items.
                StringCollection srcSpecSheetNames = prjSource.SpecSheetNames;
               var tgtSpecSheetNames = prjTarget.SpecSheetNames;

                SyncItem child;
                child = new SyncItem(PlantToolsResources.SpecsText);
                // The spec child is attached before any field is known, so the node appears even
                // if no field ends up on it.
                parent.AddChild(child);

                foreach (string tgtSpecSheetName in tgtSpecSheetNames)
                {
                    // Cancellation is polled once per name, and the exception abandons the whole
                    // presync from inside the loop.
                    if (SyncCategoryBase.PresyncCacel)
                    {
                        throw new PreSyncCacelException("cancel from LayerColorSettingsSyncCategory");
                    }

                    // Both paths join each project's spec sheet directory with the same sheet
                    // name, without extension; the file extensions are added at sync time.
                    var tag = new MiscellaneousSettingsTag(prjSource.SpecSheetsDirectory + "\\" + tgtSpecSheetName, prjTarget.SpecSheetsDirectory + "\\" + tgtSpecSheetName);

                    if (srcSpecSheetNames.Contains(tgtSpecSheetName))
                    {
                        if (prjSyncInfo.SpecSheets.OverwriteExistingItems)
                        {
                            
                            
                            // A sheet present in both projects gets identical old and new values,
                            // because only names are compared here and file contents are not
                            // examined. The later copy then overwrites the target's files.
                            child.AddModifiedField(PlantToolsResources.SpecsText, tgtSpecSheetName,
                                                    tgtSpecSheetName, tag);
                        }
                    }
                    else if (prjSyncInfo.SpecSheets.RemoveItemsNotInSource)
                    {
                        // Target-only sheets are marked for deletion only when
                        // RemoveItemsNotInSource is set; otherwise they do not appear in the list.
                        child.AddDeletedField(PlantToolsResources.SpecsText, tgtSpecSheetName, tag);
                    }
                }

                // A second pass over the source names is needed because the first loop only sees
                // target names. Names already in the target are skipped so they do not get a
                // second entry beside their modified or deleted one.
                if (prjSyncInfo.SpecSheets.AddMissingItems)
                {
                    foreach (string srcSpecSheetName in srcSpecSheetNames)
                    {
                        if (SyncCategoryBase.PresyncCacel)
                        {
                            throw new PreSyncCacelException("cancel from MiscellaneousSettingsSyncCategory");
                        }

                        if (tgtSpecSheetNames.Contains(srcSpecSheetName))
                        {
                            continue;
                        }
                        // The target base path marks where the new sheet's files will be copied.
                        var tag = new MiscellaneousSettingsTag(prjSource.SpecSheetsDirectory + "\\" + srcSpecSheetName, prjTarget.SpecSheetsDirectory + "\\" + srcSpecSheetName);

                        child.AddNewField(PlantToolsResources.SpecsText, srcSpecSheetName, tag);
                    }
                }
            }
        }

        /// <summary>
        /// Iterates through all data objects in the P3D-Misc. Settings list and copies
        /// or removes the corresponding files according to their current Status.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            var prjTarget = (PipingProject)m_prjSyncer.TargetProject.P3DProjectPart;
            var item = m_items[0].Items;

            foreach (SyncItem child in item)
            {
                // Children are told apart by their display names, so these must be the same
                // resource strings used when PresyncInternal created the children.
                if (child.Name == PlantToolsResources.PipeBendDefalutText)
                {
                    foreach (var field in child.Fields)
                    {
                        // Fields the user disabled after presync are logged and left untouched.
                        if (field.DisabledFromPresnc)
                        {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name,
                                            field.DisabledFromPresnc);
                            continue;
                        }

                        if (field.Status == SyncStatus.Modified)
                        {

                            var miscellaneousSettingsTag = field.Tag as MiscellaneousSettingsTag;
                            var srcPath = miscellaneousSettingsTag.SourcePath;
                            var tgtPath = miscellaneousSettingsTag.TargetPath;

                            // When source and target are the same file, deleting the target first
                            // would remove the source as well, so the copy is skipped.
                            if (PathHelper.AreFilePathsEqual(srcPath, tgtPath))
                            {
                                continue;
                            }

                            try
                            {
                                // File.Copy without an overwrite flag throws if the target exists,
                                // so the target is deleted first. A failure in either step is
                                // rethrown as a PlantSyncException naming both paths.
                                if (File.Exists(tgtPath))
                                {
                                    File.Delete(tgtPath);
                                }
                                File.Copy(srcPath, tgtPath);
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcPath, tgtPath), ex);
                            }
                        }
                    }
                }
                else if (child.Name == PlantToolsResources.SpecsText)
                {
                    foreach (var field in child.Fields)
                    {
                        if (field.DisabledFromPresnc)
                        {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name,
                                            field.DisabledFromPresnc);
                            continue;
                        }

                        else if (field.Status == SyncStatus.Modified)
                        {
                            // Modified and new spec sheets are handled the same way: the sheet's
                            // .pspx and .pspc files are deleted from the target if present and
                            // then copied from the source.
                            var miscellaneousSettingsTag = field.Tag as MiscellaneousSettingsTag;
                            var srcPath = miscellaneousSettingsTag.SourcePath;
                            var tgtPath = miscellaneousSettingsTag.TargetPath;

                            if (PathHelper.AreFilePathsEqual(srcPath, tgtPath))
                            {
                                continue;
                            }

                            try
                            {
                                if (File.Exists(tgtPath + ".pspx"))
                                {
                                    File.Delete(tgtPath + ".pspx");
                                }
                                if (File.Exists(tgtPath + ".pspc"))
                                {
                                    File.Delete(tgtPath + ".pspc");
                                }
                                // The two copies are separate steps, so if the .pspc copy fails,
                                // the .pspx file has already been replaced when the
                                // PlantSyncException is thrown.
                                File.Copy(srcPath + ".pspx", tgtPath + ".pspx");
                                File.Copy(srcPath + ".pspc", tgtPath + ".pspc");
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcPath, tgtPath), ex);
                            }
                        }
                        else if (field.Status == SyncStatus.New)
                        {
                            var miscellaneousSettingsTag = field.Tag as MiscellaneousSettingsTag;
                            var srcPath = miscellaneousSettingsTag.SourcePath;
                            var tgtPath = miscellaneousSettingsTag.TargetPath;

                            if (PathHelper.AreFilePathsEqual(srcPath, tgtPath))
                            {
                                continue;
                            }

                            try
                            {
                                if (File.Exists(tgtPath + ".pspx"))
                                {
                                    File.Delete(tgtPath + ".pspx");
                                }
                                if (File.Exists(tgtPath + ".pspc"))
                                {
                                    File.Delete(tgtPath + ".pspc");
                                }
                                File.Copy(srcPath + ".pspx", tgtPath + ".pspx");
                                File.Copy(srcPath + ".pspc", tgtPath + ".pspc");
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(
                                    String.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcPath, tgtPath), ex);
                            }
                        }
                        else if (field.Status == SyncStatus.Deleted)
                        {
                            // Deletion needs only the target base path and removes whichever of
                            // the two files exists. Errors here are not wrapped, so IO exceptions
                            // propagate as they are.
                            var miscellaneousSettingsTag = field.Tag as MiscellaneousSettingsTag;
                            var tgtPath = miscellaneousSettingsTag.TargetPath;
                            if (File.Exists(tgtPath + ".pspx"))
                            {
                                File.Delete(tgtPath + ".pspx");
                            }
                            if (File.Exists(tgtPath + ".pspc"))
                            {
                                File.Delete(tgtPath + ".pspc");
                            }

                            // Once the files are gone, the field's NewValue is also removed from
                            // the target project's SpecFileNames list.
                            prjTarget.SpecFileNames.Remove(field.NewValue);
                        }
                    }
                }
            }
        }
    }
}
