using System;
using System.Windows.Forms;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Used to edit the synchronization information for the *.P3D Paths category
    /// </summary>
    public partial class P3DPathsEditor : UserControl
    {
        #region Private Members

        /// <summary>
        /// Provides access to the log object used to write log messages.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The sync information object that holds the state of the P3D paths
        /// synchronization category.
        /// </summary>
        private P3DPathsSyncInfo m_syncInfo;

        /// <summary>
        /// Used to determine if the SetSyncInfo method was called.
        /// </summary>
        private bool m_settingSyncInfo;
        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Sets the default properties.
        /// </summary>
        public P3DPathsEditor()
        {
            // The event is static, so this subscription keeps a reference to this control.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged; // Just to make sure we do only subscribe once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            InitializeComponent();
            // Localize sets Text on the controls that InitializeComponent creates, so it must run
            // after it.
            Localize();
        }
        #endregion Constructors

        /// <summary>
        /// Sets the sync info object that holds the state of the
        /// P3D Paths synchronization category.
        /// </summary>
        public void SetSyncInfo(P3DPathsSyncInfo syncInfo)
        {
            // While this flag is true, the CheckedChanged handlers skip writing. Loading the boxes
            // therefore cannot feed values back into the info object.
            m_settingSyncInfo = true;
            m_syncInfo = syncInfo;
            // A null info unticks and disables every box. The handlers also ignore changes while
            // m_syncInfo is null.
            if (m_syncInfo == null)
            {
                // The chained assignment sets Enabled to false first, then sets Checked to that
                // same false.
                m_p3DexportImportPathChkBox.Checked = m_p3DexportImportPathChkBox.Enabled = false;
                m_p3DSpecSheetDirectoryChkBox.Checked = m_p3DSpecSheetDirectoryChkBox.Enabled = false;
                m_equipmentTemplateDirChkBox.Checked = m_equipmentTemplateDirChkBox.Enabled = false;
                m_P3D_DWGDirChkBox.Checked = m_P3D_DWGDirChkBox.Enabled = false;
                m_P3D_DWTPathChkBox.Checked = m_P3D_DWTPathChkBox.Enabled = false;
            }
            else
            {
                // Checked can be assigned whether or not the box is enabled. CheckedChanged fires
                // only when the value actually differs.
                m_p3DexportImportPathChkBox.Enabled = true;
                m_p3DexportImportPathChkBox.Checked = syncInfo.P3DImportExportPath;
                m_p3DSpecSheetDirectoryChkBox.Enabled = true;
                m_p3DSpecSheetDirectoryChkBox.Checked = syncInfo.P3DSpecSheetDirectory;
                m_equipmentTemplateDirChkBox.Enabled = true;
                m_equipmentTemplateDirChkBox.Checked = syncInfo.P3DEquipmentTemplateDirectory;
                m_P3D_DWGDirChkBox.Enabled = true;
                m_P3D_DWGDirChkBox.Checked = syncInfo.P3DDwgDirectory;
                m_P3D_DWTPathChkBox.Enabled = true;
                m_P3D_DWTPathChkBox.Checked = syncInfo.P3DDwtPath;
            }
            // The flag is cleared only after every box is set. From here on, user clicks write
            // through to m_syncInfo.
            m_settingSyncInfo = false;
        }

        /// <summary>
        /// Localize all GUI elements.
        /// </summary>
        public void Localize()
        {
            m_mainGroupBox.Text = PlantToolResources.Resources.PlantToolsResources.PathsText;
            m_p3DexportImportPathChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncExportImportSettingsPathText;
            m_p3DSpecSheetDirectoryChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncSpecSheetDirText;
            m_equipmentTemplateDirChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncEquipmentTempDirText;
            m_P3D_DWGDirChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncP3DDWGDirectoryText;
            m_P3D_DWTPathChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncProjectDWTPath;
        }

        #region Event Handlers

        /// <summary>
        /// Handles the event where the current context language
        /// of the application has changed.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Sets the P3D import-export path checkbox value. This will
        /// determine if the path gets Sync'd.
        /// </summary>
        private void OnP3DexportImportPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Both checks are needed. The flag blocks echoes from SetSyncInfo, and the null check
            // covers a control with no info yet or one given null.
            if (!m_settingSyncInfo && m_syncInfo != null)
            {
                // This writes straight into the object passed to SetSyncInfo. There is no separate
                // apply step.
                m_syncInfo.P3DImportExportPath = m_p3DexportImportPathChkBox.Checked;
            }
        }

        /// <summary>
        /// Sets the spec sheet directory check box value. This will determine
        /// if the path gets Sync'd.
        /// </summary>
        private void OnP3DSpecSheetDirectoryChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_settingSyncInfo && m_syncInfo != null)
            {
                m_syncInfo.P3DSpecSheetDirectory = m_p3DSpecSheetDirectoryChkBox.Checked;
            }
        }

        /// <summary>
        /// Sets the equipment template directory check box value. This will determine if the Path
        /// gets Sync'd.
        /// </summary>
        private void OnEquipmentTemplateDirChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_settingSyncInfo && m_syncInfo != null)
            {
                m_syncInfo.P3DEquipmentTemplateDirectory = m_equipmentTemplateDirChkBox.Checked;
            }
        }

        /// <summary>
        /// Sets the P3D DWG directory check box value. This will 
        /// determine if the Path gets Sync'd.
        /// </summary>
        private void OnP3D_DWGDirChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_settingSyncInfo && m_syncInfo != null)
            {
                m_syncInfo.P3DDwgDirectory = m_P3D_DWGDirChkBox.Checked;
            }
        }

        /// <summary>
        /// Sets the P3D DWT path check box value. This will 
        /// determine if the Path gets Sync'd.
        /// </summary>
        private void OnP3D_DWTPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_settingSyncInfo && m_syncInfo != null)
            {
                m_syncInfo.P3DDwtPath = m_P3D_DWTPathChkBox.Checked;
            }
        }

        #endregion Event Handlers
    }
}
