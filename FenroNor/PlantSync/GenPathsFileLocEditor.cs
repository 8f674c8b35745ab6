using System;
using System.Windows.Forms;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Used to edit the synchronization information for the General paths and
    /// file locations category.
    /// </summary>
    public partial class GenPathsFileLocEditor : UserControl
    {
        #region Private Members

        /// <summary>
        /// Provides access to the log object used to write log messages.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The sync information object that holds the state of the General paths and
        /// file locations synchronization category.
        /// </summary>
        private GenPathsAndFileLocSyncInfo m_syncInfo;
        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Sets the default properties.
        /// </summary>
        public GenPathsFileLocEditor()
        {
            // The event is static, so this subscription keeps a reference to this control.
            // Removing the handler first leaves at most one subscription per instance.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            InitializeComponent();
            // Localize sets Text on the controls that InitializeComponent creates, so it must come
            // after it. Calling it here makes the labels match the current language from the
            // start.
            Localize();
        }
        #endregion Constructors

        /// <summary>
        /// Sets the sync info object that holds the state of the
        /// Paths.
        /// </summary>
        public void SetSyncInfo(GenPathsAndFileLocSyncInfo syncInfo)
        {
            m_syncInfo = syncInfo;
            // A null info unticks and disables the box, so the category cannot be edited.
            if (m_syncInfo == null)
            {
                m_relFilesPathChkBox.Checked = m_relFilesPathChkBox.Enabled = false;
                return;
            }
            // There is no guard flag here. The assignment below raises CheckedChanged when the
            // value differs, and the handler writes that same value back.
            m_relFilesPathChkBox.Enabled = true;
            m_relFilesPathChkBox.Checked = syncInfo.RelatedFilesPath;
        }

        /// <summary>
        /// Localize all GUI elements.
        /// </summary>
        public void Localize()
        {
            m_mainGroupBox.Text = PlantToolResources.Resources.PlantToolsResources.PathsText;
            m_relFilesPathChkBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncRelFilePathText;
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
        /// Sets the related files path check box value. This will
        /// determine if related file locations will get sync'd
        /// </summary>
        private void OnRelFilesPathChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // This writes straight into the object passed to SetSyncInfo. There is no separate
                // apply step.
                m_syncInfo.RelatedFilesPath = m_relFilesPathChkBox.Checked;
            }
        }
        #endregion Event Handlers
    }
}
