using System.Collections.Generic;

using Autodesk.Windows;

namespace FenroNor.BelvoVia.AcadRibbon
{
	/// <summary>
	/// An item of an add-in's ribbon definition: a tab holds panels, a panel rows, a row buttons.
	/// Texts are looked up in the add-in's resources by the item's resource key; the given text is
	/// the fallback. Items that are not visible are left out of the ribbon.
	/// </summary>
	public abstract class MenuMacro
	{
		#region --- Life cycle ---

		protected MenuMacro(string id, string text, string resKey, bool isVisible)
		{
			Id = id;
			Text = text;
			ResKey = resKey;
			IsVisible = isVisible;
		}

		#endregion

		#region --- Properties ---

		public string Id { get; }

		public string Text { get; }

		public string ResKey { get; }

		public bool IsVisible { get; }

		public List<MenuMacro> Items { get; set; } = new List<MenuMacro>();

		#endregion
	}

	public class MenuMacroRibbonTab : MenuMacro
	{
		public MenuMacroRibbonTab(string id, string title, string resKey, bool isVisible) : base(id, title, resKey, isVisible)
		{
		}
	}

	public class MenuMacroRibbonPanel : MenuMacro
	{
		public MenuMacroRibbonPanel(string id, string title, string resKey, bool isVisible) : base(id, title, resKey, isVisible)
		{
		}
	}

	public class MenuMacroRibbonRow : MenuMacro
	{
		public MenuMacroRibbonRow(string id, string resKey, bool isVisible) : base(id, null, resKey, isVisible)
		{
		}
	}

	/// <summary>
	/// A button that runs <see cref="Command"/>; its key names it for RibbonDisable and is its resource key.
	/// The host's ribbon draws nothing, so the image and the style are not passed on.
	/// </summary>
	public class MenuMacroRibbonButton : MenuMacro
	{
		public MenuMacroRibbonButton(string id, string text, string command, string image, string key, RibbonButtonStyle style, bool isVisible)
			: base(id, text, key, isVisible)
		{
			Command = command;
		}

		public string Command { get; }

		public string Key => ResKey;
	}
}
