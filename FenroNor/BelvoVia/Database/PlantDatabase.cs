using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Autodesk.ProcessPower.DataObjects;

using FenroNor.BelvoViaCommon;

namespace FenroNor.BelvoVia.Database
{
	/// <summary>
	/// The class model of one project part's data-model database: one class per table, the class
	/// tree following the tables' base tables.
	/// </summary>
	public class PlantDatabase
	{
		#region Private Definitions

		private const string HandValvesClassName = "HandValves";
		private const string BodyTypeColumnName = "BodyType";

		private readonly PnPDatabase m_database;

		#endregion

		#region Constructors

		/// <summary>
		/// The standard, the host's main string tables folder and the part name ("PnId" or "Piping")
		/// are not needed for the class model itself.
		/// </summary>
		public PlantDatabase(PnPDatabase db, StandardType standard, string stringTablesPath, string projectPartName)
		{
			m_database = db;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The class of the table without a base table; null for an empty database.
		/// </summary>
		public IClassDefinition GetRootClassDefinition()
		{
			PnPTable root = m_database.Tables.FirstOrDefault(t => t.BaseTableName == null);
			return root == null ? null : new ClassDefinition(m_database, root);
		}

		public bool IsClassDefined(string cls) => m_database.Tables[cls] != null;

		public bool IsClassPropertyDefined(string cls, string prop) => IsClassDefined(cls) && m_database.Tables[cls].AllColumns.Contains(prop);

		/// <summary>
		/// A tag format is in use when a class with objects has it as its tag format.
		/// </summary>
		public bool IsTagInUse(string tag) => ClassesInUse.Any(c => c.TagFormatName == tag);

		/// <summary>
		/// An annotation style is in use when a class with objects has it as its annotation style.
		/// </summary>
		public bool IsAnnotationInUse(string name) => ClassesInUse.Any(c => c.AnnotationStyleName == name);

		/// <summary>
		/// A symbol or line style is in use when a class with objects has it as its graphical style.
		/// </summary>
		public bool IsSymbolLineInUse(string name) => ClassesInUse.Any(c => c.GraphicalStyleName == name);

		/// <summary>
		/// True for the hand valves class and the classes derived from it.
		/// </summary>
		public bool IsHandValvesClass(string cls)
		{
			for (PnPTable t = m_database.Tables[cls]; t != null; t = t.BaseTableName == null ? null : m_database.Tables[t.BaseTableName])
			{
				if (t.Name == HandValvesClassName)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The body types the project's control valves use: the distinct BodyType values of the
		/// objects of all classes.
		/// </summary>
		public StringCollection GetControlValveBodyTypes()
		{
			StringCollection bodyTypes = new StringCollection();
			bodyTypes.AddRange(m_database.Tables.SelectMany(t => t.GetColumnValues(BodyTypeColumnName).Cast<string>()).Distinct().ToArray());
			return bodyTypes;
		}

		/// <summary>
		/// Removes the class with the classes derived from it.
		/// </summary>
		public void RemoveClassDefinition(IClassDefinition cls)
		{
			foreach (IClassDefinition derived in cls.GetDerivedClasses())
			{
				RemoveClassDefinition(derived);
			}

			m_database.Tables.Remove(cls.Name);
		}

		#endregion

		#region Private Properties

		private IEnumerable<IClassDefinition> ClassesInUse => m_database.Tables.Where(t => t.RowCount > 0).Select(t => new ClassDefinition(m_database, t));

		#endregion
	}
}
