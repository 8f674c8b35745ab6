/*
 * Edits a P3dLayerandColorSettingsSyncInfo through five checkboxes, two for its General group and
 * three for its Schemes group. SetSyncInfo copies the object's flags into the boxes, or unchecks
 * and disables them all for null. Each box's change handler then writes its state straight back
 * into that same object, skipping the write while none is loaded. All texts, including the two
 * bold section labels, come from resources and are reapplied whenever the tool language changes.
 */
using System.Windows.Forms;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    public partial class P3DLayerColorSettingsSyncInfoEditor : UserControl
    {
        /// <summary>
        /// Object whose General and Schemes groups the handlers write into; null while nothing is
        /// loaded.
        /// </summary>
        private P3dLayerandColorSettingsSyncInfo m_syncInfo;

        //Logger
        private static log4net.ILog Log => LogHelper.Log();

        public P3DLayerColorSettingsSyncInfoEditor()
        {
            // Remove-then-add keeps at most one subscription from this instance.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // Unsubscribes on disposal so the type-level event no longer holds this control or
            // runs Localize on disposed controls.
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            // Needs the controls created by InitializeComponent; the resource strings replace the
            // designer's texts.
            Localize();
        }

        public void SetSyncInfo(P3dLayerandColorSettingsSyncInfo syncInfo)
        {
            // Assigned before any Checked change so the handlers raised by the lines below see the
            // new value.
            m_syncInfo = syncInfo;

            if (m_syncInfo == null)
            {
                // The chained assignment disables the box, then unchecks it; an unchecking raises
                // CheckedChanged, which the null field turns into a no-op.
                m_SyncLayerColorCheckBox.Checked = m_SyncLayerColorCheckBox.Enabled = false;
				m_SyncCurrentSchemesChkBox.Checked = m_SyncCurrentSchemesChkBox.Enabled = false;
                m_addMissingSchemesChkBox.Checked = m_addMissingSchemesChkBox.Enabled = false;
                m_removeSchemeNotInSourceChkBox.Checked = m_removeSchemeNotInSourceChkBox.Enabled = false;
                m_overwriteSchemeChkBox.Checked = m_overwriteSchemeChkBox.Enabled = false;

                return;
            }

            m_SyncLayerColorCheckBox.Enabled = true;
            // Each Checked assignment can raise its handler, which writes the same value back into
            // m_syncInfo, so loading leaves the object's flags unchanged.
            m_SyncLayerColorCheckBox.Checked = m_syncInfo.General.LayerAndColor;
			m_SyncCurrentSchemesChkBox.Enabled = true;
            m_SyncCurrentSchemesChkBox.Checked = m_syncInfo.General.CurrentSchemes;
            m_addMissingSchemesChkBox.Enabled = true;
            m_addMissingSchemesChkBox.Checked = m_syncInfo.Schemes.AddMissingItems;
            m_removeSchemeNotInSourceChkBox.Enabled = true;
            m_removeSchemeNotInSourceChkBox.Checked = m_syncInfo.Schemes.RemoveItemsNotInSource;
            m_overwriteSchemeChkBox.Enabled = true;
            m_overwriteSchemeChkBox.Checked = m_syncInfo.Schemes.OverwriteExistingItems;
        }

        public void Localize()
        {
            m_mainGroupBox.Text = PlantToolsResources.LayerAndColorSettingsText;
            m_LayerColorGeneralLbl.Text = PlantToolsResources.GeneralText;
            m_SyncLayerColorCheckBox.Text = PlantToolsResources.SyncLayerColorSettingsText;
			m_SyncCurrentSchemesChkBox.Text = PlantToolsResources.SyncCurrentSchemesText;
            m_SchemesLbl.Text = PlantToolsResources.SchemesText;
            m_addMissingSchemesChkBox.Text = PlantToolsResources.AddMissingSchemesText;
            m_removeSchemeNotInSourceChkBox.Text = PlantToolsResources.RemoveSchemeNotInSourceText;
            // The overwrite box uses the overwrite-properties string, not a scheme-specific one.
            m_overwriteSchemeChkBox.Text = PlantToolsResources.OverwriteExistingPropertiesText;
        }

        private void OnCurrentLanguageChanged(object sender, System.EventArgs e)
        {
            Localize();
        }

        private void OnSyncLayerColorCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.General.LayerAndColor = m_SyncLayerColorCheckBox.Checked;
            }
        }

		private void OnSyncCurrentSchemesChkBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_syncInfo != null)
			{
				m_syncInfo.General.CurrentSchemes = m_SyncCurrentSchemesChkBox.Checked;
			}
		}

		/// <summary>
		/// This handler's name starts with lowercase "add" and InitializeComponent wires it by that
		/// exact name, so renaming it means changing both places.
		/// </summary>
		private void OnaddMissingSchemesChkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Schemes.AddMissingItems = m_addMissingSchemesChkBox.Checked;
            }
        }

        private void OnRemoveSchemeNotInSourceChkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Schemes.RemoveItemsNotInSource = m_removeSchemeNotInSourceChkBox.Checked;
            }
        }

        private void OnOverwriteSchemeChkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Schemes.OverwriteExistingItems = m_overwriteSchemeChkBox.Checked;
            }
        }
    }
}
