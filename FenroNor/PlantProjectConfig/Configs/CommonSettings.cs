/*
 * Loads CommonSettings from an XML file by opening it read-only and deserializing the whole stream
 * with XmlSerializer; a missing file throws from the FileStream constructor.
 */
using System.Xml.Serialization;
using System.IO;

using log4net;

using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Configs
{
	public class CommonSettings
	{
		/// <summary>
		/// FromXmlFile
		/// </summary>
	    public static CommonSettings FromXmlFile(string fileName)
		{
			using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				var xSer = new XmlSerializer(typeof(CommonSettings));
				var ms = xSer.Deserialize(fs) as CommonSettings;
				fs.Close();

				return ms;
			}
		}
	}
}
