/*
 * A WinForms user control that shows one check box inside a group box and binds it to a
 * SimpleSyncInfo. SetSyncInfo loads the flag into the box, and each CheckedChanged event writes
 * the box state back into the same object. The constructor hooks the shared language-changed event
 * to Localize and unhooks it when the control is disposed.
 */
using System;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Control to edit <see cref="SimpleSyncInfo"/> object
    /// </summary>
    public class SimpleSyncInfoEditor : UserControl
    {
        /// <summary>
        /// The object currently bound. When it is null, the check box is disabled and unchecked,
        /// and the change handler writes nothing.
        /// </summary>
        private SimpleSyncInfo m_syncInfo;

        #region ** GUI elements **
        private System.ComponentModel.IContainer components;
        private CheckBox m_syncCheckBox;
        private GroupBox m_mainGroupBox;
        #endregion

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #region ** Constructor **

        public SimpleSyncInfoEditor(string groupBoxText)
            : this(groupBoxText, null)
        {
        }

        public SimpleSyncInfoEditor(string groupBoxText, string syncDescription)
        {
            // Removing the handler before adding it keeps a single subscription of this handler on
            // the event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The event is reached through the type, so it holds a reference to this control.
            // Dropping the handler on Disposed lets the disposed control be collected and stops
            // Localize calls on it.
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            Localize();

            m_mainGroupBox.Text = groupBoxText;
            // A null or empty description falls back to the localized Synchronize text, which
            // replaces the designer text.
            m_syncCheckBox.Text = String.IsNullOrEmpty(syncDescription) ? PlantToolsResources.Synchronize : syncDescription;
        }
        #endregion

        #region ** public methods **

        public void SetSyncInfo(SimpleSyncInfo syncInfo)
        {
            // This is assigned before Checked is touched. Setting Checked raises CheckedChanged,
            // which writes into m_syncInfo, so the new object must already be in place or the
            // previous one would receive the new value. For a non-null object, the handler only
            // writes back the value it was just read from.
            m_syncInfo = syncInfo;

            if (m_syncInfo == null)
            {
                m_syncCheckBox.Checked = m_syncCheckBox.Enabled = false;
                return;
            }

            m_syncCheckBox.Enabled = true;
            m_syncCheckBox.Checked = m_syncInfo.Synchronize;
        }

        /// <summary>
        /// Localize elements on a control
        /// </summary>
        public void Localize()
        {
        }
        #endregion

        #region ** private methods **

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnSyncCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Synchronize = m_syncCheckBox.Checked;
            }
        }
        #endregion

        #region ** override methods **
        protected override void Dispose(bool disposing)
        {
            if (disposing )
            {
                if(components != null)
				    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_syncCheckBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox = new System.Windows.Forms.GroupBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_syncCheckBox
            // 
            this.m_syncCheckBox.AutoSize = true;
            this.m_syncCheckBox.Location = new System.Drawing.Point(9, 36);
            this.m_syncCheckBox.Name = "m_syncCheckBox";
            this.m_syncCheckBox.Size = new System.Drawing.Size(84, 17);
            this.m_syncCheckBox.TabIndex = 0;
            this.m_syncCheckBox.Text = "Synchronize";
            this.m_syncCheckBox.UseVisualStyleBackColor = true;
            this.m_syncCheckBox.CheckedChanged += new System.EventHandler(this.OnSyncCheckBox_CheckedChanged);
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_syncCheckBox);
            this.m_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new System.Drawing.Size(322, 194);
            this.m_mainGroupBox.TabIndex = 1;
            this.m_mainGroupBox.TabStop = false;
            // 
            // SimpleSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "SimpleSyncInfoEditor";
            this.Size = new System.Drawing.Size(322, 194);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
