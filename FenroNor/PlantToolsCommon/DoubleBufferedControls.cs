using System.Reflection;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// A panel painted through an off-screen buffer, so that it does not flicker while resized.
	/// </summary>
	public class DBufferedPanel : Panel
	{
		public DBufferedPanel()
		{
			DoubleBuffered = true;
		}
	}

	/// <summary>
	/// A split container painted through an off-screen buffer.
	/// </summary>
	public class DBufferedSplitContainer : SplitContainer
	{
		public DBufferedSplitContainer()
		{
			DoubleBuffered = true;
		}
	}

	/// <summary>
	/// A table layout panel painted through an off-screen buffer.
	/// </summary>
	public class DBufferedTableLayoutPanel : TableLayoutPanel
	{
		public DBufferedTableLayoutPanel()
		{
			DoubleBuffered = true;
		}
	}

	public static class ControlExtensions
	{
		/// <summary>
		/// Turns on the protected DoubleBuffered of a control that is not derived here, e.g. a
		/// list box.
		/// </summary>
		public static void SetControlDoubleBuffer(this Control control)
		{
			typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, true, null);
		}
	}
}
