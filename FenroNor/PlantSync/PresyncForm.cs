/*
 * Shows the results of a pre-synchronization run and lets the user exclude items and fields before
 * committing. The left tree lists projects with their result items; selecting a node either fills
 * a tri-state item tree (hierarchical categories) or directly fills the field list, and an error
 * list replaces the field list for failed projects or exception categories. Check states are kept
 * in the model through DisabledFromPresnc: tree checks cascade down to an item's changed fields,
 * and field checks are folded back into the selected tree node's tri-state. m_showAll decides
 * whether unchanged entries are shown, and Commit closes with OK only when
 * Manager.Instance.Synchronize returns true.
 */
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using System;
using System.Drawing;

namespace FenroNor.PlantSync
{
	internal partial class PresyncForm : Form
	{
		#region Fields
		/// <summary>
		/// Results passed to the constructor and read by every populate method;
		/// PopulateProjectsTreeView iterates it without a null check, so it must be non-null there.
		/// </summary>
		private ReadOnlyCollection<ProjectPresyncResult> m_presyncResults;
		/// <summary>
		/// Starts false, so only entries with changes are shown until the show/hide button toggles
		/// it.
		/// </summary>
		private bool              m_showAll;
		/// <summary>
		/// True only while PopulateCheckboxListView adds rows, so SetTreeMember and
		/// CheckListViewItems skip syncing field states during that fill.
		/// </summary>
		private bool              m_bPreventListViewCheckEvent = false;
		private const string PresyncFormAlias = "PresyncForm";
		/// <summary>
		/// Keys for the field list icons, picked in CreateAddCheckboxListViewItem from a field's
		/// status and HasWarnings.
		/// </summary>
		private const string NewImageKey = "new";
		private const string DeletedImageKey = "deleted";
		private const string ModifiedImageKey = "modified";
		private const string WarningImageKey = "warning";
		private const string NewWarningImageKey = "new_warning";
		private const string DeletedWarningImageKey = "deleted_warning";
		private const string ModifiedWarningImageKey = "modified_warning";
		/// <summary>
		/// Keys for the projects tree icons, picked from HasChanges and HasWarnings, or the error
		/// key for failed entries.
		/// </summary>
		private const string EnabledSyncItemImageKey = "syncItemEnabled";
		private const string DisabledSyncItemImageKey = "syncItemDisabled";
		private const string ErrorSyncItemImageKey = "syncItemError";
		private const string EnabledWarnSyncItemImageKey = "syncItemEnabledWarn";
		private const string DisabledWarnSyncItemImageKey = "syncItemDisabledWarn";


		#endregion

		#region Properties

		private static ILog Log
		{
			get { return LogHelper.Log(); }
		}

		#endregion
		
