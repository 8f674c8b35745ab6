/*
 * Calls library entry points directly: the misc-file and PET-guid events, special column creation
 * on a plant database table, and the help viewer. Handlers are detached from the static events in
 * finally. The column test reloads the saved file, so its asserts read what was stored. The help
 * tests look at the application's open forms to see whether a viewer window appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;

using FenroNor.BelvoVia.Project;
using FenroNor.PlantSync;
using FenroNor.PlantToolResources.Resources;
using Xunit;

using BelvoViaTools = FenroNor.BelvoVia.BelvoVia;

namespace PlantSync.Tests
{
	/// <summary>
	/// Library calls that no form of the add-in reaches.
	/// </summary>
	public class LibraryTests
	{
		[Fact]
		public void TheMiscAndPetGuidEventsCarryTheirArguments()
		{
			var raised = new List<FilesInMiscEventArgs>();
			PETGuidEventArgs petGuid = null;
			BelvoViaTools.FilesInMiscEventHandler onFiles = (s, e) => raised.Add(e);
			BelvoViaTools.PETGuidEventHandler onPetGuid = (s, e) => petGuid = e;
			BelvoViaTools.FilesInMiscEvent += onFiles;
			BelvoViaTools.PETGuidEvent += onPetGuid;
			try
			{
				var args = new PETGuidEventArgs();
				BelvoViaTools.RaisePETGuidEvent(null);
				BelvoViaTools.RaisePETGuidEvent(args);
				// The whitespace-only name here and the empty list below raise nothing: the
				// collection assertion expects exactly two events, the one-file add and the
				// two-file remove.
				BelvoViaTools.RaiseAddFilesInMiscEvent(" ");
				BelvoViaTools.RaiseAddFilesInMiscEvent(@"C:\P\a.dwg");
				BelvoViaTools.RaiseRemoveFilesFromMiscEvent(new List<string>());
				BelvoViaTools.RaiseRemoveFilesFromMiscEvent(new List<string> { @"C:\P\a.dwg", @"C:\P\b.dwg" });

				Assert.Same(args, petGuid);
				Assert.Collection(raised,
					e =>
					{
						Assert.False(e.Remove);
						Assert.Equal(new[] { @"C:\P\a.dwg" }, e.FileNames);
					},
					e =>
					{
						Assert.True(e.Remove);
						Assert.Equal(new[] { @"C:\P\a.dwg", @"C:\P\b.dwg" }, e.FileNames);
					});
			}
			finally
			{
				BelvoViaTools.FilesInMiscEvent -= onFiles;
				BelvoViaTools.PETGuidEvent -= onPetGuid;
			}
		}

		[Fact]
		public void SpecialColumnsAreAddedWithTheirAttributes()
		{
			string file = TestData.Copy("Source.dcf");
			DataLinksManager dataLinks = TestData.DataLinks(file);
			PnPTable equipment = dataLinks.GetPnPDatabase().Tables["Equipment"];
			// Three names cover three cases. PT_ObjectType becomes a hidden 25-character string
			// with a localized display name. PSD_IsSegmentBreaker becomes a non-removable boolean.
			// Any other name becomes a read-only 255-character string with no hidden flag.
			BelvoViaTools.CreateSpecialColumn(equipment, "PT_ObjectType");
			BelvoViaTools.CreateSpecialColumn(equipment, "PSD_IsSegmentBreaker");
			BelvoViaTools.CreateSpecialColumn(equipment, "PT_Other");
			// Commits the new columns, so the reload below reads them from the file.
			dataLinks.AcceptMetadataChanges();

			// Opens the file again rather than reading the in-memory table, so the asserts cover
			// what was saved.
			PnPTable saved = TestData.DataLinks(file).GetPnPDatabase().Tables["Equipment"];
			Assert.Equal(new[] { "PT_ObjectType", "PSD_IsSegmentBreaker", "PT_Other" }, saved.Columns.Select(c => c.Name));
			Assert.Equal((typeof(string), 25), (saved.Columns["PT_ObjectType"].Type, saved.Columns["PT_ObjectType"].Length));
			Assert.Equal(PlantToolsResources.PT_ObjectTypeProperty_DisplayText, saved.GetColumnAttribute("PT_ObjectType", "DISPLAYNAME"));
			Assert.Equal("TRUE", saved.GetColumnAttribute("PT_ObjectType", "ISHIDDEN"));
			Assert.Equal(typeof(bool), saved.Columns["PSD_IsSegmentBreaker"].Type);
			Assert.Equal("PnPBooleanType", saved.GetColumnAttribute("PSD_IsSegmentBreaker", "TYPE"));
			Assert.Equal("FALSE", saved.GetColumnAttribute("PSD_IsSegmentBreaker", "ISREMOVABLE"));
			Assert.Equal(255, saved.Columns["PT_Other"].Length);
			Assert.Null(saved.GetColumnAttribute("PT_Other", "ISHIDDEN"));
			Assert.Equal("TRUE", saved.GetColumnAttribute("PT_Other", "ISREADONLY"));
		}

		[Fact]
		public void HelpOpensInTheHelpViewer()
		{
			// The page gets a unique name, so repeated runs do not collide on the same file.
			string page = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
			File.WriteAllText(page, "<html><body>Help</body></html>");
			Manager.Instance.ShowHelp(new Uri(page).AbsoluteUri);

			// The viewer is found by its caption; Single also fails if an earlier viewer with the
			// same caption is still open.
			Form viewer = Application.OpenForms.Cast<Form>().Single(f => f.Text == PlantToolsResources.HelpText);
			Assert.IsType<WebBrowser>(viewer.Controls.Cast<Control>().Single());
			// ShowHelp leaves the window open, so the test closes and disposes it itself.
			viewer.Close();
			viewer.Dispose();
			File.Delete(page);
		}

		/// <summary>
		/// An address that neither the help viewer nor the shell can open: both failures stay inside
		/// ShowHelp, and no window is left. (An address that the shell opens would start a browser.)
		/// </summary>
		[Fact]
		public void HelpThatNothingCanOpenIsDropped()
		{
			int windows = Application.OpenForms.Count;
			Manager.Instance.ShowHelp(string.Empty);
			Assert.Equal(windows, Application.OpenForms.Count);
		}
	}
}
