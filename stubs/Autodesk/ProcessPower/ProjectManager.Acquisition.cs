// Stand-in for the CAD host's property acquisition rules (Autodesk.ProcessPower.ProjectManager.Acquisition):
// plain values read from the Acquisition elements of a project part's XML document; not a CAD system.
using System.Xml;

namespace Autodesk.ProcessPower.ProjectManager.Acquisition
{
	/// <summary>
	/// A rule: the target property takes its value from the source property, optionally across a
	/// relationship.
	/// </summary>
	public class PnPAcquisitionDefinition
	{
		internal PnPAcquisitionDefinition(XmlElement e)
		{
			TargetProperty = new PnPObjectProperty(e.GetAttribute("targetClass"), e.GetAttribute("targetProperty"));
			SourceProperty = new PnPObjectProperty(e.GetAttribute("sourceClass"), e.GetAttribute("sourceProperty"));
			InitializeOnly = e.GetAttribute("initializeOnly") == "true";
			if (e.HasAttribute("relationshipType"))
			{
				RelationshipConstraint = new PnPRelationshipConstraint(e.GetAttribute("sourceRole"), e.GetAttribute("targetRole"), e.GetAttribute("relationshipType"));
			}
		}

		public PnPObjectProperty SourceProperty { get; }

		public PnPObjectProperty TargetProperty { get; }

		public bool InitializeOnly { get; }

		public PnPRelationshipConstraint RelationshipConstraint { get; }
	}

	/// <summary>
	/// A (class, property) pair, equal by value.
	/// </summary>
	public class PnPObjectProperty
	{
		public PnPObjectProperty(string className, string propertyName)
		{
			ClassName = className;
			PropertyName = propertyName;
		}

		public string ClassName { get; }

		public string PropertyName { get; }

		public static bool operator ==(PnPObjectProperty a, PnPObjectProperty b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);

		public static bool operator !=(PnPObjectProperty a, PnPObjectProperty b) => !(a == b);

		public override bool Equals(object obj) => obj is PnPObjectProperty other && other.ClassName == ClassName && other.PropertyName == PropertyName;

		public override int GetHashCode() => ToString().GetHashCode();

		public override string ToString() => ClassName + "." + PropertyName;
	}

	public class PnPRelationshipConstraint
	{
		internal PnPRelationshipConstraint(string sourceRoleName, string targetRoleName, string relationshipTypeName)
		{
			SourceRoleName = sourceRoleName;
			TargetRoleName = targetRoleName;
			RelationshipTypeName = relationshipTypeName;
		}

		public string SourceRoleName { get; }

		public string TargetRoleName { get; }

		public string RelationshipTypeName { get; }
	}
}
