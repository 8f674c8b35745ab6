/*
 * Pins down PlantToolsCommon helpers by example: path comparison and rebasing in PathHelper,
 * template solving in PathVariables as used for backup paths, the mapping of release numbers to
 * AutoCAD versions, and the check-state flow of TriStateTreeView. The tree test drives the view
 * through delegates over each node's Item. After each step it encodes the whole tree as one
 * snapshot string to compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace PlantSync.Tests
{
	public class PathHelperTests
	{
		[Fact]
		public void PathsCompareWithoutCaseSeparatorsAndTrailingSeparators()
		{
			// Case, slash direction and a trailing separator are ignored. Null and empty count as
			// equal paths, but a file path compared with null does not.
			Assert.True(PathHelper.ArePathsEqual(@"C:\P\Alpha\", "c:/p/alpha"));
			Assert.True(PathHelper.ArePathsEqual(null, ""));
			Assert.False(PathHelper.ArePathsEqual(@"C:\P\Alpha", @"C:\P\Alpha2"));
			Assert.True(PathHelper.AreFilePathsEqual(@"C:\P\Alpha\Symbols.dat", "c:/P/ALPHA/symbols.dat"));
			Assert.False(PathHelper.AreFilePathsEqual(@"C:\P\Alpha\Symbols.dat", null));
		}

		[Fact]
		public void StartsWithPathCountsWholeComponents()
		{
			// Matching is by whole components: Alpha2 does not start with Alpha, and an empty
			// prefix or a null path gives false.
			Assert.True(PathHelper.CheckStartsWithPath(@"C:\P\Alpha\Spec Sheets", @"C:\P\Alpha"));
			Assert.True(PathHelper.CheckStartsWithPath("c:/p/alpha", @"C:\P\Alpha\"));
			Assert.False(PathHelper.CheckStartsWithPath(@"C:\P\Alpha2\Spec Sheets", @"C:\P\Alpha"));
			Assert.False(PathHelper.CheckStartsWithPath(@"C:\P\Alpha", ""));
			Assert.False(PathHelper.CheckStartsWithPath(null, @"C:\P"));
		}

		[Fact]
		public void RebasesAPathAsTheCategoriesDo()
		{
			// P3DPathsSyncCategory and VirtualFolderSyncCategory
			Assert.Equal(@"C:\P\Beta\Spec Sheets", PathHelper.ReplacePathFirstPart(@"C:\P\Alpha\Spec Sheets", @"C:\P\Alpha", @"C:\P\Beta"));
			// Trailing separators on both prefixes are handled, so Area1 is joined with a single
			// separator.
			Assert.Equal(@"D:\P2\Dwg\Area1", PathHelper.ReplacePathFirstPart(@"C:\P1\Dwg\Area1", @"C:\P1\Dwg\", @"D:\P2\Dwg\"));
			Assert.Equal(@"D:\P2", PathHelper.ReplacePathFirstPart(@"C:\P1", @"C:\P1", @"D:\P2"));
			// P1x shares only characters with P1, not a whole component, so the path comes back
			// unchanged.
			Assert.Equal(@"C:\P1x\Area1", PathHelper.ReplacePathFirstPart(@"C:\P1x\Area1", @"C:\P1", @"D:\P2"));
		}

		[Fact]
		public void SplitsOffComponents()
		{
			Assert.Equal(@"C:\P\Beta", PathHelper.RemoveLastComponent(@"C:\P\Beta\Project.xml"));
			Assert.Equal("/backup/Beta", PathHelper.RemoveLastComponent("/backup/Beta/Beta_PS.zip"));
			// A root keeps its separator, and a bare file name leaves an empty string.
			Assert.Equal(@"C:\", PathHelper.RemoveLastComponent(@"C:\Project.xml"));
			Assert.Equal("", PathHelper.RemoveLastComponent("Project.xml"));
			Assert.Equal(@"Beta\Project.xml", PathHelper.GetLastTwoComponents(@"C:\P\Beta\Project.xml"));
			Assert.Equal("Project.xml", PathHelper.GetLastTwoComponents("Project.xml"));
			// Gives as many components as exist: the bare name alone, or an empty string for null.
			Assert.Equal("", PathHelper.GetLastTwoComponents(null));
		}
	}

	public class PathVariablesTests
	{
		/// <summary>
		/// Defined as PlantSyncCommon.Helpers does for the backup path.
		/// </summary>
		private static PathVariables CreateBackupVariables()
		{
			PathVariables variables = new PathVariables();
			// PP is a path variable and the others are plain variables. As the rejected templates
			// below show, PP may stand only at the start, followed by a separator and more text.
			variables.DefinePathVariable("PP");
			variables.DefineVariable("PN");
			variables.DefineVariable("SCF");
			variables.DefineVariable("FN");
			variables.SetVariableValue("PP", @"C:\P\Beta");
			variables.SetVariableValue("PN", "Beta");
			variables.SetVariableValue("SCF", "Piping");
			variables.SetVariableValue("FN", "BackupFiles");
			return variables;
		}

		[Fact]
		public void SolvesTheBackupPath()
		{
			PathVariables variables = CreateBackupVariables();
			string date = DateTime.Now.ToString("yyyyMMdd");
			// Variable names match in any case, and D: and T: take a date format applied to now.
			// With isFile true, "zip" is appended when no extension is given, so
			// [PP]\PS\[PN]_[SCF]_[D:yyyyMMdd] becomes C:\P\Beta\PS\Beta_Piping_ plus the date plus
			// .zip; an .ZIP already present is kept as written.
			Assert.Equal(@"C:\P\Beta\PS\Beta_Piping_" + date + ".zip", variables.SolvePath(@"[PP]\PS\[PN]_[SCF]_[D:yyyyMMdd]", true, "zip"));
			Assert.Equal(@"C:\P\Beta\PS\BackupFiles.ZIP", variables.SolvePath(@"[pp]\PS\[FN].ZIP", true, "zip"));
			// With isFile false no extension is added.
			Assert.Equal(@"C:\P\Beta\PS\BackupFiles", variables.SolvePath(@"[PP]\PS\[FN]", false, "zip"));
			Assert.Equal(@"D:\Backups\" + DateTime.Now.ToString("yyyy"), variables.SolvePath(@"D:\Backups\[T:yyyy]", false, "zip"));
		}

		/// <summary>
		/// Each template breaks one rule: empty text; an unknown variable; an unclosed or unopened
		/// bracket; PP not at the start or with nothing after it; a date variable without a format
		/// or with an unusable one; a format on a plain variable; or a file template ending in a
		/// separator.
		/// </summary>
		[Theory]
		[InlineData("", false)]
		[InlineData(@"[PP]\[XX]", false)]
		[InlineData(@"[PP]\[PN", false)]
		[InlineData(@"[PP]\PN]", false)]
		[InlineData(@"D:\Backups\[PP]\x", false)]
		[InlineData("[PP]", false)]
		[InlineData(@"[PP]\", false)]
		[InlineData("[PP]x", false)]
		[InlineData(@"[PP]\[D]", false)]
		[InlineData(@"[PP]\[T:HH:mm]", false)]
		[InlineData(@"[PP]\[D:%]", false)]
		[InlineData(@"[PP]\[PN:x]", false)]
		[InlineData(@"[PP]\Backup\", true)]
		public void RejectsMalformedTemplates(string template, bool isFile)
		{
			SyntaxException e = Assert.Throws<SyntaxException>(() => CreateBackupVariables().SolvePath(template, isFile, "zip"));
			Assert.False(string.IsNullOrEmpty(e.Message));
		}
	}

	public class AutoCADVersionHelperTests
	{
		[Theory]
		[InlineData(17, 2, AutoCADVersion.v2009)]
		[InlineData(18, 2, AutoCADVersion.v2012)]
		[InlineData(20, 1, AutoCADVersion.v2016)]
		[InlineData(21, 0, AutoCADVersion.v2017)]
		[InlineData(22, 0, AutoCADVersion.v2018)]
		[InlineData(23, 1, AutoCADVersion.v2020)]
		[InlineData(24, 0, AutoCADVersion.v2021)]
		[InlineData(24, 3, AutoCADVersion.v2024)]
		[InlineData(17, 1, AutoCADVersion.None)]
		[InlineData(25, 0, AutoCADVersion.None)]
		public void MapsReleasesToVersions(int major, int minor, AutoCADVersion expected)
		{
			// Each major.minor pair maps to one version; 17.1 and 25.0 fall outside the known
			// releases and give None.
			Assert.Equal(expected, AutoCADVersionHelper.GetVersionFromMajor(new Version(major, minor)));
		}
	}

	public class TriStateTreeViewTests
	{
		private class Item
		{
			/// <summary>
			/// Changed decides both tree membership and whether the node has a check box. Disabled
			/// mirrors an unchecked node and shows as x in the snapshot. Fields is what
			/// CheckListViewItems returns.
			/// </summary>
			public bool Changed = true;
			public bool Disabled;
			public int Fields;
		}

		/// <summary>
		/// Driven as PresyncForm drives it: delegates over the node's item, a root node's state
		/// image set before it is added, checks set from the items after adding, a node without
		/// change hidden.
		/// </summary>
		[Fact]
		public void ChecksFlowDownAndMixedStatesUp()
		{
			using (Form form = new Form())
			{
				TriStateTreeView tree = new TriStateTreeView { CheckBoxes = true };
				form.Controls.Add(tree);
				// Reading Handle forces the native control to be created before any nodes are
				// added.
				IntPtr handle = tree.Handle;
				List<PFlowDirection> directions = new List<PFlowDirection>();
				tree.IsTreeMember = n => ((Item)n.Tag).Changed;
				tree.TreeMemberHasCheckBox = n => ((Item)n.Tag).Changed;
				tree.CheckListViewItems = n => ((Item)n.Tag).Fields;
				tree.SetTreeMember = n =>
				{
					((Item)n.Tag).Disabled = !n.Checked;
					directions.Add(tree.PFlowState.TreeFlowDirection);
				};

				TreeNode root = new TreeNode("R") { Tag = new Item() };
				root.StateImageIndex = root.Checked ? 1 : 0;
				tree.Nodes.Add(root);
				root.Checked = true;
				TreeNode a = Add(root, "A", new Item());
				TreeNode g = Add(root, "G", new Item { Changed = false });
				tree.HideCheckBox(g);
				TreeNode c = Add(g, "C", new Item());
				TreeNode b = Add(root, "B", new Item { Disabled = true });
				tree.Refresh();
				// Each snapshot entry is text, state image index and x for a disabled item. The
				// indices are 0 for unchecked, 1 for checked, 2 for mixed and -1 for no box. R is
				// mixed because B is unchecked; C keeps its own check below the boxless G.
				Assert.Equal("R2 A1 G-1 C1 B0x", Snapshot(tree));

				directions.Clear();
				// Unchecking the root flows down to every node with a box, C below the hidden G
				// included, and every SetTreeMember call sees ParentToChildren.
				root.Checked = false;
				Assert.Equal("R0x A0x G-1 C0x B0x", Snapshot(tree));
				Assert.All(directions, d => Assert.Equal(PFlowDirection.ParentToChildren, d));

				root.Checked = true;
				Assert.Equal("R1 A1 G-1 C1 B1", Snapshot(tree));

				directions.Clear();
				// Unchecking C flows down first and then up, which turns the root mixed; the two
				// directions are recorded in that order.
				c.Checked = false;
				Assert.Equal("R2 A1 G-1 C0x B1", Snapshot(tree));
				Assert.Equal(new[] { PFlowDirection.ParentToChildren, PFlowDirection.ChildrenToParent }, directions.ToArray());

				// PresyncForm after a field row of A changed: A's fields are mixed now.
				tree.PreventCheckEvent = true;
				// With check events prevented, unchecking B runs no SetTreeMember: B stays not
				// disabled and keeps image 1.
				b.Checked = false;
				((Item)a.Tag).Fields = 3;
				// Recomputes A and its parents from the new field count, so A turns mixed.
				tree.SetTristateTreeParentLine(a, true);
				tree.PreventCheckEvent = false;
				Assert.Equal("R2 A2 G-1 C0x B1", Snapshot(tree));
			}
		}

		private static TreeNode Add(TreeNode parent, string text, Item item)
		{
			TreeNode node = new TreeNode(text) { Tag = item };
			parent.Nodes.Add(node);
			// The check is set from the item after adding, so a disabled item starts unchecked.
			node.Checked = !item.Disabled;
			return node;
		}

		private static string Snapshot(TreeView tree)
		{
			return string.Join(" ", All(tree.Nodes).Select(n => n.Text + n.StateImageIndex + (((Item)n.Tag).Disabled ? "x" : "")));
		}

		private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
		{
			// Pre-order walk: each node, then every node below it.
			return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
		}
	}
}
