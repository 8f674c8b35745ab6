// Stand-in for the CAD host's ribbon (Autodesk.Windows): a plain tree of tabs, panels, rows and buttons that
// add-ins fill and the host program lists; nothing is drawn. The host creates the ribbon through ComponentManager.
using System;
using System.Collections.Generic;

namespace Autodesk.Windows
{
	public enum RibbonButtonStyle
	{
		LargeTextVertical
	}

	public class RibbonControl
	{
		public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
	}

	public class RibbonTab
	{
		public string Id { get; set; }

		public string Title { get; set; }

		public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
	}

	public class RibbonPanel
	{
		public string Id { get; set; }

		public string Title { get; set; }

		public List<RibbonRow> Rows { get; } = new List<RibbonRow>();
	}

	public class RibbonRow
	{
		public string Id { get; set; }

		public List<RibbonButton> Buttons { get; } = new List<RibbonButton>();
	}

	/// <summary>
	/// A button that runs its command (a command name as typed on the command line) while enabled.
	/// </summary>
	public class RibbonButton
	{
		public string Id { get; set; }

		public string Text { get; set; }

		public string Command { get; set; }

		public bool IsEnabled { get; set; } = true;
	}

	/// <summary>
	/// The host's ribbon: null until the host has created it, then RibbonCreated is raised.
	/// </summary>
	public static class ComponentManager
	{
		public static RibbonControl Ribbon { get; private set; }

		public static event EventHandler RibbonCreated;

		/// <summary>
		/// The host's part: creates the ribbon and tells the add-ins.
		/// </summary>
		public static RibbonControl CreateRibbon()
		{
			Ribbon = new RibbonControl();
			RibbonCreated?.Invoke(null, EventArgs.Empty);
			return Ribbon;
		}
	}
}