		internal PresyncForm (ReadOnlyCollection<ProjectPresyncResult> presyncResults)
		{
			m_presyncResults = presyncResults;
			// Removing before adding keeps the handler registered once; the Disposed handler
			// detaches it so the static event no longer references a disposed form.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
			Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

			// Designer method call
			this.InitializeComponent();
			// Must run after InitializeComponent because it writes to the controls created there,
			// replacing the designer texts with localized ones.
			this.Localize();

			// load window size and position
			RegistrySettings.LoadFormSettings	(	PlantToolsResources.ApplicationPS_Name,
													PresyncForm.PresyncFormAlias,
													this,
													"Software\\FenroNor\\PlantTools\\");

			// Create ImageList
			m_itemsTriStateTreeView.ImageList = new ImageList();
			// The item tree's node ImageKey values come from
			// SyncItemIconHelper.GetSyncItemIconDescription, so they must match the keys of this
			// dictionary.
			Dictionary<string, Image> images = SyncItemIconHelper.GenerateSyncItemIcons();
			foreach( string key in images.Keys )
			{
				m_itemsTriStateTreeView.ImageList.Images.Add(key, images[key]);

				// Set Delegates
				m_itemsTriStateTreeView.IsTreeMember = IsTreeMember;
				// These callbacks let the tri-state tree ask which nodes take part in checking,
				// write a node's check back to its SyncItem, tell whether a node shows a checkbox,
				// and derive a node's state from its fields.
				m_itemsTriStateTreeView.SetTreeMember = SetTreeMember;
				m_itemsTriStateTreeView.TreeMemberHasCheckBox = TreeMemberHasCheckBox;
				m_itemsTriStateTreeView.CheckListViewItems = CheckListViewItems;
			}

			// Create ImageList for SyncItems
			m_separateCheckboxListView.SmallImageList = new ImageList();
			m_separateCheckboxListView.SmallImageList.Images.Add(PresyncForm.NewImageKey, PlantToolsResources.NewBmp);
			m_separateCheckboxListView.SmallImageList.Images.Add(PresyncForm.DeletedImageKey, PlantToolsResources.DeletedBmp);
			m_separateCheckboxListView.SmallImageList.Images.Add(PresyncForm.ModifiedImageKey, PlantToolsResources.ModifiedBmp);
			m_separateCheckboxListView.SmallImageList.Images.Add(PresyncForm.WarningImageKey, PlantToolsResources.WarningBmp);
			m_separateCheckboxListView.SmallImageList.Images.Add(PresyncForm.NewWarningImageKey, PlantToolsResources.NewWarningBmp);
			m_separateCheckboxListView.SmallImageList.Images.Add(PresyncForm.DeletedWarningImageKey, PlantToolsResources.DeletedWarningBmp);
			m_separateCheckboxListView.SmallImageList.Images.Add(PresyncForm.ModifiedWarningImageKey, PlantToolsResources.ModifiedWarningBmp);
			
			// Create ImageList for projects
			m_projectsTreeView.ImageList = new ImageList() { TransparentColor = Color.White };
			// White pixels of the project icons are drawn transparent.
			m_projectsTreeView.ImageList.Images.Add(PresyncForm.EnabledSyncItemImageKey, PlantToolsResources.SyncItem);
			m_projectsTreeView.ImageList.Images.Add(PresyncForm.DisabledSyncItemImageKey, PlantToolsResources.SyncItemDisabled);
			m_projectsTreeView.ImageList.Images.Add(PresyncForm.EnabledWarnSyncItemImageKey, PlantToolsResources.SyncItemWarning);
			m_projectsTreeView.ImageList.Images.Add(PresyncForm.DisabledWarnSyncItemImageKey, PlantToolsResources.SyncItemDisabledWarning);
			m_projectsTreeView.ImageList.Images.Add(PresyncForm.ErrorSyncItemImageKey, PlantToolsResources.SyncItemError);

			// Populate the TreeView of projects
			this.PopulateProjectsTreeView();

			// Disable Commit Button if nothing to commit
			m_commitBtn.Enabled = this.HasChangesToCommit();
		}

		/// <summary>
		/// The show/hide button names the mode it switches to: while everything is shown it offers
		/// showing only changes, and the other way round.
		/// </summary>
		private void Localize()
		{
			this.Text = PlantToolsResources.PresyncDataText;
			m_showHideNoChangeItemsButton.Text = m_showAll ? PlantToolsResources.Btn_PresyncShowChanges_ShowOnlyChanges : PlantToolsResources.Btn_PresyncShowChanges_ShowAll;
			m_commitBtn.Text = PlantToolsResources.CommitChanges;
			m_cancelBtn.Text = PlantToolsResources.Cancel;
			m_cbFieldColumn.Text = PlantToolsResources.FieldText;
			m_cbActualValueColumn.Text = PlantToolsResources.ActualValueText;
			m_cbNextValueColumn.Text = PlantToolsResources.TargetValueText;
			m_cbRemarkColumn.Text = PlantToolsResources.RemarkText;
			m_errorColumn.Text = PlantToolsResources.ErrorText;
		}

		#region Event Handlers

