/*
 * Exercises class-definition metadata in Source.dcf and Target.dcf files obtained through
 * TestData.Copy. It covers adding a class or property taken from one project into another, and
 * deleting a class or property attribute so that the inherited value returns. The class-add test
 * commits through AcceptMetadataChanges and reads the file again to check what was stored.
 */
using Autodesk.ProcessPower.DataLinks;

using FenroNor.BelvoViaCommon;

using Xunit;

namespace PlantSync.Tests
{
	public class ClassDefinitionTests
	{
		[Fact]
		public void AClassAddedFromAnotherProjectBringsItsPropertiesAndAttributes()
		{
			IClassDefinition source = TestData.Root(TestData.Copy("Source.dcf")).GetDerivedClassDefinition("GateValve");
			string file = TestData.Copy("Target.dcf");
			DataLinksManager dataLinks = TestData.DataLinks(file);

			TestData.PlantDatabase(dataLinks).GetRootClassDefinition().GetDerivedClassDefinition("Valves").AddNewClass(source);
			// Commits the change, so the fresh read of the file below sees it.
			dataLinks.AcceptMetadataChanges();

			IClassDefinition added = TestData.Root(file).GetDerivedClassDefinition("GateValve");
			Assert.Equal("Valves", added.BaseClass.Name);
			Assert.Equal("GateValveStyle", added.GraphicalStyleName);
			Assert.False(added.IsGraphicalStyleInherited);
			Assert.Equal("TargetValveTag", added.TagFormatName);
			// The tag format comes from the target's Valves rather than the class itself, while
			// the graphical style is the class's own.
			Assert.True(added.IsTagFormatNameInherited);
			Assert.False(added.GetProperty("Operator").IsInherited);
			Assert.Equal("Operator Type", added.GetProperty("Operator").DisplayName);
			// Rating is not brought along with the added class.
			Assert.False(added.HasProperty("Rating"));
		}

		[Fact]
		public void AnAddedPropertyKeepsTheValuesItInheritedInTheSource()
		{
			IClassDefinition source = TestData.Root(TestData.Copy("Source.dcf")).GetDerivedClassDefinition("GateValve");
			IClassDefinition equipment = TestData.Root(TestData.Copy("Target.dcf")).GetDerivedClassDefinition("Equipment");

			IClassPropertyDefinition added = equipment.AddNewProperty(source.GetProperty("Rating"));

			// Rating was inherited in the source, and on the new class it becomes the property's
			// own value.
			Assert.False(added.IsInherited);
			Assert.Equal("Pressure Rating", added.DisplayName);
		}

		[Fact]
		public void ADeletedClassAttributeIsInheritedAgain()
		{
			IClassDefinition valves = TestData.Root(TestData.Copy("Source.dcf")).GetDerivedClassDefinition("Valves");

			valves.AnnotationStyleName = "Valve Annotation";
			Assert.False(valves.IsAnnotationStyleInherited);
			valves.DeleteAnnotationStyleClassAttribute();

			Assert.True(valves.IsAnnotationStyleInherited);
			// Once the attribute is deleted, the annotation style falls back to the inherited Tag
			// Annotation.
			Assert.Equal("Tag Annotation", valves.AnnotationStyleName);
		}

		[Fact]
		public void ARemovedPropertyAttributeIsInheritedAgain()
		{
			IClassPropertyDefinition size = TestData.Root(TestData.Copy("Source.dcf")).GetDerivedClassDefinition("GateValve").GetProperty("Size");
			Assert.True(size.IsDefaultValueInherited);

			size.DefaultValue = "6";
			Assert.False(size.IsDefaultValueInherited);
			size.RemoveDefaultValueAttribute();

			Assert.True(size.IsDefaultValueInherited);
			// 4 is the inherited default that returns after the attribute is removed.
			Assert.Equal("4", size.DefaultValue);
		}
	}
}
