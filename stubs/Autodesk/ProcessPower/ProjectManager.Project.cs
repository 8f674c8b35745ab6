// Stand-in for the CAD host's project parts (Autodesk.ProcessPower.ProjectManager.Project, PnIdProject):
// a plain stand-in, not a CAD system. A part IS the XML document of its part file (root element
// "Project"); every member reads and writes its value in that document, and Save writes it back.
// The layout is described in stubs/README.md, "Plant project folders".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.ProjectManager.Acquisition;

namespace Autodesk.ProcessPower.ProjectManager
{
	public class Project : XmlDocument
	{
		private DataLinksManager _dataLinksManager;
		private List<ProjectDataView> _views;

		internal Project(PlantProject owner, string xmlFile)
		{
			OwnerPlantProject = owner;
			ProjectXmlFile = xmlFile;
			Load(xmlFile);
			if (DocumentElement == null || DocumentElement.Name != "Project")
			{
				throw new InvalidDataException("Not a project part file: " + xmlFile);
			}
		}

		#region Part file and folders

		public static string PicklistRegular => "Regular";

		public static string PicklistEndConnection => "EndConnection";

		public static string PicklistSymbol => "Symbol";

		public PlantProject OwnerPlantProject { get; }

		public string ProjectXmlFile { get; }

		public string ProjectDirectory => Path.GetDirectoryName(OwnerPlantProject.FileName);

		public string ProjectStandardAsString => Attr("", "standard");

		public string DataCacheFile => PathAttr("dataCache");

		public DataLinksManager DataLinksManager => _dataLinksManager ?? (_dataLinksManager = DataCacheFile.Length == 0 ? null : new DataLinksManager(DataCacheFile));

		public string SymbolAndStyleCacheFile { get => PathAttr("symbolAndStyleCache"); set => SetAttr("Paths", "symbolAndStyleCache", value); }

		public string ProjectDwgDirectory { get => PathAttr("dwgDirectory"); set => SetAttr("Paths", "dwgDirectory", value); }

		public string ReportQueriesDirectory { get => PathAttr("reportQueries"); set => SetAttr("Paths", "reportQueries", value); }

		public string ImportExportSettingsDirectory { get => PathAttr("importExportSettings"); set => SetAttr("Paths", "importExportSettings", value); }

		public string DwtTemplateFile { get => PathAttr("dwtTemplate"); set => SetAttr("Paths", "dwtTemplate", value); }

		public string ProjectDwfSettingsFile => PathAttr("dwfSettings");

		public bool Isloaded() => DocumentElement != null;

		/// <summary>
		/// Writes the views list back into the document and the document to its part file.
		/// </summary>
		public void Save()
		{
			if (_views != null)
			{
				XmlElement views = Element("Views", true);
				views.RemoveAll();
				foreach (ProjectDataView view in _views)
				{
					XmlElement e = Add(views, "View", "name", view.Name);
					Add(e, "Levels").InnerXml = view.Levels ?? string.Empty;
					Add(e, "Scope").InnerXml = view.Scope ?? string.Empty;
				}
			}

			Save(ProjectXmlFile);
		}

		public void Close()
		{
		}

		#endregion

		#region Lists kept in the part

		public PnPMapCollection ImportExportMaps => new PnPMapCollection(this);

		public PnPPicklistCollection Picklists => new PnPPicklistCollection(this);

		/// <summary>
		/// The live list: callers add and remove views on it; Save writes it back.
		/// </summary>
		public List<ProjectDataView> Views => _views ?? (_views = Elements("Views", "View").Select(e => new ProjectDataView(e.GetAttribute("name"), e["Levels"]?.InnerXml, e["Scope"]?.InnerXml)).ToList());

		public List<DrawingHistoryStatus> DrawingHistoryStatuses => Elements("DrawingHistoryStatuses", "Status").Select(e => new DrawingHistoryStatus(e.GetAttribute("name"))).ToList();

		public void AddDrawingHistoryStatus(string name) => Add(Element("DrawingHistoryStatuses", true), "Status", "name", name);

		public void ClearDrawingHistoryStatuses() => Element("DrawingHistoryStatuses", true).RemoveAll();

		public bool IsDrawingHistoryStatusInUse(string name) => DrawingElements().Any(e => e.GetAttribute("status") == name);

		public List<FileNameFormat> GetFileFormatNames() => Elements("FileNameFormats", "Format").Select(e => new FileNameFormat(e.GetAttribute("name"), e.GetAttribute("type"), Int(e, "length"), e.GetAttribute("delimiter"), e.GetAttribute("nameType") == "Object")).ToList();