		/// <summary>
		/// Re-applies all texts when the application language changes while the form is open.
		/// </summary>
		private void OnCurrentLanguageChanged(Object sender, EventArgs e)
		{
			this.Localize();
		}

		
		/// <summary>
		/// Returns true at the first project with HasChanges; a null or empty result list gives
		/// false, which keeps the Commit button disabled.
		/// </summary>
		private bool HasChangesToCommit ()
		{
			if ( m_presyncResults != null )
			{
				foreach ( ProjectPresyncResult result in m_presyncResults )
					if ( result.HasChanges )
						return true;
			}

			return false;
		}
	
		/// <summary>
		/// Builds the tree in two passes: first non-error projects (only those with changes unless
		/// m_showAll), then, only when m_showAll is set, error projects with the error icon. Error
		/// projects therefore always follow the others and are hidden in changes-only mode. Icon
		/// example: a project without changes but with warnings gets the disabled-warning key.
		/// </summary>
		private void PopulateProjectsTreeView ()
		{	
			// Clear Tree for new content
			m_projectsTreeView.Nodes.Clear();
			//Iterate through all children's and populate TreeView
			foreach ( ProjectPresyncResult item in m_presyncResults )
			{
				// Create Project Node Changed or Not
				TreeNode projectNode = null;
				if ( !item.IsErrorState && ( m_showAll || item.HasChanges ) )
				{
					projectNode = new TreeNode( item.TargetProjectName ) { Tag = item };
					this.m_projectsTreeView.Nodes.Add(projectNode);
					string key;
					if ( !item.HasChanges )
					{
						key = item.HasWarnings ? 
							PresyncForm.DisabledWarnSyncItemImageKey : 
							PresyncForm.DisabledSyncItemImageKey;
					}
					else
					{
						key = item.HasWarnings ? 
							PresyncForm.EnabledWarnSyncItemImageKey : 
							PresyncForm.EnabledSyncItemImageKey;
					}
					projectNode.ImageKey = projectNode.SelectedImageKey = key;
					
					// HandlePresyncResultItem applies the m_showAll filter itself for each child.
					foreach ( PresyncResultItem child in item.PresyncResultItems )
						HandlePresyncResultItem( child, projectNode );
				}
			}
			
			// Add projects with errors
			if ( m_showAll )
			{
				foreach ( ProjectPresyncResult f in m_presyncResults )
				{
					if ( f.IsErrorState )
					{
						var errprojectNode = new TreeNode(f.TargetProjectName) { Tag = f };
						this.m_projectsTreeView.Nodes.Add(errprojectNode);
						errprojectNode.ImageKey = errprojectNode.SelectedImageKey = PresyncForm.ErrorSyncItemImageKey;
					}
				}
			}

			m_projectsTreeView.ExpandAll();
		}

		/// <summary>
		/// Hierarchically fills the TreeView with the information returned from Plant.
		/// </summary>
		/// <param name="prjPresyncRes">A presync result of a project.</param>
		/// <param name="projectNode">Corresponding tree node for the project previously created.</param>
		private void CreatePresyncResultItemsNodes(ProjectPresyncResult prjPresyncRes, TreeNode projectNode)
		{
			foreach (PresyncResultItem item in prjPresyncRes.PresyncResultItems)
			{
				HandlePresyncResultItem(item, projectNode);
			}
		}

		/// <summary>
		/// Adds one node per result item and recurses into its children. Returning early for an
		/// unchanged item also skips its whole subtree. The node Tag is the item's
		/// SyncCategoryBase, which OnProjectsTreeView_AfterSelect uses to decide what to display;
		/// error items get the error icon whatever their change state.
		/// </summary>
		private void HandlePresyncResultItem(PresyncResultItem item, TreeNode parentNode)
		{
			// Only proceed if the item was changed
			if (!m_showAll && !item.HasChanges)
				return;

			// Create Tree node
			TreeNode treeNode = new TreeNode(item.DisplayName) { Tag = item.SyncCategoryBase };
			
			// Add Tree node to parent
			parentNode.Nodes.Add(treeNode);
			
			// Set ImageKeys for current treeNode
			if ( item.IsErrorState )
				treeNode.ImageKey = treeNode.SelectedImageKey = PresyncForm.ErrorSyncItemImageKey;
		    else
			{
				string key; 
				if ( !item.HasChanges )
				{
					key = item.HasWarnings ? 
						PresyncForm.DisabledWarnSyncItemImageKey : 
						PresyncForm.DisabledSyncItemImageKey;
				}
				else
				{
					key = item.HasWarnings ? 
						PresyncForm.EnabledWarnSyncItemImageKey : 
						PresyncForm.EnabledSyncItemImageKey;
				}
				treeNode.ImageKey = treeNode.SelectedImageKey = key;
			}
			// Recursion
			foreach ( PresyncResultItem child in item.Children )
				HandlePresyncResultItem(child, treeNode);
		}

