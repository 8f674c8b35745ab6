/*
 * Loads drawings from per-test copies of data files and checks three things. A copied symbol style
 * brings its values, layer and linetype into the target. A sync run without overwriting keeps the
 * target's own values. A removed tag stays gone after the drawing is saved and read back.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.Styles;

using FenroNor.BelvoViaCommon;

using Xunit;

namespace PlantSync.Tests
{
	public class StyleTagUtilsTests
	{
		[Fact]
		public void ACopiedStyleCarriesItsValuesLayerAndLinetype()
		{
			// Each Copy call uses its own folder, so changes to one drawing never reach another
			// test.
			Database source = TestData.Drawing(TestData.Copy("Source.style.xml"));
			Database target = TestData.Drawing(TestData.Copy("Target.style.xml"));

			StyleTagUtils.CopyStyle("GateValveStyle", StyleType.Symbol, source, target);

			// The layer and linetype ids are looked up in the target, so those records must exist
			// there after the copy.
			AssetStyle copied = (AssetStyle)StyleTagUtils.GetStyleDBObject(target, StyleType.Symbol, "GateValveStyle");
			Assert.Equal("1", copied.Color.ColorNameForDisplay);
			Assert.Equal(25, copied.LineWeight);
			Assert.Equal(2.0, copied.ScaleFactor);
			Assert.Equal("Valves", ((LayerTableRecord)StyleTagUtils.GetDBObject(target, copied.LayerId)).Name);
			Assert.Equal("DASHED", ((LinetypeTableRecord)StyleTagUtils.GetDBObject(target, copied.LinetypeId)).Name);
			// The copied style is also listed among the symbol names of the "GateValve" class.
			Assert.True(StyleTagUtils.GetClassSymbolNames(target, "GateValve").Contains("GateValveStyle"));
		}

		[Fact]
		public void ASyncWithoutOverwriteLeavesTheTargetsValues()
		{
			Database source = TestData.Drawing(TestData.Copy("Source.style.xml"));
			Database target = TestData.Drawing(TestData.Copy("Target.style.xml"));

			// Both flags are false, matching the test's no-overwrite case.
			StyleTagUtils.SyncStyle("Tag Annotation", StyleType.Annotation, source, target, false, false);

			// "3" is the target's own colour, left unchanged by the sync.
			Assert.Equal("3", StyleTagUtils.GetStyleDBObject(target, StyleType.Annotation, "Tag Annotation").Color.ColorNameForDisplay);
		}

		[Fact]
		public void ARemovedTagIsGoneAfterSavingAndReloading()
		{
			string file = TestData.Copy("Target.style.xml");
			Database drawing = TestData.Drawing(file);

			StyleTagUtils.RemoveTag(drawing, "ValveTag");
			// Saving over the copied file and reading it again shows the removal is stored, not
			// just held in memory.
			drawing.SaveAs(file, false, DwgVersion.Current, drawing.SecurityParameters);

			Database reloaded = TestData.Drawing(file);
			Assert.Null(StyleTagUtils.GetTagFormat(reloaded, "ValveTag"));
			// Removing the tag also leaves the "Valves" class with no tag names.
			Assert.Empty(StyleTagUtils.GetClassTagNames(reloaded, "Valves"));
		}
	}
}
