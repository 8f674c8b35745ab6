using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Autodesk.ProcessPower.DataObjects;

using FenroNor.BelvoViaCommon;

namespace FenroNor.BelvoVia.Database
{
	/// <summary>
	/// A class of the class tree: one table of the data-model database. The class attributes are
	/// table attributes; a class without its own value takes its base class's value.
	/// </summary>
	public class ClassDefinition : IClassDefinition
	{
		#region Private Definitions

		private const string DisplayNameAttribute = "DisplayName";
		private const string AnnotationStyleAttribute = "AnnotationStyleName";
		private const string GraphicalStyleAttribute = "GraphicalStyleName";
		private const string TagFormatAttribute = "TagFormatName";
		private const string FlowDirectionAttribute = "HasFlowDirection";
		private const string SubstitutionAttribute = "Substitution";
		private const string SupportedStandardsAttribute = "SupportedStandards";
		private const string TagFormatType = "PnPTagFormat";
		private const string StringType = "PnPString";

		private readonly PnPDatabase m_database;

		#endregion

		#region Constructors

		internal ClassDefinition(PnPDatabase database, PnPTable table)
		{
			m_database = database;
			Table = table;
		}

		#endregion

		#region Properties

		public string Name => Table.Name;

		public string DisplayName
		{
			get => Table.GetTableAttribute(DisplayNameAttribute) ?? Name;
			set => SetAttribute(DisplayNameAttribute, value);
		}

		public string LocalizedDisplayName => DisplayName;

		public IClassDefinition BaseClass => Table.BaseTableName == null ? null : new ClassDefinition(m_database, m_database.Tables[Table.BaseTableName]);

		public bool HasInstances => Table.RowCount > 0;

		public ReadOnlyCollection<IClassPropertyDefinition> Properties => Table.AllColumns.Select(c => (IClassPropertyDefinition)new ClassPropertyDefinition(this, c.Name)).ToList().AsReadOnly();

		public string AnnotationStyleName
		{
			get => GetAttribute(AnnotationStyleAttribute);
			set => SetAttribute(AnnotationStyleAttribute, value);
		}

		public bool IsAnnotationStyleInherited => IsInherited(AnnotationStyleAttribute);

		public string GraphicalStyleName
		{
			get => GetAttribute(GraphicalStyleAttribute);
			set => SetAttribute(GraphicalStyleAttribute, value);
		}

		public bool IsGraphicalStyleInherited => IsInherited(GraphicalStyleAttribute);

		public string TagFormatName
		{
			get => GetAttribute(TagFormatAttribute);
			set => SetAttribute(TagFormatAttribute, value);
		}

		public bool IsTagFormatNameInherited => IsInherited(TagFormatAttribute);

		public bool HasFlowDirection
		{
			get => bool.TryParse(GetAttribute(FlowDirectionAttribute), out bool value) && value;
			set => SetAttribute(FlowDirectionAttribute, value.ToString());
		}

		public bool IsFlowDirectionInherited => IsInherited(FlowDirectionAttribute);

		public bool Substitution
		{
			get => bool.TryParse(GetAttribute(SubstitutionAttribute), out bool value) && value;
			set => SetAttribute(SubstitutionAttribute, value.ToString());
		}

		public bool IsSubstitutionInherited => IsInherited(SubstitutionAttribute);

