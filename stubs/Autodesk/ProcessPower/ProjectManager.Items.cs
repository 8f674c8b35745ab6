// Stand-in for the CAD host's project setting records (Autodesk.ProcessPower.ProjectManager): plain
// values read from and written to a project part's XML document by Project; not a CAD system.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Autodesk.ProcessPower.Common;

namespace Autodesk.ProcessPower.ProjectManager
{
	public enum ValidationState
	{
		PlotPublish,
		ReportValidation,
		LoadProject,
		RefreshProject,
		ArchiveProject
	}

	public enum WorkHistoryPromptType
	{
		Never,
		PromptOnOpening,
		PromptOnClosing,
		Manual,
		PowerUseOptions
	}

	public enum FileNameFormatNameType
	{
		Property,
		Object
	}

	public enum PnPProjectItemType
	{
		Folder,
		Drawing
	}

	public class ProjectCategory
	{
		public ProjectCategory(string name, string displayName)
		{
			Name = name;
			DisplayName = displayName;
		}

		public string Name { get; }

		public string DisplayName { get; }
	}

	public class ProjectProperty
	{
		public ProjectProperty(string categoryName, string name, string displayName, string description)
		{
			CategoryName = categoryName;
			Name = name;
			DisplayName = displayName;
			Description = description;
		}

		public string CategoryName { get; }

		public string Name { get; }

		public string DisplayName { get; }

		public string Description { get; }
	}

	public class DrawingCategory : ProjectCategory
	{
		public DrawingCategory(string name, string displayName)
			: base(name, displayName)
		{
		}
	}

	public class DrawingProperty : ProjectProperty
	{
		public DrawingProperty(string categoryName, string name, string displayName, string description)
			: base(categoryName, name, displayName, description)
		{
		}
	}

