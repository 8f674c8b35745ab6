using System.Collections.ObjectModel;

namespace FenroNor.BelvoViaCommon
{
	/// <summary>
	/// One class of a plant project's class tree (P&amp;ID or piping data model). Class attributes are
	/// inherited from the base class until the class sets its own value; the Delete...ClassAttribute
	/// methods drop that value so the class inherits again.
	/// </summary>
	public interface IClassDefinition
	{
		string Name { get; }

		string DisplayName { get; set; }

		string LocalizedDisplayName { get; }

		/// <summary>
		/// The base class; null for the root.
		/// </summary>
		IClassDefinition BaseClass { get; }

		/// <summary>
		/// True when the project holds objects of this class.
		/// </summary>
		bool HasInstances { get; }

		/// <summary>
		/// The properties of the class, those inherited from its base classes included.
		/// </summary>
		ReadOnlyCollection<IClassPropertyDefinition> Properties { get; }

		string AnnotationStyleName { get; set; }

		bool IsAnnotationStyleInherited { get; }

		string GraphicalStyleName { get; set; }

		bool IsGraphicalStyleInherited { get; }

		string TagFormatName { get; set; }

		bool IsTagFormatNameInherited { get; }

		bool HasFlowDirection { get; set; }

		bool IsFlowDirectionInherited { get; }

		bool Substitution { get; set; }

		bool IsSubstitutionInherited { get; }

		/// <summary>
		/// The drawing standards the class supports, as a bit mask.
		/// </summary>
		uint SupportedStandards { get; set; }

		bool IsSupportedStandardsInherited { get; }

		/// <summary>
		/// The classes directly derived from this one.
		/// </summary>
		ReadOnlyCollection<IClassDefinition> GetDerivedClasses();

		/// <summary>
		/// The class of that name in the subtree of this class, this class included; null if none.
		/// </summary>
		IClassDefinition GetDerivedClassDefinition(string name);

		/// <summary>
		/// Adds a class derived from this one, copied from a class of another project: its own
		/// properties and its own class and property attributes.
		/// </summary>
		void AddNewClass(IClassDefinition sourceClass);

		bool HasProperty(string name);

		/// <summary>
		/// The property of that name; null if none.
		/// </summary>
		IClassPropertyDefinition GetProperty(string name);

		/// <summary>
		/// Adds a property of this class copied from a property of another project, with the
		/// attribute values it has there; returns the new property.
		/// </summary>
		IClassPropertyDefinition AddNewProperty(IClassPropertyDefinition sourceProp);

		void RemoveProperty(IClassPropertyDefinition p);

		void DeleteAnnotationStyleClassAttribute();

		void DeleteGraphicalStyleNameClassAttribute();

		void DeleteTagFormatNameClassAttribute();

		void DeleteHasFlowDirectionClassAttribute();

		void DeleteSubstitutionClassAttribute();

		void DeleteSupportedStandardsClassAttribute();
	}
}