		/// <summary>
		/// Recursive: a null root means the top-level call, which clears the tree and adds nodes at
		/// tree level; nested calls add under root. A null collection only clears (at top level),
		/// which is how the tree is emptied. Unchanged items and their subtrees are skipped unless
		/// m_showAll. A warning is appended to the name, so name "Valve" with warning "locked"
		/// gives "Valve (locked)".
		/// </summary>
		private void PopulateItemsTriStateTreeView(ReadOnlyCollection<SyncItem> changes, TreeNode root)
		{
			// Clear Tree for new content
			if (root == null)
			{
				m_itemsTriStateTreeView.Nodes.Clear();
			}

			if (changes == null)
				return;

			//Iterate through all children's and populate TreeView
			foreach (SyncItem item in changes)
			{
				if (!m_showAll && item.Status == SyncStatus.NoChange)
					continue;

				// Create Tree node
				string syncItemtext = item.Name;
				if ( !string.IsNullOrEmpty( item.Warning ) )
				{
					syncItemtext += string.Concat( " (", item.Warning, ")" );
				}
				TreeNode treeNode = new TreeNode(syncItemtext) { ImageKey = SyncItemIconHelper.GetSyncItemIconDescription(item) };

				// Set ImageKeys for current treeNode
				treeNode.SelectedImageKey = treeNode.ImageKey;

				treeNode.Tag = item;

				if (root == null)
				{
					// Checked is still false here, so a node without a state image gets index 0
					// (unchecked).
					if (treeNode.StateImageIndex == -1)
					{
						treeNode.StateImageIndex = treeNode.Checked ? 1 : 0;
					}

					// Add syncItems Node
					this.m_itemsTriStateTreeView.Nodes.Add(treeNode);
				}
				else
				{
					// Add treeNode to parent
					root.Nodes.Add(treeNode);
				}

				//Set CheckBox Visibility and look
				if (item.Status == SyncStatus.New || item.Status == SyncStatus.Modified || item.Status == SyncStatus.Deleted)
				{
					// Only changed items get a checkbox, checked unless excluded; others have
					// HasCheckBox cleared so TreeMemberHasCheckBox and OnItemsTreeView_AfterExpand
					// keep hiding it.
					treeNode.Checked = !item.DisabledFromPresnc;
				}
				else
				{
					item.HasCheckBox = false;
					m_itemsTriStateTreeView.HideCheckBox(treeNode);
				}

				// Generate Subtree
				PopulateItemsTriStateTreeView(item.Items, treeNode);
			}
		} 	
		


		/// <summary>
		/// Only New, Modified and Deleted items take part in tri-state checking; the Tag must be a
		/// SyncItem or the cast throws.
		/// </summary>
		private bool IsTreeMember(TreeNode node)
		{
			SyncItem syncItem = (SyncItem)node.Tag;

			return syncItem.Status == SyncStatus.New || syncItem.Status == SyncStatus.Modified || syncItem.Status == SyncStatus.Deleted;
		}

