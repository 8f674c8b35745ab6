// Stand-in for the CAD host's selection lists (Autodesk.ProcessPower.ProjectManager PnPPicklist*,
// ProjectManager.SymbolPicklists): a plain stand-in, not a CAD system. The lists of a part are the
// Picklist elements under /Project/Picklists of its XML document and are edited in place.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Autodesk.ProcessPower.ProjectManager.SymbolPicklists;

namespace Autodesk.ProcessPower.ProjectManager
{
	public class PnPPicklistCollection
	{
		private readonly Project _project;

		internal PnPPicklistCollection(Project project)
		{
			_project = project;
		}

		public IEnumerator<PnPPicklist> GetEnumerator() => _project.Elements("Picklists", "Picklist").Select(PnPPicklist.FromElement).GetEnumerator();

		public bool Contains(string name) => _project.Find("Picklists", "Picklist", name) != null;

		public PnPPicklist this[string name] => PnPPicklist.FromElement(_project.Find("Picklists", "Picklist", name));

		/// <summary>
		/// A new regular list; null when a list of that name exists.
		/// </summary>
		public PnPPicklist Add(string name, string displayName) => Contains(name) ? null : PnPPicklist.FromElement(Project.Add(_project.Element("Picklists", true), "Picklist", "name", name, "displayName", displayName, "type", Project.PicklistRegular));

		/// <summary>
		/// A new symbol list for a class property, named by PnPSymbolPicklistHelper.GetPicklistName.
		/// </summary>
		public PnPSymbolPicklist Add(string className, string propertyName, int style)
		{
			string name = PnPSymbolPicklistHelper.GetPicklistName(className, propertyName);
			return Contains(name) ? null : (PnPSymbolPicklist)PnPPicklist.FromElement(Project.Add(_project.Element("Picklists", true), "Picklist", "name", name, "displayName", name, "type", Project.PicklistSymbol, "style", style.ToString()));
		}

		public bool Remove(string name) => Project.Remove(_project.Find("Picklists", "Picklist", name));
	}

	/// <summary>
	/// A selection list: a Picklist element with its Item children (value, description).
	/// </summary>
	public class PnPPicklist
	{
		private readonly XmlElement _element;

		internal PnPPicklist(XmlElement element)
		{
			_element = element;
		}

		public string Name => _element.GetAttribute("name");

		public string DisplayName => _element.GetAttribute("displayName");

		public string Type => _element.GetAttribute("type");

		public IEnumerator<PnPPicklistItem> GetEnumerator() => Project.Children(_element, "Item").Select(NewItem).GetEnumerator();

		public bool Contains(string value) => Find(value) != null;

		public PnPPicklistItem this[string value] => Find(value) == null ? null : NewItem(Find(value));

		/// <summary>
		/// A new entry; null when the value is in the list already.
		/// </summary>
		public PnPPicklistItem Add(string value, string description) => Contains(value) ? null : NewItem(Project.Add(_element, "Item", "value", value, "description", description));

		public bool Remove(string value) => Project.Remove(Find(value));

		internal static PnPPicklist FromElement(XmlElement e) => e == null ? null : e.GetAttribute("type") == Project.PicklistSymbol ? new PnPSymbolPicklist(e) : new PnPPicklist(e);

		private XmlElement Find(string value) => Project.Children(_element, "Item").FirstOrDefault(e => e.GetAttribute("value") == value);

		private PnPPicklistItem NewItem(XmlElement e) => this is PnPSymbolPicklist ? new PnPSymbolPicklistItem(e) : new PnPPicklistItem(e);
	}

	public class PnPPicklistItem
	{
		private readonly XmlElement _element;

		internal PnPPicklistItem(XmlElement element)
		{
			_element = element;
		}

		public string Value => _element.GetAttribute("value");

		public string Description { get => _element.GetAttribute("description"); set => _element.SetAttribute("description", value ?? string.Empty); }
	}

	/// <summary>
	/// A symbol list (type "Symbol"); the description of each entry is its symbol name.
	/// </summary>
	public class PnPSymbolPicklist : PnPPicklist
	{
		internal PnPSymbolPicklist(XmlElement element)
			: base(element)
		{
			Style = Project.Int(element, "style");
		}

		public int Style { get; }
	}

	public class PnPSymbolPicklistItem : PnPPicklistItem
	{
		internal PnPSymbolPicklistItem(XmlElement element)
			: base(element)
		{
		}

		public string SymbolName => Description;
	}
}

namespace Autodesk.ProcessPower.ProjectManager.SymbolPicklists
{
	public static class PnPSymbolPicklistHelper
	{
		/// <summary>
		/// The name of the symbol list of a class property: "Class.Property".
		/// </summary>
		public static string GetPicklistName(string tableName, string columnName) => tableName + "." + columnName;
	}
}
