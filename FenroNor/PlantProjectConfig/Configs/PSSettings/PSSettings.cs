using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Serialization;

using log4net;

using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Configs.PSSettings
{
	/// <summary>
	/// The user's PlantSync settings, kept as XML in the user's application data folder. A new
	/// object holds the first-start defaults: backups as folders below each target's project folder,
	/// sync configuration files in the general location.
	/// </summary>
	public class PSSettings
	{
		#region --- Properties ---

		private static ILog Log => LogHelper.Log();

		/// <summary>
		/// The settings file; under the user's application data folder, so each user has his own.
		/// </summary>
		internal static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
		                                                "FenroNor", "PlantTools", "PlantSync", "PSSettings.xml");

		/// <summary>
		/// Backup path with variables ([PP] is the target's project folder); its first part below
		/// [PP] becomes the folder marked as backup folder.
		/// </summary>
		public string BackupPath { get; set; } = @"[PP]\PS\[PN]_PS_[D:yyyyMMdd]_[T:HHmmss]";

		public bool CreateBackupZipFile { get; set; }

		public string ProjectTopDirectory { get; set; }

		public SyncFilesLocationType SyncFileLocationType { get; set; } = SyncFilesLocationType.General;

		public string SyncFilesProjectRelativePath { get; set; } = "SyncFiles";

		public string SyncFilesCustomPath { get; set; }

		/// <summary>
		/// Template project files; the settings dialog edits this collection in place.
		/// </summary>
		public StringCollection Templates { get; } = new StringCollection();

		#endregion

		#region --- Methods ---

		/// <summary>
		/// Writes the settings file. A failure throws SettingsException unless silent (then it is
		/// only logged); either way SettingsManager reads the file again on its next request.
		/// </summary>
		public void Save(bool silent)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				using (var writer = new StreamWriter(FilePath))
				{
					new XmlSerializer(typeof(PSSettings)).Serialize(writer, this);
				}
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
			{
				Log.Error("[Save] - " + FilePath, ex);
				SettingsManager.Instance.Forget(this);
				if (!silent)
				{
					throw new SettingsException("The settings could not be saved to " + FilePath + ": " + ex.Message, ex);
				}
			}
		}

		#endregion
	}
}
