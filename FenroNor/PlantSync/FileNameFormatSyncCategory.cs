/*
 * Compares the file name formats of the source and target PnId project parts by name and applies
 * the chosen differences to the target. PresyncInternal builds one SyncItem and walks the target
 * formats, marking each one modified, deleted or unchanged. When adding is enabled, it then walks
 * the source formats and marks those missing from the target as new. Fields that need work carry a
 * FileNameFormatTag with the source and target format objects, and SynchronizeInternal reads them
 * back from that single item, so it relies on PresyncInternal having run first. After all fields
 * are applied, the target database is flagged as modified.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolResources.Resources;
using log4net;


namespace FenroNor.PlantSync
{
    internal class FileNameFormatSyncCategory : SyncCategory
    {
        #region Helpers classes

        /// <summary>
        /// Pairs the source and target format behind one field. The source is null for a deletion
        /// and the target is null for an addition, so each sync case reads only the side it was
        /// built with.
        /// </summary>
        private class FileNameFormatTag
        {
            private readonly FileNameFormat m_srcFnf;
            private readonly FileNameFormat m_tgtFnf;

            public FileNameFormatTag(FileNameFormat srcFnf, FileNameFormat tgtFnf)
            {
                m_srcFnf = srcFnf;
                m_tgtFnf = tgtFnf;
            }

            public FileNameFormat SourceFileNameFormat
            {
                get { return m_srcFnf; }
            }

            public FileNameFormat TargetFileNameFormat
            {
                get { return m_tgtFnf; }
            }
        }

        #endregion

        private static ILog Log => LogHelper.Log();

        #region Init

        internal FileNameFormatSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #endregion

        #region ISyncCategory Members

        public override String DisplayName
        {
            get { return PlantToolsResources.FileNameFormat; }
        }

        public override Boolean IsHierarchical
        {
            get { return false; }
        }

        protected override void PresyncInternal()
        {
            // A different info type returns here, before any item is added.
            OptionsSyncInfo info = m_syncInfo as OptionsSyncInfo;
            if (info == null)
                return;

            Project srcProject = m_prjSyncer.SourceProject.PnIdProjectPart;
            PnIdProject tgtProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            List<FileNameFormat> srcFnfs = srcProject.GetFileFormatNames();
            List<FileNameFormat> tgtFnfs = tgtProject.GetFileFormatNames();

            // All formats share this one item, which SynchronizeInternal later reads as
            // m_items[0].
            SyncItem item = new SyncItem(this.DisplayName);
            m_items.Add(item);

            foreach (FileNameFormat tgtFnf in tgtFnfs)
            {
                // Cancellation is checked once per format, and it throws out of the whole presync
                // rather than returning a partly filled item.
                if (PresyncCacel)
                {
                    throw new PreSyncCacelException("cancel from FileNameSyncCategory");
                }

                bool modified = false;

                // Matching is by exact, case-sensitive name. If a list holds the same name twice,
                // the first entry wins.
                FileNameFormat srcFnf = GetFileNameFormat(srcFnfs, tgtFnf.Name);
                if (srcFnf != null)
                {
                    // A format present on both sides is marked modified only when overwriting is
                    // allowed. Otherwise it falls through as not modified, even if its values
                    // differ.
                    if (info.OverwriteExistingItems)
                    {
                        // Type, Length, Delimiter and NameType are compared.
                        if (!AreEqual(srcFnf, tgtFnf))
                        {
                            FileNameFormatTag tag = new FileNameFormatTag(srcFnf, tgtFnf);
                            item.AddModifiedField(tgtFnf.Name, GetFnfDisplayValue(tgtFnf), GetFnfDisplayValue(srcFnf), tag);
                            modified = true;
                        }
                    }
                }
                else if (info.RemoveItemsNotInSource)
                {
                    // A target format absent from the source is tagged with a null source, which
                    // the Deleted case never reads.
                    FileNameFormatTag tag = new FileNameFormatTag(null, tgtFnf);
                    item.AddDeletedField(tgtFnf.Name, GetFnfDisplayValue(tgtFnf), tag);
                    modified = true;
                }

                // Every target format ends up with exactly one field: modified, deleted or
                // unchanged.
                if (!modified)
                {
                    // No tag is attached here, which is fine because SynchronizeInternal leaves
                    // the switch on NotModified before touching the tag.
                    item.AddNotModifiedField(tgtFnf.Name, GetFnfDisplayValue(tgtFnf));
                }

            }

            // This second pass only adds fields. Formats present on both sides were already
            // handled in the first loop.
            if (info.AddMissingItems)
            {
                foreach(var srcFnf in srcFnfs)
                {
                    if (PresyncCacel)
                    {
                        throw new PreSyncCacelException("cancel from FileNameSyncCategory");
                    }


                    FileNameFormat tgtFnf = GetFileNameFormat(tgtFnfs, srcFnf.Name);
                    if (tgtFnf == null)
                    {
                        FileNameFormatTag tag = new FileNameFormatTag(srcFnf, null);
                        item.AddNewField(srcFnf.Name, GetFnfDisplayValue(srcFnf), tag);
                    }
                }
            }
        }

        protected override void SynchronizeInternal()
        {
            // Get the target project
            Project tgtProject = m_prjSyncer.TargetProject.PnIdProjectPart;

            foreach (SyncItemField field in m_items[0].Fields)
            {
                // skipp fields that are excluded from presynce
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }

                FileNameFormatTag tag = field.Tag as FileNameFormatTag;   // the field tag will always be set
                SyncStatus syncStatus = field.Status;

                switch (syncStatus)
                {
                    case SyncStatus.NotModified:
                        break;
                    case SyncStatus.Modified:
                        {
                            // The target object from presync is changed in place with the four
                            // compared values and then written back, so the entry keeps its name.
                            FileNameFormat srcFnf = tag.SourceFileNameFormat;
                            FileNameFormat tgtFnf = tag.TargetFileNameFormat;

                            tgtFnf.Type = srcFnf.Type;
                            tgtFnf.Length = srcFnf.Length;
                            tgtFnf.Delimiter = srcFnf.Delimiter;
                            tgtFnf.NameType = srcFnf.NameType;

                            tgtProject.UpdateFileFormatEntry(tgtFnf);
                        }
                        break;
                    case SyncStatus.New:
                        {
                            try
                            {
                                FileNameFormat srcFnf = tag.SourceFileNameFormat;

                                // NameType is not copied as is. It becomes a flag that is true
                                // only for Object, so every other name type is passed as false.
                                FileNameFormat newTgtFnf = new FileNameFormat(srcFnf.Name,
                                                                              srcFnf.Type,
                                                                              srcFnf.Length,
                                                                              srcFnf.Delimiter,
                                                                              (srcFnf.NameType == Autodesk.ProcessPower.ProjectManager.FileNameFormatNameType.Object));

                                tgtProject.AddFileFormatEntry(newTgtFnf);
                            }
                            catch (Exception ex)
                            {
                                // Failures are rethrown with the format name, which also stops the
                                // remaining fields from being processed.
                                throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotAddFileFormat, tag.SourceFileNameFormat.Name), ex);
                            }
                            break;
                        }
                    case SyncStatus.Deleted:
                        {
                            try
                            {
                                tgtProject.RemoveFileFormatEntry(tag.TargetFileNameFormat);
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_CannotRemoveFileFormat, tag.TargetFileNameFormat.Name), ex);
                            }
                            break;
                        }
                }				
            }

            // Mark the Database as modified.
            m_prjSyncer.TargetProject.SetDatabaseModified();
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Linear search that returns null when no entry matches, which PresyncInternal treats as
        /// missing on that side.
        /// </summary>
        private FileNameFormat GetFileNameFormat(List<FileNameFormat> list, string name)
        {
            foreach(FileNameFormat fnf in list)
            {
                if (fnf.Name == name)
                    return fnf;
            }

            return null;
        }

        /// <summary>
        /// Returns false at the first of the four properties that differs. Name is not compared
        /// because callers pair formats by name already.
        /// </summary>
        private bool AreEqual(FileNameFormat srcFnf, FileNameFormat tgtFnf)
        {
            if (srcFnf.Type != tgtFnf.Type)
                return false;
            if (srcFnf.Length != tgtFnf.Length)
                return false;
            if (srcFnf.Delimiter != tgtFnf.Delimiter)
                return false;
            if (srcFnf.NameType != tgtFnf.NameType)
                return false;

            return true;
        }

        /// <summary>
        /// Builds the text shown for a format: type T, length 8 and delimiter '-' give "T, 8, -".
        /// NameType is left out, so two formats that differ only in it show the same text on both
        /// sides.
        /// </summary>
        private string GetFnfDisplayValue(FileNameFormat fnf)
        {
            return String.Format("{0}, {1}, {2}", fnf.Type, fnf.Length, fnf.Delimiter);
        }

        #endregion
    }
}
