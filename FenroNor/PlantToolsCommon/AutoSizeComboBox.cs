using System;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// A combo box whose drop-down list opens as wide as its longest item, and never narrower
	/// than the box.
	/// </summary>
	public class AutoSizeComboBox : ComboBox
	{
		protected override void OnDropDown(EventArgs e)
		{
			int width = Width;
			foreach (object item in Items)
			{
				width = Math.Max(width, TextRenderer.MeasureText(GetItemText(item), Font).Width + SystemInformation.VerticalScrollBarWidth);
			}
			DropDownWidth = width;
			base.OnDropDown(e);
		}
	}
}
