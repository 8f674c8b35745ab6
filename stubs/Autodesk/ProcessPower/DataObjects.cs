// Stand-in for the CAD host's class/table schema database (Autodesk.ProcessPower.DataObjects): a plain
// stand-in, not a database. A part's tables, columns, attributes and rows live in its data cache file,
// a plain XML file (stubs/README-data.md), edited in memory and written back by AcceptMetadataChanges.
//
// Store access (members the add-in's own class model uses to walk and edit the schema, beside the
// members the add-in's sync code calls): PnPTable.BaseTableName, GetTableAttribute,
// RemoveTableAttribute, GetColumnAttributeNames, RemoveColumnAttribute, RowCount, GetColumnValues;
// PnPTables.Add, Remove; PnPColumns.Remove; PnPColumn.Type, Length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.ProcessPower.DataObjects
{
	public enum PnPDatabaseMode
	{
		Shared,
		Exclusive
	}

	/// <summary>
	/// The class database of one project part, over the root element of its data cache file.
	/// </summary>
	public class PnPDatabase
	{
		private readonly string _fileName;
		private readonly XDocument _document;

		internal PnPDatabase(string fileName)
		{
			_fileName = fileName;
			_document = XDocument.Load(fileName);
			Tables = new PnPTables(this);
		}

		public PnPTables Tables { get; }

		internal XElement Root => _document.Root;

		internal void Save() => _document.Save(_fileName);
	}

	/// <summary>
	/// The tables of a database, one per class, keyed by class name.
	/// </summary>
	public class PnPTables : IEnumerable<PnPTable>
	{
		private readonly PnPDatabase _database;

		internal PnPTables(PnPDatabase database)
		{
			_database = database;
		}

		/// <summary>
		/// The table of that name, or null.
		/// </summary>
		public PnPTable this[string name]
		{
			get
			{
				XElement e = _database.Root.Elements("Table").FirstOrDefault(t => (string)t.Attribute("Name") == name);
				return e == null ? null : new PnPTable(_database, e);
			}
		}

		public IEnumerator<PnPTable> GetEnumerator() => _database.Root.Elements("Table").Select(e => new PnPTable(_database, e)).GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>
		/// Store access: adds an empty table derived from baseTableName (null for a root table).
		/// </summary>
		public PnPTable Add(string name, string baseTableName)
		{
			if (this[name] != null)
			{
				throw new ArgumentException("Table " + name + " exists");
			}

			XElement e = new XElement("Table", new XAttribute("Name", name));
			if (baseTableName != null)
			{
				e.Add(new XAttribute("Base", baseTableName));
			}

			_database.Root.Add(e);
			return new PnPTable(_database, e);
		}

		/// <summary>
		/// Store access: removes the table with its columns, attributes and rows.
		/// </summary>
		public void Remove(string name) => _database.Root.Elements("Table").Where(t => (string)t.Attribute("Name") == name).Remove();
	}

	/// <summary>
	/// One class table. A table has its own columns and sees those of its base tables; a Column element
	/// of a derived table that names an inherited column only holds this table's own attribute values
	/// for it. Column attribute names are kept in capitals and read through the base tables; table
	/// attributes belong to their table alone.
	/// </summary>
	public class PnPTable
	{
		private readonly PnPDatabase _database;
		private readonly XElement _element;

		internal PnPTable(PnPDatabase database, XElement element)
		{
			_database = database;
			_element = element;
		}

		public string Name => (string)_element.Attribute("Name");

		/// <summary>
		/// Store access: the name of the base table, null for a root table.
		/// </summary>
		public string BaseTableName => (string)_element.Attribute("Base");

		public PnPColumns AllColumns => new PnPColumns(this, true);

		public PnPColumns Columns => new PnPColumns(this, false);

		public StringCollection DerivedTables
		{
			get
			{
				StringCollection names = new StringCollection();
				foreach (PnPTable t in _database.Tables)
				{
					if (t.BaseTableName == Name)
					{
						names.Add(t.Name);
					}
				}

				return names;
			}
		}

		/// <summary>
		/// Store access: the number of rows (the objects of this class; rows of derived tables not counted).
		/// </summary>
		public int RowCount => _element.Elements("Row").Count();

		/// <summary>
		/// Store access: the non-empty values of a column over this table's rows.
		/// </summary>
		public StringCollection GetColumnValues(string columnName)
		{
			StringCollection values = new StringCollection();
			values.AddRange(_element.Elements("Row").Select(r => (string)r.Attribute(columnName)).Where(v => !string.IsNullOrEmpty(v)).ToArray());
			return values;
		}

		/// <summary>
		/// The value this table gives the column attribute, else the one of the nearest base table; null when none.
		/// </summary>
		public string GetColumnAttribute(string columnName, string attributeName)
		{
			for (PnPTable t = this; t != null; t = t.BaseTable)
			{
				XElement a = FindAttribute(t.FindColumn(columnName), attributeName);
				if (a != null)
				{
					return (string)a.Attribute("Value");
				}
			}

			return null;
		}

		public void SetColumnAttribute(string columnName, string attributeName, string value)
		{
			if (!AllColumns.Contains(columnName))
			{
				throw new ArgumentException("No column " + columnName + " in " + Name);
			}

			XElement column = FindColumn(columnName);
			if (column == null)
			{
				column = new XElement("Column", new XAttribute("Name", columnName));
				_element.Add(column);
			}

			SetAttribute(column, attributeName.ToUpperInvariant(), value, null);
		}

		/// <summary>
		/// Store access: the names of the attributes this table itself gives the column.
		/// </summary>
		public StringCollection GetColumnAttributeNames(string columnName)
		{
			StringCollection names = new StringCollection();
			names.AddRange(Names(FindColumn(columnName)).Cast<string>().Select(n => n.ToUpperInvariant()).ToArray());
			return names;
		}

		/// <summary>
		/// Store access: drops this table's own value, so the base table's value shows again.
		/// </summary>
		public void RemoveColumnAttribute(string columnName, string attributeName) => FindAttribute(FindColumn(columnName), attributeName)?.Remove();

		public StringCollection GetTableAttributeNames() => Names(_element);

		public string GetTableAttributeType(string attributeName) => (string)FindAttribute(_element, attributeName)?.Attribute("Type");

		/// <summary>
		/// Store access: this table's value of the attribute, or null.
		/// </summary>
		public string GetTableAttribute(string attributeName) => (string)FindAttribute(_element, attributeName)?.Attribute("Value");

		public void SetTableAttribute(string attributeName, string value, string type) => SetAttribute(_element, attributeName, value, type);

		/// <summary>
		/// Store access: removes this table's attribute.
		/// </summary>
		public void RemoveTableAttribute(string attributeName) => FindAttribute(_element, attributeName)?.Remove();

		internal PnPTable BaseTable => BaseTableName == null ? null : _database.Tables[BaseTableName];

		internal PnPDatabase Database => _database;

		internal XElement Element => _element;

		internal XElement FindColumn(string columnName) => _element.Elements("Column").FirstOrDefault(c => (string)c.Attribute("Name") == columnName);

		private static XElement FindAttribute(XElement parent, string name) =>
			parent?.Elements("Attribute").FirstOrDefault(a => string.Equals((string)a.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase));

		private static StringCollection Names(XElement parent)
		{
			StringCollection names = new StringCollection();
			if (parent != null)
			{
				names.AddRange(parent.Elements("Attribute").Select(a => (string)a.Attribute("Name")).ToArray());
			}

			return names;
		}

		private static void SetAttribute(XElement parent, string name, string value, string type)
		{
			XElement a = FindAttribute(parent, name);
			if (a == null)
			{
				a = new XElement("Attribute", new XAttribute("Name", name));
				parent.Add(a);
			}

			a.SetAttributeValue("Value", value ?? string.Empty);
			if (type != null)
			{
				a.SetAttributeValue("Type", type);
			}
		}
	}

	/// <summary>
	/// The columns of a table: its own, or all it has with those of its base tables (base first).
	/// </summary>
	public class PnPColumns : IEnumerable<PnPColumn>
	{
		private readonly PnPTable _table;
		private readonly bool _all;

		internal PnPColumns(PnPTable table, bool all)
		{
			_table = table;
			_all = all;
		}

		public PnPColumn this[string name] => Definitions().Where(c => c.Name == name).FirstOrDefault();

		public bool Contains(string name) => this[name] != null;

		public IEnumerator<PnPColumn> GetEnumerator() => Definitions().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public void Add(PnPColumn column)
		{
			if (_table.AllColumns.Contains(column.Name))
			{
				throw new ArgumentException("Column " + column.Name + " exists in " + _table.Name);
			}

			_table.Element.Add(new XElement("Column", new XAttribute("Name", column.Name),
				new XAttribute("Type", column.Type.FullName), new XAttribute("Length", column.Length)));
		}

		/// <summary>
		/// Store access: removes the table's own column, with the values derived tables give it; or, for
		/// an inherited column, only this table's own attribute values.
		/// </summary>
		public void Remove(string name)
		{
			bool own = _table.Columns.Contains(name);
			_table.FindColumn(name)?.Remove();
			if (own)
			{
				RemoveDerivedValues(_table, name);
			}
		}

		private static void RemoveDerivedValues(PnPTable table, string name)
		{
			foreach (string derived in table.DerivedTables)
			{
				PnPTable t = table.Database.Tables[derived];
				t.FindColumn(name)?.Remove();
				RemoveDerivedValues(t, name);
			}
		}

		private IEnumerable<PnPColumn> Definitions()
		{
			PnPTable baseTable = _table.BaseTable;
			IEnumerable<PnPColumn> inherited = baseTable == null ? Enumerable.Empty<PnPColumn>() : baseTable.AllColumns.Definitions();
			IEnumerable<PnPColumn> own = _table.Element.Elements("Column")
				.Where(c => baseTable == null || !baseTable.AllColumns.Contains((string)c.Attribute("Name")))
				.Select(c => new PnPColumn((string)c.Attribute("Name"), Type.GetType((string)c.Attribute("Type") ?? "") ?? typeof(string), (int?)c.Attribute("Length") ?? 255));
			return _all ? inherited.Concat(own).ToList() : own.ToList();
		}
	}

	public class PnPColumn
	{
		public PnPColumn(string name, Type type, int length)
		{
			Name = name;
			Type = type;
			Length = length;
		}

		public string Name { get; }

		/// <summary>
		/// Store access: the column's data type.
		/// </summary>
		public Type Type { get; }

		/// <summary>
		/// Store access: the column's length.
		/// </summary>
		public int Length { get; }
	}

	/// <summary>
	/// The database link of a project part, read from the Link element of its data cache file. A local
	/// link has no SQL Server parameters; "Integrated Security" and other true/false values read as bool.
	/// </summary>
	public class PnPDatabaseLink
	{
		private readonly Dictionary<string, PnPDatabaseLinkParameter> _parameters = new Dictionary<string, PnPDatabaseLinkParameter>();

		private PnPDatabaseLink()
		{
		}

		public static PnPDatabaseLink FromXmlFile(string fileName)
		{
			PnPDatabaseLink link = new PnPDatabaseLink();
			XElement root = XDocument.Load(fileName).Root;
			foreach (XElement p in root.Elements("Link").Elements("Parameter"))
			{
				string value = (string)p.Attribute("Value");
				link._parameters[(string)p.Attribute("Name")] = new PnPDatabaseLinkParameter(bool.TryParse(value, out bool b) ? (object)b : value);
			}

			return link;
		}

		public PnPDatabaseLinkParameter this[string name] => _parameters[name];

		public bool Contains(string name) => _parameters.ContainsKey(name);

		public object GetParameter(string name) => Contains(name) ? _parameters[name].Value : null;
	}

	public class PnPDatabaseLinkParameter
	{
		internal PnPDatabaseLinkParameter(object value)
		{
			Value = value;
		}

		public object Value { get; }
	}
}
