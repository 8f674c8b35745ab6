using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;

using Autodesk.Windows;

using log4net;

using FenroNor.PlantToolLogger;

namespace FenroNor.BelvoVia.AcadRibbon
{
	/// <summary>
	/// Builds an add-in's tab into the host's ribbon from its MenuMacro tree and enables or disables
	/// its buttons by key. Disabled keys are kept, so a tab built later starts with them disabled.
	/// </summary>
	public class AcadRibbon
	{
		#region --- Private Definitions ---

		private static readonly Dictionary<string, RibbonButton> _buttons = new Dictionary<string, RibbonButton>();
		private static readonly HashSet<string> _disabledKeys = new HashSet<string>();

		private static ILog Log => LogHelper.Log();

		#endregion

		#region --- Methods ---

		/// <summary>
		/// Replaces the tab of the same id in the ribbon; texts come from rm in culture, else the given texts.
		/// </summary>
		protected static void RibbonInit(RibbonControl rc, MenuMacroRibbonTab tab, ResourceManager rm, CultureInfo culture)
		{
			rc.Tabs.RemoveAll(t => t.Id == tab.Id);
			_buttons.Clear();

			RibbonTab ribbonTab = new RibbonTab { Id = tab.Id, Title = GetText(tab, rm, culture) };
			foreach (MenuMacroRibbonPanel panel in VisibleItems<MenuMacroRibbonPanel>(tab))
			{
				RibbonPanel ribbonPanel = new RibbonPanel { Id = panel.Id, Title = GetText(panel, rm, culture) };
				foreach (MenuMacroRibbonRow row in VisibleItems<MenuMacroRibbonRow>(panel))
				{
					RibbonRow ribbonRow = new RibbonRow { Id = row.Id };
					foreach (MenuMacroRibbonButton button in VisibleItems<MenuMacroRibbonButton>(row))
					{
						RibbonButton ribbonButton = new RibbonButton { Id = button.Id, Text = GetText(button, rm, culture), Command = button.Command, IsEnabled = !_disabledKeys.Contains(button.Key) };
						_buttons[button.Key] = ribbonButton;
						ribbonRow.Buttons.Add(ribbonButton);
					}
					ribbonPanel.Rows.Add(ribbonRow);
				}
				ribbonTab.Panels.Add(ribbonPanel);
			}
			rc.Tabs.Add(ribbonTab);

			Log.Info($"[RibbonInit] - tab <{tab.Id}> with {_buttons.Count} button(s)");
		}

		protected static void RibbonEnable()
		{
			_disabledKeys.Clear();
			UpdateButtons();
		}

		protected static void RibbonDisable(List<string> buttonKeys)
		{
			_disabledKeys.UnionWith(buttonKeys);
			UpdateButtons();
		}

		private static void UpdateButtons()
		{
			foreach (KeyValuePair<string, RibbonButton> button in _buttons)
			{
				button.Value.IsEnabled = !_disabledKeys.Contains(button.Key);
			}
		}

		private static IEnumerable<T> VisibleItems<T>(MenuMacro macro) where T : MenuMacro
		{
			return macro.Items.OfType<T>().Where(i => i.IsVisible);
		}

		private static string GetText(MenuMacro macro, ResourceManager rm, CultureInfo culture)
		{
			return rm.GetString(macro.ResKey, culture) ?? macro.Text;
		}

		#endregion
	}
}