		public void AddFileFormatEntry(FileNameFormat format) => WriteFormat(Add(Element("FileNameFormats", true), "Format", "name", format.Name), format);

		public void UpdateFileFormatEntry(FileNameFormat format) => WriteFormat(Find("FileNameFormats", "Format", format.Name), format);

		public void RemoveFileFormatEntry(FileNameFormat format) => Remove(Find("FileNameFormats", "Format", format.Name));

		public StringCollection GetTagFormats(string className, bool b)
		{
			StringCollection names = new StringCollection();
			if (Find("TagFormats", "TagFormat", className) != null)
			{
				names.Add(className);
			}

			return names;
		}

		public string GetTagRegistryName(string tableName, string columnName)
		{
			XmlElement e = Elements("TagRegistries", "Registry").FirstOrDefault(r => r.GetAttribute("table") == tableName && r.GetAttribute("column") == columnName);
			return e != null ? e.GetAttribute("name") : tableName;
		}

		#endregion

		#region Reports

		public StringCollection GetReportNames()
		{
			StringCollection names = new StringCollection();
			names.AddRange(Elements("Reports", "Report").Select(e => e.GetAttribute("name")).ToArray());
			return names;
		}

		public string GetReportFileName(string reportName) => Path.GetFileName(Find("Reports", "Report", reportName)?.GetAttribute("file") ?? string.Empty);

		public string GetReportResolvedPathName(string reportName) => new FileHelper(ReportQueriesDirectory, Find("Reports", "Report", reportName)?.GetAttribute("file") ?? string.Empty).FileName;

		public bool IsReportSystem(string reportName) => Find("Reports", "Report", reportName)?.GetAttribute("system") == "true";

		public bool AddReport(string reportName, string path, bool isSystem) => Find("Reports", "Report", reportName) == null && Add(Element("Reports", true), "Report", "name", reportName, "file", path, "system", Text(isSystem)) != null;

		public bool EraseReport(string reportName) => Remove(Find("Reports", "Report", reportName));

		#endregion

		#region Validation

		public bool GetValidationState(ValidationState state) => Bool("ValidationStates", state.ToString());

		public bool SetValidationState(ValidationState state, bool value) => SetAttr("ValidationStates", state.ToString(), Text(value));

		public bool GetReportErrorStateString(string errorState) => Bool("ReportErrorStates", errorState);

		public bool SetReportErrorStateString(string errorState, bool value) => SetAttr("ReportErrorStates", errorState, Text(value));

		#endregion

		#region Project and drawing properties

		public List<ProjectCategory> GetProjectCategoryMetadata() => Elements("ProjectCategories", "Category").Select(e => new ProjectCategory(e.GetAttribute("name"), e.GetAttribute("displayName"))).ToList();

		public List<ProjectProperty> GetProjectPropertyMetadata(string categoryName) => Properties("ProjectCategories", categoryName).Select(e => new ProjectProperty(categoryName, e.GetAttribute("name"), e.GetAttribute("displayName"), e.GetAttribute("description"))).ToList();

		public bool AddProjectCategory(ProjectCategory category) => AddCategory("ProjectCategories", category.Name, category.DisplayName);

		public bool RemoveProjectCategory(ProjectCategory category) => category != null && Remove(Find("ProjectCategories", "Category", category.Name));

		public bool AddProjectProperty(ProjectProperty property) => AddProperty("ProjectCategories", property.CategoryName, property.Name, property.DisplayName, property.Description);

		public bool RemoveProjectProperty(ProjectProperty property) => property != null && Remove(Properties("ProjectCategories", property.CategoryName).FirstOrDefault(e => e.GetAttribute("name") == property.Name));

		public List<DrawingCategory> GetDrawingCategoryMetadata() => Elements("DrawingCategories", "Category").Select(e => new DrawingCategory(e.GetAttribute("name"), e.GetAttribute("displayName"))).ToList();

		public List<DrawingProperty> GetDrawingPropertyMetadata(string categoryName) => Properties("DrawingCategories", categoryName).Select(e => new DrawingProperty(categoryName, e.GetAttribute("name"), e.GetAttribute("displayName"), e.GetAttribute("description"))).ToList();

		public bool AddDrawingCategory(DrawingCategory category) => AddCategory("DrawingCategories", category.Name, category.DisplayName);

		public bool RemoveDrawingCategory(DrawingCategory category) => category != null && Remove(Find("DrawingCategories", "Category", category.Name));

		public bool AddDrawingProperty(DrawingProperty property) => AddProperty("DrawingCategories", property.CategoryName, property.Name, property.DisplayName, property.Description);

