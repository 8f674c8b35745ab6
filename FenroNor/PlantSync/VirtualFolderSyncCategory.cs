/*
 * Synchronizes the virtual folder tree of the target project's PnIdProjectPart with the source
 * project's tree, in two phases. PresyncLevels walks both trees level by level and matches folders
 * by exact name. It builds a tree of SyncItems marked New, NotModified or Deleted according to the
 * OptionsSyncInfo switches, each with fields for drawing location, creation template and template
 * prompt. SynchronizeItem later walks that tree from the roots in m_items, creating, updating or
 * removing folders in the target and passing each folder's guid down to its children. Source paths
 * are mapped into the target by GetTargetEquivalentPath in both phases.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantSync;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync {
    internal class VirtualFolderSyncCategory : SyncCategory {
        private static log4net.ILog Log => LogHelper.Log();

        #region Constructors

        internal VirtualFolderSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo) : base(syncMng, syncInfo) { }

        #endregion

        #region SyncCategory Overrides

        public override string DisplayName => PlantToolsResources.ProjectFolderStructureText;

        public override bool IsHierarchical => true;

        /// <summary>
        /// Starts the comparison at the root level of both projects; the null parent item makes
        /// PresyncLevels put the top-level items straight into m_items.
        /// </summary>
        protected override void PresyncInternal() {
            Project sourcePrj = m_prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject targetPrj = m_prjSyncer.TargetProject.PnIdProjectPart;
            IEnumerable<PnPProjectFolder> srcVirtualFolderCollection = GetChildVirtualFolders(sourcePrj, null);
            IEnumerable<PnPProjectFolder> tgtVirtualFolderCollection = GetChildVirtualFolders(targetPrj, null);
            PresyncLevels(srcVirtualFolderCollection, tgtVirtualFolderCollection, null);
        }

        /// <summary>
        /// Only top-level items are checked here. An item unticked in the preview is skipped
        /// together with its whole subtree, since its children are reached only through
        /// SynchronizeItem's recursion. Roots start with an empty path and an empty parent guid.
        /// </summary>
        protected override void SynchronizeInternal() {
            foreach (var item in m_items) {
                if(item.DisabledFromPresnc) {
                    Log.DebugFormat("SyncItem: {0} - DisabledFromPresnc == {1}", item.Name, item.DisabledFromPresnc);
                    continue;
                }

                SynchronizeItem(string.Empty, string.Empty, item);

            }
        }
        #endregion

        /// <summary>
        /// Compares one level of folders. Either level may be null, meaning that side has no
        /// folders there, which is how GetChildVirtualFolders reports an empty level. The first
        /// pass handles every source folder; the second handles only target folders with no source
        /// folder of the same name, so a matched pair is recorded once. Names are compared with ==,
        /// so matching is case-sensitive and the first target folder with that name wins. Setting
        /// SyncCategoryBase.PresyncCacel aborts by throwing PreSyncCacelException.
        /// </summary>
        private void PresyncLevels(IEnumerable<PnPProjectFolder> sourceLevel, IEnumerable<PnPProjectFolder> targetLevel, SyncItem parentSyncItem) {
            // Without an OptionsSyncInfo no items are built for this level or any level below it.
            OptionsSyncInfo optionsInfo = m_syncInfo as OptionsSyncInfo;
            if(optionsInfo == null) 
                return;
            Project sourcePrj = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project targetPrj = m_prjSyncer.TargetProject.PnIdProjectPart;

            //Folders in the source project not in the target
            if(sourceLevel != null) {
                foreach(var srcFolder in sourceLevel) {
                    // The cancel flag is polled for every folder in both the outer and inner
                    // loops, so a long comparison stops promptly.
                    if(SyncCategoryBase.PresyncCacel) {
                        throw new PreSyncCacelException("cancel from VirtualFolderSyncCategory");
                    }
                    bool isInTgt = false;
                    PnPProjectFolder equivFolder = null;
                    if(targetLevel != null) {
                        foreach(var tgtFolder in targetLevel) {
                            if(SyncCategoryBase.PresyncCacel) {
                                throw new PreSyncCacelException("cancel from VirtualFolderSyncCategory");
                            }
                            if(srcFolder.Name == tgtFolder.Name) {
                                equivFolder = tgtFolder;
                                isInTgt = true;
                                break;
                            }
                        }
                    }
                    if(!isInTgt) {
                        // A source-only folder is dropped with all its descendants when
                        // AddMissingItems is off. Otherwise its subtree is recursed with a null
                        // target level, so every descendant also becomes New.
                        if(optionsInfo.AddMissingItems) {
                            // New items tag the source folder, while matched and target-only items
                            // tag the target folder. SynchronizeItem reads Tag only for
                            // NotModified, Modified and Deleted items.
                            SyncItem curSyncItem = new SyncItem(SyncStatus.New, srcFolder.Name, SyncItemType.VirtualFolder, srcFolder);
                            AddNewFields(curSyncItem, srcFolder);
                            AddChildItem(parentSyncItem, curSyncItem);
                            PresyncLevels(GetChildVirtualFolders(sourcePrj, srcFolder), null, curSyncItem);
                        }
                    } else {
                        SyncItem curSyncItem;
                        // With OverwriteExistingItems the fields compare source against target and
                        // may record changes; without it the target's current values are only
                        // shown. Either way the item tags the target folder, whose guid becomes
                        // the parent of its children in SynchronizeItem.
                        if(optionsInfo.OverwriteExistingItems) {
                            curSyncItem = new SyncItem(SyncStatus.NotModified, srcFolder.Name, SyncItemType.VirtualFolder, equivFolder);
                            CheckAddFields(curSyncItem, srcFolder, equivFolder);
                            AddChildItem(parentSyncItem, curSyncItem);
                        } else {
                            curSyncItem = new SyncItem(SyncStatus.NotModified, srcFolder.Name, SyncItemType.VirtualFolder, equivFolder);
                            AddNotModifiedFields(curSyncItem, equivFolder);
                            AddChildItem(parentSyncItem, curSyncItem);
                        }
                        // Matched folders recurse with both child levels, so nested folders are
                        // compared pairwise as well.
                        PresyncLevels(GetChildVirtualFolders(sourcePrj, srcFolder), GetChildVirtualFolders(targetPrj, equivFolder), curSyncItem);
                    }
                }
            }

            //Items in the target project not in the source
            if(targetLevel != null) {
                foreach(var tgtFolder in targetLevel) {
                    if(SyncCategoryBase.PresyncCacel) {
                        throw new PreSyncCacelException("cancel from VirtualFolderSyncCategory");
                    }
                    bool isInSrc = false;
                    if(sourceLevel != null) {
                        foreach(var srcFolder in sourceLevel) {
                            if(SyncCategoryBase.PresyncCacel) {
                                throw new PreSyncCacelException("cancel from VirtualFolderSyncCategory");
                            }
                            if(tgtFolder.Name == srcFolder.Name) {
                                isInSrc = true;
                                break;
                            }
                        }
                    }
                    if(!isInSrc) {
                        SyncItem curSyncItem;
                        // Target-only folders become Deleted only with RemoveItemsNotInSource;
                        // otherwise they stay listed as unchanged. The recursion passes a null
                        // source level, so all their descendants land in this second pass and get
                        // the same status.
                        if(optionsInfo.RemoveItemsNotInSource) {
                            curSyncItem = new SyncItem(SyncStatus.Deleted, tgtFolder.Name, SyncItemType.VirtualFolder, tgtFolder);
                            AddChildItem(parentSyncItem, curSyncItem);
                        } else {
                            curSyncItem = new SyncItem(SyncStatus.NotModified, tgtFolder.Name, SyncItemType.VirtualFolder, tgtFolder);
                            AddNotModifiedFields(curSyncItem, tgtFolder);
                            AddChildItem(parentSyncItem, curSyncItem);
                        }
                        PresyncLevels(null, GetChildVirtualFolders(targetPrj, tgtFolder), curSyncItem);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one item, then recurses into its children with this folder's guid as their
        /// parent, so a parent always exists before its children; a deleted folder is removed after
        /// its children. The path joins names with '/'.
        /// For example, parent "Area1" and item "Pumps" give "Area1/Pumps".
        /// </summary>
        private void SynchronizeItem(string currentPath, string parentFolderGuid, SyncItem syncItem) {
            // Same guard as in PresyncLevels: without an OptionsSyncInfo nothing is applied.
            if((m_syncInfo as OptionsSyncInfo) == null)
                return;
            PnPProjectFolder currentItemVirtualFolder = null;
            Project targetPrj = m_prjSyncer.TargetProject.PnIdProjectPart;
            // The target project path is passed to each FileHelper together with a field's new
            // value to derive the relative and UNC forms stored on the folder.
            string prjPath = m_prjSyncer.GetTargetProjectPath();
            string currentItemPath;
            if(currentPath == string.Empty)
                currentItemPath = syncItem.Name;
            else
                currentItemPath = currentPath + "/" + syncItem.Name;

            switch(syncItem.Status) {
                case SyncStatus.NotModified:
                    //Find the folder in target
                    currentItemVirtualFolder = syncItem.Tag as PnPProjectFolder;
                    break;
                case SyncStatus.Modified:
                    // Only fields with Modified status are applied, and UpdateFolder runs only if
                    // at least one was. A drawing-location change sets the relative, UNC and
                    // absolute forms together from the same new value.
                    currentItemVirtualFolder = (PnPProjectFolder)syncItem.Tag;
                    bool bModified = false;
                    foreach (SyncItemField syncItemField in syncItem.Fields) {
                        if (syncItemField.DisabledFromPresnc) {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncItemField.Name, syncItemField.DisabledFromPresnc);
                            continue;
                        }
                        if (syncItemField.Status != SyncStatus.Modified)
                            continue;
                        bModified = true;
                        // Field names are the resource strings given when the items were built in
                        // CheckAddFields and AddNewFields, so both sides must use the same
                        // resources for a field to be applied.
                        if (syncItemField.Name == PlantToolsResources.NewDwgFilesLocation) {
                            FileHelper newDwgFileLocHelper = new FileHelper(prjPath,syncItemField.NewValue);
                            currentItemVirtualFolder.RelativeFolderPath = newDwgFileLocHelper.RelativeFileName;
                            currentItemVirtualFolder.UniversalFileName = newDwgFileLocHelper.UNCFileName;
                            currentItemVirtualFolder.AbsoluteFolderPath = syncItemField.NewValue;
                        }
                        else if (syncItemField.Name == PlantToolsResources.DwgCreationTemplate) {
                            FileHelper templFileHelper = new FileHelper(prjPath, syncItemField.NewValue);
                            currentItemVirtualFolder.TemplateFile = syncItemField.NewValue;
                            currentItemVirtualFolder.TemplateRelativePath = templFileHelper.RelativeFileName;
                            currentItemVirtualFolder.TemplateUniversalPath = templFileHelper.UNCFileName;
                        }
                        else if (syncItemField.Name == PlantToolsResources.PromptForTemplate) {
                            currentItemVirtualFolder.PromptForTemplate = syncItemField.NewValue;
                        }
                    }
                    if (bModified) {
                        targetPrj.UpdateFolder(GetFolderGuid(currentItemVirtualFolder), currentItemVirtualFolder);
                    }
                    break;
                case SyncStatus.New:
                    // The new folder is created under parentFolderGuid, which is empty for a root
                    // item, and carries only a name. The settings below are filled in afterwards
                    // and saved with one UpdateFolder call, which runs even when no field was
                    // applied.
                    currentItemVirtualFolder = AddFolder(targetPrj, parentFolderGuid, currentItemPath, syncItem.Name);
                    if(currentItemVirtualFolder == null)
                        throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCreateFolder, currentItemPath));       

                    foreach(SyncItemField syncItemField in syncItem.Fields) {
                        if (syncItemField.DisabledFromPresnc) {
                            Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncItemField.Name, syncItemField.DisabledFromPresnc);
                            continue;
                        }
                        if(syncItemField.Status != SyncStatus.New)
                            continue;
                        if(syncItemField.Name == PlantToolsResources.NewDwgFilesLocation) {
                            FileHelper newDwgFileLocHelper = new FileHelper(prjPath,syncItemField.NewValue);
                            currentItemVirtualFolder.RelativeFolderPath = newDwgFileLocHelper.RelativeFileName;
                            currentItemVirtualFolder.UniversalFileName = newDwgFileLocHelper.UNCFileName;
                            currentItemVirtualFolder.AbsoluteFolderPath = syncItemField.NewValue;
                            // For a new folder the drawing location is also passed to
                            // PathHelper.AssurePathExist before the folder is saved.
                            PathHelper.AssurePathExist(currentItemVirtualFolder.AbsoluteFolderPath);
                        }
                        else if(syncItemField.Name == PlantToolsResources.DwgCreationTemplate) {
                            FileHelper templFileHelper = new FileHelper(prjPath, syncItemField.NewValue);
                            currentItemVirtualFolder.TemplateFile = syncItemField.NewValue;
                            currentItemVirtualFolder.TemplateRelativePath = templFileHelper.RelativeFileName;
                            currentItemVirtualFolder.TemplateUniversalPath = templFileHelper.UNCFileName;
                        }
                        else if(syncItemField.Name == PlantToolsResources.PromptForTemplate) {
                            currentItemVirtualFolder.PromptForTemplate = syncItemField.NewValue;
                        }
                    }

                    targetPrj.UpdateFolder(GetFolderGuid(currentItemVirtualFolder), currentItemVirtualFolder);
                    break;
                case SyncStatus.Deleted:
                    // Only the folder reference is taken here; MoveDrawingsToRoot and RemoveFolder
                    // use it after the children.
                    currentItemVirtualFolder = syncItem.Tag as PnPProjectFolder;
                    break;
            }

            // Each child receives this item's path and this folder's guid. Disabled children are
            // skipped together with their whole subtree.
            foreach(var item in syncItem.Items) {
                if(item.DisabledFromPresnc)
                    continue;
                SynchronizeItem(currentItemPath, GetFolderGuid(currentItemVirtualFolder), item);
            }

            if(syncItem.Status == SyncStatus.Deleted) {
                // Drawings must leave the folder before it is removed, after its sub-folders were
                // handled above. A failed move throws after the earlier drawings were already
                // moved, and the folder stays.
                MoveDrawingsToRoot(currentItemVirtualFolder);
                targetPrj.RemoveFolder(GetFolderGuid(currentItemVirtualFolder));
            }
        }

        /// <summary>
        /// Used only when OverwriteExistingItems is set. The drawing location is compared after
        /// mapping the source path into the target, so folders at the same place inside each
        /// project count as equal. The template is compared as an exact string. The prompt setting
        /// goes to AddField with the target value first and the source value second.
        /// </summary>
        private void CheckAddFields(SyncItem syncItem, PnPProjectFolder src, PnPProjectFolder tgt) {
            //strings ends with ProjectDwgDirectory or ProjectReportsDirectory of respective project 
            //should be consider as part of that project, and the folder path from there should be compared
            //(without the parts of the path of the projects that match those project folders)
            string newTgtVFPath;
            //check new DWG location
            if(AreVirtualFolderPathsEquivalent(src.ResolvedFolderPath, tgt.ResolvedFolderPath, out newTgtVFPath)) {
                syncItem.AddNotModifiedField(PlantToolsResources.NewDwgFilesLocation, tgt.ResolvedFolderPath);
            }
            else {
                syncItem.AddModifiedField(PlantToolsResources.NewDwgFilesLocation, tgt.ResolvedFolderPath, newTgtVFPath);
            }
            //check DWG creation templayte
            if(tgt.TemplateFile == src.TemplateFile) {
                syncItem.AddNotModifiedField(PlantToolsResources.DwgCreationTemplate, tgt.TemplateFile);
            }
            else {
                syncItem.AddModifiedField(PlantToolsResources.DwgCreationTemplate, tgt.TemplateFile, src.TemplateFile);
            }
            //check prompt for template setting
            syncItem.AddField(PlantToolsResources.PromptForTemplate, tgt.PromptForTemplate, src.PromptForTemplate);
        }

        /// <summary>
        /// For a folder missing in the target, the drawing location is mapped into the target
        /// project. The template path and the prompt setting are copied unchanged.
        /// </summary>
        private void AddNewFields(SyncItem syncItem, PnPProjectFolder src) {
            //add new setting for DWG to save
            syncItem.AddNewField(PlantToolsResources.NewDwgFilesLocation, GetTargetEquivalentPath(src.ResolvedFolderPath));
            //fill in new setting for creation template               
            syncItem.AddNewField(PlantToolsResources.DwgCreationTemplate, src.TemplateFile);
            //fin in dialog prompt for template setting
            syncItem.AddNewField(PlantToolsResources.PromptForTemplate, src.PromptForTemplate);
        }

        /// <summary>
        /// Scans every drawing of the target project and moves those whose Folder equals this
        /// folder's guid. The first failed move throws with that drawing's name.
        /// </summary>
        private void MoveDrawingsToRoot(PnPProjectFolder folder) {
            Project targetPrj = m_prjSyncer.TargetProject.PnIdProjectPart;
            var targetDrawingFiles = targetPrj.GetPnPDrawingFiles();
            foreach(var drawing in targetDrawingFiles) {
                if(IsDrawingFromFolder(drawing, folder)) {
                    if(!MoveDrawingItemToRoot(targetPrj, drawing)) {
                        throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotMoveDrawingToRoot, drawing.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the target path already equals the source path mapped into the target,
        /// and newTgtVFPath then stays null. Otherwise it returns false with newTgtVFPath set to
        /// the mapped path, which CheckAddFields records as the new value.
        /// </summary>
        private bool AreVirtualFolderPathsEquivalent(string srcVFPath, string tgtVFPath, out string newTgtVFPath) {
            newTgtVFPath = null;
            //strings ends with ProjectDwgDirectory or ProjectReportsDirectory of respective project 
            //should be consider as part of that project, and the folder path from there should be compared
            //(without the parts of the path of the projects that match those project folders) 
            string tgtEquivPath = GetTargetEquivalentPath(srcVFPath);
            if(PathHelper.ArePathsEqual(tgtVFPath, tgtEquivPath)) {
                    //path is ok - leave it 
                    return true;
            }
            //get the right path
            newTgtVFPath = tgtEquivPath;
            return false;
        }

        /// <summary>
        /// Maps a source path into the target project. The source DWG directory is tried before the
        /// source project folder, so a drawing directory kept outside the project folder is still
        /// mapped. A path under neither, such as a location outside both projects, is returned
        /// unchanged.
        /// </summary>
        private string GetTargetEquivalentPath(string srcPath) {
            Project srcPrj = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPrj = m_prjSyncer.TargetProject.PnIdProjectPart;
            string srcPrjFolder = m_prjSyncer.GetSourceProjectPath();
            string tgtPrjFolder = m_prjSyncer.GetTargetProjectPath();

            if(PathHelper.CheckStartsWithPath(srcPath, srcPrj.ProjectDwgDirectory)) {
                return PathHelper.ReplacePathFirstPart(srcPath, srcPrj.ProjectDwgDirectory, tgtPrj.ProjectDwgDirectory);
            }
            else if(PathHelper.CheckStartsWithPath(srcPath, srcPrjFolder)) {
                return PathHelper.ReplacePathFirstPart(srcPath, srcPrjFolder, tgtPrjFolder);
            }
            return srcPath;
        }

        /// <summary>
        /// A null parent means the top level, so the item goes straight into m_items.
        /// </summary>
        private void AddChildItem(SyncItem parentItem, SyncItem childItem) {
            if(parentItem != null)
                parentItem.AddChild(childItem);
            else
                m_items.Add(childItem);
        }

        /// <summary>
        /// Records the target's current values as unchanged fields for display. Used for existing
        /// folders that are not overwritten and for target-only folders that are kept.
        /// </summary>
        private static void AddNotModifiedFields(SyncItem syncItem, PnPProjectFolder tgt) {
            syncItem.AddNotModifiedField(PlantToolsResources.NewDwgFilesLocation, tgt.ResolvedFolderPath);
            syncItem.AddNotModifiedField(PlantToolsResources.DwgCreationTemplate, tgt.TemplateFile);
            syncItem.AddNotModifiedField(PlantToolsResources.PromptForTemplate, tgt.PromptForTemplate);
        }

        /// <summary>
        /// Returns only the Folder-type items among the project's top-level items (null parent) or
        /// the parent's children, so drawings are left out. An empty level returns null rather than
        /// an empty list, and PresyncLevels treats null as a missing level.
        /// </summary>
        private static IEnumerable<PnPProjectFolder> GetChildVirtualFolders(Project  prj, PnPProjectFolder parent) {
            List<PnPProjectItem> prjItems;

            if(parent == null)
                prjItems =  prj.ProjectItems;
            else
                prjItems = parent.Children;

            List<PnPProjectFolder> vFolders = new List<PnPProjectFolder>();
            foreach(PnPProjectItem item in prjItems) {
                if(item.ItemType == PnPProjectItemType.Folder)
                    vFolders.Add((PnPProjectFolder)item);
            }
            if(vFolders.Count == 0)
                return null;
            return vFolders;
        }

        /// <summary>
        /// Creates a folder carrying only its name under the given parent guid, then reads it back
        /// by the returned guid. The result is null if that lookup yields no folder, which
        /// SynchronizeItem turns into a PlantSyncException.
        /// </summary>
        private static PnPProjectFolder AddFolder(Project prj, string parentFolderGuid, string folderPath, string folderName) {
            PnPProjectFolder folder = new PnPProjectFolder {
                Name = folderName,
            };
            string newFolderGuid = prj.CreateFolder(parentFolderGuid, folder);
            return prj.FindProjectItem(newFolderGuid) as PnPProjectFolder;
        }

        /// <summary>
        /// A drawing with no Folder is never matched, so drawings already at the root are left
        /// alone.
        /// </summary>
        private static bool IsDrawingFromFolder(PnPProjectDrawing drawing, PnPProjectFolder folder) {
            return drawing.Folder != null && drawing.Folder == folder.Guid;            
        }

        /// <summary>
        /// Returns MoveProjectItem's result; a false result makes MoveDrawingsToRoot throw.
        /// </summary>
        private static bool MoveDrawingItemToRoot(Project project, PnPProjectDrawing drawing) {
            return project.MoveProjectItem(drawing.Id, 0, null, false, true);
        }

        /// <summary>
        /// A null folder gives an empty guid, the same value root items receive as their parent
        /// guid.
        /// </summary>
        private static string GetFolderGuid(PnPProjectFolder folder) {
            if(folder == null)
                return string.Empty;
            else
                return folder.Guid;
        }
    }
}
