using System;
using System.Drawing;
using System.Windows.Forms;

using FenroNor.PlantToolResources.Resources;

namespace FenroNor.DevExpressUtils.HelpViewer
{
	/// <summary>
	/// Shows help pages in a window of its own; GenericDialog keeps one for the help of its messages.
	/// </summary>
	public class HelpViewerBase
	{
		/// <summary>
		/// Opens the address in a new browser window. An address that is no absolute URI throws
		/// UriFormatException before any window opens.
		/// </summary>
		public virtual void ShowHelp(string url)
		{
			var uri = new Uri(url);
			var form = new Form { Text = PlantToolsResources.HelpText, Size = new Size(900, 700), StartPosition = FormStartPosition.CenterScreen };
			var browser = new WebBrowser { Dock = DockStyle.Fill };
			form.Controls.Add(browser);
			browser.Navigate(uri);
			form.Show();
		}
	}

	/// <summary>
	/// Opens help pages with a HelpViewerBase.
	/// </summary>
	public static class HelpViewer
	{
		public static void ShowHelp(string url)
		{
			new HelpViewerBase().ShowHelp(url);
		}
	}
}