		public bool RemoveDrawingProperty(DrawingProperty property) => property != null && Remove(Properties("DrawingCategories", property.CategoryName).FirstOrDefault(e => e.GetAttribute("name") == property.Name));

		#endregion

		#region Acquisition rules

		public List<PnPAcquisitionDefinition> GetAcquisitionDefinitions() => Elements("Acquisitions", "Acquisition").Select(e => new PnPAcquisitionDefinition(e)).ToList();

		public bool IsAcquisitionProperty(string className, string propertyName) => GetAcquisitionDefinitions().Any(d => d.TargetProperty == new PnPObjectProperty(className, propertyName));

		public void RemoveAcquisitionDefinition(PnPObjectProperty targetProperty)
		{
			foreach (XmlElement e in Elements("Acquisitions", "Acquisition").Where(e => new PnPAcquisitionDefinition(e).TargetProperty == targetProperty))
			{
				Remove(e);
			}
		}

		public void SetAcquisitionSource(PnPObjectProperty targetProperty, PnPObjectProperty sourceProperty, bool? initializeOnly, PnPRelationshipConstraint constraint)
		{
			RemoveAcquisitionDefinition(targetProperty);
			XmlElement e = Add(Element("Acquisitions", true), "Acquisition", "targetClass", targetProperty.ClassName, "targetProperty", targetProperty.PropertyName,
				"sourceClass", sourceProperty.ClassName, "sourceProperty", sourceProperty.PropertyName, "initializeOnly", Text(initializeOnly == true));
			if (constraint != null)
			{
				e.SetAttribute("sourceRole", constraint.SourceRoleName);
				e.SetAttribute("targetRole", constraint.TargetRoleName);
				e.SetAttribute("relationshipType", constraint.RelationshipTypeName);
			}
		}

		#endregion

		#region Project items (virtual folders and drawings)

		public List<PnPProjectItem> ProjectItems => PnPProjectItem.ItemsOf(Element("ProjectItems"), ProjectDirectory);

		public string CreateFolder(string parentFolderGuid, PnPProjectFolder folder)
		{
			XmlElement parent = string.IsNullOrEmpty(parentFolderGuid) ? Element("ProjectItems", true) : FolderElement(parentFolderGuid);
			string guid = Guid.NewGuid().ToString();
			folder.WriteTo(Add(parent, "Folder", "guid", guid));
			return guid;
		}

		public PnPProjectItem FindProjectItem(string guid)
		{
			XmlElement e = FolderElement(guid);
			return e == null ? null : PnPProjectItem.FromElement(e, ProjectDirectory);
		}

		public void UpdateFolder(string guid, PnPProjectFolder folder) => folder.WriteTo(FolderElement(guid));

		public void RemoveFolder(string guid) => Remove(FolderElement(guid));

		public List<PnPProjectDrawing> GetPnPDrawingFiles() => DrawingElements().Select(e => (PnPProjectDrawing)PnPProjectItem.FromElement(e, ProjectDirectory)).ToList();

		/// <summary>
		/// Moves the drawing with this id into the folder with the guid folderGuid, or to the root when
		/// folderGuid is null or empty.
		/// </summary>
		public bool MoveProjectItem(int itemId, int i, string folderGuid, bool b1, bool b2)
		{
			XmlElement drawing = DrawingElements().FirstOrDefault(e => Int(e, "id") == itemId);
			XmlElement target = string.IsNullOrEmpty(folderGuid) ? Element("ProjectItems") : FolderElement(folderGuid);
			if (drawing == null || target == null)
			{
				return false;
			}

			target.AppendChild(drawing);
			return true;
		}

		#endregion

		#region Helpers over the part document

		/// <summary>
		/// The element at a '/'-separated path below the root ("" is the root), made when create is set.
		/// </summary>
		internal XmlElement Element(string path, bool create = false)
		{
			XmlElement e = DocumentElement;
			foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				XmlElement child = e?[name];
				if (child == null && create && e != null)
				{
					child = Add(e, name);
				}

				e = child;
			}

			return e;
		}

		internal List<XmlElement> Elements(string path, string childName) => Children(Element(path), childName);

		internal static List<XmlElement> Children(XmlElement parent, string childName) => parent == null ? new List<XmlElement>() : parent.ChildNodes.OfType<XmlElement>().Where(e => e.Name == childName).ToList();

		internal XmlElement Find(string path, string childName, string name) => Elements(path, childName).FirstOrDefault(e => e.GetAttribute("name") == name);

