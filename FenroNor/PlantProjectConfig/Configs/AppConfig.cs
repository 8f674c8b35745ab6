using System.IO;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs
{
	/// <summary>
	/// The add-in's application settings, read from PlantSync.config.xml next to the add-in.
	/// </summary>
	public class AppConfig
	{
		/// <summary>
		/// URL of the licence server that the licence manager asks.
		/// </summary>
		public string ServerURL { get; set; }

		/// <summary>
		/// FromXml
		/// </summary>
		public static AppConfig FromXml(string fileName)
		{
			// Throws if the file is missing; a root element of another type gives null.
			using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				var xSer = new XmlSerializer(typeof(AppConfig));
				return xSer.Deserialize(fs) as AppConfig;
			}
		}
	}
}
