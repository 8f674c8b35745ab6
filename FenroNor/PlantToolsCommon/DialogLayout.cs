using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// The common frame of the plant tools' dialogs, built in code: a body above a right-aligned
	/// row of buttons.
	/// </summary>
	internal static class DialogLayout
	{
		internal static Button CreateButton(string text, DialogResult result)
		{
			return new Button { Text = text, DialogResult = result, AutoSize = true, MinimumSize = new Size(80, 0) };
		}

		/// <summary>
		/// Without clientSize the dialog is fixed and sized to its content. The OK button is the
		/// accept button, the Cancel button (else the OK button) the cancel button.
		/// </summary>
		internal static void Build(Form form, string title, Icon icon, Size? clientSize, Control body, params Button[] buttons)
		{
			FlowLayoutPanel buttonRow = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Anchor = AnchorStyles.Right, Margin = new Padding(0, 10, 0, 0) };
			buttonRow.Controls.AddRange(buttons.Reverse().ToArray());

			TableLayoutPanel root = new TableLayoutPanel { ColumnCount = 1, RowCount = 2, Dock = DockStyle.Fill, AutoSize = true, Padding = new Padding(10) };
			root.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			root.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			root.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			body.Dock = DockStyle.Fill;
			root.Controls.Add(body, 0, 0);
			root.Controls.Add(buttonRow, 0, 1);
			form.Controls.Add(root);

			form.Text = title;
			form.ShowIcon = icon != null;
			if (icon != null)
			{
				form.Icon = icon;
			}
			form.StartPosition = FormStartPosition.CenterParent;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.ShowInTaskbar = false;
			form.AcceptButton = buttons.FirstOrDefault(b => b.DialogResult == DialogResult.OK);
			form.CancelButton = buttons.FirstOrDefault(b => b.DialogResult == DialogResult.Cancel) ?? form.AcceptButton;
			if (clientSize.HasValue)
			{
				form.ClientSize = clientSize.Value;
			}
			else
			{
				form.AutoSize = true;
				form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
			}
		}
	}
}
