/*
 * Compares the P&ID validation settings of a source and a target project and copies them from
 * source to target. PresyncInternal reads each validation state and report-error flag from both
 * projects and records the pairs as fields of two top-level sync items: validation state first,
 * report-error state second. SynchronizeInternal finds those items by position, so it must run
 * after PresyncInternal. For each item that reports changes, it copies every one of that item's
 * settings from source to target through two helpers, which throw if the target rejects a value.
 */
using System.Windows.Forms;

using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;

using Autodesk.ProcessPower.ProjectManager;
using Project=Autodesk.ProcessPower.ProjectManager.Project;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Sync category for project validation settings; the item tree it builds is two levels deep,
    /// with report-error flags grouped under child items.
    /// </summary>
    class ValidationSettingsSyncCategory : SyncCategory
    {
        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Keys passed unchanged to GetReportErrorStateString and SetReportErrorStateString; each
        /// key is used both to read the source flag and to write the target flag, so a key must
        /// stay the same in both places.
        /// </summary>
        private const string SizeMismatchError = "sizeMismatch";
        private const string SpecMismatchError = "specMismatch";
        private const string NonTerminatingLineError = "nonTerminatingLine";
        private const string ApparentConnectionError = "apparentConnection";
        private const string FlowDirectionConflictError = "flowDirectionConflict";
        private const string OrphanedAnnotationError = "orphanedAnnotation";
        private const string UnresolvedOffPageArrowError = "unresolvedOffPageArrow";
        private const string AllEntitiesError = "allEntities";
        private const string LineError = "line";
        private const string PolylineError = "polyline";
        private const string CircleError = "circle";
        private const string AnnotationError = "annotation";
        private const string BlockError = "block";

        internal ValidationSettingsSyncCategory(ProjectSynchronizer syncMng, SimpleSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.ValidationSettingsText;
            }
        }

        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Rebuilds m_items from the current values of both projects, reading each setting once
        /// from the target and once from the source.
        /// </summary>
        protected override void PresyncInternal()
        {
            // Both sides use the P&ID part of their project, and SynchronizeInternal later reads
            // from and writes to the same parts.
            Project srcPj = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPj = m_prjSyncer.TargetProject.PnIdProjectPart;

            //create "Validation state" item with subelements (ProjectValidationState)
            SyncItem validStateItem = new SyncItem(PlantToolsResources.ValidationStateText);
            // Must be the first item added, because SynchronizeInternal expects the
            // validation-state item at index 0.
            m_items.Add(validStateItem);

            // AddField takes the display name, then the target value, then the source value; the
            // bool results become "True" or "False", so a field shows "False" against "True" when
            // the target has PlotPublish off and the source has it on.
            validStateItem.AddField(
                PlantToolsResources.PlotPublishText,
                tgtPj.GetValidationState(ValidationState.PlotPublish).ToString(),
                srcPj.GetValidationState(ValidationState.PlotPublish).ToString());
            validStateItem.AddField(
                PlantToolsResources.ReportValidationText,
                tgtPj.GetValidationState(ValidationState.ReportValidation).ToString(),
                srcPj.GetValidationState(ValidationState.ReportValidation).ToString());
            validStateItem.AddField(
                PlantToolsResources.LoadProjectText,
                tgtPj.GetValidationState(ValidationState.LoadProject).ToString(),
                srcPj.GetValidationState(ValidationState.LoadProject).ToString());
            validStateItem.AddField(
                PlantToolsResources.RefreshProjectText,
                tgtPj.GetValidationState(ValidationState.RefreshProject).ToString(),
                srcPj.GetValidationState(ValidationState.RefreshProject).ToString());
            validStateItem.AddField(
                PlantToolsResources.ArchiveProjectText,
                tgtPj.GetValidationState(ValidationState.ArchiveProject).ToString(),
                srcPj.GetValidationState(ValidationState.ArchiveProject).ToString());

            //create "Report error state" item with subelements (ReportErrorState)
            SyncItem reportErrorStateItem = new SyncItem(PlantToolsResources.ReportErrorText);
            // Added second so it sits at index 1, where SynchronizeInternal looks for it; its own
            // fields stay empty and its settings live in the two children.
            m_items.Add(reportErrorStateItem);

            // Child holding the flags for P&ID-specific checks, added under the report-error item.
            SyncItem pidObjectItem = new SyncItem(PlantToolsResources.PIDObjectsText);
            reportErrorStateItem.AddChild(pidObjectItem);
            // GetReportErrorStateString returns a bool, as SetTargetReportErrorStateString shows,
            // so ToString again yields "True" or "False".
            pidObjectItem.AddField(
               PlantToolsResources.SizeMismatchesText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.SizeMismatchError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.SizeMismatchError).ToString());
            pidObjectItem.AddField(
               PlantToolsResources.SpecMismatchesText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.SpecMismatchError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.SpecMismatchError).ToString());
            pidObjectItem.AddField(
               PlantToolsResources.NonTerminatingLinesText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.NonTerminatingLineError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.NonTerminatingLineError).ToString());
            pidObjectItem.AddField(
               PlantToolsResources.ApparentConnectionText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.ApparentConnectionError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.ApparentConnectionError).ToString());
            pidObjectItem.AddField(
               PlantToolsResources.FlowDirectionConflictText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.FlowDirectionConflictError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.FlowDirectionConflictError).ToString());
            pidObjectItem.AddField(
               PlantToolsResources.OrphanedAnnotationText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.OrphanedAnnotationError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.OrphanedAnnotationError).ToString());
            pidObjectItem.AddField(
               PlantToolsResources.UnresolvedOffPageArrowText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.UnresolvedOffPageArrowError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.UnresolvedOffPageArrowError).ToString());

            // Second child, holding the flags for plain drawing entity types, under the same
            // report-error item.
            SyncItem autocadItem = new SyncItem(PlantToolsResources.AutoCADObjectsText);
            reportErrorStateItem.AddChild(autocadItem);
            autocadItem.AddField(
               PlantToolsResources.AllEntitiesText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.AllEntitiesError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.AllEntitiesError).ToString());
            autocadItem.AddField(
               PlantToolsResources.LinesText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.LineError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.LineError).ToString());
            autocadItem.AddField(
               PlantToolsResources.PolylinesText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.PolylineError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.PolylineError).ToString());
            autocadItem.AddField(
               PlantToolsResources.CirclesText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.CircleError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.CircleError).ToString());
            autocadItem.AddField(
               PlantToolsResources.AnnotationsText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.AnnotationError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.AnnotationError).ToString());
            autocadItem.AddField(
               PlantToolsResources.BlocksText,
               tgtPj.GetReportErrorStateString(ValidationSettingsSyncCategory.BlockError).ToString(),
               srcPj.GetReportErrorStateString(ValidationSettingsSyncCategory.BlockError).ToString());
        }

        /// <summary>
        /// Applies the result of PresyncInternal, writing only for the two top-level items and only
        /// when an item reports changes.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // Anything but exactly the two items built by PresyncInternal means the layout is not
            // the one expected, so nothing is written.
            if (m_items.Count != 2)
                return;

            SyncItem validStateItem = m_items[0];
            SyncItem reportErrorStateItem = m_items[1];

            // These locals are not used below; the helpers read the same project parts through
            // m_prjSyncer on their own.
            Project srcPj = m_prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPj = m_prjSyncer.TargetProject.PnIdProjectPart;

            // When the item has any change, all five states are copied from source to target,
            // including those that already match.
            if (validStateItem.HasChanges)
            {
                // Settings are written one by one; if one throws, the earlier writes have already
                // reached the target and nothing here undoes them.
                SetTargetSetValidationState(ValidationState.PlotPublish, PlantToolsResources.PlotPublishText);
                SetTargetSetValidationState(ValidationState.ReportValidation, PlantToolsResources.ReportValidationText);
                SetTargetSetValidationState(ValidationState.LoadProject, PlantToolsResources.LoadProjectText);
                SetTargetSetValidationState(ValidationState.RefreshProject, PlantToolsResources.RefreshProjectText);
                SetTargetSetValidationState(ValidationState.ArchiveProject, PlantToolsResources.ArchiveProjectText);
            }

            // All thirteen flags from both child groups are copied together, whichever child holds
            // the change.
            if (reportErrorStateItem.HasChanges)
            {
                SetTargetReportErrorStateString(SizeMismatchError, PlantToolsResources.SizeMismatchesText);
                SetTargetReportErrorStateString(SpecMismatchError, PlantToolsResources.SpecMismatchesText);
                SetTargetReportErrorStateString(NonTerminatingLineError, PlantToolsResources.NonTerminatingLinesText);
                SetTargetReportErrorStateString(ApparentConnectionError, PlantToolsResources.ApparentConnectionText);
                SetTargetReportErrorStateString(FlowDirectionConflictError, PlantToolsResources.FlowDirectionConflictText);
                SetTargetReportErrorStateString(OrphanedAnnotationError, PlantToolsResources.OrphanedAnnotationText);
                SetTargetReportErrorStateString(UnresolvedOffPageArrowError, PlantToolsResources.UnresolvedOffPageArrowText);
                SetTargetReportErrorStateString(AllEntitiesError, PlantToolsResources.AllEntitiesText);
                SetTargetReportErrorStateString(LineError, PlantToolsResources.LinesText);
                SetTargetReportErrorStateString(PolylineError, PlantToolsResources.PolylinesText);
                SetTargetReportErrorStateString(CircleError, PlantToolsResources.CirclesText);
                SetTargetReportErrorStateString(AnnotationError, PlantToolsResources.AnnotationsText);
                SetTargetReportErrorStateString(BlockError, PlantToolsResources.BlocksText);
            }

        }

        /// <summary>
        /// Reads the flag for errorState from the source project and writes that same bool to the
        /// target under the same key.
        /// </summary>
        private void SetTargetReportErrorStateString(string errorState, string errorDisplayName)
        {
            bool value = m_prjSyncer.SourceProject.PnIdProjectPart.GetReportErrorStateString(errorState);
            // A false return from the target setter becomes a PlantSyncException whose message
            // names the setting by errorDisplayName.
            if (!m_prjSyncer.TargetProject.PnIdProjectPart.SetReportErrorStateString(errorState, value))
                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotSetValidationState, errorDisplayName));
        }

        /// <summary>
        /// Same pattern as SetTargetReportErrorStateString, but for a ValidationState value; both
        /// helpers use the same error message resource.
        /// </summary>
        private void SetTargetSetValidationState(ValidationState valState, string errorDisplayName)
        {
            bool value = m_prjSyncer.SourceProject.PnIdProjectPart.GetValidationState(valState);
            if (!m_prjSyncer.TargetProject.PnIdProjectPart.SetValidationState(valState, value))
                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotSetValidationState, errorDisplayName));
        }
    }
}
