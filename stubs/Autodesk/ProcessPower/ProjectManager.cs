// Stand-in for the CAD host's plant project (Autodesk.ProcessPower.ProjectManager: PlantProject,
// ProjectPartCollection, FileHelper): a plain stand-in, not a CAD system. A plant project is a folder
// with Project.xml, which names the project, its version and description, its parts (each with its
// own part XML file) and its part directories. See stubs/README.md, "Plant project folders".
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.P3dProjectParts;

namespace Autodesk.ProcessPower.ProjectManager
{
	public class PlantProject
	{
		private readonly XmlDocument _doc = new XmlDocument();
		private AppStringTableReader _stringTableReader;

		private PlantProject(string fileName)
		{
			FileName = fileName;
			_doc.Load(fileName);
			if (_doc.DocumentElement == null || _doc.DocumentElement.Name != "PlantProject")
			{
				throw new InvalidDataException("Not a plant project file: " + fileName);
			}

			string folder = Path.GetDirectoryName(fileName);
			foreach (XmlElement e in Project.Children(_doc.DocumentElement, "Part"))
			{
				string name = e.GetAttribute("name");
				string file = new FileHelper(folder, e.GetAttribute("file")).FileName;
				ProjectParts.Parts[name] = name == "PnId" ? new PnIdProject(this, file) : name == "Piping" ? new PipingProject(this, file) : new Project(this, file);
			}

			foreach (XmlElement e in Project.Children(_doc.DocumentElement, "Directory"))
			{
				ProjectPartDirectories[e.GetAttribute("name")] = new FileHelper(folder, e.GetAttribute("path"));
			}
		}

		public string Name => _doc.DocumentElement.GetAttribute("name");

		public string Version => _doc.DocumentElement.GetAttribute("version");

		public string Description => _doc.DocumentElement.GetAttribute("description");

		/// <summary>
		/// The path of Project.xml.
		/// </summary>
		public string FileName { get; }

		public ProjectPartCollection ProjectParts { get; } = new ProjectPartCollection();

		public Dictionary<string, FileHelper> ProjectPartDirectories { get; } = new Dictionary<string, FileHelper>();

		/// <summary>
		/// Reads Project.xml and every part file it names; throws when a file is missing or broken.
		/// </summary>
		public static PlantProject LoadProject(string fileName, bool b) => new PlantProject(fileName);

		public static PlantProject LoadProject(string fileName, bool b, string userName, string password) => new PlantProject(fileName);

		public AppStringTableReader GetStringTableReader() => _stringTableReader ?? (_stringTableReader = new AppStringTableReader(Path.Combine(Path.GetDirectoryName(FileName), "StringTables")));

		/// <summary>
		/// Writes the part directories into Project.xml, Project.xml itself and every part file.
		/// </summary>
		public void Save()
		{
			foreach (XmlElement e in Project.Children(_doc.DocumentElement, "Directory"))
			{
				_doc.DocumentElement.RemoveChild(e);
			}

			foreach (KeyValuePair<string, FileHelper> directory in ProjectPartDirectories)
			{
				Project.Add(_doc.DocumentElement, "Directory", "name", directory.Key, "path", new FileHelper(Path.GetDirectoryName(FileName), directory.Value.FileName).RelativeFileName);
			}

			_doc.Save(FileName);
			foreach (Project part in ProjectParts.Parts.Values)
			{
				part.Save();
			}
		}

		public void Close()
		{
		}
	}

	/// <summary>
	/// The parts of a plant project by name ("PnId", "Piping", ...).
	/// </summary>
	public class ProjectPartCollection
	{
		internal readonly Dictionary<string, Project> Parts = new Dictionary<string, Project>();

		public int Count => Parts.Count;

		public bool Contains(string partName) => Parts.ContainsKey(partName);

		public Project this[string partName] => Parts.TryGetValue(partName, out Project part) ? part : null;
	}

	/// <summary>
	/// A file or folder path given absolute or relative to a base folder.
	/// </summary>
	public class FileHelper
	{
		private readonly string _basePath;
		private readonly string _fileName;

		public FileHelper(string basePath, string fileName)
		{
			_basePath = basePath ?? string.Empty;
			_fileName = fileName ?? string.Empty;
		}

		/// <summary>
		/// The absolute path; "" when no path was given.
		/// </summary>
		public string FileName => _fileName.Length == 0 || _basePath.Length == 0 || Path.IsPathRooted(_fileName) ? _fileName : Path.Combine(_basePath, _fileName);

		/// <summary>
		/// The path relative to the base folder when it lies below it, else the absolute path.
		/// </summary>
		public string RelativeFileName
		{
			get
			{
				string baseFolder = _basePath.TrimEnd('\\', '/');
				string file = FileName;
				return baseFolder.Length > 0 && file.Length > baseFolder.Length + 1 && file.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase) && (file[baseFolder.Length] == '\\' || file[baseFolder.Length] == '/')
					? file.Substring(baseFolder.Length + 1)
					: file;
			}
		}

		public string UNCFileName => FileName;

		/// <summary>
		/// The path of a file node of a part XML (its "path" attribute), resolved against baseDirectory.
		/// </summary>
		public static string ResolveFileName(string baseDirectory, XmlNode node) => new FileHelper(baseDirectory, (node as XmlElement)?.GetAttribute("path")).FileName;
	}
}
