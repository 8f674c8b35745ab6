namespace FenroNor.BelvoViaCommon
{
	/// <summary>
	/// One property (column) of a class. An inherited property takes its attribute values from the
	/// base class until this class sets its own; the Remove...Attribute methods drop that value.
	/// </summary>
	public interface IClassPropertyDefinition
	{
		string Name { get; }

		/// <summary>
		/// The class the property was got from.
		/// </summary>
		IClassDefinition ClassDefinition { get; }

		string DisplayName { get; set; }

		/// <summary>
		/// The display name, or the name when the property has none.
		/// </summary>
		string UserDisplayName { get; }

		bool IsDisplayNameAttributeInherited { get; }

		string PropertyType { get; }

		/// <summary>
		/// True when the property is defined on a base class.
		/// </summary>
		bool IsInherited { get; }

		string DefaultValue { get; set; }

		bool IsDefaultValueInherited { get; }

		string Description { get; set; }

		bool IsDescriptionInherited { get; }

		bool Hidden { get; set; }

		bool IsHiddenAttributeInherited { get; }

		bool ReadOnly { get; set; }

		bool IsReadOnlyInherited { get; }

		bool IsRegularPickListColumn { get; }

		bool IsSymbolPickListColumn { get; }

		bool IsSelectionListTypeInherited { get; }

		/// <summary>
		/// The name of the selection list bound to the property.
		/// </summary>
		string GetPicklistName();

		void SetPicklistName(string name);

		void RemoveDefaultValueAttribute();

		void RemoveDescriptionAttribute();

		void RemoveHiddenAttribute();

		void RemoveReadOnlyAttribute();

		void RemovePicklistAttribute();
	}
}
