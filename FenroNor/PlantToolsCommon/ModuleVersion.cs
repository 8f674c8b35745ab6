using System;
using System.Collections.Generic;
using System.Drawing;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// The version status of an installed module, shown in its main form's status bar.
	/// </summary>
	public class ModuleVersionInfo
	{
		private string m_statusInfo;

		public event EventHandler StatusChanged;

		public string StatusInfo
		{
			get { return m_statusInfo; }
			internal set
			{
				if (m_statusInfo != value)
				{
					m_statusInfo = value;
					StatusChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}
	}

	/// <summary>
	/// The version status of the installed modules, by module key. Only the installed version is
	/// looked at: no update server is asked.
	/// </summary>
	public static class ModuleVersion
	{
		#region Fields

		private static readonly Dictionary<string, ModuleVersionInfo> _infos = new Dictionary<string, ModuleVersionInfo>();

		#endregion

		#region Events

		/// <summary>
		/// Raised when a module gets its first ModuleVersionInfo.
		/// </summary>
		public static event EventHandler ModuleVersionInfoDictChanged;

		#endregion

		#region Methods

		/// <summary>
		/// Null until CheckInstalledModules has run for the key.
		/// </summary>
		public static ModuleVersionInfo GetModuleVersionInfo(string moduleKey)
		{
			ModuleVersionInfo info;
			return _infos.TryGetValue(moduleKey, out info) ? info : null;
		}

		/// <summary>
		/// Sets the status of the module (this add-in) to its installed version; with showResult
		/// the status is also shown in a message box.
		/// </summary>
		public static void CheckInstalledModules(bool showResult, string moduleKey)
		{
			string status = string.Format(PlantToolsResources.ModuleVersion_Status_ActualUsed, typeof(ModuleVersion).Assembly.GetName().Version);
			ModuleVersionInfo info = GetModuleVersionInfo(moduleKey);
			if (info == null)
			{
				_infos[moduleKey] = new ModuleVersionInfo { StatusInfo = status };
				ModuleVersionInfoDictChanged?.Invoke(null, EventArgs.Empty);
			}
			else
			{
				info.StatusInfo = status;
			}

			if (showResult)
			{
				GenericDialog.Show(0, null, status, null, SystemIcons.Information, false, null);
			}
		}

		#endregion
	}
}
