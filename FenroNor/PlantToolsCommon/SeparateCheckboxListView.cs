using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// A check box list view in which single rows can go without a check box: such a row is
	/// drawn without the box and its check does not change.
	/// </summary>
	public class SeparateCheckboxListView : ListView
	{
		#region Fields

		private readonly HashSet<ListViewItem> m_hiddenCheckBoxes = new HashSet<ListViewItem>();

		#endregion

		#region Constructor

		public SeparateCheckboxListView()
		{
			OwnerDraw = true;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The first selected row, else the focused row, else null.
		/// </summary>
		public ListViewItem SelectedItem => SelectedItems.Count > 0 ? SelectedItems[0] : FocusedItem;

		#endregion

		#region Methods

		/// <summary>
		/// Called after the item has been added.
		/// </summary>
		public void HideCheckBox(ListViewItem item)
		{
			// rows no longer in the list are forgotten
			m_hiddenCheckBoxes.RemoveWhere(i => i.ListView != this);
			m_hiddenCheckBoxes.Add(item);
			Invalidate(item.Bounds);
		}

		protected override void OnItemCheck(ItemCheckEventArgs e)
		{
			if (m_hiddenCheckBoxes.Contains(Items[e.Index]))
			{
				e.NewValue = e.CurrentValue;
			}
			base.OnItemCheck(e);
		}

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
			base.OnDrawColumnHeader(e);
		}

		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			e.DrawDefault = View != View.Details || !m_hiddenCheckBoxes.Contains(e.Item);
			base.OnDrawItem(e);
		}

		/// <summary>
		/// A row without a box is drawn here: its image and texts, the first column indented by
		/// the width of the missing box.
		/// </summary>
		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			if (!m_hiddenCheckBoxes.Contains(e.Item))
			{
				e.DrawDefault = true;
				return;
			}

			bool selected = e.Item.Selected && (FullRowSelect || e.ColumnIndex == 0);
			Rectangle bounds = e.Bounds;
			using (Brush back = new SolidBrush(selected ? SystemColors.Highlight : BackColor))
			{
				e.Graphics.FillRectangle(back, bounds);
			}
			if (e.ColumnIndex == 0)
			{
				bounds.X += 16;
				bounds.Width -= 16;
				Image image = SmallImageList?.Images[e.Item.ImageKey];
				if (image != null)
				{
					e.Graphics.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2);
					bounds.X += image.Width + 2;
					bounds.Width -= image.Width + 2;
				}
			}
			TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, bounds, selected ? SystemColors.HighlightText : ForeColor,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}

		#endregion
	}
}