		/// <summary>
		/// Writes the node's check into the item. When the tree propagates from parent to children
		/// and no list fill is running, every changed field takes the item's state, and the field
		/// list is rebuilt if this node is the selected one so its checkboxes match.
		/// </summary>
		private void SetTreeMember(TreeNode node)
		{
			SyncItem syncItem = (SyncItem)node.Tag;

			syncItem.DisabledFromPresnc = !node.Checked;
			
			//CheckIfChildren's are MutuallyExcluded;
			ReadOnlyCollection<SyncItemField> listViewItems = syncItem.Fields;	
			if ( !m_bPreventListViewCheckEvent && m_itemsTriStateTreeView.Visible && m_itemsTriStateTreeView.PFlowState.TreeFlowDirection == PFlowDirection.ParentToChildren )
			{
				foreach ( SyncItemField fieldItem in listViewItems )
				{
					if ( fieldItem.Status == SyncStatus.New || fieldItem.Status == SyncStatus.Modified || fieldItem.Status == SyncStatus.Deleted )
					{
						fieldItem.DisabledFromPresnc = syncItem.DisabledFromPresnc;
					}
				}

				//Repopulates the field list of the selected node
				if ( node == m_itemsTriStateTreeView.SelectedNode )
				{ 
					PopulateCheckboxListView((SyncItem)node.Tag);
					this.m_separateCheckboxListView.Refresh();
				}
			} 
		}

		// Delegate Function
		private bool TreeMemberHasCheckBox(TreeNode node)
		{
			// Reflects HasCheckBox, which PopulateItemsTriStateTreeView clears for unchanged
			// items.
			SyncItem syncItem = ( SyncItem )node.Tag;
			return syncItem.HasCheckBox;
		}

