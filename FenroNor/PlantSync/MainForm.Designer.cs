using System;
using System.Windows.Forms;

namespace FenroNor.PlantSync
{
    partial class MainForm
    {
        #region Private members
        private System.ComponentModel.IContainer components = null;
        private PlantToolsCommon.DBufferedTableLayoutPanel m_mainTableLayoutPanel;
        private StatusStrip m_toolStatusStrip;
        private ToolStripStatusLabel m_toolStripStatusLbl;
        private PlantToolsCommon.DBufferedTableLayoutPanel m_projectLabelTableLayoutPanel;
        private Label m_projectLbl;
        private Label m_sourceLbl;
        private PlantToolsCommon.AutoSizeComboBox m_projectCmbBox;
        private Label m_projectNameAttributeLbl;
        private Label m_projectVersionAttributeLbl;
        private Label m_projectDescriptionAttributeLbl;
        private Label m_projectNameLbl;
        private Label m_projectVersionLbl;
        private Label m_ProjectDescriptionLbl;
        private PlantToolsCommon.DBufferedPanel m_sourceProjectPanel;
        private PlantToolsCommon.AutoSizeComboBox m_templateCmbBox;
        private RadioButton m_templateProjectRadioBtn;
        private RadioButton m_existingProjectRadioBtn;
        private Label m_syncConfigLbl;
        private ComboBox m_syncConfigCmbBox;
        private Button m_syncConfigEditBtn;
        private ListBox m_targetList;
        private ContextMenuStrip m_targetListContextMenuStrip;
        private ToolStripMenuItem m_addToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem m_removeToolStripMenuItem;
        private ToolStripMenuItem m_removeAllToolStripMenuItem;
        private ToolStripMenuItem m_mruToolStripMenuItem;
        private ToolStripMenuItem m_addAllToolStripMenuItem;
        private ToolStripMenuItem m_topDirToolStripMenuItem;
        private ToolStripMenuItem m_browseToolStripMenuItem;
        private Button m_syncBtn;
        private Label m_targetLbl;

