using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// The direction of the check propagation running in a TriStateTreeView.
	/// </summary>
	public enum PFlowDirection
	{
		None,
		/// <summary>A check is pushed from a node down to the node itself and its descendants.</summary>
		ParentToChildren,
		/// <summary>A node's state is rebuilt from its children and field rows.</summary>
		ChildrenToParent
	}

	public class PFlowState
	{
		public PFlowDirection TreeFlowDirection { get; internal set; }
	}

	/// <summary>
	/// A tree whose check boxes are the state images 0 (unchecked), 1 (checked) and 2 (mixed); a
	/// node without a state image has no box. Checking a node checks its descendants, and a node
	/// whose children or field rows differ shows mixed (and counts as checked). Nodes that are not
	/// tree members (IsTreeMember, TreeMemberHasCheckBox) are passed through. SetTreeMember is
	/// called for every node whose check changed, while PFlowState tells the direction.
	/// </summary>
	public class TriStateTreeView : TreeView
	{
		#region Fields

		private const int UncheckedState = 0;
		private const int CheckedState = 1;
		private const int MixedState = 2;

		private readonly ImageList m_stateImages = new ImageList();
		/// <summary>
		/// Set while the tree itself changes checks, so that their AfterCheck is not propagated.
		/// </summary>
		private bool m_inFlow;

		#endregion

		#region Constructor

		public TriStateTreeView()
		{
			foreach (ButtonState state in new[] { ButtonState.Normal, ButtonState.Checked, ButtonState.Checked | ButtonState.Inactive })
			{
				Bitmap image = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(image))
				{
					ControlPaint.DrawCheckBox(g, new Rectangle(1, 1, 13, 13), state | ButtonState.Flat);
				}
				m_stateImages.Images.Add(image);
			}
		}

		#endregion

		#region Properties

		public Func<TreeNode, bool> IsTreeMember { get; set; }
		public Action<TreeNode> SetTreeMember { get; set; }
		public Func<TreeNode, bool> TreeMemberHasCheckBox { get; set; }
		/// <summary>
		/// The node's own field rows: 1 some unchecked, 2 some checked, 3 both, 0 none.
		/// </summary>
		public Func<TreeNode, int> CheckListViewItems { get; set; }
		/// <summary>
		/// While set, a changed check is not propagated; the caller sets the state images and
		/// calls SetTristateTreeParentLine.
		/// </summary>
		public bool PreventCheckEvent { get; set; }
		public PFlowState PFlowState { get; } = new PFlowState();

		/// <summary>
		/// The boxes are drawn as state images, so the tree's own check boxes stay off.
		/// </summary>
		public new bool CheckBoxes
		{
			get { return StateImageList != null; }
			set { StateImageList = value ? m_stateImages : null; }
		}

		#endregion

		#region Methods

		public void HideCheckBox(TreeNode node)
		{
			node.StateImageIndex = -1;
		}

		/// <summary>
		/// Rebuilds the state of node's ancestors (and of node itself with includeNode) from
		/// their children and field rows.
		/// </summary>
		public void SetTristateTreeParentLine(TreeNode node, bool includeNode)
		{
			RunFlow(PFlowDirection.ChildrenToParent, () =>
			{
				for (TreeNode current = includeNode ? node : node?.Parent; current != null; current = current.Parent)
				{
					UpdateState(current);
				}
			});
		}

		/// <summary>
		/// Rebuilds the states of all nodes, bottom up, before the tree is redrawn, so that a tree
		/// just filled shows its mixed nodes.
		/// </summary>
		public override void Refresh()
		{
			RunFlow(PFlowDirection.ChildrenToParent, () => UpdateStates(Nodes));
			base.Refresh();
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			if (m_inFlow || PreventCheckEvent || !IsMember(e.Node))
			{
				return;
			}
			RunFlow(PFlowDirection.ParentToChildren, () => SetCheck(e.Node, e.Node.Checked));
			SetTristateTreeParentLine(e.Node, false);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			TreeViewHitTestInfo hit = HitTest(e.Location);
			if (hit.Location == TreeViewHitTestLocations.StateImage)
			{
				Toggle(hit.Node);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Space && SelectedNode != null)
			{
				Toggle(SelectedNode);
			}
		}

		/// <summary>
		/// A user's click: an unchecked or mixed node becomes checked, a checked one unchecked.
		/// </summary>
		private void Toggle(TreeNode node)
		{
			if (node.StateImageIndex < 0)
			{
				return;
			}
			bool check = node.StateImageIndex != CheckedState;
			if (node.Checked == check)
			{
				OnAfterCheck(new TreeViewEventArgs(node, TreeViewAction.ByMouse));
			}
			else
			{
				node.Checked = check;
			}
		}

		private void RunFlow(PFlowDirection direction, Action flow)
		{
			bool inFlow = m_inFlow;
			PFlowDirection oldDirection = PFlowState.TreeFlowDirection;
			m_inFlow = true;
			PFlowState.TreeFlowDirection = direction;
			try
			{
				flow();
			}
			finally
			{
				PFlowState.TreeFlowDirection = oldDirection;
				m_inFlow = inFlow;
			}
		}

		private bool IsMember(TreeNode node)
		{
			return (IsTreeMember?.Invoke(node) ?? true) && (TreeMemberHasCheckBox?.Invoke(node) ?? true);
		}

		/// <summary>
		/// Sets the check of node's members, node included, passing through non-members.
		/// </summary>
		private void SetCheck(TreeNode node, bool check)
		{
			if (IsMember(node))
			{
				SetNode(node, check, check ? CheckedState : UncheckedState);
			}
			foreach (TreeNode child in node.Nodes)
			{
				SetCheck(child, check);
			}
		}

		private void UpdateStates(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				UpdateStates(node.Nodes);
				UpdateState(node);
			}
		}

		/// <summary>
		/// The state from the members below and the field rows; with neither, the node's check.
		/// </summary>
		private void UpdateState(TreeNode node)
		{
			if (!IsMember(node))
			{
				return;
			}
			int bits = ChildBits(node) | (CheckListViewItems?.Invoke(node) ?? 0);
			int state = bits == 3 ? MixedState : bits == 2 ? CheckedState : bits == 1 ? UncheckedState :
				node.Checked ? CheckedState : UncheckedState;
			if (node.Checked != (state != UncheckedState) || node.StateImageIndex != state)
			{
				SetNode(node, state != UncheckedState, state);
			}
		}

		/// <summary>
		/// 1 when a member below node is unchecked, 2 when one is checked, 3 for both or mixed.
		/// </summary>
		private int ChildBits(TreeNode node)
		{
			int bits = 0;
			foreach (TreeNode child in node.Nodes)
			{
				bits |= !IsMember(child) ? ChildBits(child) :
					child.StateImageIndex == MixedState ? 3 : child.Checked ? 2 : 1;
			}
			return bits;
		}

		private void SetNode(TreeNode node, bool check, int state)
		{
			node.Checked = check;
			node.StateImageIndex = state;
			SetTreeMember?.Invoke(node);
		}

		#endregion
	}
}
