/*
 * Edits the three flags of an OptionsSyncInfo through checkboxes for adding missing items,
 * removing items not in the source and overwriting existing ones. SetSyncInfo attaches the object
 * and copies its flags into the boxes. From then on, each CheckedChanged handler writes its box's
 * state straight back to the object. With no object attached, the boxes are cleared and disabled.
 * The control also listens to a static language-changed event and detaches from it when disposed.
 */
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantSyncCommon
{
    public partial class OptionsSyncInfoEditor : UserControl
    {
        /// <summary>
        /// The object currently being edited; null means the boxes are disabled and checkbox
        /// changes are not stored.
        /// </summary>
        private OptionsSyncInfo m_syncInfo = null;

        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }

        public OptionsSyncInfoEditor(string groupBoxText)
            : this(groupBoxText, null, null, null)
        {

        }

        public OptionsSyncInfoEditor(string groupBoxText, string addOptionText, string removeOptionText, string overwriteOptionText)
            : this(groupBoxText, addOptionText, removeOptionText, overwriteOptionText, false)
        {

        }

        public OptionsSyncInfoEditor(string groupBoxText, string addOptionText, string removeOptionText, string overwriteOptionText, bool hideOverwriteOption)
        {
            // Removing before adding keeps a single subscription, and the Disposed handler
            // detaches so the static event does not keep a disposed control referenced.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            
            // Caller texts are applied after Localize, and a null option text keeps the designer's
            // default wording.
            Localize();
            m_mainGroupBox.Text = groupBoxText;
            if (addOptionText != null) m_addChkBox.Text = addOptionText;
            if (removeOptionText != null) m_removeChkBox.Text = removeOptionText;
            if (overwriteOptionText != null) m_overwriteChkBox.Text = overwriteOptionText;
            // Hiding the overwrite box does not stop SetSyncInfo from enabling and checking it.
            m_overwriteChkBox.Visible = !hideOverwriteOption;
        }

        public void SetSyncInfo(OptionsSyncInfo syncInfo)
        {
            m_syncInfo = syncInfo;
            // The field is assigned first, so the CheckedChanged events raised below see the new
            // object: with null they store nothing, otherwise they write back the value just read.
            if (m_syncInfo == null)
            {
                m_addChkBox.Checked = m_addChkBox.Enabled = false;
                m_removeChkBox.Checked = m_removeChkBox.Enabled = false;
                m_overwriteChkBox.Checked = m_overwriteChkBox.Enabled = false;
                return;
            }
                
            m_addChkBox.Enabled = true;
            m_addChkBox.Checked = m_syncInfo.AddMissingItems;

            m_removeChkBox.Enabled = true;
            m_removeChkBox.Checked = m_syncInfo.RemoveItemsNotInSource;

            m_overwriteChkBox.Enabled = true;
            m_overwriteChkBox.Checked = m_syncInfo.OverwriteExistingItems;
        }

        public void Localize()
        {
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnAddChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.AddMissingItems = m_addChkBox.Checked;
            }
        }

        private void OnRemoveChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.RemoveItemsNotInSource = m_removeChkBox.Checked;
            }
        }

        private void OnOverwriteChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.OverwriteExistingItems = m_overwriteChkBox.Checked;
            }
        }
    }
}
