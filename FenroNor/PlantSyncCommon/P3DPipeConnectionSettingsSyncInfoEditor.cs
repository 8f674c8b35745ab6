/*
 * A WinForms control that shows and edits the sync choices held in a
 * P3dPipingConnectionSettingsSyncInfo. These are three joint flags (add missing, remove not in
 * source, overwrite) and one Synchronize flag each for pipe segments, weld gaps, weld dots and
 * wafer bolts. SetSyncInfo binds the object and copies its flags into the check boxes. Each
 * CheckedChanged handler writes its box straight back into that same object, so the caller sees
 * edits with no save step. Captions come from the resource class and are reapplied whenever the
 * language-changed event fires.
 */
using System;
using System.Windows.Forms;

using log4net;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    public partial class P3DPipeConnectionSettingsSyncInfoEditor : UserControl
    {
        #region Private Fields 
        /// <summary>
        /// The object being edited, shared with the caller because the handlers write into it
        /// directly; while it is null the handlers do nothing.
        /// </summary>
        private P3dPipingConnectionSettingsSyncInfo m_syncInfo = null;
        #endregion


        #region log4net
        private static ILog Log
        {
            get
            {
                return PlantToolLogger.LogHelper.Log();
            }
        }
        #endregion

        #region public P3DPipeConnectionSettingsSyncInfoEditor()
        public P3DPipeConnectionSettingsSyncInfoEditor()
        {
            // Removing before adding keeps this instance subscribed at most once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The event is reached through the type, so it outlives this control; unsubscribing on
            // disposal stops it holding the control and calling Localize after disposal.
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            // Must follow InitializeComponent, since it sets Text on the controls created there,
            // and it replaces the designer's fixed English captions.
            Localize();
        }
        #endregion

        #region public void SetSyncInfo(P3dPipingConnectionSettingsSyncInfo syncInfo)
        public void SetSyncInfo(P3dPipingConnectionSettingsSyncInfo syncInfo)
        {
            // The field is assigned before any Checked change, so the CheckedChanged handlers this
            // method triggers see the new object, or null.
            m_syncInfo = syncInfo;

            // With nothing bound, every box is cleared and disabled; the handlers fired by the
            // clearing skip their work because m_syncInfo is already null.
            if (m_syncInfo == null)
            {
                m_addMissingJointChkBox.Checked = m_addMissingJointChkBox.Enabled = false;
                m_removeJointChkBox.Checked = m_removeJointChkBox.Enabled = false;
                m_overwriteJointChkBox.Checked = m_overwriteJointChkBox.Enabled = false;

                m_SyncPipeSegMinLengthCheckBox.Checked = m_SyncPipeSegMinLengthCheckBox.Enabled = false;
                m_SyncUsedWeldGapsChkBox.Checked = m_SyncUsedWeldGapsChkBox.Enabled = false;
                m_SyncWeldDotsDiaChkBox.Checked = m_SyncWeldDotsDiaChkBox.Enabled = false;
                m_SyncWaferBoltsChkBox.Checked = m_SyncWaferBoltsChkBox.Enabled = false;
            }
            else
            {

                // Setting Checked raises CheckedChanged when the value differs, which writes the
                // value just read back into m_syncInfo, so the object is unchanged.
                m_addMissingJointChkBox.Enabled = true;
                m_addMissingJointChkBox.Checked = m_syncInfo.Joints.AddMissingItems;

                m_removeJointChkBox.Enabled = true;
                m_removeJointChkBox.Checked = m_syncInfo.Joints.RemoveItemsNotInSource;

                m_overwriteJointChkBox.Enabled = true;
                m_overwriteJointChkBox.Checked = m_syncInfo.Joints.OverwriteExistingItems;

                m_SyncPipeSegMinLengthCheckBox.Enabled = true;
                m_SyncPipeSegMinLengthCheckBox.Checked = m_syncInfo.PipeSegments.Synchronize;

                m_SyncUsedWeldGapsChkBox.Enabled = true;
                m_SyncUsedWeldGapsChkBox.Checked = m_syncInfo.WeldGaps.Synchronize;

                m_SyncWeldDotsDiaChkBox.Enabled = true;
                m_SyncWeldDotsDiaChkBox.Checked = m_syncInfo.WeldDots.Synchronize;

                m_SyncWaferBoltsChkBox.Enabled = true;
                m_SyncWaferBoltsChkBox.Checked = m_syncInfo.WaferBolts.Synchronize;
            }
        }
        #endregion


        #region public void Localize()
        /// <summary>
        /// Public so it can also be called on demand; it only sets captions and leaves check states
        /// and m_syncInfo untouched.
        /// </summary>
        public void Localize()
        {
            m_mainGroupBox.Text = PlantToolsResources.PipingConnectionSettingsText;

            m_JointGeneralLbl.Text = PlantToolsResources.JointSettingsText;
            m_addMissingJointChkBox.Text = PlantToolsResources.AddMissingJointSettingsText;
            m_removeJointChkBox.Text = PlantToolsResources.RemoveJointSettingsText;
            m_overwriteJointChkBox.Text = PlantToolsResources.OverwriteJointSetting;

            m_PipeSegmentsLbl.Text = PlantToolsResources.PipeSegmentsText;
            m_SyncPipeSegMinLengthCheckBox.Text = PlantToolsResources.SyncPipeSegments;

            m_WeldGapsLbl.Text = PlantToolsResources.WeldGapsText;
            m_SyncUsedWeldGapsChkBox.Text = PlantToolsResources.SyncWeldGapsText;

            m_WeldDotsLbl.Text = PlantToolsResources.WeldDotsText;
            m_SyncWeldDotsDiaChkBox.Text = PlantToolsResources.SyncWeldDotsText;

            m_WaferBoltsLbl.Text = PlantToolsResources.WaferBoltsText;
            m_SyncWaferBoltsChkBox.Text = PlantToolsResources.SyncWaferBoltsText;
        }
        #endregion

        #region Private Eventhandlers
        /// <summary>
        /// Runs on every language change until the Disposed handler unsubscribes it.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Each handler below copies one box's state into its matching flag; the null check covers
        /// changes made while no object is bound, including those from SetSyncInfo(null).
        /// </summary>
        private void OnSyncPipeSegmentCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.PipeSegments.Synchronize = m_SyncPipeSegMinLengthCheckBox.Checked;
            }
        }


        private void OnSyncWeldGapsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.WeldGaps.Synchronize =m_SyncUsedWeldGapsChkBox.Checked;
            }
        }

        private void OnSyncWeldDotsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.WeldDots.Synchronize = m_SyncWeldDotsDiaChkBox.Checked;
            }
        }

        private void OnSyncWaferBoltsDotsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.WaferBolts.Synchronize = m_SyncWaferBoltsChkBox.Checked;
            }
        }

        /// <summary>
        /// The three joint flags are written independently; this control does not stop add, remove
        /// and overwrite from being checked together.
        /// </summary>
        private void OnaddMissingjointSettingsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Joints.AddMissingItems = m_addMissingJointChkBox.Checked;
            }
        }

        private void OnRemoveJointSettingsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Joints.RemoveItemsNotInSource = m_removeJointChkBox.Checked;
            }
        }

        private void OnOverwriteJointsSettingsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Joints.OverwriteExistingItems = m_overwriteJointChkBox.Checked;
            }
        }
        #endregion

    }
}
