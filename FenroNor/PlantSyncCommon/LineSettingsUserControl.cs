/*
 * Shows three checkboxes bound to a LineSettingsSyncInfo and writes each checkbox change straight
 * into that object, so the caller sees edits in the instance it passed to SetSyncInfo. SetSyncInfo
 * loads the flags into the boxes, or clears and disables them for null. Texts come from resources
 * and are reapplied on every language change.
 */
using System.Windows.Forms;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    public partial class LineSettingsUserControl : UserControl
    {
        /// <summary>
        /// Object being edited; null means nothing is loaded, the boxes are disabled and the
        /// handlers write nothing.
        /// </summary>
        private LineSettingsSyncInfo m_syncInfo;

        //Logger
        private static log4net.ILog Log => LogHelper.Log();

        public LineSettingsUserControl()
        {
            // Removing before adding keeps one subscription, so Localize runs once per language
            // change.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The event is reached through the type, so without this its handler list would keep
            // this control referenced and call Localize after disposal.
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            // Runs after InitializeComponent so the controls exist, replacing the designer texts
            // with resource strings.
            Localize();
        }

        public void SetSyncInfo(LineSettingsSyncInfo syncInfo)
        {
            m_syncInfo = syncInfo;

            // Unchecking here can raise CheckedChanged, but the handlers see m_syncInfo already
            // null and skip the write.
            if (m_syncInfo == null)
            {
                m_lineCrossingStyleChkBox.Checked = m_lineCrossingStyleChkBox.Enabled = false;
                m_manualGapSymbolChkBox.Checked = m_manualGapSymbolChkBox.Enabled = false;
                m_standoffDistanceChkBox.Checked = m_standoffDistanceChkBox.Enabled = false;

                return;
            }

            m_lineCrossingStyleChkBox.Enabled = true;
            // m_syncInfo is already set, so the CheckedChanged raised here only writes the value
            // just read back into the same object.
            m_lineCrossingStyleChkBox.Checked = syncInfo.LineCrossingStyle;
            m_manualGapSymbolChkBox.Enabled = true;
            m_manualGapSymbolChkBox.Checked = syncInfo.ManualGapSymbol;
            m_standoffDistanceChkBox.Enabled = true;
            m_standoffDistanceChkBox.Checked = syncInfo.StandoffDistance;
        }

        public void Localize()
        {
            m_mainGroupBox.Text = PlantToolsResources.LineSettingsText;

            m_lineCrossingStyleChkBox.Text = PlantToolsResources.SyncLineCrossingStyleText;
            m_manualGapSymbolChkBox.Text = PlantToolsResources.SyncManualGapSymbolText;
            m_standoffDistanceChkBox.Text = PlantToolsResources.SyncStandoffDistanceText;
        }

        private void OnCurrentLanguageChanged(object sender, System.EventArgs e)
        {
            Localize();
        }

        private void OnLineCrossingStyleChkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.LineCrossingStyle = m_lineCrossingStyleChkBox.Checked;
            }
        }

        private void OnManualGapSymbolChkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.ManualGapSymbol = m_manualGapSymbolChkBox.Checked;
            }
        }

        private void OnStandoffDistanceChkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.StandoffDistance = m_standoffDistanceChkBox.Checked;
            }
        }
    }
}