		public uint SupportedStandards
		{
			get => uint.TryParse(GetAttribute(SupportedStandardsAttribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out uint value) ? value : 0;
			set => SetAttribute(SupportedStandardsAttribute, value.ToString(CultureInfo.InvariantCulture));
		}

		public bool IsSupportedStandardsInherited => IsInherited(SupportedStandardsAttribute);

		internal PnPTable Table { get; }

		#endregion

		#region Class Tree

		public ReadOnlyCollection<IClassDefinition> GetDerivedClasses() =>
			Table.DerivedTables.Cast<string>().Select(n => (IClassDefinition)new ClassDefinition(m_database, m_database.Tables[n])).ToList().AsReadOnly();

		public IClassDefinition GetDerivedClassDefinition(string name) =>
			Name == name ? this : GetDerivedClasses().Select(c => c.GetDerivedClassDefinition(name)).FirstOrDefault(c => c != null);

		/// <summary>
		/// The new class gets the source class's own table attributes, its own properties and the
		/// attribute values the source class itself gives its properties; what the source inherits, the
		/// new class inherits from this class.
		/// </summary>
		public void AddNewClass(IClassDefinition sourceClass)
		{
			PnPTable source = ((ClassDefinition)sourceClass).Table;
			ClassDefinition added = new ClassDefinition(m_database, m_database.Tables.Add(source.Name, Name));
			foreach (string attribute in source.GetTableAttributeNames())
			{
				added.Table.SetTableAttribute(attribute, source.GetTableAttribute(attribute), source.GetTableAttributeType(attribute));
			}

			foreach (ClassPropertyDefinition property in sourceClass.Properties)
			{
				if (!property.IsInherited || added.HasProperty(property.Name))
				{
					added.CopyProperty(property, false);
				}
			}
		}

		#endregion

		#region Properties of the Class

		public bool HasProperty(string name) => Table.AllColumns.Contains(name);

		public IClassPropertyDefinition GetProperty(string name) => HasProperty(name) ? new ClassPropertyDefinition(this, name) : null;

		/// <summary>
		/// The property becomes one of this class, with the values its attributes have in the source
		/// class, inherited values included.
		/// </summary>
		public IClassPropertyDefinition AddNewProperty(IClassPropertyDefinition sourceProp)
		{
			CopyProperty((ClassPropertyDefinition)sourceProp, true);
			return GetProperty(sourceProp.Name);
		}

		/// <summary>
		/// Removes a property of this class, with the values derived classes give its attributes; for an
		/// inherited property only this class's own attribute values go.
		/// </summary>
		public void RemoveProperty(IClassPropertyDefinition p) => Table.Columns.Remove(p.Name);

		#endregion

		#region Delete Class Attributes

		public void DeleteAnnotationStyleClassAttribute() => Table.RemoveTableAttribute(AnnotationStyleAttribute);

		public void DeleteGraphicalStyleNameClassAttribute() => Table.RemoveTableAttribute(GraphicalStyleAttribute);

		public void DeleteTagFormatNameClassAttribute() => Table.RemoveTableAttribute(TagFormatAttribute);

		public void DeleteHasFlowDirectionClassAttribute() => Table.RemoveTableAttribute(FlowDirectionAttribute);

		public void DeleteSubstitutionClassAttribute() => Table.RemoveTableAttribute(SubstitutionAttribute);

		public void DeleteSupportedStandardsClassAttribute() => Table.RemoveTableAttribute(SupportedStandardsAttribute);

		#endregion

		#region Private Methods

		private string GetAttribute(string name) => Table.GetTableAttribute(name) ?? (BaseClass as ClassDefinition)?.GetAttribute(name) ?? string.Empty;

		private bool IsInherited(string name) => Table.GetTableAttribute(name) == null;

		private void SetAttribute(string name, string value) => Table.SetTableAttribute(name, value, name == TagFormatAttribute ? TagFormatType : StringType);

		/// <summary>
		/// Adds the source's column when this class has none of that name, then sets the attribute
		/// values the source class gives it, and with inheritedValues those its base classes give it.
		/// </summary>
		private void CopyProperty(ClassPropertyDefinition source, bool inheritedValues)
		{
			PnPTable from = source.Owner.Table;
			PnPColumn column = from.AllColumns[source.Name];
			if (!HasProperty(column.Name))
			{
				Table.Columns.Add(new PnPColumn(column.Name, column.Type, column.Length));
			}

			for (ClassDefinition c = source.Owner; c != null; c = inheritedValues ? c.BaseClass as ClassDefinition : null)
			{
				foreach (string attribute in c.Table.GetColumnAttributeNames(column.Name))
				{
					Table.SetColumnAttribute(column.Name, attribute, from.GetColumnAttribute(column.Name, attribute));
				}
			}
		}

		#endregion
	}
}
