namespace FenroNor.PlantSync
{
    partial class SyncConfigEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_mainSplitContainer = new FenroNor.PlantToolsCommon.DBufferedSplitContainer();
            this.m_treeView = new System.Windows.Forms.TreeView();
            this.m_syncCategoryGroupBox = new System.Windows.Forms.GroupBox();
            this.m_detailGroupBox = new System.Windows.Forms.GroupBox();
            this.m_detailsPanel = new FenroNor.PlantToolsCommon.DBufferedPanel();
            this.m_detailsLbl = new System.Windows.Forms.Label();
            this.m_backupChkBox = new System.Windows.Forms.CheckBox();
            this.m_Substitute_ProjectName = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_mainSplitContainer)).BeginInit();
            this.m_mainSplitContainer.Panel1.SuspendLayout();
            this.m_mainSplitContainer.Panel2.SuspendLayout();
            this.m_mainSplitContainer.SuspendLayout();
            this.m_detailGroupBox.SuspendLayout();
            this.m_detailsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainSplitContainer
            // 
            this.m_mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_mainSplitContainer.Name = "m_mainSplitContainer";
            // 
            // m_mainSplitContainer.Panel1
            // 
            this.m_mainSplitContainer.Panel1.Controls.Add(this.m_treeView);
            this.m_mainSplitContainer.Panel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            // 
            // m_mainSplitContainer.Panel2
            // 
            this.m_mainSplitContainer.Panel2.Controls.Add(this.m_syncCategoryGroupBox);
            this.m_mainSplitContainer.Panel2.Controls.Add(this.m_detailGroupBox);
            this.m_mainSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 130);
            this.m_mainSplitContainer.Size = new System.Drawing.Size(738, 580);
            this.m_mainSplitContainer.SplitterDistance = 277;
            this.m_mainSplitContainer.TabIndex = 0;
            // 
            // m_treeView
            // 
            this.m_treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_treeView.HideSelection = false;
            this.m_treeView.Location = new System.Drawing.Point(0, 5);
            this.m_treeView.Name = "m_treeView";
            this.m_treeView.Size = new System.Drawing.Size(277, 575);
            this.m_treeView.TabIndex = 0;
            this.m_treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeView_AfterSelect);
            this.m_treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTreeView_MouseDown);
            // 
            // m_syncCategoryGroupBox
            // 
            this.m_syncCategoryGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_syncCategoryGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_syncCategoryGroupBox.MinimumSize = new System.Drawing.Size(450, 450);
            this.m_syncCategoryGroupBox.Name = "m_syncCategoryGroupBox";
            this.m_syncCategoryGroupBox.Size = new System.Drawing.Size(457, 450);
            this.m_syncCategoryGroupBox.TabIndex = 0;
            this.m_syncCategoryGroupBox.TabStop = false;
            // 
            // m_detailGroupBox
            // 
            this.m_detailGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_detailGroupBox.Controls.Add(this.m_detailsPanel);
            this.m_detailGroupBox.Location = new System.Drawing.Point(0, 456);
            this.m_detailGroupBox.Name = "m_detailGroupBox";
            this.m_detailGroupBox.Size = new System.Drawing.Size(457, 124);
            this.m_detailGroupBox.TabIndex = 0;
            this.m_detailGroupBox.TabStop = false;
            this.m_detailGroupBox.Text = "Details";
            // 
            // m_detailsPanel
            // 
            this.m_detailsPanel.AutoScroll = true;
            this.m_detailsPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_detailsPanel.Controls.Add(this.m_detailsLbl);
            this.m_detailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_detailsPanel.Location = new System.Drawing.Point(3, 16);
            this.m_detailsPanel.Name = "m_detailsPanel";
            this.m_detailsPanel.Size = new System.Drawing.Size(451, 105);
            this.m_detailsPanel.TabIndex = 0;
            this.m_detailsPanel.SizeChanged += new System.EventHandler(this.OnDetailsPanel_SizeChanged);
            // 
            // m_detailsLbl
            // 
            this.m_detailsLbl.AutoSize = true;
            this.m_detailsLbl.Location = new System.Drawing.Point(0, 0);
            this.m_detailsLbl.Name = "m_detailsLbl";
            this.m_detailsLbl.Size = new System.Drawing.Size(0, 13);
            this.m_detailsLbl.TabIndex = 0;
            // 
            // m_backupChkBox
            // 
            this.m_backupChkBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_backupChkBox.AutoSize = true;
            this.m_backupChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_backupChkBox.Location = new System.Drawing.Point(3, 586);
            this.m_backupChkBox.Name = "m_backupChkBox";
            this.m_backupChkBox.Size = new System.Drawing.Size(157, 17);
            this.m_backupChkBox.TabIndex = 20;
            this.m_backupChkBox.Text = "Backup before Synchronize";
            this.m_backupChkBox.UseVisualStyleBackColor = false;
            this.m_backupChkBox.CheckedChanged += new System.EventHandler(this.OnBackupChkBox_CheckedChanged);
            // 
            // m_Substitute_ProjectName
            // 
            this.m_Substitute_ProjectName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Substitute_ProjectName.AutoSize = true;
            this.m_Substitute_ProjectName.BackColor = System.Drawing.Color.Transparent;
            this.m_Substitute_ProjectName.Checked = true;
            this.m_Substitute_ProjectName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_Substitute_ProjectName.Location = new System.Drawing.Point(3, 609);
            this.m_Substitute_ProjectName.Name = "m_Substitute_ProjectName";
            this.m_Substitute_ProjectName.Size = new System.Drawing.Size(140, 17);
            this.m_Substitute_ProjectName.TabIndex = 22;
            this.m_Substitute_ProjectName.Text = "Substitute Project Name";
            this.m_Substitute_ProjectName.UseVisualStyleBackColor = false;
            this.m_Substitute_ProjectName.CheckedChanged += new System.EventHandler(this.OnSubstitute_ProjectName_CheckedChanged);
            // 
            // SyncConfigEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.m_Substitute_ProjectName);
            this.Controls.Add(this.m_backupChkBox);
            this.Controls.Add(this.m_mainSplitContainer);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(720, 640);
            this.Name = "SyncConfigEditor";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 60);
            this.Size = new System.Drawing.Size(738, 640);
            this.Load += new System.EventHandler(this.SyncConfigEditor2010_Load);
            this.m_mainSplitContainer.Panel1.ResumeLayout(false);
            this.m_mainSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_mainSplitContainer)).EndInit();
            this.m_mainSplitContainer.ResumeLayout(false);
            this.m_detailGroupBox.ResumeLayout(false);
            this.m_detailsPanel.ResumeLayout(false);
            this.m_detailsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PlantToolsCommon.DBufferedSplitContainer m_mainSplitContainer;
        private System.Windows.Forms.TreeView m_treeView;
        private System.Windows.Forms.GroupBox m_detailGroupBox;
        private System.Windows.Forms.GroupBox m_syncCategoryGroupBox;
        private System.Windows.Forms.CheckBox m_backupChkBox;
        private PlantToolsCommon.DBufferedPanel m_detailsPanel;
        private System.Windows.Forms.Label m_detailsLbl;
        private System.Windows.Forms.CheckBox m_Substitute_ProjectName;
    }
}
