using System;
using System.Windows.Forms;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Used to edit the synchronization information for the Paths category.
    /// </summary>
    public partial class PathsEditor : UserControl
    {
        #region Private Members

        /// <summary>
        /// Provides access to the log object used to write log messages.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The sync information object that holds the state of the paths
        /// synchronization category.
        /// </summary>
        private PathsSyncInfo m_syncInfo;

        /// <summary>
        /// Used to determine if the SetSyncInfo method was called.
        /// </summary>
        private bool m_settingSyncInfo;
        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Sets the default properties.
        /// </summary>
        public PathsEditor()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged; // Just to make sure we do only subscribe once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            InitializeComponent();
            // Localize sets Text on the controls that InitializeComponent creates, so it must run
            // after it. The static event subscription above keeps a reference to this control.
            Localize();
        }
        #endregion Constructors

        /// <summary>
        /// Sets the sync info object that holds the state of the
        /// Paths.
        /// </summary>
        public void SetSyncInfo(PathsSyncInfo syncInfo)
        {
            // While this flag is set, the import/export and symbol style handlers skip writing.
            // This also stops the symbol style warning from appearing just because a loaded info
            // has that path ticked.
            m_settingSyncInfo = true;
            m_syncInfo = syncInfo;
            if (m_syncInfo == null)
            {
                // The chained assignment sets Enabled to false first, then sets Checked to that
                // same false. CheckedChanged fires only if the box was ticked.
                m_exportImportPathChkBox.Checked = m_exportImportPathChkBox.Enabled = false;
                m_prjSymbolStylePathChkBox.Checked = m_prjSymbolStylePathChkBox.Enabled = false;
                m_reportsPathChkBox.Checked = m_reportsPathChkBox.Enabled = false;
                m_PID_DWGDirChkBox.Checked = m_PID_DWGDirChkBox.Enabled = false;
                m_PID_DWTPathChkBox.Checked = m_PID_DWTPathChkBox.Enabled = false;
            }
            else
            {
                m_exportImportPathChkBox.Enabled = true;
                m_exportImportPathChkBox.Checked = syncInfo.ImportExportPath;
                m_prjSymbolStylePathChkBox.Enabled = true;
                m_prjSymbolStylePathChkBox.Checked = syncInfo.PrjSymbolStylePath;
                m_reportsPathChkBox.Enabled = true;
                m_reportsPathChkBox.Checked = syncInfo.ReportsPath;
                m_PID_DWGDirChkBox.Enabled = true;
                m_PID_DWGDirChkBox.Checked = syncInfo.DwgDirectory;
                m_PID_DWTPathChkBox.Enabled = true;
                m_PID_DWTPathChkBox.Checked = syncInfo.DwtPath;
            }
            // The flag is cleared only after all five boxes are set. Later clicks write through to
            // m_syncInfo.
            m_settingSyncInfo = false;
        }

        /// <summary>
        /// Localize all GUI elements.
        /// </summary>
        public void Localize()
        {
            m_mainGroupBox.Text = PlantToolResources.Resources.PlantToolsResources.PathsText;
            m_exportImportPathChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncExportImportSettingsPathText;
            m_prjSymbolStylePathChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncProjectSymbolsStyleText;
            m_reportsPathChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncProjectReportsPathText;
            m_PID_DWGDirChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncProjectDrawingDirectory;
            m_PID_DWTPathChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncProjectDWTPath;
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
        /// Sets the import-export path checkbox value. This will
        /// determine if the path gets Sync'd.
        /// </summary>
        private void OnImportExportPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if(!m_settingSyncInfo && m_syncInfo != null)
            {
                m_syncInfo.ImportExportPath = m_exportImportPathChkBox.Checked;
            }
        }

        /// <summary>
        /// Sets the project symbol style check box value. This will determine
        /// if the path gets Sync'd.
        /// </summary>
        private void OnPrjSymbolStylePathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_settingSyncInfo && m_syncInfo != null)
            {
                // The value is stored before the warning is shown, so it is kept whatever the user
                // does in the dialog.
                m_syncInfo.PrjSymbolStylePath = m_prjSymbolStylePathChkBox.Checked;
                // The warning appears only when the box becomes ticked. Unticking writes false
                // with no dialog.
                if (m_syncInfo.PrjSymbolStylePath)
                {
                    // 1097 is passed unchanged to GenericDialog.ShowWarning. The title and message
                    // come from resources, so they follow the current language.
                    int type = 1097;
                    string title = PlantToolResources.Resources.PlantToolsResources.WarningText;
                    string message = PlantToolResources.Resources.PlantToolsResources.PSSWarning;
                    GenericDialog.ShowWarning(type, title, message);
                }
            }
        }

        /// <summary>
        /// Sets the report check box value. This will 
        /// determine if the Path gets Sync'd.
        /// </summary>
        private void OnReportsPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // This handler and the two below check only for null, not m_settingSyncInfo. The
            // assignments in SetSyncInfo therefore write each loaded value back into the same info
            // object.
            if(m_syncInfo != null)
            {
                m_syncInfo.ReportsPath = m_reportsPathChkBox.Checked;
            }
        }

        /// <summary>
        /// Sets the DWG directory check box value. This will 
        /// determine if the Path gets Sync'd.
        /// </summary>
        private void OnPID_DWGDirChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.DwgDirectory = m_PID_DWGDirChkBox.Checked;
            }
        }

        /// <summary>
        /// Sets the DWT path check box value. This will 
        /// determine if the Path gets Sync'd.
        /// </summary>
        private void OnPID_DWTPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.DwtPath = m_PID_DWTPathChkBox.Checked;
            }
        }
        #endregion Event Handlers

        private void m_mainGroupBox_Enter(object sender, EventArgs e)
        {

        }
    }
}
