/*
 * Tests that switch on options of the P&ID or 3D class categories, run a presync over the sample
 * source and target, and check the listed items and fields by status. They then call Synchronize
 * and reopen the target to read back class definitions, styles, tag formats and palette data. Item
 * and Field search the presync tree by name and value. EditTargetDataCache rewrites the target's
 * ProcessPower.dcf before Presync, so the presync sees that edit.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.P3dProjectParts;

using FenroNor.BelvoViaCommon;
using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;

using Xunit;

namespace PlantSync.Tests
{
	/// <summary>
	/// The P&amp;ID and 3D classes categories on the sample pair: the class trees of the data caches
	/// (ProcessPower.dcf, Piping.dcf), the styles and tag formats of projSymbolStyle.dwg, the piping
	/// tag formats of Piping.xml and the substitution palettes.
	/// </summary>
	public class ClassesTests
	{
		/// <summary>
		/// xUnit makes a new instance of the class for each test, so each test works on the
		/// TestProjects of its own instance.
		/// </summary>
		private readonly TestProjects _projects = new TestProjects();

		[Fact]
		public void PidClassesListTheDifferencesAndSynchronizeWritesThem()
		{
			ProjectSynchronizer synchronizer = _projects.Presync(c =>
			{
				c.Backup = false;
				// SynchronizeAll is called on all five P&ID sub-options. Compare
				// OptionsSwitchedOffLeaveTheTargetAlone, where only AddMissingItems is set on four
				// of them.
				c.PidClasses.Classes.SynchronizeAll();
				c.PidClasses.Properties.SynchronizeAll();
				c.PidClasses.SymbolsAndLines.SynchronizeAll();
				c.PidClasses.Annotations.SynchronizeAll();
				c.PidClasses.Tags.SynchronizeAll();
			});

			// Single() fails unless the presync holds exactly one category, so only the P&ID
			// classes category may be produced by these options.
			IList<SyncItem> items = synchronizer.SyncCategories.Single().SyncItems;
			// Item searches nested items too; GateValve is looked up only among the children of
			// Valves.
			SyncItem valves = Item(items, "Valves");
			SyncItem gateValve = Item(valves.Items, "GateValve");
			// Valves exists on both sides with differing fields, GateValve is only in the source
			// and Instruments only in the target; removal is offered because SynchronizeAll is on.
			Assert.Equal(SyncStatus.Modified, valves.Status);
			Assert.Equal(SyncStatus.New, gateValve.Status);
			Assert.Equal(SyncStatus.Deleted, Item(items, "Instruments").Status);
			// The tag format name and the tag itself are both listed under the name ValveTag, one
			// as TagFormatNameText and the other as TagText.
			Assert.Equal(SyncStatus.Modified, Field(valves, PlantToolsResources.TagFormatNameText, "ValveTag").Status);
			Assert.Equal(SyncStatus.NotModified, Field(valves, PlantToolsResources.DisplayNameText, "Valves").Status);
			Assert.Equal(SyncStatus.New, Field(valves, PlantToolsResources.PropertyText, "Rating").Status);
			// Size is listed under a field name with a leading "*". Its change is checked on its
			// DefaultValue subfield, not on the field's own status.
			Assert.Equal(SyncStatus.Modified, Field(valves, "*" + PlantToolsResources.PropertyText, "Size").SubFields.Single(f => f.Name == PlantToolsResources.DefaultValueText).Status);
			Assert.Equal(SyncStatus.New, Field(valves, PlantToolsResources.AnnotationText, "Valve Label").Status);
			Assert.Equal(SyncStatus.Modified, Field(valves, PlantToolsResources.TagText, "ValveTag").Status);
			Assert.Equal(SyncStatus.New, Field(gateValve, PlantToolsResources.SymbolText, "GateValveStyle").Status);
			// The palette image string is compared as it stands, here and again in the target at
			// the end of the test.
			Assert.Equal(SyncStatus.New, Field(gateValve, PlantToolsResources.SubstitutionPaletteImage, "R0FURVZBTFZF").Status);

			// Synchronize must report Success for the single category before the target is read
			// back.
			Assert.Equal(SyncResultType.Success, synchronizer.Synchronize(null, false).CategoriesResults.Single().ResultType);

			// A new SyncPlantProject reads the target again, so the asserts below check what was
			// written, not the synchronizer's own objects.
			SyncPlantProject target = new SyncPlantProject(_projects.Target);
			IClassDefinition root = target.GetRootClassDefinition();
			IClassDefinition tgtValves = root.GetDerivedClassDefinition("Valves");
			Assert.Equal("ValveTag", tgtValves.TagFormatName);
			// Rating, new in the source, arrives with the display name "Pressure Rating".
			Assert.Equal("Pressure Rating", tgtValves.GetProperty("Rating").DisplayName);
			// The default value "4" comes from the source; the target's own value is empty, as
			// OptionsSwitchedOffLeaveTheTargetAlone shows.
			Assert.Equal("4", tgtValves.GetProperty("Size").DefaultValue);
			Assert.Equal("GateValveStyle", root.GetDerivedClassDefinition("GateValve").GraphicalStyleName);
			Assert.True(root.GetDerivedClassDefinition("GateValve").HasProperty("Operator"));
			// Instruments, listed as Deleted above, is gone from the target.
			Assert.Null(root.GetDerivedClassDefinition("Instruments"));
			Assert.Equal("1", StyleTagUtils.GetStyleDBObject(target.SymbolStyleDb, StyleType.Symbol, "GateValveStyle").Color.ColorNameForDisplay);
			Assert.Equal(new[] { "Valve Label" }, target.GetClassAnnotationNames("Valves").Cast<string>());
			// The tag format string is now "V-{Number}"; with overwriting off it stays
			// "VLV-{Number}".
			Assert.Equal("V-{Number}", StyleTagUtils.GetTagFormat(target.SymbolStyleDb, "ValveTag").FormatString);
			Assert.Equal("R0FURVZBTFZF", target.GetSubstitutionPaletteImageData("Valves", "GateValve"));

			// The root class is not compared: its annotation style keeps the target's values.
			Assert.Equal("3", StyleTagUtils.GetStyleDBObject(target.SymbolStyleDb, StyleType.Annotation, "Tag Annotation").Color.ColorNameForDisplay);
		}

		/// <summary>
		/// Same flow for the piping class tree, which is read through GetRootPipingClassDefinition
		/// rather than the P&amp;ID root.
		/// </summary>
		[Fact]
		public void P3DClassesListTheDifferencesAndSynchronizeWritesThem()
		{
			ProjectSynchronizer synchronizer = _projects.Presync(c =>
			{
				c.Backup = false;
				c.P3dClasses.Classes.SynchronizeAll();
				c.P3dClasses.Properties.SynchronizeAll();
				c.P3dClasses.Annotations.SynchronizeAll();
				c.P3dClasses.Tags.SynchronizeAll();
			});

			SyncItem pipe = Item(synchronizer.SyncCategories.Single().SyncItems, "Pipe");
			Assert.Equal(SyncStatus.Modified, pipe.Status);
			Assert.Equal(SyncStatus.Modified, Field(pipe, PlantToolsResources.AnnotationStyleNameText, "Pipe Label").Status);
			// The tag format name is the same on both sides, yet the Tag field below is Modified:
			// the format behind the name differs.
			Assert.Equal(SyncStatus.NotModified, Field(pipe, PlantToolsResources.TagFormatNameText, "Pipe").Status);
			Assert.Equal(SyncStatus.Modified, Field(pipe, PlantToolsResources.PropertyText, "Size").Status);
			Assert.Equal(SyncStatus.New, Field(pipe, PlantToolsResources.PropertyText, "Schedule").Status);
			// Insulation and Pipe Note exist only in the target, so they are offered for removal.
			Assert.Equal(SyncStatus.Deleted, Field(pipe, PlantToolsResources.PropertyText, "Insulation").Status);
			Assert.Equal(SyncStatus.Modified, Field(pipe, PlantToolsResources.AnnotationText, "Pipe Label").Status);
			Assert.Equal(SyncStatus.Deleted, Field(pipe, PlantToolsResources.AnnotationText, "Pipe Note").Status);
			Assert.Equal(SyncStatus.Modified, Field(pipe, PlantToolsResources.TagText, "Pipe").Status);

			Assert.Equal(SyncResultType.Success, synchronizer.Synchronize(null, false).CategoriesResults.Single().ResultType);

			SyncPlantProject target = new SyncPlantProject(_projects.Target);
			IClassDefinition tgtPipe = target.GetRootPipingClassDefinition().GetDerivedClassDefinition("Pipe");
			Assert.Equal("Pipe Label", tgtPipe.AnnotationStyleName);
			Assert.Equal("Nominal size", tgtPipe.GetProperty("Size").Description);
			Assert.True(tgtPipe.HasProperty("Schedule"));
			Assert.False(tgtPipe.HasProperty("Insulation"));
			Assert.Equal(new[] { "Pipe Label" }, target.GetClass3DAnnotationNames("Pipe").Cast<string>());
			Assert.Equal("2", StyleTagUtils.GetStyleDBObject(target.SymbolStyleDbp3d, StyleType.P3DAnnotation, "Pipe Label").Color.ColorNameForDisplay);
			((PipingProject)target.P3DProjectPart).GetTagFormat("Pipe", out string format, out string isCustom);
			// GetTagFormat returns through out parameters. They are compared as one tuple so that
			// a failure shows both values.
			Assert.Equal(("Area-Service-Number", "true"), (format, isCustom));

			// The P&ID classes stay as they were.
			Assert.Equal("TargetValveTag", target.GetRootClassDefinition().GetDerivedClassDefinition("Valves").TagFormatName);
		}

		/// <summary>
		/// Only AddMissingItems is set; removal and overwriting stay off for every sub-option.
		/// </summary>
		[Fact]
		public void OptionsSwitchedOffLeaveTheTargetAlone()
		{
			ProjectSynchronizer synchronizer = _projects.Presync(c =>
			{
				c.Backup = false;
				c.PidClasses.Classes.AddMissingItems = true;
				c.PidClasses.Properties.AddMissingItems = true;
				c.PidClasses.SymbolsAndLines.AddMissingItems = true;
				c.PidClasses.Tags.AddMissingItems = true;
			});

			IList<SyncItem> items = synchronizer.SyncCategories.Single().SyncItems;
			// With overwriting off, the differing tag format name is not listed at all, rather
			// than listed as NotModified.
			Assert.DoesNotContain(Item(items, "Valves").Fields, f => f.Name == PlantToolsResources.TagFormatNameText);
			// Size's default value difference gives no subfield.
			Assert.Empty(Field(Item(items, "Valves"), "*" + PlantToolsResources.PropertyText, "Size").SubFields);
			// Instruments, Deleted when removal is on, is NotModified here.
			Assert.Equal(SyncStatus.NotModified, Item(items, "Instruments").Status);
			Assert.Equal(SyncStatus.NotModified, Field(Item(items, "Valves"), PlantToolsResources.TagText, "ValveTag").Status);

			synchronizer.Synchronize(null, false);

			SyncPlantProject target = new SyncPlantProject(_projects.Target);
			IClassDefinition root = target.GetRootClassDefinition();
			Assert.Equal("TargetValveTag", root.GetDerivedClassDefinition("Valves").TagFormatName);
			Assert.Equal(string.Empty, root.GetDerivedClassDefinition("Valves").GetProperty("Size").DefaultValue);
			Assert.NotNull(root.GetDerivedClassDefinition("Instruments"));
			Assert.Equal("VLV-{Number}", StyleTagUtils.GetTagFormat(target.SymbolStyleDb, "ValveTag").FormatString);
			// GateValve is still added, because adding missing items was on.
			Assert.NotNull(root.GetDerivedClassDefinition("GateValve"));
		}

		/// <summary>
		/// Only OverwriteBlocks is set, on the 3D annotations.
		/// </summary>
		[Fact]
		public void OverwritingOnlyTheBlocksKeepsTheStylesValues()
		{
			ProjectSynchronizer synchronizer = _projects.Presync(c =>
			{
				c.Backup = false;
				c.P3dClasses.Annotations.OverwriteBlocks = true;
			});

			synchronizer.Synchronize(null, false);

			Database drawing = new SyncPlantProject(_projects.Target).SymbolStyleDbp3d;
			DBObject label = StyleTagUtils.GetStyleDBObject(drawing, StyleType.P3DAnnotation, "Pipe Label");
			// The colour stays the target's "5"; the full 3D synchronization above gives "2".
			Assert.Equal(("PipeLabelBlock", "5"), (label.Values["Block"], label.Values["Color"]));
			// Pipe Note exists only in the target and is not removed, since removal was off.
			Assert.NotNull(StyleTagUtils.GetStyleDBObject(drawing, StyleType.P3DAnnotation, "Pipe Note"));
		}

		/// <summary>
		/// Each row rebuilds the target's Instruments table so that a class is in use: by its own
		/// row; by a row of the derived Analyzers table; or, for HandValves, by an Instruments row
		/// whose BodyType names its derived class BallValve. The class must be listed NotModified
		/// with the ClassInUse warning and must survive Synchronize.
		/// </summary>
		[Theory]
		[InlineData("Instruments", "<Table Name='Instruments' Base='EngineeringItems'><Row Tag='I-1' /></Table>")]
		[InlineData("Instruments", "<Table Name='Instruments' Base='EngineeringItems' /><Table Name='Analyzers' Base='Instruments'><Row Tag='A-1' /></Table>")]
		[InlineData("HandValves", "<Table Name='HandValves' Base='EngineeringItems' /><Table Name='BallValve' Base='HandValves' /><Table Name='Instruments' Base='EngineeringItems'><Row BodyType='BallValve' /></Table>")]
		public void AClassInUseInTheTargetIsNotRemoved(string className, string tables)
		{
			EditTargetDataCache(dcf =>
			{
				// Every Instruments table is removed first, so the rows below add exactly one
				// Instruments table.
				dcf.Root.Elements("Table").Where(t => (string)t.Attribute("Name") == "Instruments").Remove();
				// The fragment may hold several sibling tables. It is wrapped in one Tables
				// element to parse, and only its children are added to the root.
				dcf.Root.Add(XElement.Parse("<Tables>" + tables + "</Tables>").Elements());
			});
			ProjectSynchronizer synchronizer = _projects.Presync(c =>
			{
				c.Backup = false;
				c.PidClasses.Classes.SynchronizeAll();
			});

			SyncItem item = Item(synchronizer.SyncCategories.Single().SyncItems, className);
			Assert.Equal((SyncStatus.NotModified, PlantToolsResources.ClassInUse), (item.Status, item.Warning));

			synchronizer.Synchronize(null, false);

			Assert.NotNull(new SyncPlantProject(_projects.Target).GetRootClassDefinition().GetDerivedClassDefinition(className));
		}

		/// <summary>
		/// The target's Valves table gets a Rating column of type System.Int32 marked as a pick
		/// list. A Rating property of another type is then expected to be replaced, not
		/// overwritten.
		/// </summary>
		[Fact]
		public void APropertyOfAnotherTypeIsReplacedWithAWarning()
		{
			EditTargetDataCache(dcf => dcf.Root.Elements("Table").Single(t => (string)t.Attribute("Name") == "Valves")
				.Add(XElement.Parse("<Column Name='Rating' Type='System.Int32' Length='4'><Attribute Name='TYPE' Value='PnPPickListType' /></Column>")));
			ProjectSynchronizer synchronizer = _projects.Presync(c =>
			{
				c.Backup = false;
				c.PidClasses.Properties.SynchronizeAll();
			});

			SyncItem valves = Item(synchronizer.SyncCategories.Single().SyncItems, "Valves");
			// A field matches if Rating is on either side, so both the removed and the added
			// property are caught.
			SyncItemField[] rating = valves.Fields.Where(f => f.Name == PlantToolsResources.PropertyText && (f.NewValue == "Rating" || f.ActualValue == "Rating")).ToArray();
			// The target's property is listed as Deleted first, then the source's as New.
			Assert.Equal(new[] { SyncStatus.Deleted, SyncStatus.New }, rating.Select(f => f.Status).ToArray());
			// Both halves carry the DifferentPropertyType2 warning and neither has a checkbox.
			Assert.All(rating, f => Assert.Equal((PlantToolsResources.DifferentPropertyType2, false), (f.Warning, f.HasCheckBox)));

			synchronizer.Synchronize(null, false);

			IClassPropertyDefinition property = new SyncPlantProject(_projects.Target).GetRootClassDefinition().GetDerivedClassDefinition("Valves").GetProperty("Rating");
			// After Synchronize, Rating has an empty property type and the display name "Pressure
			// Rating".
			Assert.Equal((string.Empty, "Pressure Rating"), (property.PropertyType, property.DisplayName));
		}

		/// <summary>
		/// The edit is applied in memory and saved over the same file, so it must run before
		/// Presync to be seen.
		/// </summary>
		private void EditTargetDataCache(System.Action<XDocument> edit)
		{
			string file = Path.Combine(_projects.TargetFolder, "ProcessPower.dcf");
			XDocument dcf = XDocument.Load(file);
			edit(dcf);
			dcf.Save(file);
		}

		/// <summary>
		/// Each item either matches itself or yields the first match in its subtree; FirstOrDefault
		/// keeps the first non-null result, giving a depth-first search with parents before
		/// children. For example, searching [Valves{GateValve}] for GateValve returns the child of
		/// Valves. The result is null if nothing matches.
		/// </summary>
		private static SyncItem Item(IEnumerable<SyncItem> items, string name) =>
			items.Select(i => i.Name == name ? i : Item(i.Items, name)).FirstOrDefault(i => i != null);

		/// <summary>
		/// Single() throws when no field, or more than one field, has that name with the value as
		/// its new or current value.
		/// </summary>
		private static SyncItemField Field(SyncItem item, string name, string value) =>
			item.Fields.Single(f => f.Name == name && (f.NewValue == value || f.ActualValue == value));
	}
}
