// Stand-in for the CAD host's common types (Autodesk.ProcessPower.Common: PnPMap, AppStringTableReader):
// a plain stand-in, not a CAD system. A map is an XML file; string tables are XML files in the
// project's StringTables folder. See stubs/README.md, "Plant project folders".
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.ProcessPower.Common
{
	/// <summary>
	/// An import/export (or P&amp;ID to 3D class) map: a PnPMap root element with a Name attribute and
	/// whatever entries the map holds. Two maps are equal when name and entries are.
	/// </summary>
	public class PnPMap
	{
		[XmlAttribute]
		public string Name { get; set; }

		[XmlAnyElement]
		public XmlElement[] Entries { get; set; }

		[XmlIgnore]
		public string XmlFileName { get; set; }

		[XmlIgnore]
		internal string FullPath { get; set; }

		public static PnPMap FromXmlFile(string fileName)
		{
			using (FileStream stream = File.OpenRead(fileName))
			{
				PnPMap map = (PnPMap)new XmlSerializer(typeof(PnPMap)).Deserialize(stream);
				map.Name = map.Name ?? Path.GetFileNameWithoutExtension(fileName);
				map.XmlFileName = Path.GetFileName(fileName);
				map.FullPath = fileName;
				return map;
			}
		}

		public override bool Equals(object obj) => obj is PnPMap other && other.Name == Name && other.EntriesXml == EntriesXml;

		public override int GetHashCode() => (Name ?? string.Empty).GetHashCode();

		private string EntriesXml => string.Concat((Entries ?? new XmlElement[0]).Select(e => e.OuterXml));
	}

	/// <summary>
	/// The localized string tables of a plant project: StringTables\&lt;type&gt;.xml, each a StringTable
	/// element with String children (key, value). A key with a sub-key is kept as "key-subkey".
	/// </summary>
	public class AppStringTableReader
	{
		/// <summary>
		/// Classes is another name of the class names table (ClassNames.xml).
		/// </summary>
		public enum StringTableType
		{
			ClassNames,
			Classes = ClassNames,
			ShowTagNames,
			AnnotationNames,
			GraphicalStyleNames,
			PicklistDescriptions,
			PicklistValues
		}

		private readonly string _folder;
		private readonly Dictionary<StringTableType, Dictionary<string, string>> _tables = new Dictionary<StringTableType, Dictionary<string, string>>();
		private readonly HashSet<StringTableType> _modified = new HashSet<StringTableType>();

		internal AppStringTableReader(string folder)
		{
			_folder = folder;
		}

		public bool FindLocalizedString(StringTableType type, string key, ref string localized)
		{
			if (!Table(type).TryGetValue(key, out string value))
			{
				return false;
			}

			localized = value;
			return true;
		}

		public bool FindLocalizedString(StringTableType type, string key, string subKey, ref string localized) => FindLocalizedString(type, Key(key, subKey), ref localized);

		public void AddLocalizedString(StringTableType type, string key, string localized) => SetLocalizedString(type, key, null, localized);

		public void RemoveLocalizedString(StringTableType type, string key)
		{
			Table(type).Remove(key);
			_modified.Add(type);
		}

		public bool SetLocalizedString(StringTableType type, string key, string subKey, string localized)
		{
			Table(type)[Key(key, subKey)] = localized;
			_modified.Add(type);
			return true;
		}

		/// <summary>
		/// Writes the changed tables into the StringTables folder.
		/// </summary>
		public bool SaveStringTables()
		{
			foreach (StringTableType type in _modified)
			{
				Directory.CreateDirectory(_folder);
				XmlDocument doc = new XmlDocument { InnerXml = "<StringTable/>" };
				foreach (KeyValuePair<string, string> entry in _tables[type])
				{
					XmlElement e = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("String"));
					e.SetAttribute("key", entry.Key);
					e.SetAttribute("value", entry.Value ?? string.Empty);
				}

				doc.Save(FileOf(type));
			}

			_modified.Clear();
			return true;
		}

		private static string Key(string key, string subKey) => string.IsNullOrEmpty(subKey) ? key : key + "-" + subKey;

		private string FileOf(StringTableType type) => Path.Combine(_folder, (type == StringTableType.ClassNames ? "ClassNames" : type.ToString()) + ".xml");

		private Dictionary<string, string> Table(StringTableType type)
		{
			if (!_tables.TryGetValue(type, out Dictionary<string, string> table))
			{
				table = new Dictionary<string, string>();
				if (File.Exists(FileOf(type)))
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(FileOf(type));
					foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("String"))
					{
						table[e.GetAttribute("key")] = e.GetAttribute("value");
					}
				}

				_tables[type] = table;
			}

			return table;
		}
	}
}