	public class DrawingHistoryStatus
	{
		internal DrawingHistoryStatus(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	/// <summary>
	/// One drawing file name format entry.
	/// </summary>
	public class FileNameFormat
	{
		public FileNameFormat(string name, string type, int length, string delimiter, bool isObjectNameType)
		{
			Name = name;
			Type = type;
			Length = length;
			Delimiter = delimiter;
			NameType = isObjectNameType ? FileNameFormatNameType.Object : FileNameFormatNameType.Property;
		}

		public string Name { get; }

		public string Type { get; set; }

		public int Length { get; set; }

		public string Delimiter { get; set; }

		public FileNameFormatNameType NameType { get; set; }
	}

	/// <summary>
	/// A named data manager view; Levels and Scope hold the inner XML of its Levels and Scope elements.
	/// </summary>
	public class ProjectDataView
	{
		internal ProjectDataView(string name, string levels, string scope)
		{
			Name = name;
			Levels = levels;
			Scope = scope;
		}

		public string Name { get; }

		public string Levels { get; set; }

		public string Scope { get; set; }

		public object Clone() => MemberwiseClone();
	}

	/// <summary>
	/// A node of the project tree; its values are the attributes of its Folder or Drawing element.
	/// </summary>
	public class PnPProjectItem
	{
		internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

		public PnPProjectItemType ItemType => this is PnPProjectFolder ? PnPProjectItemType.Folder : PnPProjectItemType.Drawing;

		public string Name { get => Get("name"); set => Values["name"] = value; }

		internal string Get(string key) => Values.TryGetValue(key, out string value) ? value : string.Empty;

		internal static PnPProjectItem FromElement(XmlElement e, string projectFolder)
		{
			PnPProjectItem item = e.Name == "Folder" ? new PnPProjectFolder(projectFolder, ItemsOf(e, projectFolder)) : (PnPProjectItem)new PnPProjectDrawing(e.ParentNode.Name == "Folder" ? ((XmlElement)e.ParentNode).GetAttribute("guid") : null);
			foreach (XmlAttribute a in e.Attributes)
			{
				item.Values[a.Name] = a.Value;
			}

			return item;
		}

		internal static List<PnPProjectItem> ItemsOf(XmlElement e, string projectFolder)
		{
			List<PnPProjectItem> items = new List<PnPProjectItem>();
			foreach (XmlElement child in Project.Children(e, "Folder"))
			{
				items.Add(FromElement(child, projectFolder));
			}

			foreach (XmlElement child in Project.Children(e, "Drawing"))
			{
				items.Add(FromElement(child, projectFolder));
			}

			return items;
		}
	}

	/// <summary>
	/// A virtual folder of the project tree. Edits stay on this object until Project.UpdateFolder.
	/// </summary>
	public class PnPProjectFolder : PnPProjectItem
	{
		private readonly string _projectFolder;

		public PnPProjectFolder()
			: this(string.Empty, new List<PnPProjectItem>())
		{
		}

		internal PnPProjectFolder(string projectFolder, List<PnPProjectItem> children)
		{
			_projectFolder = projectFolder;
			Children = children;
		}

		public string Guid => Get("guid");

		public List<PnPProjectItem> Children { get; }

		/// <summary>
		/// The absolute folder path, else the relative one resolved against the project folder.
		/// </summary>
		public string ResolvedFolderPath => new FileHelper(_projectFolder, AbsoluteFolderPath.Length > 0 ? AbsoluteFolderPath : Get("relativePath")).FileName;

		public string RelativeFolderPath { set => Values["relativePath"] = value; }

		public string UniversalFileName { set => Values["uncPath"] = value; }

		public string AbsoluteFolderPath { get => Get("absolutePath"); set => Values["absolutePath"] = value; }

		public string TemplateFile { get => Get("template"); set => Values["template"] = value; }

		public string TemplateRelativePath { set => Values["templateRelativePath"] = value; }

		public string TemplateUniversalPath { set => Values["templateUncPath"] = value; }

		public string PromptForTemplate { get => Get("promptForTemplate"); set => Values["promptForTemplate"] = value; }

		internal void WriteTo(XmlElement e)
		{
			foreach (KeyValuePair<string, string> value in Values)
			{
				if (value.Key != "guid")
				{
					e.SetAttribute(value.Key, value.Value ?? string.Empty);
				}
			}
		}
	}

	public class PnPProjectDrawing : PnPProjectItem
	{
		internal PnPProjectDrawing(string folder)
		{
			Folder = folder;
		}

		public int Id => int.TryParse(Get("id"), out int id) ? id : 0;

		/// <summary>
		/// The guid of the folder holding the drawing, null at the root.
		/// </summary>
		public string Folder { get; }
	}

	/// <summary>
	/// The import/export maps of a part: the children of /Project/ImportExportSettingsFiles, each with
	/// the map's name and the path of its map file.
	/// </summary>
	public class PnPMapCollection
	{
		private readonly Project _project;

		internal PnPMapCollection(Project project)
		{
			_project = project;
		}

		public IEnumerator<PnPMap> GetEnumerator()
		{
			foreach (XmlElement e in _project.Elements("ImportExportSettingsFiles", "File"))
			{
				yield return new PnPMap { Name = e.GetAttribute("name"), XmlFileName = Path.GetFileName(e.GetAttribute("path")) };
			}
		}

		public bool Contains(string name) => Find(name) != null;

		/// <summary>
		/// Adds the map with the path it was read from, else its file in the import/export settings folder.
		/// </summary>
		public void Add(PnPMap map)
		{
			string file = map.FullPath ?? Path.Combine(_project.ImportExportSettingsDirectory, map.XmlFileName);
			Project.Add(_project.Element("ImportExportSettingsFiles", true), "File", "name", map.Name, "path", new FileHelper(_project.ProjectDirectory, file).RelativeFileName);
		}

		public bool Remove(string name) => Project.Remove(Find(name));

		private XmlElement Find(string name) => _project.Elements("ImportExportSettingsFiles", "File").Find(e => string.Equals(e.GetAttribute("name"), name, System.StringComparison.OrdinalIgnoreCase));
	}
}
