using System;

using Autodesk.Windows;

using log4net;

using FenroNor.PlantToolLogger;

namespace FenroNor.BelvoVia.AcadRibbon
{
	/// <summary>
	/// Waits for the host's ribbon, which the host creates after the add-ins are loaded.
	/// </summary>
	public static class RibbonHelper
	{
		#region --- Private Definitions ---

		private static ILog Log => LogHelper.Log();

		#endregion

		#region --- Methods ---

		/// <summary>
		/// Calls back with the host's ribbon: at once if it is there, else once the host has created it.
		/// </summary>
		public static void OnRibbonFound(Action<RibbonControl> callback, string menuName, string ribbonTabUid)
		{
			if (ComponentManager.Ribbon != null)
			{
				callback(ComponentManager.Ribbon);
				return;
			}

			Log.Info($"[OnRibbonFound] - {menuName}: tab <{ribbonTabUid}> waits for the ribbon");
			EventHandler onRibbonCreated = null;
			onRibbonCreated = (sender, e) =>
			{
				ComponentManager.RibbonCreated -= onRibbonCreated;
				callback(ComponentManager.Ribbon);
			};
			ComponentManager.RibbonCreated += onRibbonCreated;
		}

		#endregion
	}
}
