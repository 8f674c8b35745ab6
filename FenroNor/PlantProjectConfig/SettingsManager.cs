using System;
using System.IO;
using System.Xml.Serialization;

using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSSettings;

namespace FenroNor.PlantProjectConfig
{
	/// <summary>
	/// Hands out the settings of the plant tools, each read once from its file and then shared.
	/// </summary>
	public class SettingsManager
	{
		#region --- Private Definitions ---

		private PSSettings _psSettings;
		private PlantToolsSettings _plantToolsSettings;

		#endregion

		#region --- Properties ---

		public static SettingsManager Instance { get; } = new SettingsManager();

		/// <summary>
		/// The same object on every call, edited in place by the settings dialog; defaults when no
		/// settings were saved yet. A file that cannot be read throws SettingsException, and is
		/// read again on the next call.
		/// </summary>
		public PSSettings PSSettings => _psSettings ?? (_psSettings = Load<PSSettings>(PSSettings.FilePath));

		/// <summary>
		/// Read like PSSettings.
		/// </summary>
		public PlantToolsSettings PlantToolsSettings => _plantToolsSettings ?? (_plantToolsSettings = Load<PlantToolsSettings>(PlantToolsSettings.FilePath));

		#endregion

		#region --- Methods ---

		/// <summary>
		/// A new manager reads the files afresh; the add-in uses Instance only.
		/// </summary>
		internal SettingsManager()
		{
		}

		/// <summary>
		/// The settings of the closing project are dropped: the plant project setup's current
		/// categories configuration.
		/// </summary>
		public void CurrentProjectClosing()
		{
			PlantProjectSetupMain.CurrentCategoriesConfiguration = null;
		}

		/// <summary>
		/// Drops the settings object if it is the one handed out, so that the next request reads the
		/// file again (after a failed save the file holds the last saved settings).
		/// </summary>
		internal void Forget(PSSettings settings)
		{
			if (_psSettings == settings)
			{
				_psSettings = null;
			}
		}

		private static T Load<T>(string filePath) where T : new()
		{
			if (!File.Exists(filePath))
			{
				return new T();
			}

			try
			{
				using (var stream = File.OpenRead(filePath))
				{
					return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
				}
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
			{
				throw new SettingsException("The settings could not be read from " + filePath + ": " + ex.Message, ex);
			}
		}

		#endregion
	}
}
