/*
 * Checks the class tree and the usage queries that PlantDatabase builds from a sample plant
 * database file, and that removing a class is stored. Each test starts from TestData.Copy of the
 * sample. The removal test reloads the file after AcceptMetadataChanges, so it checks what was
 * saved.
 */
using System.Linq;

using Autodesk.ProcessPower.DataLinks;

using FenroNor.BelvoVia.Database;
using FenroNor.BelvoViaCommon;

using Xunit;

namespace PlantSync.Tests
{
	public class PlantDatabaseTests
	{
		[Fact]
		public void TheTreeFollowsTheBaseTables()
		{
			IClassDefinition root = TestData.Root(TestData.Copy("Source.dcf"));

			Assert.Equal("EngineeringItems", root.Name);
			Assert.Equal(new[] { "Valves", "Equipment" }, root.GetDerivedClasses().Select(c => c.Name));
			Assert.Equal("Valves", root.GetDerivedClassDefinition("GateValve").BaseClass.Name);
			// Looking up the root's own name returns the root itself, while an unknown name gives
			// null.
			Assert.Same(root, root.GetDerivedClassDefinition("EngineeringItems"));
			Assert.Null(root.GetDerivedClassDefinition("Pump"));
		}

		[Fact]
		public void StylesAndTagsOfClassesWithObjectsAreInUse()
		{
			PlantDatabase database = TestData.PlantDatabase(TestData.DataLinks(TestData.Copy("Source.dcf")));

			Assert.True(database.IsSymbolLineInUse("GateValveStyle"));
			Assert.True(database.IsTagInUse("ValveTag"));
			Assert.False(database.IsTagInUse("OtherTag"));
		}

		[Fact]
		public void RemovingAClassRemovesItsSubtreeForGood()
		{
			string file = TestData.Copy("Source.dcf");
			DataLinksManager dataLinks = TestData.DataLinks(file);
			PlantDatabase database = TestData.PlantDatabase(dataLinks);

			// Removing Valves also removes its derived GateValve; other classes and their
			// properties stay.
			database.RemoveClassDefinition(database.GetRootClassDefinition().GetDerivedClassDefinition("Valves"));
			dataLinks.AcceptMetadataChanges();

			PlantDatabase reloaded = TestData.PlantDatabase(TestData.DataLinks(file));
			Assert.False(reloaded.IsClassDefined("Valves"));
			Assert.False(reloaded.IsClassDefined("GateValve"));
			Assert.True(reloaded.IsClassPropertyDefined("Equipment", "Size"));
		}
	}
}
