// Stand-in for the CAD host's 3D piping project part (Autodesk.ProcessPower.P3dProjectParts.PipingProject):
// a plain stand-in, not a CAD system. Its settings live in the part's XML document like every other
// part's (see stubs/README.md, "Plant project folders"); spec sheets are the .pspx files of its spec
// sheets folder.
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.AutoCAD.Colors;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.P3dProjectParts
{
	public class PipingProject : Project
	{
		internal PipingProject(PlantProject owner, string xmlFile)
			: base(owner, xmlFile)
		{
		}

		#region Paths and files

		public string DefaultConnectorsConfigFile => PathAttr("connectorsConfig");

		public string PipeBendConfigFile => PathAttr("pipeBendConfig");

		public string SpecSheetsDirectory { get => PathAttr("specSheets"); set => SetAttr("Paths", "specSheets", value); }

		public string EquipmentSnapshotDirectory { get => PathAttr("equipmentSnapshot"); set => SetAttr("Paths", "equipmentSnapshot", value); }

		/// <summary>
		/// The names of the .pspx files in the spec sheets folder, without extension.
		/// </summary>
		public StringCollection SpecSheetNames
		{
			get
			{
				StringCollection names = new StringCollection();
				if (Directory.Exists(SpecSheetsDirectory))
				{
					names.AddRange(Directory.GetFiles(SpecSheetsDirectory, "*.pspx").Select(Path.GetFileNameWithoutExtension).ToArray());
				}

				return names;
			}
		}

		public StringCollection SpecFileNames => SpecSheetNames;

		#endregion

		#region Piping connection settings

		public double MinimumPipeLength { get => Number("PipingSettings", "minimumPipeLength"); set => SetNumber("PipingSettings", "minimumPipeLength", value); }

		public bool UseWeldGaps { get => Bool("PipingSettings", "useWeldGaps"); set => SetAttr("PipingSettings", "useWeldGaps", Text(value)); }

		public double WeldGapSize { get => Number("PipingSettings", "weldGapSize"); set => SetNumber("PipingSettings", "weldGapSize", value); }

		public double WeldDiameter { get => Number("PipingSettings", "weldDiameter"); set => SetNumber("PipingSettings", "weldDiameter", value); }

		public double WaferBoltRounding { get => Number("PipingSettings", "waferBoltRounding"); set => SetNumber("PipingSettings", "waferBoltRounding", value); }

		#endregion

		#region Tag formats (one per class, named after the class)

		public void GetTagFormat(string className, out string tagFormat, out string isCustom)
		{
			XmlElement e = Find("TagFormats", "TagFormat", className);
			tagFormat = e?.GetAttribute("format") ?? string.Empty;
			isCustom = e?.GetAttribute("isCustom") ?? string.Empty;
		}

		public void SetTagFormat(string className, string tagFormat, string isCustom, bool b)
		{
			XmlElement e = Find("TagFormats", "TagFormat", className) ?? Add(Element("TagFormats", true), "TagFormat", "name", className);
			e.SetAttribute("format", tagFormat ?? string.Empty);
			e.SetAttribute("isCustom", isCustom ?? string.Empty);
		}

		public void DeleteTagFormat(string className, bool b) => Remove(Find("TagFormats", "TagFormat", className));

		#endregion

		#region Layer and colour schemes

		public void GetAutomateLayerAndColor(ref bool value) => value = Bool("LayerColor", "automate");

		public void SetAutomateLayerAndColor(bool value) => SetAttr("LayerColor", "automate", Text(value));

		public void GetCurrentAutomationScheme(ref string scheme) => scheme = Attr("LayerColor", "currentScheme");

		public void SetCurrentAutomationScheme(string scheme) => SetAttr("LayerColor", "currentScheme", scheme);

		public StringCollection GetAllSchemes()
		{
			StringCollection names = new StringCollection();
			names.AddRange(Elements("LayerColor", "Scheme").Select(e => e.GetAttribute("name")).ToArray());
			return names;
		}

		public bool CheckSchemeExists(string scheme) => Scheme(scheme) != null;

		public void CreateLayerAndColorSchemeCopy(string fromScheme, string newScheme)
		{
			XmlElement copy = (XmlElement)(Scheme(fromScheme)?.CloneNode(true) ?? CreateElement("Scheme"));
			copy.SetAttribute("name", newScheme);
			Element("LayerColor", true).AppendChild(copy);
		}

		public void RemoveScheme(string scheme) => Remove(Scheme(scheme));

		public void UpdateSchemeName(string oldName, string newName) => Scheme(oldName)?.SetAttribute("name", newName);

		public void GetColorByProp(string scheme, ref string colorBy) => colorBy = Scheme(scheme)?.GetAttribute("colorBy") ?? string.Empty;

		public void GetLayerByProp(string scheme, ref string layerBy) => layerBy = Scheme(scheme)?.GetAttribute("layerBy") ?? string.Empty;

		public void GetPipeSupportsLayerTemplateProp(string scheme, ref string template) => template = Scheme(scheme)?.GetAttribute("pipeSupportsLayerTemplate") ?? string.Empty;

		public void UpdateColorByProp(string scheme, string colorBy) => Scheme(scheme)?.SetAttribute("colorBy", colorBy ?? string.Empty);

		public void UpdateLayerByProp(string scheme, string layerBy) => Scheme(scheme)?.SetAttribute("layerBy", layerBy ?? string.Empty);

		public void UpdatePipeSupportsLayerTemplateProp(string scheme, string template) => Scheme(scheme)?.SetAttribute("pipeSupportsLayerTemplate", template ?? string.Empty);

		/// <summary>
		/// The colours of a scheme by key: its Color children (key, value = the colour's text).
		/// </summary>
		public void GetColorSettings(string scheme, ref Hashtable settings)
		{
			settings = new Hashtable();
			foreach (XmlElement e in Children(Scheme(scheme), "Color"))
			{
				settings[e.GetAttribute("key")] = new Color(e.GetAttribute("value"));
			}
		}

		public void AddColorSetting(string scheme, string key, Color color) => UpdateColorSetting(scheme, key, color);

		public void UpdateColorSetting(string scheme, string key, Color color)
		{
			XmlElement s = Scheme(scheme);
			if (s != null)
			{
				(Children(s, "Color").FirstOrDefault(e => e.GetAttribute("key") == key) ?? Add(s, "Color", "key", key)).SetAttribute("value", color.ColorNameForDisplay);
			}
		}

		public void ClearColorSettings(string scheme) => Children(Scheme(scheme), "Color").ForEach(e => Remove(e));

		private XmlElement Scheme(string name) => Find("LayerColor", "Scheme", name);

		#endregion
	}
}
