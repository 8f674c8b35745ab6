using System.Windows.Forms;

namespace FenroNor.PlantSync
{
	partial class PresyncForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose ( bool disposing )
		{
			if ( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			this.m_commitBtn = new System.Windows.Forms.Button();
			this.m_cancelBtn = new System.Windows.Forms.Button();
			this.m_showHideNoChangeItemsButton = new System.Windows.Forms.Button();
			this.m_mainSplitContainer = new FenroNor.PlantToolsCommon.DBufferedSplitContainer();
			this.m_projectsTreeView = new System.Windows.Forms.TreeView();
			this.m_subSplitContainer = new FenroNor.PlantToolsCommon.DBufferedSplitContainer();
			this.m_itemsTriStateTreeView = new FenroNor.PlantToolsCommon.TriStateTreeView();
			this.m_separateCheckboxListView = new FenroNor.PlantToolsCommon.SeparateCheckboxListView();
			this.m_cbFieldColumn = ( (System.Windows.Forms.ColumnHeader)( new System.Windows.Forms.ColumnHeader() ));
			this.m_cbActualValueColumn = ( (System.Windows.Forms.ColumnHeader)( new System.Windows.Forms.ColumnHeader() ));
			this.m_cbNextValueColumn = ( (System.Windows.Forms.ColumnHeader)( new System.Windows.Forms.ColumnHeader() ));
			this.m_cbRemarkColumn = ( (System.Windows.Forms.ColumnHeader)( new System.Windows.Forms.ColumnHeader() ));
			this.m_errorListView = new System.Windows.Forms.ListView();
			this.m_errorColumn = ( (System.Windows.Forms.ColumnHeader)( new System.Windows.Forms.ColumnHeader() ));
			this.m_mainSplitContainer.Panel1.SuspendLayout();
			this.m_mainSplitContainer.Panel2.SuspendLayout();
			this.m_mainSplitContainer.SuspendLayout();
			this.m_subSplitContainer.Panel1.SuspendLayout();
			this.m_subSplitContainer.Panel2.SuspendLayout();
			this.m_subSplitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_commitBtn
			// 
			this.m_commitBtn.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ));
			this.m_commitBtn.AutoSize = true;
			this.m_commitBtn.Location = new System.Drawing.Point(920, 432);
			this.m_commitBtn.Name = "m_commitBtn";
			this.m_commitBtn.Size = new System.Drawing.Size(150, 23);
			this.m_commitBtn.TabIndex = 4;
			this.m_commitBtn.Text = "Commit changes";
			this.m_commitBtn.UseVisualStyleBackColor = true;
			this.m_commitBtn.Click += new System.EventHandler(this.OnCommitBtn_Click);
			// 
			// m_cancelBtn
			// 
			this.m_cancelBtn.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ));
			this.m_cancelBtn.AutoSize = true;
			this.m_cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancelBtn.Location = new System.Drawing.Point(1076, 432);
			this.m_cancelBtn.Name = "m_cancelBtn";
			this.m_cancelBtn.Size = new System.Drawing.Size(150, 23);
			this.m_cancelBtn.TabIndex = 5;
			this.m_cancelBtn.Text = "Cancel";
			this.m_cancelBtn.UseVisualStyleBackColor = true;
			this.m_cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
			// 
			// m_showHideNoChangeItemsButton
			// 
			this.m_showHideNoChangeItemsButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ));
			this.m_showHideNoChangeItemsButton.AutoSize = true;
			this.m_showHideNoChangeItemsButton.Location = new System.Drawing.Point(20, 431);
			this.m_showHideNoChangeItemsButton.Name = "m_showHideNoChangeItemsButton";
			this.m_showHideNoChangeItemsButton.Size = new System.Drawing.Size(150, 23);
			this.m_showHideNoChangeItemsButton.TabIndex = 6;
			this.m_showHideNoChangeItemsButton.Text = "Show only changes";
			this.m_showHideNoChangeItemsButton.UseVisualStyleBackColor = true;
			this.m_showHideNoChangeItemsButton.Click += new System.EventHandler(this.OnShowHideSyncItemsChkBox_CheckedChanged);
			// 
			// m_mainSplitContainer
			// 
			this.m_mainSplitContainer.BackColor = System.Drawing.Color.Transparent;
			this.m_mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_mainSplitContainer.Location = new System.Drawing.Point(20, 20);
			this.m_mainSplitContainer.Name = "m_mainSplitContainer";
			// 
			// m_mainSplitContainer.Panel1
			// 
			this.m_mainSplitContainer.Panel1.Controls.Add(this.m_projectsTreeView);
			// 
			// m_mainSplitContainer.Panel2
			// 
			this.m_mainSplitContainer.Panel2.Controls.Add(this.m_subSplitContainer);
			this.m_mainSplitContainer.Size = new System.Drawing.Size(1206, 402);
			this.m_mainSplitContainer.SplitterDistance = 271;
			this.m_mainSplitContainer.TabIndex = 3;
			// 
			// m_projectsTreeView
			// 
			this.m_projectsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_projectsTreeView.HideSelection = false;
			this.m_projectsTreeView.Location = new System.Drawing.Point(0, 0);
			this.m_projectsTreeView.Name = "m_projectsTreeView";
			this.m_projectsTreeView.ShowNodeToolTips = true;
			this.m_projectsTreeView.Size = new System.Drawing.Size(271, 402);
			this.m_projectsTreeView.TabIndex = 1;
			this.m_projectsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnProjectsTreeView_AfterSelect);
			// 
			// m_subSplitContainer
			// 
			this.m_subSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_subSplitContainer.Location = new System.Drawing.Point(0, 0);
			this.m_subSplitContainer.Name = "m_subSplitContainer";
			// 
			// m_subSplitContainer.Panel1
			// 
			this.m_subSplitContainer.Panel1.Controls.Add(this.m_itemsTriStateTreeView);
			// 
			// m_subSplitContainer.Panel2
			// 
			this.m_subSplitContainer.Panel2.Controls.Add(this.m_separateCheckboxListView);
			this.m_subSplitContainer.Panel2.Controls.Add(this.m_errorListView);
			this.m_subSplitContainer.Size = new System.Drawing.Size(931, 402);
			this.m_subSplitContainer.SplitterDistance = 249;
			this.m_subSplitContainer.TabIndex = 0;
			// 
			// m_itemsTriStateTreeView
			// 
			this.m_itemsTriStateTreeView.CheckBoxes = true;
			this.m_itemsTriStateTreeView.CheckListViewItems = null;
			this.m_itemsTriStateTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_itemsTriStateTreeView.HideSelection = false;
			this.m_itemsTriStateTreeView.IsTreeMember = null;
			this.m_itemsTriStateTreeView.Location = new System.Drawing.Point(0, 0);
			this.m_itemsTriStateTreeView.Name = "m_itemsTriStateTreeView";
			this.m_itemsTriStateTreeView.PreventCheckEvent = false;
			this.m_itemsTriStateTreeView.SetTreeMember = null;
			this.m_itemsTriStateTreeView.Size = new System.Drawing.Size(249, 402);
			this.m_itemsTriStateTreeView.TabIndex = 3;
			this.m_itemsTriStateTreeView.TreeMemberHasCheckBox = null;
			this.m_itemsTriStateTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnItemsTreeView_AfterCheck);
			this.m_itemsTriStateTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.OnItemsTreeView_AfterExpand);
			this.m_itemsTriStateTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnItemsTreeView_AfterSelect);
			this.m_itemsTriStateTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.OnItemsTreeView_NodeMouseClick);
			// 
			// m_separateCheckboxListView
			// 
			this.m_separateCheckboxListView.CheckBoxes = true;
			this.m_separateCheckboxListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.m_cbFieldColumn,
			this.m_cbActualValueColumn,
			this.m_cbNextValueColumn,
			this.m_cbRemarkColumn});
			this.m_separateCheckboxListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_separateCheckboxListView.FullRowSelect = true;
			this.m_separateCheckboxListView.Location = new System.Drawing.Point(0, 0);
			this.m_separateCheckboxListView.Name = "m_separateCheckboxListView";
			this.m_separateCheckboxListView.Size = new System.Drawing.Size(678, 402);
			this.m_separateCheckboxListView.TabIndex = 2;
			this.m_separateCheckboxListView.UseCompatibleStateImageBehavior = false;
			this.m_separateCheckboxListView.View = System.Windows.Forms.View.Details;
			this.m_separateCheckboxListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.OnSeparateCheckboxListView_ItemChecked);
			this.m_separateCheckboxListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnSeparateCheckboxListView_MouseClick);
			// 
			// m_cbFieldColumn
			// 
			this.m_cbFieldColumn.Text = "Field";
			this.m_cbFieldColumn.Width = 111;
			// 
			// m_cbActualValueColumn
			// 
			this.m_cbActualValueColumn.Text = "Actual Value";
			this.m_cbActualValueColumn.Width = 159;
			// 
			// m_cbNextValueColumn
			// 
			this.m_cbNextValueColumn.Text = "Target Value";
			this.m_cbNextValueColumn.Width = 168;
			// 
			// m_cbRemarkColumn
			// 
			this.m_cbRemarkColumn.Text = "Remark";
			this.m_cbRemarkColumn.Width = 150;
			// 
			// m_errorListView
			// 
			this.m_errorListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.m_errorColumn});
			this.m_errorListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_errorListView.FullRowSelect = true;
			this.m_errorListView.Location = new System.Drawing.Point(0, 0);
			this.m_errorListView.MultiSelect = false;
			this.m_errorListView.Name = "m_errorListView";
			this.m_errorListView.Size = new System.Drawing.Size(678, 402);
			this.m_errorListView.TabIndex = 1;
			this.m_errorListView.UseCompatibleStateImageBehavior = false;
			this.m_errorListView.View = System.Windows.Forms.View.Details;
			// 
			// m_errorColumn
			// 
			this.m_errorColumn.Text = "Error";
			this.m_errorColumn.Width = 131;
			// 
			// PresyncForm
			// 
			this.AcceptButton = this.m_commitBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.CancelButton = this.m_cancelBtn;
			this.ClientSize = new System.Drawing.Size(1246, 462);
			this.Controls.Add(this.m_showHideNoChangeItemsButton);
			this.Controls.Add(this.m_cancelBtn);
			this.Controls.Add(this.m_commitBtn);
			this.Controls.Add(this.m_mainSplitContainer);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PresyncForm";
			this.Padding = new System.Windows.Forms.Padding(20, 20, 20, 40);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pre Synchronization Data";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnPresyncForm_FormClosing);
			this.m_mainSplitContainer.Panel1.ResumeLayout(false);
			this.m_mainSplitContainer.Panel2.ResumeLayout(false);
			this.m_mainSplitContainer.ResumeLayout(false);
			this.m_subSplitContainer.Panel1.ResumeLayout(false);
			this.m_subSplitContainer.Panel2.ResumeLayout(false);
			this.m_subSplitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		private FenroNor.PlantToolsCommon.DBufferedSplitContainer m_mainSplitContainer;
		private FenroNor.PlantToolsCommon.DBufferedSplitContainer m_subSplitContainer;
		private System.Windows.Forms.Button m_commitBtn;
		private System.Windows.Forms.Button m_cancelBtn;
		private System.Windows.Forms.Button m_showHideNoChangeItemsButton;
		private ListView m_errorListView;
		private ColumnHeader m_errorColumn;
		private TreeView m_projectsTreeView;
		private FenroNor.PlantToolsCommon.TriStateTreeView m_itemsTriStateTreeView;
		private FenroNor.PlantToolsCommon.SeparateCheckboxListView m_separateCheckboxListView;
		private ColumnHeader m_cbFieldColumn;
		private ColumnHeader m_cbActualValueColumn;
		private ColumnHeader m_cbNextValueColumn;
		private ColumnHeader m_cbRemarkColumn;
	}
}