        private MenuStrip m_menuStrip;
        private ToolStripMenuItem _fileMenu;
        private ToolStripMenuItem _settingsToolStripMenuItem;
        private ToolStripSeparator m_fileMenuToolStripSeparator;
        private ToolStripMenuItem m_exitToolStripMenuItem;
        private ToolStripMenuItem m_helpMenu;
        private ToolStripMenuItem m_helpToolStripMenuItem;
        private ToolStripSeparator m_helpMenuToolStripSeparator1;
        private ToolStripMenuItem m_activateToolStripMenuItem;
        private ToolStripMenuItem m_importLicenseToolStripMenuItem;
        private ToolStripMenuItem m_exportLicenseToolStripMenuItem;
        private ToolStripSeparator m_helpMenuToolStripSeparator2;
        private ToolStripMenuItem m_infoToolStripMenuItem;
        private ToolStripMenuItem m_borrowLicenseToolStripMenuItem;
        private ToolStripMenuItem m_returnBorrowedLicenseToolStripMenuItem;
        private ToolStripMenuItem _plantProjectSetupToolStripMenuItem;
        #endregion

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_targetListContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_mruToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_addAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_topDirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_browseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_removeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStatusStrip = new System.Windows.Forms.StatusStrip();
            this.m_toolStripStatusLbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_mainTableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_syncConfigLbl = new System.Windows.Forms.Label();
            this.m_targetLbl = new System.Windows.Forms.Label();
            this.m_sourceLbl = new System.Windows.Forms.Label();
            this.m_projectVersionAttributeLbl = new System.Windows.Forms.Label();
            this.m_projectDescriptionAttributeLbl = new System.Windows.Forms.Label();
            this.m_ProjectDescriptionLbl = new System.Windows.Forms.Label();
            this.m_sourceProjectPanel = new PlantToolsCommon.DBufferedPanel();
            this.m_templateCmbBox = new PlantToolsCommon.AutoSizeComboBox();
            this.m_templateProjectRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_existingProjectRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_projectCmbBox = new PlantToolsCommon.AutoSizeComboBox();
            this.m_syncConfigCmbBox = new System.Windows.Forms.ComboBox();
            this.m_syncConfigEditBtn = new System.Windows.Forms.Button();
            this.m_targetList = new System.Windows.Forms.ListBox();
            this.m_projectVersionLbl = new System.Windows.Forms.Label();
            this.m_projectNameLbl = new System.Windows.Forms.Label();
            this.m_projectNameAttributeLbl = new System.Windows.Forms.Label();
            this.m_syncBtn = new System.Windows.Forms.Button();
            this.m_projectLabelTableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_projectLbl = new System.Windows.Forms.Label();
            this.m_menuStrip = new System.Windows.Forms.MenuStrip();
            this._fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this._settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._plantProjectSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_fileMenuToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.m_exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_helpMenuToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_activateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_importLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_exportLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_borrowLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_returnBorrowedLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_helpMenuToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_targetListContextMenuStrip.SuspendLayout();
            this.m_toolStatusStrip.SuspendLayout();
            this.m_mainTableLayoutPanel.SuspendLayout();
            this.m_sourceProjectPanel.SuspendLayout();
            this.m_projectLabelTableLayoutPanel.SuspendLayout();
            this.m_menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_targetListContextMenuStrip
            // 
            this.m_targetListContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_addToolStripMenuItem,
            this.m_mruToolStripMenuItem,
            this.m_addAllToolStripMenuItem,
            this.toolStripSeparator1,
            this.m_removeToolStripMenuItem,
            this.m_removeAllToolStripMenuItem});
            this.m_targetListContextMenuStrip.Name = "m_targetListContextMenuStrip";
            this.m_targetListContextMenuStrip.Size = new System.Drawing.Size(214, 120);
            this.m_targetListContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnTargetListContextMenuStrip_Opening);
            // 
            // m_addToolStripMenuItem
            // 
            this.m_addToolStripMenuItem.Name = "m_addToolStripMenuItem";
            this.m_addToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.m_addToolStripMenuItem.Text = "Add Project...";
            this.m_addToolStripMenuItem.Click += new System.EventHandler(this.OnAddToolStripMenuItem_Click);
            // 
            // m_mruToolStripMenuItem
            // 
            this.m_mruToolStripMenuItem.Name = "m_mruToolStripMenuItem";
            this.m_mruToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.m_mruToolStripMenuItem.Text = "Add Recently Used Project";
            this.m_mruToolStripMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnMRUToolStripMenuItem_DropDownItemClicked);
            // 
            // m_addAllToolStripMenuItem
            // 
            this.m_addAllToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_topDirToolStripMenuItem,
            this.m_browseToolStripMenuItem});
            this.m_addAllToolStripMenuItem.Name = "m_addAllToolStripMenuItem";
            this.m_addAllToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.m_addAllToolStripMenuItem.Text = "Add All Projects";
            // 
            // m_topDirToolStripMenuItem
            // 
            this.m_topDirToolStripMenuItem.Name = "m_topDirToolStripMenuItem";
            this.m_topDirToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.m_topDirToolStripMenuItem.Text = "C:\\Path from Settings";
            this.m_topDirToolStripMenuItem.Click += new System.EventHandler(this.OnTopDirToolStripMenuItem_Click);
            // 
            // m_browseToolStripMenuItem
            // 
            this.m_browseToolStripMenuItem.Name = "m_browseToolStripMenuItem";
            this.m_browseToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.m_browseToolStripMenuItem.Text = "Browse...";
            this.m_browseToolStripMenuItem.Click += new System.EventHandler(this.OnBrowseToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(210, 6);
            // 
            // m_removeToolStripMenuItem
            // 
            this.m_removeToolStripMenuItem.Name = "m_removeToolStripMenuItem";
            this.m_removeToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.m_removeToolStripMenuItem.Text = "Remove";
            this.m_removeToolStripMenuItem.Click += new System.EventHandler(this.OnRemoveToolStripMenuItem_Click);
            // 
            // m_removeAllToolStripMenuItem
            // 
            this.m_removeAllToolStripMenuItem.Name = "m_removeAllToolStripMenuItem";
            this.m_removeAllToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
            this.m_removeAllToolStripMenuItem.Text = "Remove All";
            this.m_removeAllToolStripMenuItem.Click += new System.EventHandler(this.OnRemoveAllToolStripMenuItem_Click);
            // 
            // m_toolStatusStrip
            // 
            this.m_toolStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripStatusLbl});
            this.m_toolStatusStrip.Location = new System.Drawing.Point(0, 574);
            this.m_toolStatusStrip.Name = "m_toolStatusStrip";
            this.m_toolStatusStrip.Size = new System.Drawing.Size(642, 22);
            this.m_toolStatusStrip.SizingGrip = false;
            this.m_toolStatusStrip.TabIndex = 2;
            this.m_toolStatusStrip.Text = "Status";
            // 
            // m_toolStripStatusLbl
            // 
            this.m_toolStripStatusLbl.DoubleClickEnabled = true;
            this.m_toolStripStatusLbl.Name = "m_toolStripStatusLbl";
            this.m_toolStripStatusLbl.Size = new System.Drawing.Size(0, 17);
            this.m_toolStripStatusLbl.DoubleClick += new System.EventHandler(this.OnToolStripStatusLbl_DoubleClick);
            // 
            // m_mainTableLayoutPanel
            // 
            this.m_mainTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_mainTableLayoutPanel.ColumnCount = 7;
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_mainTableLayoutPanel.Controls.Add(this.m_syncConfigLbl, 0, 9);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_targetLbl, 0, 7);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_sourceLbl, 0, 1);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_projectVersionAttributeLbl, 2, 4);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_projectDescriptionAttributeLbl, 2, 5);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_ProjectDescriptionLbl, 3, 5);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_sourceProjectPanel, 1, 2);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_syncConfigCmbBox, 2, 10);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_syncConfigEditBtn, 4, 10);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_targetList, 2, 8);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_projectVersionLbl, 3, 4);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_projectNameLbl, 3, 3);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_projectNameAttributeLbl, 2, 3);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_syncBtn, 2, 11);
            this.m_mainTableLayoutPanel.Location = new System.Drawing.Point(0, 22);
            this.m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
            this.m_mainTableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 20);
            this.m_mainTableLayoutPanel.RowCount = 13;
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 54F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.m_mainTableLayoutPanel.Size = new System.Drawing.Size(642, 571);
            this.m_mainTableLayoutPanel.TabIndex = 0;
            // 
            // m_syncConfigLbl
            // 
            this.m_syncConfigLbl.AutoSize = true;
            this.m_syncConfigLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_syncConfigLbl, 5);
            this.m_syncConfigLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_syncConfigLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_syncConfigLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_syncConfigLbl.Location = new System.Drawing.Point(15, 445);
            this.m_syncConfigLbl.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
            this.m_syncConfigLbl.Name = "m_syncConfigLbl";
            this.m_syncConfigLbl.Size = new System.Drawing.Size(616, 13);
            this.m_syncConfigLbl.TabIndex = 0;
            this.m_syncConfigLbl.Text = "Sync Configuration";
            // 
            // m_targetLbl
            // 
            this.m_targetLbl.AutoSize = true;
            this.m_targetLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_targetLbl, 5);
            this.m_targetLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_targetLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_targetLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_targetLbl.Location = new System.Drawing.Point(15, 215);
            this.m_targetLbl.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
            this.m_targetLbl.Name = "m_targetLbl";
            this.m_targetLbl.Size = new System.Drawing.Size(616, 13);
            this.m_targetLbl.TabIndex = 0;
            this.m_targetLbl.Text = "Target";
            // 
            // m_sourceLbl
            // 
            this.m_sourceLbl.AutoSize = true;
            this.m_sourceLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_sourceLbl, 5);
            this.m_sourceLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_sourceLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_sourceLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_sourceLbl.Location = new System.Drawing.Point(15, 19);
            this.m_sourceLbl.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
            this.m_sourceLbl.Name = "m_sourceLbl";
            this.m_sourceLbl.Size = new System.Drawing.Size(616, 13);
            this.m_sourceLbl.TabIndex = 0;
            this.m_sourceLbl.Text = "Source";
            // 
            // m_projectVersionAttributeLbl
            // 
            this.m_projectVersionAttributeLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_projectVersionAttributeLbl.AutoSize = true;
            this.m_projectVersionAttributeLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_projectVersionAttributeLbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_projectVersionAttributeLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_projectVersionAttributeLbl.Location = new System.Drawing.Point(53, 162);
            this.m_projectVersionAttributeLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.m_projectVersionAttributeLbl.Name = "m_projectVersionAttributeLbl";
            this.m_projectVersionAttributeLbl.Size = new System.Drawing.Size(81, 13);
            this.m_projectVersionAttributeLbl.TabIndex = 13;
            this.m_projectVersionAttributeLbl.Text = "Project Version:";
            // 
            // m_projectDescriptionAttributeLbl
            // 
            this.m_projectDescriptionAttributeLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_projectDescriptionAttributeLbl.AutoSize = true;
            this.m_projectDescriptionAttributeLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_projectDescriptionAttributeLbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_projectDescriptionAttributeLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_projectDescriptionAttributeLbl.Location = new System.Drawing.Point(53, 178);
            this.m_projectDescriptionAttributeLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.m_projectDescriptionAttributeLbl.Name = "m_projectDescriptionAttributeLbl";
            this.m_projectDescriptionAttributeLbl.Size = new System.Drawing.Size(99, 13);
            this.m_projectDescriptionAttributeLbl.TabIndex = 14;
            this.m_projectDescriptionAttributeLbl.Text = "Project Description:";
            // 
            // m_ProjectDescriptionLbl
            // 
            this.m_ProjectDescriptionLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_ProjectDescriptionLbl.AutoSize = true;
            this.m_ProjectDescriptionLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_ProjectDescriptionLbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_ProjectDescriptionLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_ProjectDescriptionLbl.Location = new System.Drawing.Point(158, 178);
            this.m_ProjectDescriptionLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.m_ProjectDescriptionLbl.Name = "m_ProjectDescriptionLbl";
            this.m_ProjectDescriptionLbl.Size = new System.Drawing.Size(147, 13);
            this.m_ProjectDescriptionLbl.TabIndex = 17;
            this.m_ProjectDescriptionLbl.Text = "Selected_Project_Description";
            // 
            // m_sourceProjectPanel
            // 
            this.m_sourceProjectPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_sourceProjectPanel, 3);
            this.m_sourceProjectPanel.Controls.Add(this.m_templateCmbBox);
            this.m_sourceProjectPanel.Controls.Add(this.m_templateProjectRadioBtn);
            this.m_sourceProjectPanel.Controls.Add(this.m_existingProjectRadioBtn);
            this.m_sourceProjectPanel.Controls.Add(this.m_projectCmbBox);
            this.m_sourceProjectPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_sourceProjectPanel.Location = new System.Drawing.Point(33, 35);
            this.m_sourceProjectPanel.Name = "m_sourceProjectPanel";
            this.m_sourceProjectPanel.Size = new System.Drawing.Size(548, 98);
            this.m_sourceProjectPanel.TabIndex = 0;
            // 
            // m_templateCmbBox
            // 
            this.m_templateCmbBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_templateCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_templateCmbBox.DropDownWidth = 300;
            this.m_templateCmbBox.FormattingEnabled = true;
            this.m_templateCmbBox.Location = new System.Drawing.Point(24, 71);
            this.m_templateCmbBox.Margin = new System.Windows.Forms.Padding(3, 3, 84, 3);
            this.m_templateCmbBox.Name = "m_templateCmbBox";
            this.m_templateCmbBox.Size = new System.Drawing.Size(524, 21);
            this.m_templateCmbBox.TabIndex = 1;
            this.m_templateCmbBox.SelectionChangeCommitted += new System.EventHandler(this.OnTemplateCmbBox_SelectionChangeCommitted);
            // 
            // m_templateProjectRadioBtn
            // 
            this.m_templateProjectRadioBtn.AutoSize = true;
            this.m_templateProjectRadioBtn.Location = new System.Drawing.Point(3, 52);
            this.m_templateProjectRadioBtn.Name = "m_templateProjectRadioBtn";
            this.m_templateProjectRadioBtn.Size = new System.Drawing.Size(105, 17);
            this.m_templateProjectRadioBtn.TabIndex = 13;
            this.m_templateProjectRadioBtn.TabStop = true;
            this.m_templateProjectRadioBtn.Text = "Project Template";
            this.m_templateProjectRadioBtn.UseVisualStyleBackColor = true;
            this.m_templateProjectRadioBtn.CheckedChanged += new System.EventHandler(this.OnProjectTemplateRadioButton_CheckedChanged);
            // 
            // m_existingProjectRadioBtn
            // 
            this.m_existingProjectRadioBtn.AutoSize = true;
            this.m_existingProjectRadioBtn.Checked = true;
            this.m_existingProjectRadioBtn.Location = new System.Drawing.Point(3, 3);
            this.m_existingProjectRadioBtn.Name = "m_existingProjectRadioBtn";
            this.m_existingProjectRadioBtn.Size = new System.Drawing.Size(97, 17);
            this.m_existingProjectRadioBtn.TabIndex = 12;
            this.m_existingProjectRadioBtn.TabStop = true;
            this.m_existingProjectRadioBtn.Text = "Existing Project";
            this.m_existingProjectRadioBtn.UseVisualStyleBackColor = true;
            this.m_existingProjectRadioBtn.CheckedChanged += new System.EventHandler(this.OnExistingProjectRadioButton_CheckedChanged);
            // 
            // m_projectCmbBox
            // 
            this.m_projectCmbBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_projectCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_projectCmbBox.DropDownWidth = 300;
            this.m_projectCmbBox.FormattingEnabled = true;
            this.m_projectCmbBox.Location = new System.Drawing.Point(24, 21);
            this.m_projectCmbBox.Margin = new System.Windows.Forms.Padding(3, 3, 84, 3);
            this.m_projectCmbBox.Name = "m_projectCmbBox";
            this.m_projectCmbBox.Size = new System.Drawing.Size(524, 21);
            this.m_projectCmbBox.TabIndex = 0;
            this.m_projectCmbBox.SelectionChangeCommitted += new System.EventHandler(this.OnProjectCmbBox_SelectionChangeCommitted);
            // 
            // m_syncConfigCmbBox
            // 
            this.m_syncConfigCmbBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_syncConfigCmbBox, 2);
            this.m_syncConfigCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_syncConfigCmbBox.FormattingEnabled = true;
            this.m_syncConfigCmbBox.Location = new System.Drawing.Point(53, 461);
            this.m_syncConfigCmbBox.Name = "m_syncConfigCmbBox";
            this.m_syncConfigCmbBox.Size = new System.Drawing.Size(528, 21);
            this.m_syncConfigCmbBox.TabIndex = 2;
            this.m_syncConfigCmbBox.DropDown += new System.EventHandler(this.OnSyncConfigCmbBox_DropDown);
            this.m_syncConfigCmbBox.SelectionChangeCommitted += new System.EventHandler(this.OnSyncConfigCmbBox_SelectionChangeCommitted);
            // 
            // m_syncConfigEditBtn
            // 
            this.m_syncConfigEditBtn.AutoSize = true;
            this.m_syncConfigEditBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_syncConfigEditBtn.Location = new System.Drawing.Point(587, 461);
            this.m_syncConfigEditBtn.Name = "m_syncConfigEditBtn";
            this.m_syncConfigEditBtn.Size = new System.Drawing.Size(44, 23);
            this.m_syncConfigEditBtn.TabIndex = 3;
            this.m_syncConfigEditBtn.Text = "Edit...";
            this.m_syncConfigEditBtn.UseVisualStyleBackColor = true;
            this.m_syncConfigEditBtn.Click += new System.EventHandler(this.OnSyncConfigEditBtn_Click);
            // 
            // m_targetList
            // 
            this.m_targetList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_targetList, 2);
            this.m_targetList.ContextMenuStrip = this.m_targetListContextMenuStrip;
            this.m_targetList.FormattingEnabled = true;
            this.m_targetList.Location = new System.Drawing.Point(53, 231);
            this.m_targetList.Name = "m_targetList";
            this.m_targetList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_targetList.Size = new System.Drawing.Size(528, 199);
            this.m_targetList.TabIndex = 1;
            // 
            // m_projectVersionLbl
            // 
            this.m_projectVersionLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_projectVersionLbl.AutoSize = true;
            this.m_projectVersionLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_projectVersionLbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_projectVersionLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_projectVersionLbl.Location = new System.Drawing.Point(158, 162);
            this.m_projectVersionLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.m_projectVersionLbl.Name = "m_projectVersionLbl";
            this.m_projectVersionLbl.Size = new System.Drawing.Size(129, 13);
            this.m_projectVersionLbl.TabIndex = 16;
            this.m_projectVersionLbl.Text = "Selected_Project_Version";
            // 
            // m_projectNameLbl
            // 
            this.m_projectNameLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_projectNameLbl.AutoSize = true;
            this.m_projectNameLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_projectNameLbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_projectNameLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_projectNameLbl.Location = new System.Drawing.Point(158, 146);
            this.m_projectNameLbl.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.m_projectNameLbl.Name = "m_projectNameLbl";
            this.m_projectNameLbl.Size = new System.Drawing.Size(122, 13);
            this.m_projectNameLbl.TabIndex = 15;
            this.m_projectNameLbl.Text = "Selected_Project_Name";
            // 
            // m_projectNameAttributeLbl
            // 
            this.m_projectNameAttributeLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_projectNameAttributeLbl.AutoSize = true;
            this.m_projectNameAttributeLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_projectNameAttributeLbl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_projectNameAttributeLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_projectNameAttributeLbl.Location = new System.Drawing.Point(53, 146);
            this.m_projectNameAttributeLbl.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.m_projectNameAttributeLbl.Name = "m_projectNameAttributeLbl";
            this.m_projectNameAttributeLbl.Size = new System.Drawing.Size(74, 13);
            this.m_projectNameAttributeLbl.TabIndex = 12;
            this.m_projectNameAttributeLbl.Text = "Project Name:";
            // 
            // m_syncBtn
            // 
            this.m_syncBtn.AutoSize = true;
            this.m_syncBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_syncBtn, 2);
            this.m_syncBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_syncBtn.Location = new System.Drawing.Point(53, 515);
            this.m_syncBtn.MinimumSize = new System.Drawing.Size(120, 0);
            this.m_syncBtn.Name = "m_syncBtn";
            this.m_syncBtn.Size = new System.Drawing.Size(528, 23);
            this.m_syncBtn.TabIndex = 0;
            this.m_syncBtn.Text = "Synchronize";
            this.m_syncBtn.UseVisualStyleBackColor = true;
            this.m_syncBtn.Click += new System.EventHandler(this.OnSyncBtn_Click);
            // 
            // m_projectLabelTableLayoutPanel
            // 
            this.m_projectLabelTableLayoutPanel.AutoSize = true;
            this.m_projectLabelTableLayoutPanel.ColumnCount = 2;
            this.m_projectLabelTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_projectLabelTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_projectLabelTableLayoutPanel.Controls.Add(this.m_projectLbl, 0, 0);
            this.m_projectLabelTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_projectLabelTableLayoutPanel.Location = new System.Drawing.Point(3, 23);
            this.m_projectLabelTableLayoutPanel.Name = "m_projectLabelTableLayoutPanel";
            this.m_projectLabelTableLayoutPanel.RowCount = 1;
            this.m_projectLabelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_projectLabelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13F));
            this.m_projectLabelTableLayoutPanel.Size = new System.Drawing.Size(174, 14);
            this.m_projectLabelTableLayoutPanel.TabIndex = 1;
            // 
            // m_projectLbl
            // 
            this.m_projectLbl.AutoSize = true;
            this.m_projectLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_projectLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_projectLbl.Location = new System.Drawing.Point(20, 0);
            this.m_projectLbl.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
            this.m_projectLbl.Name = "m_projectLbl";
            this.m_projectLbl.Size = new System.Drawing.Size(47, 13);
            this.m_projectLbl.TabIndex = 0;
            this.m_projectLbl.Text = "Project";
            // 
            // m_menuStrip
            // 
            this.m_menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._fileMenu,
            this.m_helpMenu});
            this.m_menuStrip.Location = new System.Drawing.Point(0, 0);
            this.m_menuStrip.Name = "m_menuStrip";
            this.m_menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.m_menuStrip.Size = new System.Drawing.Size(642, 24);
            this.m_menuStrip.TabIndex = 3;
            this.m_menuStrip.Text = "menuStrip1";
            // 
            // _fileMenu
            // 
            this._fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._settingsToolStripMenuItem,
            this._plantProjectSetupToolStripMenuItem,
            this.m_fileMenuToolStripSeparator,
            this.m_exitToolStripMenuItem});
            this._fileMenu.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._fileMenu.Name = "_fileMenu";
            this._fileMenu.Size = new System.Drawing.Size(37, 20);
            this._fileMenu.Text = "File";
            // 
            // _settingsToolStripMenuItem
            // 
            this._settingsToolStripMenuItem.Name = "_settingsToolStripMenuItem";
            this._settingsToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this._settingsToolStripMenuItem.Text = "Settings";
            this._settingsToolStripMenuItem.Click += new System.EventHandler(this.OnSettingsToolStripMenuItem_Click);
            // 
            // _plantProjectSetupToolStripMenuItem
            // 
            this._plantProjectSetupToolStripMenuItem.Name = "_plantProjectSetupToolStripMenuItem";
            this._plantProjectSetupToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this._plantProjectSetupToolStripMenuItem.Text = "PlantProjectSetup";
            this._plantProjectSetupToolStripMenuItem.Click += new System.EventHandler(this.OnPlantProjectSetupToolStripMenuItem_Click);
            // 
            // m_fileMenuToolStripSeparator
            // 
            this.m_fileMenuToolStripSeparator.Name = "m_fileMenuToolStripSeparator";
            this.m_fileMenuToolStripSeparator.Size = new System.Drawing.Size(162, 6);
            // 
            // m_exitToolStripMenuItem
            // 
            this.m_exitToolStripMenuItem.Name = "m_exitToolStripMenuItem";
            this.m_exitToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.m_exitToolStripMenuItem.Text = "Exit";
            this.m_exitToolStripMenuItem.Click += new System.EventHandler(this.OnExitToolStripMenuItem_Click);
            // 
            // m_helpMenu
            // 
            this.m_helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_helpToolStripMenuItem,
            this.m_helpMenuToolStripSeparator1,
            this.m_activateToolStripMenuItem,
            this.m_importLicenseToolStripMenuItem,
            this.m_exportLicenseToolStripMenuItem,
            this.m_borrowLicenseToolStripMenuItem,
            this.m_returnBorrowedLicenseToolStripMenuItem,
            this.m_helpMenuToolStripSeparator2,
            this.m_infoToolStripMenuItem});
            this.m_helpMenu.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_helpMenu.Name = "m_helpMenu";
            this.m_helpMenu.Size = new System.Drawing.Size(40, 20);
            this.m_helpMenu.Text = "Help";
            this.m_helpMenu.DropDownOpening += new System.EventHandler(this.OnHelpMenu_DropDownOpening);
            // 
            // m_helpToolStripMenuItem
            // 
            this.m_helpToolStripMenuItem.Name = "m_helpToolStripMenuItem";
            this.m_helpToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.m_helpToolStripMenuItem.Text = "Help";
            this.m_helpToolStripMenuItem.Click += new System.EventHandler(this.OnHelpToolStripMenuItem_Click);
            // 
            // m_helpMenuToolStripSeparator1
            // 
            this.m_helpMenuToolStripSeparator1.Name = "m_helpMenuToolStripSeparator1";
            this.m_helpMenuToolStripSeparator1.Size = new System.Drawing.Size(188, 6);
            // 
            // m_activateToolStripMenuItem
            // 
            this.m_activateToolStripMenuItem.Name = "m_activateToolStripMenuItem";
            this.m_activateToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.m_activateToolStripMenuItem.Text = "Activate";
            this.m_activateToolStripMenuItem.Click += new System.EventHandler(this.OnActivateToolStripMenuItem_Click);
            // 
            // m_importLicenseToolStripMenuItem
            // 
            this.m_importLicenseToolStripMenuItem.Name = "m_importLicenseToolStripMenuItem";
            this.m_importLicenseToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.m_importLicenseToolStripMenuItem.Text = "Import license";
            this.m_importLicenseToolStripMenuItem.Click += new System.EventHandler(this.OnImportLicenseToolStripMenuItem_Click);
            // 
            // m_exportLicenseToolStripMenuItem
            // 
            this.m_exportLicenseToolStripMenuItem.Name = "m_exportLicenseToolStripMenuItem";
            this.m_exportLicenseToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.m_exportLicenseToolStripMenuItem.Text = "Export license";
            this.m_exportLicenseToolStripMenuItem.Click += new System.EventHandler(this.OnExportLicenseToolStripMenuItem_Click);
            // 
            // m_borrowLicenseToolStripMenuItem
            // 
            this.m_borrowLicenseToolStripMenuItem.Name = "m_borrowLicenseToolStripMenuItem";
            this.m_borrowLicenseToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.m_borrowLicenseToolStripMenuItem.Text = "Borrow license";
            this.m_borrowLicenseToolStripMenuItem.Click += new System.EventHandler(this.OnBorrowLicenseToolStripMenuItem_Click);
            // 
            // m_returnBorrowedLicenseToolStripMenuItem
            // 
            this.m_returnBorrowedLicenseToolStripMenuItem.Name = "m_returnBorrowedLicenseToolStripMenuItem";
            this.m_returnBorrowedLicenseToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.m_returnBorrowedLicenseToolStripMenuItem.Text = "Return borrowed license";
            this.m_returnBorrowedLicenseToolStripMenuItem.Click += new System.EventHandler(this.OnReturnBorrowedLicenseToolStripMenuItem_Click);
            // 
            // m_helpMenuToolStripSeparator2
            // 
            this.m_helpMenuToolStripSeparator2.Name = "m_helpMenuToolStripSeparator2";
            this.m_helpMenuToolStripSeparator2.Size = new System.Drawing.Size(188, 6);
            // 
            // m_infoToolStripMenuItem
            // 
            this.m_infoToolStripMenuItem.Name = "m_infoToolStripMenuItem";
            this.m_infoToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.m_infoToolStripMenuItem.Text = "Info";
            this.m_infoToolStripMenuItem.Click += new System.EventHandler(this.OnInfoToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(642, 596);
            this.Controls.Add(this.m_menuStrip);
            this.Controls.Add(this.m_toolStatusStrip);
            this.Controls.Add(this.m_mainTableLayoutPanel);
            this.DoubleBuffered = true;
            this.MainMenuStrip = this.m_menuStrip;
            this.MinimumSize = new System.Drawing.Size(650, 630);
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PlantSync";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainForm_FormClosing);
            this.Load += new System.EventHandler(this.OnMainForm_Load);
            this.Shown += new System.EventHandler(this.OnMainForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMainForm_HelpRequested);
            this.m_targetListContextMenuStrip.ResumeLayout(false);
            this.m_toolStatusStrip.ResumeLayout(false);
            this.m_toolStatusStrip.PerformLayout();
            this.m_mainTableLayoutPanel.ResumeLayout(false);
            this.m_mainTableLayoutPanel.PerformLayout();
            this.m_sourceProjectPanel.ResumeLayout(false);
            this.m_sourceProjectPanel.PerformLayout();
            this.m_projectLabelTableLayoutPanel.ResumeLayout(false);
            this.m_projectLabelTableLayoutPanel.PerformLayout();
            this.m_menuStrip.ResumeLayout(false);
            this.m_menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
