/*
 * Builds and toggles the PlantSync ribbon. A static menu tree describes one tab holding one panel,
 * one row and one large button. PSRibbonInit stores the ribbon control, makes sure Manager
 * settings are loaded, and hands the tree to the base class's RibbonInit together with the shared
 * resource manager and culture. Enabling and disabling both delegate to base-class methods.
 */
using System.Collections.Generic;

using Autodesk.Windows;

using log4net;

using FenroNor.BelvoVia.AcadRibbon;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    public class PSRibbon : AcadRibbon
    {
        #region --- Definitions ---

        public static string MenuName = "AQAPLANTSYNC";
		public static string RibbonTabUid = "ID_TAB_PlantTools";

		private static RibbonControl _ribbonControl = null;

		/// <summary>
		/// Command "PelberaPS" must match the CommandMethod name in PelberaPlantSyncCommands.
		/// </summary>
		private static readonly MenuMacroRibbonTab _menuMacroRibbonTab = new MenuMacroRibbonTab(RibbonTabUid, "PlantTools", "PTTab", true)
		{
			Items = new List<MenuMacro>
			{
				new MenuMacroRibbonPanel("ID_MENU_PlantSync", "PlantSync", "PSMenuPlantSync", true)
				{
					Items = new List<MenuMacro>
					{
						new MenuMacroRibbonRow("ID_PS_MenuBaseRow0", "PSMenuBaseRow0", true)
						{
							// The row holds a single button whose fifth argument "PSSyncProject"
							// is the same string that PSRibbonDisable passes.
							Items = new List<MenuMacro>
							{
								new MenuMacroRibbonButton("ID_PS_SyncProject", "Synchronize projects", "PelberaPS", null, "PSSyncProject", RibbonButtonStyle.LargeTextVertical, true)
							}
						}
					}
				}
			}
		};

		#endregion


		#region --- Life cycle ---

		public PSRibbon()
		{
		}

		#endregion

		#region --- Private Properties ---

		private static ILog Log { get { return LogHelper.Log(); } }

		#endregion

		#region --- Methods ---

		public static void PSRibbonInit(RibbonControl ribbonControl)
		{
			_ribbonControl = ribbonControl;

			// Settings are loaded only when absent, so a repeated init reuses the settings already
			// held by the Manager singleton.
			if (Manager.Instance.Settings == null)
			{
				Manager.Instance.LoadSettings();
			}

			RibbonInit(_ribbonControl, _menuMacroRibbonTab, PlantToolsResources.ResourceManager, PlantToolsResources.Culture);
		}

		public static void PSRibbonEnable(bool enable)
		{
			if (enable)
			{
				PSRibbonEnable();
			}
			else
			{
				PSRibbonDisable();
			}
		}

		public static void PSRibbonEnable()
		{
			RibbonEnable();
		}

		public static void PSRibbonDisable()
		{
			// Only the "PSSyncProject" key is passed, matching the sync button defined in the menu
			// tree above.
			RibbonDisable(new List<string> {"PSSyncProject"});
		}
		#endregion

	}
}
