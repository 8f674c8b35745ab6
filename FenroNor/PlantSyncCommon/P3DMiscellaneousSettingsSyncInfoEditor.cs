/*
 * A WinForms control that shows four sync flags of one attached settings object as checkboxes and
 * writes each toggle into that object as it happens. The caller attaches the object with
 * SetSyncInfo, and until an object is attached the checkbox handlers store nothing. Language
 * changes arrive through a static event that reruns Localize, and Localize only swaps the visible
 * text. Disposing the control unhooks that event.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Editor for one P3DMiscellaneousSettingsSyncInfo. Each checkbox writes straight into the
    /// attached object, so there is no separate apply step.
    /// </summary>
    public class P3DMiscellaneousSettingsSyncInfoEditor : UserControl
    {
        private IContainer components;
        private GroupBox m_mainGroupBox;
        private CheckBox m_OverwritePipeBendCheckBox;
        private Label m_PipeBendDefFileLbl;
        private CheckBox m_overwriteSpecChkBox;
        private CheckBox m_removeSpecNotInSourceChkBox;
        private Label m_SpecsLbl;
        private CheckBox m_addMissingSpecChkBox;
        /// <summary>
        /// The object being edited, held by reference, so every checkbox change lands in the
        /// caller's object at once. Null means nothing is attached.
        /// </summary>
        private P3DMiscellaneousSettingsSyncInfo m_syncInfo = null;

        /// <summary>
        /// The expression body calls LogHelper.Log on every access instead of caching the logger.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        public P3DMiscellaneousSettingsSyncInfoEditor()
        {
            // The language event is static. Removing before adding keeps at most one copy of this
            // handler on it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The static event keeps a reference to this control. Without this removal, a disposed
            // editor would stay reachable and keep running Localize on controls that are already
            // disposed.
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();

            // This must run after InitializeComponent, because it sets text on controls created
            // there. The resource strings replace the designer's fixed English text.
            Localize();
        }

        public void SetSyncInfo(P3DMiscellaneousSettingsSyncInfo syncInfo)
        {
            // Assign the field before touching Checked. Setting Checked raises CheckedChanged, and
            // the handlers then write back into the new object the same value just read from it.
            m_syncInfo = syncInfo;

            // With no object attached, every option is cleared and disabled. The handlers see null
            // and store nothing.
            if( m_syncInfo == null)
            {
                // Chained assignment runs right to left. Enabled becomes false first, then that
                // same false value is assigned to Checked. The CheckedChanged that follows finds
                // m_syncInfo null and stores nothing.
                m_OverwritePipeBendCheckBox.Checked = m_OverwritePipeBendCheckBox.Enabled = false;
                m_addMissingSpecChkBox.Checked = m_addMissingSpecChkBox.Enabled = false;
                m_removeSpecNotInSourceChkBox.Checked = m_removeSpecNotInSourceChkBox.Enabled = false;
                m_overwriteSpecChkBox.Checked = m_overwriteSpecChkBox.Enabled = false;
                return;
            }

            // PipeBendDefault and SpecSheets are dereferenced without checks, so both must be
            // non-null.
            m_OverwritePipeBendCheckBox.Enabled = true;
            m_OverwritePipeBendCheckBox.Checked = m_syncInfo.PipeBendDefault.Synchronize;

            m_addMissingSpecChkBox.Enabled = true;
            m_addMissingSpecChkBox.Checked = m_syncInfo.SpecSheets.AddMissingItems;

            m_removeSpecNotInSourceChkBox.Enabled = true;
            m_removeSpecNotInSourceChkBox.Checked = m_syncInfo.SpecSheets.RemoveItemsNotInSource;

            m_overwriteSpecChkBox.Enabled = true;
            m_overwriteSpecChkBox.Checked = m_syncInfo.SpecSheets.OverwriteExistingItems;
        }

        /// <summary>
        /// Only label, group and checkbox text change here, so checked and enabled state survive a
        /// language switch. It is safe to call at any time after InitializeComponent.
        /// </summary>
        public void Localize()
        {
            m_mainGroupBox.Text = PlantToolsResources.MiscellaneousSettingsText;
            m_PipeBendDefFileLbl.Text = PlantToolsResources.PipeBendDefalutText;
            m_OverwritePipeBendCheckBox.Text = PlantToolsResources.OverwritePipeBendText;
            m_SpecsLbl.Text = PlantToolsResources.SpecsText;
            m_addMissingSpecChkBox.Text = PlantToolsResources.AddMissingSpecSheetsText;
            m_removeSpecNotInSourceChkBox.Text = PlantToolsResources.RemoveSpecSheetsText;
            m_overwriteSpecChkBox.Text = PlantToolsResources.OverwriteSpecSheetsText;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Each of the four handlers mirrors one checkbox into one flag. The null check is what
        /// keeps the clearing in SetSyncInfo(null), and any toggling before an object is attached,
        /// from failing.
        /// </summary>
        private void OnSyncPipeBendDefaultCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if(m_syncInfo != null)
            {
                m_syncInfo.PipeBendDefault.Synchronize = m_OverwritePipeBendCheckBox.Checked;
            }
        }

        /// <summary>
        /// Writes to SpecSheets, which SetSyncInfo requires to be non-null whenever an object is
        /// attached.
        /// </summary>
        private void OnaddMissingSpecSheetsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.SpecSheets.AddMissingItems = m_addMissingSpecChkBox.Checked;
            }
        }

        private void OnRemoveSpecSheetsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.SpecSheets.RemoveItemsNotInSource = m_removeSpecNotInSourceChkBox.Checked;
            }
        }

        private void OnOverwriteSpecSheetsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.SpecSheets.OverwriteExistingItems = m_overwriteSpecChkBox.Checked;
            }
        }

        /// <summary>
        /// The base call disposes the child controls through Controls and raises Disposed, which
        /// runs the unsubscribe lambda set up in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The checkboxes sit top to bottom at y 36, 73, 91 and 109 under two bold headings.
        /// CheckedChanged is wired here, so any Checked change made before this method would not
        /// reach the handlers. The English texts set here are overwritten by Localize.
        /// </summary>
        private void InitializeComponent()
        {
            m_mainGroupBox = new GroupBox();
            m_PipeBendDefFileLbl = new Label();
            m_overwriteSpecChkBox = new CheckBox();
            m_removeSpecNotInSourceChkBox = new CheckBox();
            m_SpecsLbl = new Label();
            m_addMissingSpecChkBox = new CheckBox();
            m_OverwritePipeBendCheckBox = new CheckBox();
            m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainGroupBox
            // 
            m_mainGroupBox.Controls.Add(m_PipeBendDefFileLbl);
            m_mainGroupBox.Controls.Add(m_overwriteSpecChkBox);
            m_mainGroupBox.Controls.Add(m_removeSpecNotInSourceChkBox);
            m_mainGroupBox.Controls.Add(m_SpecsLbl);
            m_mainGroupBox.Controls.Add(m_addMissingSpecChkBox);
            m_mainGroupBox.Controls.Add(m_OverwritePipeBendCheckBox);
            m_mainGroupBox.Dock = DockStyle.Fill;
            m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            m_mainGroupBox.MinimumSize = new System.Drawing.Size(450, 450);
            m_mainGroupBox.Name = "m_mainGroupBox";
            m_mainGroupBox.Size = new System.Drawing.Size(484, 450);
            m_mainGroupBox.TabIndex = 2;
            m_mainGroupBox.TabStop = false;
            m_mainGroupBox.Text = "Miscellaneous Settings";
            // 
            // m_PipeBendDefFileLbl
            // 
            m_PipeBendDefFileLbl.AutoSize = true;
            m_PipeBendDefFileLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_PipeBendDefFileLbl.Location = new System.Drawing.Point(6, 20);
            m_PipeBendDefFileLbl.Name = "m_PipeBendDefFileLbl";
            m_PipeBendDefFileLbl.Size = new System.Drawing.Size(134, 13);
            m_PipeBendDefFileLbl.TabIndex = 56;
            m_PipeBendDefFileLbl.Text = "Pipe Bend Default File";
            // 
            // m_overwriteSpecChkBox
            // 
            m_overwriteSpecChkBox.AutoSize = true;
            m_overwriteSpecChkBox.Location = new System.Drawing.Point(9, 109);
            m_overwriteSpecChkBox.Name = "m_overwriteSpecChkBox";
            m_overwriteSpecChkBox.Size = new System.Drawing.Size(135, 17);
            m_overwriteSpecChkBox.TabIndex = 52;
            m_overwriteSpecChkBox.Text = "Overwrite Spec Sheets";
            m_overwriteSpecChkBox.UseVisualStyleBackColor = true;
            m_overwriteSpecChkBox.CheckedChanged += OnOverwriteSpecSheetsChkBox_CheckedChanged;
            // 
            // m_removeSpecNotInSourceChkBox
            // 
            m_removeSpecNotInSourceChkBox.AutoSize = true;
            m_removeSpecNotInSourceChkBox.BackColor = System.Drawing.Color.Transparent;
            m_removeSpecNotInSourceChkBox.Location = new System.Drawing.Point(9, 91);
            m_removeSpecNotInSourceChkBox.Name = "m_removeSpecNotInSourceChkBox";
            m_removeSpecNotInSourceChkBox.Size = new System.Drawing.Size(229, 17);
            m_removeSpecNotInSourceChkBox.TabIndex = 51;
            m_removeSpecNotInSourceChkBox.Text = "Remove Spec Sheets not in source project";
            m_removeSpecNotInSourceChkBox.UseVisualStyleBackColor = false;
            m_removeSpecNotInSourceChkBox.CheckedChanged += OnRemoveSpecSheetsNotInSourceChkBox_CheckedChanged;
            // 
            // m_SpecsLbl
            // 
            m_SpecsLbl.AutoSize = true;
            m_SpecsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            m_SpecsLbl.Location = new System.Drawing.Point(6, 57);
            m_SpecsLbl.Name = "m_SpecsLbl";
            m_SpecsLbl.Size = new System.Drawing.Size(42, 13);
            m_SpecsLbl.TabIndex = 47;
            m_SpecsLbl.Text = "Specs";
            // 
            // m_addMissingSpecChkBox
            // 
            m_addMissingSpecChkBox.AutoSize = true;
            m_addMissingSpecChkBox.BackColor = System.Drawing.Color.Transparent;
            m_addMissingSpecChkBox.Location = new System.Drawing.Point(9, 73);
            m_addMissingSpecChkBox.Name = "m_addMissingSpecChkBox";
            m_addMissingSpecChkBox.Size = new System.Drawing.Size(146, 17);
            m_addMissingSpecChkBox.TabIndex = 41;
            m_addMissingSpecChkBox.Text = "Add missing Spec Sheets";
            m_addMissingSpecChkBox.UseVisualStyleBackColor = false;
            m_addMissingSpecChkBox.CheckedChanged += OnaddMissingSpecSheetsChkBox_CheckedChanged;
            // 
            // m_OverwritePipeBendCheckBox
            // 
            m_OverwritePipeBendCheckBox.AutoSize = true;
            m_OverwritePipeBendCheckBox.Location = new System.Drawing.Point(9, 36);
            m_OverwritePipeBendCheckBox.Name = "m_OverwritePipeBendCheckBox";
            m_OverwritePipeBendCheckBox.Size = new System.Drawing.Size(205, 17);
            m_OverwritePipeBendCheckBox.TabIndex = 0;
            m_OverwritePipeBendCheckBox.Text = "Overwrite \"PipeBendDefaultValue.txt\"";
            m_OverwritePipeBendCheckBox.UseVisualStyleBackColor = true;
            m_OverwritePipeBendCheckBox.CheckedChanged += OnSyncPipeBendDefaultCheckBox_CheckedChanged;
            // 
            // P3DMiscellaneousSettingsSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(m_mainGroupBox);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(484, 450);
            this.Name = "P3DMiscellaneousSettingsSyncInfoEditor";
            this.Size = new System.Drawing.Size(484, 450);
            m_mainGroupBox.ResumeLayout(false);
            m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
