using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.Styles;
using Autodesk.ProcessPower.TagFormats;

namespace FenroNor.BelvoViaCommon
{
	/// <summary>
	/// The kinds of class styles in a symbol-and-style drawing.
	/// </summary>
	public enum StyleType
	{
		/// <summary>
		/// A P&amp;ID symbol or line style.
		/// </summary>
		Symbol,

		/// <summary>
		/// A P&amp;ID annotation style.
		/// </summary>
		Annotation,

		/// <summary>
		/// An annotation style of the piping (3D) part.
		/// </summary>
		P3DAnnotation
	}

	/// <summary>
	/// Reads, copies and removes the styles and tag formats of a project's symbol-and-style drawing.
	/// A style or tag format belongs to the class its "Class" value names. A copied style brings along
	/// the layer, linetype and styles it refers to when the target has none of that name.
	/// </summary>
	public static class StyleTagUtils
	{
		#region Private Definitions

		private const string ClassKey = "Class";
		private const string NameKey = "Name";
		private const string BlockKey = "Block";

		#endregion

		#region Class Styles and Tags

		public static StringCollection GetClassSymbolNames(Database db, string className) => ClassNames(Styles(db, StyleType.Symbol), className);

		public static StringCollection GetClassAnnotationNames(Database db, string className) => ClassNames(Styles(db, StyleType.Annotation), className);

		public static StringCollection GetClass3DAnnotationNames(Database db, string className) => ClassNames(Styles(db, StyleType.P3DAnnotation), className);

		public static StringCollection GetClassTagNames(Database db, string className) => ClassNames(db.Objects.OfType<TagFormat>(), className);

		#endregion

		#region Lookup

		/// <summary>
		/// The object of that id in the drawing; null if none.
		/// </summary>
		public static DBObject GetDBObject(Database db, ObjectId id) => db.Objects.FirstOrDefault(o => o.ObjectId == id);

		/// <summary>
		/// The style of that kind and name; null if none.
		/// </summary>
		public static Style GetStyleDBObject(Database db, StyleType type, string name) => Styles(db, type).FirstOrDefault(s => s.Name == name);

		/// <summary>
		/// The tag format of that name; null if none.
		/// </summary>
		public static TagFormat GetTagFormat(Database db, string tagName) => db.Objects.OfType<TagFormat>().FirstOrDefault(t => t.Name == tagName);

		#endregion

		#region Copy and Sync

		public static void CopyStyle(string styleName, StyleType type, Database src, Database tgt) => SyncStyle(styleName, type, src, tgt, true, true);

		/// <summary>
		/// Copies the source style into the target. A style the target has already gets the source's
		/// properties when overwriteProperties is set and its block when overwriteBlock is set; a style
		/// it lacks is copied whole. A missing source style changes nothing.
		/// </summary>
		public static void SyncStyle(string styleName, StyleType type, Database src, Database tgt, bool overwriteProperties, bool overwriteBlock)
		{
			Style style = GetStyleDBObject(src, type, styleName);
			if (style != null)
			{
				Copy(style, tgt, overwriteProperties, overwriteBlock);
			}
		}

		public static void CopyTag(string tagName, Database src, Database tgt) => SyncTag(tagName, src, tgt);

		/// <summary>
		/// Gives the target the source's tag format, whole.
		/// </summary>
		public static void SyncTag(string tagName, Database src, Database tgt)
		{
			TagFormat tag = GetTagFormat(src, tagName);
			if (tag != null)
			{
				Copy(tag, tgt, true, true);
			}
		}

		#endregion

		#region Remove

		public static void RemoveSymbol(Database db, string name) => RemoveStyle(db, name, StyleType.Symbol);

		public static void RemoveAnnotation(Database db, string name) => RemoveStyle(db, name, StyleType.Annotation);

		/// <summary>
		/// Removes the style; the layers and linetypes it used stay.
		/// </summary>
		public static void RemoveStyle(Database db, string styleName, StyleType type) => Remove(db, GetStyleDBObject(db, type, styleName));

		public static void RemoveTag(Database db, string tagName) => Remove(db, GetTagFormat(db, tagName));

		#endregion

		#region Private Methods

		private static IEnumerable<Style> Styles(Database db, StyleType type) =>
			type == StyleType.Symbol ? db.Objects.Where(o => o is AssetStyle || o is LineStyle).Cast<Style>() : db.Objects.OfType<AnnotationStyle>();

		private static StringCollection ClassNames(IEnumerable<DBObject> objects, string className)
		{
			StringCollection names = new StringCollection();
			names.AddRange(objects.Where(o => o.Values.TryGetValue(ClassKey, out string c) && c == className).Select(o => o.Name).ToArray());
			return names;
		}

		private static void Remove(Database db, DBObject obj)
		{
			if (obj != null)
			{
				db.Remove(obj);
			}
		}

		/// <summary>
		/// Copies the object into tgt as the flags say, then, when properties were copied, the objects
		/// it refers to that tgt has no object of that kind and name for.
		/// </summary>
		private static void Copy(DBObject source, Database tgt, bool properties, bool block)
		{
			DBObject target = tgt.Objects.FirstOrDefault(o => o.GetType() == source.GetType() && o.Name == source.Name);
			if (target == null)
			{
				tgt.Add(source.Clone());
				properties = true;
			}
			else
			{
				bool copied(string key) => key != NameKey && (key == BlockKey ? block : properties);
				foreach (string key in target.Values.Keys.Where(k => copied(k) && !source.Values.ContainsKey(k)).ToList())
				{
					target.Values.Remove(key);
				}

				foreach (KeyValuePair<string, string> value in source.Values.Where(v => copied(v.Key)))
				{
					target.Values[value.Key] = value.Value;
				}
			}

			if (properties)
			{
				foreach (DBObject referenced in References(source).Select(id => GetDBObject(source.Database, id)).Where(r => r != null))
				{
					if (!tgt.Objects.Any(o => o.GetType() == referenced.GetType() && o.Name == referenced.Name))
					{
						Copy(referenced, tgt, true, true);
					}
				}
			}
		}

		private static IEnumerable<ObjectId> References(DBObject obj)
		{
			if (obj is Style style)
			{
				yield return style.LayerId;
				yield return style.LinetypeId;
			}

			if (obj is AssetStyle asset)
			{
				yield return asset.AutoNozzleStyleId;
			}

			if (obj is LineStyle line)
			{
				yield return line.FlowArrowStyleId;
				yield return line.MlineStyleId;
			}
		}

		#endregion
	}
}
