using System;
using System.Windows.Forms;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// This object edits the PidClassesSyncInfo members
    /// </summary>
    public partial class PidClassesSyncInfoEditor : UserControl
    {
        /// <summary>
        /// The sync info
        /// </summary>
        private PidClassesSyncInfo m_syncInfo;

        /// <summary>
        /// logger
        /// </summary>
        private static log4net.ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }

        /// <summary>
        /// Default ctor
        /// </summary>
        public PidClassesSyncInfoEditor()
        {
            // Removing the handler before adding it keeps it registered at most once for this
            // instance. The event is reached through the type, so it holds this control's handler
            // until it is removed.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new EventHandler<PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Localize must come after InitializeComponent, because it writes to controls that are
            // created there. It also replaces the designer's fixed English texts.
            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// Sets the ClassesPidSyncInfo to edit
        /// </summary>
        /// <param name="syncInfo">The objects containing the sync info</param>
        public void SetSyncInfo(PidClassesSyncInfo syncInfo)
        {
            // The reference is kept, not copied. Every handler below writes straight into this
            // object, so edits reach the caller's instance at once, with no separate apply step.
            m_syncInfo = syncInfo;

            // A null info clears and disables every box. m_syncInfo is assigned before this, so
            // the CheckedChanged events raised while clearing find it null and write nothing.
            // Without that order, clearing the boxes would write false into the previously edited
            // info.
            if (m_syncInfo == null)
            {
                // The chained assignment runs right to left: Enabled becomes false first, then
                // Checked takes that same false value.
                m_addNewClassesCheckBox.Checked = m_addNewClassesCheckBox.Enabled = false;
                m_removeClassesChkBox.Checked = m_removeClassesChkBox.Enabled = false;
                
                m_overwriteClassAttributesChkBox.Checked = m_overwriteClassAttributesChkBox.Enabled = false;
                
                m_addMissingPropertiesChkBox.Checked = m_addMissingPropertiesChkBox.Enabled = false;
                m_removePropNotInSourceChkBox.Checked = m_removePropNotInSourceChkBox.Enabled = false;
                m_overwritePropChkBox.Checked = m_overwritePropChkBox.Enabled = false;

                m_addMissingSymbolsAndLinesChkBox.Checked = m_addMissingSymbolsAndLinesChkBox.Enabled = false;
                m_removeSymbolsNotInSourceChkBox.Checked = m_removeSymbolsNotInSourceChkBox.Enabled = false;
                m_overwriteSymbolLinesAttributesChkBox.Checked = m_overwriteSymbolLinesAttributesChkBox.Enabled = false;
                m_overwriteSymbolsBlocksChkBox.Checked = m_overwriteSymbolsBlocksChkBox.Enabled = false;
                
                m_addMissingAnnotationsChkBox.Checked = m_addMissingAnnotationsChkBox.Enabled = false;
                m_removeAnnNotInSourceChkBox.Checked = m_removeAnnNotInSourceChkBox.Enabled = false;
                m_overwriteExistingAnnotationsAttribChkBox.Checked = m_overwriteExistingAnnotationsAttribChkBox.Enabled = false;
                m_overwriteAnnotationsBlocksChkBox.Checked = m_overwriteAnnotationsBlocksChkBox.Enabled = false;
                
                m_addMissingTagsChkBox.Checked = m_addMissingTagsChkBox.Enabled = false;
                m_overwriteTagsChkBox.Checked = m_overwriteTagsChkBox.Enabled = false;
                m_removeTagsNotInSourceChkBox.Checked = m_removeTagsNotInSourceChkBox.Enabled = false;
                return;
            }

            // Setting Enabled before Checked matters only for the boxes the designer creates
            // disabled. Setting Checked raises CheckedChanged only when the value changes. When it
            // does, the handler writes the same value back into m_syncInfo, so loading leaves the
            // info as it was. Until a non-null info is set, the designer-enabled boxes can be
            // toggled, but nothing is stored.
            m_addNewClassesCheckBox.Enabled = true;
            m_addNewClassesCheckBox.Checked = m_syncInfo.Classes.AddMissingItems;
            
            m_removeClassesChkBox.Enabled = true;
            m_removeClassesChkBox.Checked = m_syncInfo.Classes.RemoveItemsNotInSource;
            
            m_overwriteClassAttributesChkBox.Enabled = true;
            m_overwriteClassAttributesChkBox.Checked = m_syncInfo.Classes.OverwriteExistingItems;
            
            m_addMissingPropertiesChkBox.Enabled = true;
            m_addMissingPropertiesChkBox.Checked = m_syncInfo.Properties.AddMissingItems;
            
            m_removePropNotInSourceChkBox.Enabled = true;
            m_removePropNotInSourceChkBox.Checked = m_syncInfo.Properties.RemoveItemsNotInSource;
            
            m_overwritePropChkBox.Enabled = true;
            m_overwritePropChkBox.Checked = m_syncInfo.Properties.OverwriteExistingItems;
            
            // The designer creates this box disabled, like the blocks, annotations and tags boxes,
            // so only a non-null info makes them usable.
            m_addMissingSymbolsAndLinesChkBox.Enabled = true;
            m_addMissingSymbolsAndLinesChkBox.Checked = m_syncInfo.SymbolsAndLines.AddMissingItems;
            
            m_removeSymbolsNotInSourceChkBox.Enabled = true;
            m_removeSymbolsNotInSourceChkBox.Checked = m_syncInfo.SymbolsAndLines.RemoveItemsNotInSource;
            
            m_overwriteSymbolLinesAttributesChkBox.Enabled = true;
            m_overwriteSymbolLinesAttributesChkBox.Checked = m_syncInfo.SymbolsAndLines.OverwriteExistingItems;
            
            // Symbols and lines have their own OverwriteBlocks flag, separate from the annotations
            // flag below, although both boxes show the same text.
            m_overwriteSymbolsBlocksChkBox.Enabled = true;
            m_overwriteSymbolsBlocksChkBox.Checked = m_syncInfo.SymbolsAndLines.OverwriteBlocks;
            
            m_addMissingAnnotationsChkBox.Enabled = true;
            m_addMissingAnnotationsChkBox.Checked = m_syncInfo.Annotations.AddMissingItems;
            
            m_removeAnnNotInSourceChkBox.Enabled = true;
            m_removeAnnNotInSourceChkBox.Checked = m_syncInfo.Annotations.RemoveItemsNotInSource;

            m_overwriteExistingAnnotationsAttribChkBox.Enabled = true;
            m_overwriteExistingAnnotationsAttribChkBox.Checked = m_syncInfo.Annotations.OverwriteExistingItems;
            
            m_overwriteAnnotationsBlocksChkBox.Enabled = true;
            m_overwriteAnnotationsBlocksChkBox.Checked = m_syncInfo.Annotations.OverwriteBlocks;
            
            m_addMissingTagsChkBox.Enabled = true;
            m_addMissingTagsChkBox.Checked = m_syncInfo.Tags.AddMissingItems;
            
            m_removeTagsNotInSourceChkBox.Enabled = true;
            m_removeTagsNotInSourceChkBox.Checked = m_syncInfo.Tags.RemoveItemsNotInSource;            
            
            m_overwriteTagsChkBox.Enabled = true;
            m_overwriteTagsChkBox.Checked = m_syncInfo.Tags.OverwriteExistingItems;            
        }

        /// <summary>
        /// Updates with the corresponding resources strings in the current culture
        /// </summary>
        public void Localize()
        {
            // The designer text doubles the ampersand so that a single one is shown. A resource
            // string is used as it is, so it needs the same doubling to show a literal ampersand.
            m_mainGroupBox.Text = PlantToolResources.Resources.PlantToolsResources.PIDClassesText;

            m_classesLbl.Text = PlantToolResources.Resources.PlantToolsResources.ClassesText;
            m_addNewClassesCheckBox.Text = PlantToolResources.Resources.PlantToolsResources.AddMissingClassesText;
            m_removeClassesChkBox.Text = PlantToolResources.Resources.PlantToolsResources.RemoveClassesNotInTheSourceText;
            m_overwriteClassAttributesChkBox.Text = PlantToolResources.Resources.PlantToolsResources.OverwriteClassAttributesText;

            m_propLbl.Text = PlantToolResources.Resources.PlantToolsResources.PropertiesText;
            m_addMissingPropertiesChkBox.Text = PlantToolResources.Resources.PlantToolsResources.AddMissingPropertiesText;
            m_removePropNotInSourceChkBox.Text = PlantToolResources.Resources.PlantToolsResources.RemovePropertiesNotInSourceText;
            m_overwritePropChkBox.Text = PlantToolResources.Resources.PlantToolsResources.OverwriteExistingPropertiesText;

            m_symbolLinesLbl.Text = PlantToolResources.Resources.PlantToolsResources.SymbolsAndLinesText;
            m_addMissingSymbolsAndLinesChkBox.Text = PlantToolResources.Resources.PlantToolsResources.AddMissingSymbolLinesText;
            m_removeSymbolsNotInSourceChkBox.Text = PlantToolResources.Resources.PlantToolsResources.RemoveSymbolsLinesNotInSourceText;
            m_overwriteSymbolLinesAttributesChkBox.Text = PlantToolResources.Resources.PlantToolsResources.OverwriteExistingSymbolLinesText;
            // This resource string is shared with the annotations blocks box. Changing it changes
            // both labels.
            m_overwriteSymbolsBlocksChkBox.Text = PlantToolResources.Resources.PlantToolsResources.OverwriteBlocksText;

            m_annotattionsLbl.Text = PlantToolResources.Resources.PlantToolsResources.AnnotationsText;
            m_addMissingAnnotationsChkBox.Text = PlantToolResources.Resources.PlantToolsResources.AddMissingAnnotationsText;
            m_removeAnnNotInSourceChkBox.Text = PlantToolResources.Resources.PlantToolsResources.RemoveAnnotationsNotInSourceText;
            m_overwriteExistingAnnotationsAttribChkBox.Text = PlantToolResources.Resources.PlantToolsResources.OverwriteExistingAnnotationsText;
            // This uses the same string as the symbols blocks box. Only the group label above
            // tells the two apart.
            m_overwriteAnnotationsBlocksChkBox.Text = PlantToolResources.Resources.PlantToolsResources.OverwriteBlocksText;

            m_tagsLbl.Text = PlantToolResources.Resources.PlantToolsResources.TagsText;
            m_addMissingTagsChkBox.Text = PlantToolResources.Resources.PlantToolsResources.AddMissingTagsText;
            m_removeTagsNotInSourceChkBox.Text = PlantToolResources.Resources.PlantToolsResources.RemoveTagsNotInSourceText;
            m_overwriteTagsChkBox.Text = PlantToolResources.Resources.PlantToolsResources.OverwriteExistingTagsText;
        }

        /// <summary>
        /// Handles the local language changed event
        /// </summary>
        /// <param name="sender">event firer</param>
        /// <param name="e">event arguments</param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Only texts are refreshed. Checked and Enabled states, and the stored sync info, stay
            // as they are.
            Localize();
        }

        #region event handlers

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnAddNewClassesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The info is null before SetSyncInfo is called, and while SetSyncInfo(null) clears
            // the boxes. In both cases the change only affects the box.
            if (m_syncInfo != null)
            {
                // Each box maps to exactly one flag, so handlers can run in any order without
                // affecting each other.
                m_syncInfo.Classes.AddMissingItems = m_addNewClassesCheckBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnRemoveClassesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Classes.RemoveItemsNotInSource = m_removeClassesChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnOverwriteClassAttributesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Classes.OverwriteExistingItems = m_overwriteClassAttributesChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnAddMissingPropertiesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Properties.AddMissingItems = m_addMissingPropertiesChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnRemovePropNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // Checking this does not touch AddMissingItems or OverwriteExistingItems. The
                // three property flags are stored independently.
                m_syncInfo.Properties.RemoveItemsNotInSource = m_removePropNotInSourceChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnOverwritePropChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Properties.OverwriteExistingItems = m_overwritePropChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnAddMissingSymbolsAndLinesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.SymbolsAndLines.AddMissingItems = m_addMissingSymbolsAndLinesChkBox.Checked;
            }
        }
        
        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnOverwriteSymbolLinesAttributesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.SymbolsAndLines.OverwriteExistingItems = m_overwriteSymbolLinesAttributesChkBox.Checked;
            }
        }
        
        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnRemoveSymbolsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.SymbolsAndLines.RemoveItemsNotInSource = m_removeSymbolsNotInSourceChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnOverwriteSymbolsBlocksChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // This writes the SymbolsAndLines block flag only. The annotations block flag is
                // set by its own handler.
                m_syncInfo.SymbolsAndLines.OverwriteBlocks = m_overwriteSymbolsBlocksChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnAddMissingAnnotationsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Annotations.AddMissingItems = m_addMissingAnnotationsChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnOverwriteExistingAnnotationsAttribChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Annotations.OverwriteExistingItems = m_overwriteExistingAnnotationsAttribChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnOverwriteAnnotationsBlocksChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // This writes Annotations.OverwriteBlocks, not the symbols and lines flag, even
                // though the box text is the same.
                m_syncInfo.Annotations.OverwriteBlocks = m_overwriteAnnotationsBlocksChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnRemoveAnnNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Annotations.RemoveItemsNotInSource = m_removeAnnNotInSourceChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnAddMissingTagsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Tags.AddMissingItems = m_addMissingTagsChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnOverwriteTagsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Tags.OverwriteExistingItems = m_overwriteTagsChkBox.Checked;
            }
        }

        /// <summary>
        /// Updates the sync info when the check box changes
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">parameters</param>
        private void OnRemoveTagsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // Tags are loaded in add, remove, overwrite order in SetSyncInfo. This order
                // doesn't matter, because each flag is written separately.
                m_syncInfo.Tags.RemoveItemsNotInSource = m_removeTagsNotInSourceChkBox.Checked;
            }
        }

        #endregion event handlers
    }
}