		internal static XmlElement Add(XmlElement parent, string childName, params string[] attributes)
		{
			XmlElement e = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(childName));
			for (int i = 0; i + 1 < attributes.Length; i += 2)
			{
				e.SetAttribute(attributes[i], attributes[i + 1] ?? string.Empty);
			}

			return e;
		}

		internal static bool Remove(XmlNode node) => node?.ParentNode?.RemoveChild(node) != null;

		internal string Attr(string path, string name) => Element(path)?.GetAttribute(name) ?? string.Empty;

		internal bool SetAttr(string path, string name, string value)
		{
			Element(path, true).SetAttribute(name, value ?? string.Empty);
			return true;
		}

		internal bool Bool(string path, string name) => Attr(path, name) == "true";

		internal double Number(string path, string name) => double.TryParse(Attr(path, name), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;

		internal void SetNumber(string path, string name, double value) => SetAttr(path, name, value.ToString("R", CultureInfo.InvariantCulture));

		internal static string Text(bool value) => value ? "true" : "false";

		internal static int Int(XmlElement e, string name) => int.TryParse(e.GetAttribute(name), out int value) ? value : 0;

		/// <summary>
		/// A path from the Paths element, resolved against the project folder when it is relative;
		/// "" when the part has none.
		/// </summary>
		internal string PathAttr(string name) => new FileHelper(ProjectDirectory, Attr("Paths", name)).FileName;

		private IEnumerable<XmlElement> Properties(string root, string categoryName) => Children(Find(root, "Category", categoryName), "Property");

		private bool AddCategory(string root, string name, string displayName) => Find(root, "Category", name) == null && Add(Element(root, true), "Category", "name", name, "displayName", displayName) != null;

		private bool AddProperty(string root, string categoryName, string name, string displayName, string description)
		{
			XmlElement category = Find(root, "Category", categoryName);
			return category != null && Children(category, "Property").All(e => e.GetAttribute("name") != name) && Add(category, "Property", "name", name, "displayName", displayName, "description", description) != null;
		}

		private static void WriteFormat(XmlElement e, FileNameFormat format)
		{
			e.SetAttribute("type", format.Type ?? string.Empty);
			e.SetAttribute("length", format.Length.ToString(CultureInfo.InvariantCulture));
			e.SetAttribute("delimiter", format.Delimiter ?? string.Empty);
			e.SetAttribute("nameType", format.NameType.ToString());
		}

		private List<XmlElement> DrawingElements() => Descendants("Drawing");

		private XmlElement FolderElement(string guid) => Descendants("Folder").FirstOrDefault(e => e.GetAttribute("guid") == guid);

		private List<XmlElement> Descendants(string name) => Element("ProjectItems")?.GetElementsByTagName(name).OfType<XmlElement>().ToList() ?? new List<XmlElement>();

		#endregion
	}

	/// <summary>
	/// The P&amp;ID part: line settings, work history prompts and its string table types.
	/// </summary>
	public class PnIdProject : Project
	{
		internal PnIdProject(PlantProject owner, string xmlFile)
			: base(owner, xmlFile)
		{
		}

		/// <summary>
		/// The lock mode of the part's database; one user runs here, so any mode is granted.
		/// </summary>
		public Autodesk.ProcessPower.DataObjects.PnPDatabaseMode Mode { get; set; }

		public double GapWidth { get => Number("GeneralSettings", "gapWidth"); set => SetNumber("GeneralSettings", "gapWidth", value); }

		public string GapSymbolName { get => Attr("GeneralSettings", "gapSymbolName"); set => SetAttr("GeneralSettings", "gapSymbolName", value); }

		public double StandOffDistance { get => Number("GeneralSettings", "standOffDistance"); set => SetNumber("GeneralSettings", "standOffDistance", value); }

		public WorkHistoryPromptType WorkHistoryPromptType
		{
			get => Enum.TryParse(Attr("GeneralSettings", "workHistoryPrompt"), out WorkHistoryPromptType type) ? type : WorkHistoryPromptType.Never;
			set => SetAttr("GeneralSettings", "workHistoryPrompt", value.ToString());
		}

		/// <summary>
		/// True when lines cross with a loop, that is when GeneralSettings/@gap is not "true".
		/// </summary>
		public bool GapLoop() => !Bool("GeneralSettings", "gap");

		public AppStringTableReader.StringTableType GetStringTableTypeForPickListDescription() => AppStringTableReader.StringTableType.PicklistDescriptions;

		public AppStringTableReader.StringTableType GetStringTableTypeForPickLisValue() => AppStringTableReader.StringTableType.PicklistValues;
	}
}
