using System;

namespace FenroNor.PlantProjectConfig.Configs.PSSettings
{
	/// <summary>
	/// A settings file could not be read or written; Message names the file.
	/// </summary>
	public class SettingsException : Exception
	{
		public SettingsException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
