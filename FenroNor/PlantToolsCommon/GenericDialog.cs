using System;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.DevExpressUtils.HelpViewer;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// Message dialogs of the plant tools: a main instruction above its content, whose lines are
	/// joined with "|". The id names the message in the log. Title and icon are set once by the
	/// application.
	/// </summary>
	public static class GenericDialog
	{
		#region Fields

		/// <summary>
		/// The one point through which every dialog of the plant tools is shown; tests may replace
		/// it.
		/// </summary>
		internal static Func<Form, IWin32Window, DialogResult> ShowForm = (form, owner) => form.ShowDialog(owner);

		private static ILog Log => LogHelper.Log();

		#endregion

		#region Properties

		public static string OverallTitle { get; set; }
		public static Icon FormIcon { get; set; }
		public static HelpViewerBase HelpViewerBase { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// With an exception, a Details button shows its message and stack.
		/// </summary>
		public static DialogResult ShowError(int id, string mainInstruction, string content, Exception ex = null)
		{
			return Show(id, null, mainInstruction, content, SystemIcons.Error, false, ex);
		}

		public static DialogResult ShowError(int id, IWin32Window owner, string mainInstruction, string content)
		{
			return Show(id, owner, mainInstruction, content, SystemIcons.Error, false, null);
		}

		public static DialogResult ShowWarning(int id, string mainInstruction, string content)
		{
			return Show(id, null, mainInstruction, content, SystemIcons.Warning, false, null);
		}

		public static DialogResult ShowWarning(int id, IWin32Window owner, string mainInstruction, string content)
		{
			return Show(id, owner, mainInstruction, content, SystemIcons.Warning, false, null);
		}

		/// <summary>
		/// OK or Cancel.
		/// </summary>
		public static DialogResult ShowOkCancelInfo(int id, string mainInstruction, string content)
		{
			return Show(id, null, mainInstruction, content, SystemIcons.Information, true, null);
		}

		internal static DialogResult Show(int id, IWin32Window owner, string mainInstruction, string content, Icon icon, bool okCancel, Exception ex)
		{
			Log.Info(string.Format("[GenericDialog] {0}: {1} {2}", id, mainInstruction, content));

			using (Form form = new Form())
			{
				TableLayoutPanel body = new TableLayoutPanel { ColumnCount = 2, RowCount = 2, AutoSize = true };
				PictureBox picture = new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(0, 0, 10, 0) };
				body.Controls.Add(picture, 0, 0);
				body.SetRowSpan(picture, 2);
				Label main = new Label { Text = mainInstruction, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(0, 0, 0, 10) };
				main.Font = new Font(main.Font.FontFamily, main.Font.Size * 1.2f, FontStyle.Bold);
				body.Controls.Add(main, 1, 0);
				body.Controls.Add(new Label { Text = (content ?? string.Empty).Replace("|", Environment.NewLine), AutoSize = true, MaximumSize = new Size(420, 0) }, 1, 1);

				Button details = DialogLayout.CreateButton(PlantToolsResources.DetailsText, DialogResult.None);
				details.Click += (sender, e) =>
				{
					using (ExceptionDetailForm detailForm = new ExceptionDetailForm(ex))
					{
						ShowForm(detailForm, form);
					}
				};
				Button ok = DialogLayout.CreateButton(PlantToolsResources.OK, DialogResult.OK);
				Button[] buttons = okCancel ? new[] { ok, DialogLayout.CreateButton(PlantToolsResources.Cancel, DialogResult.Cancel) } :
					ex != null ? new[] { details, ok } : new[] { ok };

				DialogLayout.Build(form, OverallTitle, FormIcon, null, body, buttons);
				return ShowForm(form, owner);
			}
		}

		#endregion
	}

	/// <summary>
	/// Title and icon of the plant tools' progress windows (ProgressListForm), set once by the
	/// application.
	/// </summary>
	public static class ProgressDialog
	{
		public static string OverallTitle { get; set; }
		public static Icon FormIcon { get; set; }
	}
}
