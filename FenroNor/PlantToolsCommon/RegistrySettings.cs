using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using log4net;
using Microsoft.Win32;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// Settings kept in the registry: the first start flag of an application and the window
	/// bounds of its forms.
	/// </summary>
	public static class RegistrySettings
	{
		#region Fields

		private const string FirstStartValueName = "FirstStart";
		private const string BoundsValueName = "Bounds";
		private const string MaximizedValueName = "Maximized";

		private static ILog Log => LogHelper.Log();

		#endregion

		#region Methods

		/// <summary>
		/// True while the value FirstStart under fullRegKey (e.g. "HKEY_LOCAL_MACHINE\Software\...")
		/// is missing or not 0; it is then set to 0, so the next start is not a first one. An
		/// installer can set it to 1 again.
		/// </summary>
		public static bool CheckApplicationFirstStart(string fullRegKey)
		{
			try
			{
				if (Registry.GetValue(fullRegKey, FirstStartValueName, null) is int value && value == 0)
				{
					return false;
				}
				Registry.SetValue(fullRegKey, FirstStartValueName, 0, RegistryValueKind.DWord);
			}
			catch (Exception e)
			{
				Log.Warn("[CheckApplicationFirstStart] - " + fullRegKey, e);
			}
			return true;
		}

		/// <summary>
		/// Puts the form at the bounds saved under HKCU\&lt;regBase&gt;&lt;appName&gt;\&lt;formAlias&gt;, and
		/// maximizes it when it was. Nothing changes when nothing was saved or the bounds lie on
		/// no screen.
		/// </summary>
		public static void LoadFormSettings(string appName, string formAlias, Form form, string regBase)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regBase + appName + "\\" + formAlias))
				{
					string bounds = key?.GetValue(BoundsValueName) as string;
					if (bounds == null)
					{
						return;
					}
					Rectangle rect = (Rectangle)new RectangleConverter().ConvertFromInvariantString(bounds);
					if (Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(rect)))
					{
						form.StartPosition = FormStartPosition.Manual;
						form.Bounds = rect;
					}
					if (key.GetValue(MaximizedValueName) is int maximized && maximized != 0)
					{
						form.WindowState = FormWindowState.Maximized;
					}
				}
			}
			catch (Exception e)
			{
				Log.Warn("[LoadFormSettings] - " + formAlias, e);
			}
		}

		/// <summary>
		/// Saves the form's normal bounds and whether it is maximized, for LoadFormSettings.
		/// </summary>
		public static void SaveFormSettings(string appName, string formAlias, Form form, string regBase)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regBase + appName + "\\" + formAlias))
				{
					Rectangle rect = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
					key.SetValue(BoundsValueName, new RectangleConverter().ConvertToInvariantString(rect));
					key.SetValue(MaximizedValueName, form.WindowState == FormWindowState.Maximized ? 1 : 0, RegistryValueKind.DWord);
				}
			}
			catch (Exception e)
			{
				Log.Warn("[SaveFormSettings] - " + formAlias, e);
			}
		}

		#endregion
	}
}
