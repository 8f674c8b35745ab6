/*
 * Reads and writes a property's attributes as column attributes of its owner class's table, keyed
 * by the property's column name, through the Get, Set and Remove helpers. A missing attribute
 * reads as an empty string. Booleans are stored in upper case and parsed back. Pick-list kinds are
 * worked out from the TYPE and PICKLISTTYPE attributes together.
 */
using System;

using FenroNor.BelvoViaCommon;

namespace FenroNor.BelvoVia.Database
{
	/// <summary>
	/// A property of a class: a column of its table (or of a base table), its attributes the column
	/// attributes. An inherited property takes the base class's attribute values until this class
	/// gives its own.
	/// </summary>
	public class ClassPropertyDefinition : IClassPropertyDefinition
	{
		#region Private Definitions

		/// <summary>
		/// Attribute names as stored on the column; Get, Set and Remove pass them unchanged.
		/// </summary>
		private const string DisplayNameAttribute = "DISPLAYNAME";
		private const string TypeAttribute = "TYPE";
		private const string DefaultValueAttribute = "DEFAULTVALUE";
		private const string DescriptionAttribute = "DESCRIPTION";
		private const string HiddenAttribute = "ISHIDDEN";
		private const string ReadOnlyAttribute = "ISREADONLY";
		private const string PickListNameAttribute = "PICKLISTNAME";
		private const string PickListTypeAttribute = "PICKLISTTYPE";
		private const string PickListPropertyType = "PnPPickListType";

		/// <summary>
		/// The pick list type of a column bound to a symbol selection list.
		/// </summary>
		private const string SymbolPickListType = "Symbol";

		#endregion

		#region Constructors

		/// <summary>
		/// Holds only the owner and the name, so every read goes to the owner's table at the moment
		/// of the call.
		/// </summary>
		internal ClassPropertyDefinition(ClassDefinition owner, string name)
		{
			Owner = owner;
			Name = name;
		}

		#endregion

		#region Properties

		public string Name { get; }

		public IClassDefinition ClassDefinition => Owner;

		public string DisplayName
		{
			get => Get(DisplayNameAttribute);
			set => Set(DisplayNameAttribute, value);
		}

		/// <summary>
		/// A missing DISPLAYNAME reads as "", so a property with no display name shows its column
		/// name.
		/// </summary>
		public string UserDisplayName => string.IsNullOrEmpty(DisplayName) ? Name : DisplayName;

		public bool IsDisplayNameAttributeInherited => IsAttributeInherited(DisplayNameAttribute);

		public string PropertyType => Get(TypeAttribute);

		/// <summary>
		/// Checks only the owner table's own columns, so a name reached only through a base table
		/// counts as inherited.
		/// </summary>
		public bool IsInherited => !Owner.Table.Columns.Contains(Name);

		public string DefaultValue
		{
			get => Get(DefaultValueAttribute);
			set => Set(DefaultValueAttribute, value);
		}

		public bool IsDefaultValueInherited => IsAttributeInherited(DefaultValueAttribute);

		public string Description
		{
			get => Get(DescriptionAttribute);
			set => Set(DescriptionAttribute, value);
		}

		public bool IsDescriptionInherited => IsAttributeInherited(DescriptionAttribute);

		public bool Hidden
		{
			get => GetBool(HiddenAttribute);
			// Writes "TRUE" or "FALSE"; GetBool reads these back because bool.TryParse ignores
			// case.
			set => Set(HiddenAttribute, value.ToString().ToUpperInvariant());
		}

		public bool IsHiddenAttributeInherited => IsAttributeInherited(HiddenAttribute);

		public bool ReadOnly
		{
			get => GetBool(ReadOnlyAttribute);
			set => Set(ReadOnlyAttribute, value.ToString().ToUpperInvariant());
		}

		public bool IsReadOnlyInherited => IsAttributeInherited(ReadOnlyAttribute);

		/// <summary>
		/// Both tests ignore case. For example, TYPE "pnppicklisttype" with PICKLISTTYPE "symbol"
		/// makes a symbol column, and any other or missing PICKLISTTYPE makes a regular one.
		/// </summary>
		public bool IsRegularPickListColumn => IsPickListColumn && !IsSymbolPickList;

		public bool IsSymbolPickListColumn => IsPickListColumn && IsSymbolPickList;

		public bool IsSelectionListTypeInherited => IsAttributeInherited(PickListNameAttribute);

		internal ClassDefinition Owner { get; }

		private bool IsPickListColumn => string.Equals(PropertyType, PickListPropertyType, StringComparison.OrdinalIgnoreCase);

		private bool IsSymbolPickList => string.Equals(Get(PickListTypeAttribute), SymbolPickListType, StringComparison.OrdinalIgnoreCase);

		#endregion

		#region Methods

		public string GetPicklistName() => Get(PickListNameAttribute);

		public void SetPicklistName(string name) => Set(PickListNameAttribute, name);

		public void RemoveDefaultValueAttribute() => Remove(DefaultValueAttribute);

		public void RemoveDescriptionAttribute() => Remove(DescriptionAttribute);

		public void RemoveHiddenAttribute() => Remove(HiddenAttribute);

		public void RemoveReadOnlyAttribute() => Remove(ReadOnlyAttribute);

		public void RemovePicklistAttribute() => Remove(PickListNameAttribute);

		#endregion

		#region Private Methods

		/// <summary>
		/// The null from a missing attribute becomes "", so callers never get null.
		/// </summary>
		private string Get(string attribute) => Owner.Table.GetColumnAttribute(Name, attribute) ?? string.Empty;

		/// <summary>
		/// An empty or unparsable value gives false. For example, "" fails to parse and gives
		/// false, while "TRUE" gives true.
		/// </summary>
		private bool GetBool(string attribute) => bool.TryParse(Get(attribute), out bool value) && value;

		private void Set(string attribute, string value) => Owner.Table.SetColumnAttribute(Name, attribute, value);

		private void Remove(string attribute) => Owner.Table.RemoveColumnAttribute(Name, attribute);

		/// <summary>
		/// An attribute of an inherited property is inherited while this class gives it no value of its own.
		/// </summary>
		private bool IsAttributeInherited(string attribute) => IsInherited && !Owner.Table.GetColumnAttributeNames(Name).Contains(attribute);

		#endregion
	}
}