		// Delegate Function
		private int CheckListViewItems(TreeNode node)
		{
			// Returns a bitmask over the changed fields: 1 means some are excluded, 2 means some
			// are included, 3 means mixed, 0 means none counted or the tree is hidden or a list
			// fill is running. Fields whose names start with "*" are ignored. Example: one
			// excluded and one included field give 1 | 2 = 3, and the loop stops.
			SyncItem syncItem = (SyncItem)node.Tag;
			ReadOnlyCollection<SyncItemField> listViewItems = syncItem.Fields;
			int res = 0;
				 
			// CheckIfChildren's are MutuallyExcluded;
			if ( !m_bPreventListViewCheckEvent && m_itemsTriStateTreeView.Visible )
			{
				foreach ( SyncItemField childItem in listViewItems )
				{
					if ( childItem.Status == SyncStatus.New || childItem.Status == SyncStatus.Modified || childItem.Status == SyncStatus.Deleted )
					{
						if ( childItem.Name.StartsWith( "*" ) )
							continue;

						res |= childItem.DisabledFromPresnc ? 1 : 2;
						if ( res == 3 )
							break;
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Clears the list and, for a null item or null Fields, collapses the item tree panel and
		/// stops. Otherwise adds each shown field followed by its sub fields, which lose their
		/// checkbox and are prefixed with tree characters: for three sub fields x runs 1, 2, 3,
		/// giving "├", "├", "└". Any exception leaves the list as filled so far.
		/// </summary>
		private void PopulateCheckboxListView(SyncItem parentItem)
		{
			try
			{
				m_separateCheckboxListView.Items.Clear();
				if (parentItem == null)
				{
					// Hide Panel1 if there is no item
					this.m_subSplitContainer.Panel1Collapsed = true;
					return;
				}

				ReadOnlyCollection<SyncItemField> fields = parentItem.Fields;
				if ( fields == null )
				{
					// Hide Panel1 if Item has no fields
					this.m_subSplitContainer.Panel1Collapsed = true;
					return;
				}

				// Iterate CheckboxList
				m_bPreventListViewCheckEvent = true;
				foreach (SyncItemField f in fields)
				{
					if (m_showAll || f.Status != SyncStatus.NoChange)
					{
						this.CreateAddCheckboxListViewItem(f, parentItem, null);

						if ( f.SubFields.Count > 0 )
						{
							int x = 1;
							foreach ( SyncItemField sub in f.SubFields )
							{
								sub.HasCheckBox = false;
								string indentationChar = x++ < f.SubFields.Count ? "├" : "└";
								this.CreateAddCheckboxListViewItem( sub, parentItem, indentationChar );
							}
						}
					}
				}

				// Switch back after checkboxList iteration
				m_bPreventListViewCheckEvent = false;
			}
			catch ( Exception ) { }
		}

		/// <summary>
		/// A null indentationChar marks a top-level field: it gets its check state and a status
		/// icon, while sub field rows get only the prefix. The remark column shows the warning when
		/// there is one, else the remark. An unchanged field has HasCheckBox cleared in the model,
		/// so its checkbox stays hidden on later fills too.
		/// </summary>
		private void CreateAddCheckboxListViewItem(SyncItemField field, SyncItem parentItem, string indentationChar)
		{
			if (!m_showAll && field.Status == SyncStatus.NoChange)
				return;

			ListViewItem item = new ListViewItem();

			// Fill Columns with content
			// 1. Column: Checkbox and FieldName
			if (indentationChar == null)
			{
				item.Text = field.Name;
				// Get actual value of disabled flag
				item.Checked = !field.DisabledFromPresnc;
			}
			else
			{
				item.Text = indentationChar + " " + field.Name;
			}

			item.Tag = field;

			// 2. Column: Actual value
			ListViewItem.ListViewSubItem col2 = new ListViewItem.ListViewSubItem()
			{
				Text = field.ActualValue,
			};
			item.SubItems.Add(col2);
			
			// 3. Column: Next value
			ListViewItem.ListViewSubItem col3 = new ListViewItem.ListViewSubItem()
			{
				Text = field.NewValue,
			};
			item.SubItems.Add(col3);

			// 4. Column: Remark
			ListViewItem.ListViewSubItem col4 = new ListViewItem.ListViewSubItem();
			if (!string.IsNullOrEmpty(field.Warning))
			{
				col4.Text = field.Warning;
			}
			else
			{
				col4.Text = field.Remark;
			}
			item.SubItems.Add(col4);

			if (indentationChar == null)
			{
				switch ( field.Status )
				{
					case SyncStatus.Deleted:
						item.ImageKey = field.HasWarnings ?
							PresyncForm.DeletedWarningImageKey :
							PresyncForm.DeletedImageKey;
						break;
					case SyncStatus.New:
						item.ImageKey = field.HasWarnings ?
							PresyncForm.NewWarningImageKey :
							PresyncForm.NewImageKey;
						break;
					case SyncStatus.Modified:
						item.ImageKey = field.HasWarnings ?
							PresyncForm.ModifiedWarningImageKey :
							PresyncForm.ModifiedImageKey;
						break;
					default:
						if ( field.HasWarnings )
							item.ImageKey = PresyncForm.WarningImageKey;
						break;
				}
			}
			
			// Set new Item to ListView
			m_separateCheckboxListView.Items.Add(item);

			// Set Visibility of Checkbox to HideCheckbox
			if ( field.HasCheckBox && field.Status == SyncStatus.NoChange )
				field.HasCheckBox = false;

			if ( !field.HasCheckBox )
				m_separateCheckboxListView.HideCheckBox(item);
		}

		/// <summary>
		/// Chooses the display by the node Tag: a project result, a sync category, or anything else
		/// (which empties both item views). For a hierarchical category, m_refreshItemList is false
		/// while the item tree fills so its AfterSelect does not rebuild the field list; a flat
		/// category shows the fields of its first SyncItem. An error project or exception category
		/// shows its message in the error list instead.
		/// </summary>
		private void OnProjectsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if ( e.Node.Tag is ProjectPresyncResult)
			{
				this.PopulateCheckboxListView(null);
				ProjectPresyncResult presyncResult = e.Node.Tag as ProjectPresyncResult;				
				if ( presyncResult.IsErrorState )
				{
					m_separateCheckboxListView.Hide();
					m_errorListView.BringToFront();
					m_errorListView.Show();
					m_errorListView.Items.Clear();
					ListViewItem item = new ListViewItem() { Text = presyncResult.ErrorDescription };
					m_errorListView.Items.Add(item);
				}
				else
				{
					m_errorListView.Hide();
					m_separateCheckboxListView.BringToFront();
					m_separateCheckboxListView.Show();
				}
			}
			else
			if ( e.Node.Tag is SyncCategoryBase )
			{
				SyncCategoryBase syncCategory = (SyncCategoryBase)e.Node.Tag;
				m_separateCheckboxListView.Columns[0].Width = 160;
				
				if ( syncCategory.IsHierarchical )
				{
					m_refreshItemList = false;
					this.PopulateCheckboxListView(null);
					this.m_subSplitContainer.Panel1Collapsed = false;
					m_itemsTriStateTreeView.BringToFront();
					this.PopulateItemsTriStateTreeView(syncCategory.SyncItems, null);
					m_itemsTriStateTreeView.Refresh();
					m_refreshItemList = true;
				}
				else
				{
					this.m_subSplitContainer.Panel1Collapsed = true;
					if ( syncCategory.SyncItems.Count > 0 )
					{
						this.PopulateCheckboxListView(syncCategory.SyncItems[0]);
						this.m_separateCheckboxListView.Refresh();
					}
					else
					{
						this.PopulateCheckboxListView(null);
					}
				}

				if ( syncCategory.IsException )
				{
					m_errorListView.BringToFront();
					m_errorListView.Show();
					this.m_subSplitContainer.Panel1Collapsed = true;
					m_errorListView.Items.Clear();
					ListViewItem item = new ListViewItem() { Text = syncCategory.ExceptionMessage };
					m_errorListView.Items.Add(item);
				}
				else
				{ 
					m_errorListView.Hide();
					m_separateCheckboxListView.BringToFront();
					m_separateCheckboxListView.Show();
				}
			}
			else
			{
				this.PopulateCheckboxListView( null );
				m_subSplitContainer.Panel1Collapsed = true;
				this.PopulateItemsTriStateTreeView(null, null);
			}
		}

		private void OnItemsTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
		}

		/// <summary>
		/// Checkboxes hidden through HideCheckBox are hidden again for the children whenever a node
		/// expands, based on each child's HasCheckBox.
		/// </summary>
		private void OnItemsTreeView_AfterExpand(object sender, TreeViewEventArgs e)
		{
			// Iterate through subTreeNodes
			foreach ( TreeNode treeNode in e.Node.Nodes )
			{
				if ( !( (SyncItem)treeNode.Tag ).HasCheckBox)
					m_itemsTriStateTreeView.HideCheckBox( treeNode );
			}
		}

		/// <summary>
		/// False only while OnProjectsTreeView_AfterSelect repopulates the item tree, to suppress
		/// field list rebuilds on selection changes.
		/// </summary>
		private bool m_refreshItemList = true;		
		private void OnItemsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if ( m_refreshItemList )
			{
				// Populates Checkbox List
				this.PopulateCheckboxListView( (SyncItem) e.Node.Tag);
				this.m_separateCheckboxListView.Refresh();
			}
		}

		/// <summary>
		/// Rows without a checkbox are re-hidden and ignored. For changed fields, and only while a
		/// row is selected, the check is written to the model; with the item tree visible, all
		/// checkable changed rows are folded into a mask (2 checked, 1 unchecked) that sets the
		/// selected node. Example: two checked and one unchecked row give 3, so the node gets state
		/// image 2 and its item stays included.
		/// </summary>
		private void OnSeparateCheckboxListView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			ListViewItem currentItem = e.Item;
			if (currentItem != null)
			{
				// Suppresses fields that do not have a checkbox
				SyncItemField syncItemField = ( SyncItemField ) currentItem.Tag;
				if ( !syncItemField.HasCheckBox )
				{
					m_separateCheckboxListView.HideCheckBox( currentItem );
					return;
				}

				if ( syncItemField.Status == SyncStatus.New || syncItemField.Status == SyncStatus.Modified || syncItemField.Status == SyncStatus.Deleted )
				{ 
					// Initial condition
					if( m_separateCheckboxListView.SelectedItem != null )
					{ 
						ListView.ListViewItemCollection items = currentItem.ListView.Items;

						// CheckIfChildren's are MutuallyExcluded;
						int bitCheckItems = 0;

						syncItemField.DisabledFromPresnc = !currentItem.Checked;
						if ( m_itemsTriStateTreeView.Visible )
						{
							foreach ( ListViewItem listViewItem in items )
							{ 
								SyncItemField listFieldItem = ( SyncItemField ) listViewItem.Tag;
								if ( listFieldItem.HasCheckBox )
								{
									if (listFieldItem.Status == SyncStatus.New || listFieldItem.Status == SyncStatus.Modified || listFieldItem.Status == SyncStatus.Deleted)
									{
										bitCheckItems |= listViewItem.Checked ? 2 : 1;
										if ( bitCheckItems == 3 )
											break;
									}
								}
							}

							SyncItem parentTreeViewNode = ( SyncItem ) (m_itemsTriStateTreeView.SelectedNode).Tag;
							// PreventCheckEvent stays set while the node's state is changed here,
							// and is cleared after the parent line has been updated.
							this.m_itemsTriStateTreeView.PreventCheckEvent = true;
							switch ( bitCheckItems )
							{
								case 1:
									parentTreeViewNode.DisabledFromPresnc = true;
									m_itemsTriStateTreeView.SelectedNode.StateImageIndex = 0;
									m_itemsTriStateTreeView.SelectedNode.Checked = false;
									break;
								case 2:
									parentTreeViewNode.DisabledFromPresnc = false;
									m_itemsTriStateTreeView.SelectedNode.StateImageIndex = 1;
									m_itemsTriStateTreeView.SelectedNode.Checked = true;
									break;
								case 3:
									parentTreeViewNode.DisabledFromPresnc = false;    
									m_itemsTriStateTreeView.SelectedNode.StateImageIndex = 2;
									break;
							}

							m_itemsTriStateTreeView.SetTristateTreeParentLine( m_itemsTriStateTreeView.SelectedNode, true );
							this.m_itemsTriStateTreeView.PreventCheckEvent = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// On a false result the form stays open so the user can retry or cancel.
		/// </summary>
		private void OnCommitBtn_Click( object sender, EventArgs e )
		{  
			if ( Manager.Instance.Synchronize() )
			{
				//close window
				this.DialogResult = DialogResult.OK;
				this.Close();
			} 
		} 

		private void OnCancelBtn_Click(object sender, EventArgs e)
		{
			//close window
			this.DialogResult = DialogResult.Cancel;	
			this.Close();
		}
		
		/// <summary>
		/// Rebuilding the projects tree loses the current selection, so the item tree is collapsed
		/// and the field list cleared first.
		/// </summary>
		private void OnShowHideSyncItemsChkBox_CheckedChanged( object sender, EventArgs e )
		{
			m_showAll = !m_showAll;
			m_showHideNoChangeItemsButton.Text = m_showAll ? PlantToolsResources.Btn_PresyncShowChanges_ShowOnlyChanges : PlantToolsResources.Btn_PresyncShowChanges_ShowAll;
			this.m_subSplitContainer.Panel1Collapsed = true;
			this.PopulateCheckboxListView(null);
			PopulateProjectsTreeView();
		}

		/// <summary>
		/// Saves under the same application name, alias and registry path used for loading in the
		/// constructor.
		/// </summary>
		private void OnPresyncForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			//Save window size and position
			RegistrySettings.SaveFormSettings(	PlantToolsResources.ApplicationPS_Name,
												PresyncForm.PresyncFormAlias,
												this,
												"Software\\FenroNor\\PlantTools\\");
		}
		#endregion

		private void OnItemsTreeView_NodeMouseClick( object sender, TreeNodeMouseClickEventArgs e )
		{
		}

		private void OnSeparateCheckboxListView_MouseClick(object sender, MouseEventArgs e)
		{
		}
	}
}
