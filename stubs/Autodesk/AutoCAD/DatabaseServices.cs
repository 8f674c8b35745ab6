// Stand-in for the CAD host's drawing database (Autodesk.AutoCAD.DatabaseServices): a plain stand-in,
// not a DWG reader; nothing is drawn. A Database holds the objects of a project's symbol-and-style
// drawing (styles, tag formats, layers, linetypes), read from and saved to a plain XML store
// (stubs/README-data.md). Each object is its kind and a set of named text values; a value that
// refers to another object holds that object's name.
//
// Store access (members the add-in's own StyleTagUtils uses to find, copy, update and remove
// objects): Database.Objects, Add, Remove; DBObject.Name, Values, Clone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

using Autodesk.ProcessPower.Styles;
using Autodesk.ProcessPower.TagFormats;

namespace Autodesk.AutoCAD.DatabaseServices
{
	public enum DwgVersion
	{
		Current
	}

	/// <summary>
	/// The handle of an object in a database; handles are never reused, so one database's ids are not found in another.
	/// </summary>
	public struct ObjectId : IEquatable<ObjectId>
	{
		private readonly long _handle;

		internal ObjectId(long handle)
		{
			_handle = handle;
		}

		public static ObjectId Null => default(ObjectId);

		public bool Equals(ObjectId other) => _handle == other._handle;

		public override bool Equals(object obj) => obj is ObjectId other && Equals(other);

		public override int GetHashCode() => _handle.GetHashCode();

		public override string ToString() => "(" + _handle + ")";

		public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);

		public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
	}

	/// <summary>
	/// An object of a database: its kind (the element name in the store) and its named values.
	/// </summary>
	public class DBObject
	{
		private Dictionary<string, string> _values = new Dictionary<string, string>();

		internal string Kind { get; set; }

		public Database Database { get; internal set; }

		public ObjectId ObjectId { get; internal set; }

		/// <summary>
		/// Store access: the object's name (its "Name" value).
		/// </summary>
		public string Name => Get("Name");

		/// <summary>
		/// Store access: the object's values by name, as the store keeps them.
		/// </summary>
		public IDictionary<string, string> Values => _values;

		/// <summary>
		/// Store access: a copy of the object, of the same kind and values, in no database.
		/// </summary>
		public DBObject Clone()
		{
			DBObject copy = (DBObject)MemberwiseClone();
			copy._values = new Dictionary<string, string>(_values);
			copy.Database = null;
			copy.ObjectId = ObjectId.Null;
			return copy;
		}

		internal string Get(string key) => _values.TryGetValue(key, out string v) ? v : null;

		internal bool GetBool(string key) => bool.TryParse(Get(key), out bool b) && b;

		internal int GetInt(string key) => int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;

		internal double GetDouble(string key) => double.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0.0;

		/// <summary>
		/// The id of the object of type T whose name the value holds, in this object's database; Null when none.
		/// </summary>
		internal ObjectId GetId<T>(string key) where T : DBObject
		{
			string name = Get(key);
			DBObject target = Database?.Objects.OfType<T>().FirstOrDefault(o => o.Name == name);
			return target == null ? ObjectId.Null : target.ObjectId;
		}
	}

	public class LayerTableRecord : DBObject
	{
	}

	public class LinetypeTableRecord : DBObject
	{
	}

	/// <summary>
	/// A drawing database: the objects read from a store file, changed in memory, written by SaveAs.
	/// </summary>
	public class Database
	{
		private static readonly Dictionary<string, Type> Kinds = new Dictionary<string, Type>
		{
			{ "Layer", typeof(LayerTableRecord) },
			{ "Linetype", typeof(LinetypeTableRecord) },
			{ "AssetStyle", typeof(AssetStyle) },
			{ "LineStyle", typeof(LineStyle) },
			{ "AnnotationStyle", typeof(AnnotationStyle) },
			{ "TagFormat", typeof(TagFormat) }
		};

		private static long s_lastHandle;
		private readonly List<DBObject> _objects = new List<DBObject>();

		public Database(bool buildDefaultDrawing, bool noDocument)
		{
		}

		public TransactionManager TransactionManager { get; } = new TransactionManager();

		public object SecurityParameters => null;

		/// <summary>
		/// Store access: the database's objects.
		/// </summary>
		public IEnumerable<DBObject> Objects => _objects.AsReadOnly();

		internal string TimeStamp { get; set; }

		public void ReadDwgFile(string fileName, FileShare share, bool allowCPConversion, string password) => Read(fileName);

		public void DxfIn(string fileName, string logFileName) => Read(fileName);

		/// <summary>
		/// Nothing to do: the whole file was read at once.
		/// </summary>
		public void CloseInput(bool closeFile)
		{
		}

		public void SaveAs(string fileName, bool bakAndRename, DwgVersion version, object security)
		{
			XElement root = new XElement("Drawing", _objects.Select(o => new XElement(o.Kind, o.Values.Select(v => new XAttribute(v.Key, v.Value)))));
			if (TimeStamp != null)
			{
				root.SetAttributeValue("TimeStamp", TimeStamp);
			}

			new XDocument(root).Save(fileName);
		}

		/// <summary>
		/// Nothing to release: the objects are plain values in memory.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// Store access: adds an object (a Clone of one from this or another database) and gives it its id.
		/// </summary>
		public ObjectId Add(DBObject obj)
		{
			obj.Database = this;
			obj.ObjectId = new ObjectId(Interlocked.Increment(ref s_lastHandle));
			_objects.Add(obj);
			return obj.ObjectId;
		}

		/// <summary>
		/// Store access: removes an object; objects that name it keep the name.
		/// </summary>
		public void Remove(DBObject obj)
		{
			if (_objects.Remove(obj))
			{
				obj.Database = null;
			}
		}

		private void Read(string fileName)
		{
			XElement root = XDocument.Load(fileName).Root;
			TimeStamp = (string)root.Attribute("TimeStamp");
			foreach (XElement e in root.Elements())
			{
				DBObject obj = (DBObject)Activator.CreateInstance(Kinds.TryGetValue(e.Name.LocalName, out Type type) ? type : typeof(DBObject));
				obj.Kind = e.Name.LocalName;
				foreach (XAttribute a in e.Attributes())
				{
					obj.Values[a.Name.LocalName] = a.Value;
				}

				Add(obj);
			}
		}
	}

	public class TransactionManager
	{
		internal TransactionManager()
		{
		}

		public Transaction StartTransaction() => new Transaction();
	}

	/// <summary>
	/// Changes reach the database at once; a transaction only brackets them.
	/// </summary>
	public class Transaction : IDisposable
	{
		internal Transaction()
		{
		}

		public void Commit()
		{
		}

		public void Dispose()
		{
		}
	}
}
