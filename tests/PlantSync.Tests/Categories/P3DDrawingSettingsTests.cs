using System;
using System.IO;
using System.Linq;
using System.Xml;

using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;

using Xunit;

using Res = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace PlantSync.Tests
{
	/// <summary>
	/// The 3D drawing settings categories on the sample pair: presync, synchronize, reload.
	/// </summary>
	public class P3DDrawingSettingsTests
	{
		private readonly TestProjects _projects = new TestProjects();

		[Fact]
		public void ExportImportMapsAreOverwrittenRemovedAndAdded()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DExportImportSettings.SynchronizeAll());

			Assert.Equal(new[] { "3D Common:Modified", "3D Import:Deleted", "3D Export:New" }, Fields(Root(synchronizer)));
			Synchronize(synchronizer);
			Assert.Equal(new[] { "3D Common", "3D Export" }, MapNames(Reload()));
			AssertSameFile(@"ImportExport\P3DCommon.xml");
			AssertSameFile(@"ImportExport\P3DExport.xml");
		}

		[Fact]
		public void LayerAndColorSchemesAreOverwrittenRemovedAndAdded()
		{
			ProjectSynchronizer synchronizer = Presync(c =>
			{
				c.P3DLayerAndColorSettings.General.LayerAndColor = true;
				c.P3DLayerAndColorSettings.General.CurrentSchemes = true;
				c.P3DLayerAndColorSettings.Schemes.SynchronizeAll();
			});

			SyncItem root = Root(synchronizer);
			Assert.Equal(new[] { "True:NotModified", "Default:NotModified" }, Fields(root.Items[0]));
			Assert.Equal(new[] { "Default:Modified", "Old:Deleted", "Service:New" }, Fields(root.Items[1]));
			Synchronize(synchronizer);
			PipingProject target = Reload();
			Assert.Equal(new[] { "Default", "Service" }, target.GetAllSchemes().Cast<string>());
			Assert.Equal("1 Size 2 Service", Scheme(target, "Default", "CS300") + " " + Scheme(target, "Service", "Steam"));
		}

		[Fact]
		public void ViewsAreOverwrittenRemovedAndAdded()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DViews.SynchronizeAll());

			Assert.Equal(new[] { "Pipes:Modified", "Old View:Deleted", "Valves:New" }, Fields(Root(synchronizer)));
			Synchronize(synchronizer);
			var views = Reload().Views;
			Assert.Equal(new[] { "Pipes", "Valves" }, views.Select(v => v.Name));
			Assert.Equal("<Level class=\"Pipe\" />Project", views[0].Levels + views[0].Scope);
		}

		[Fact]
		public void SelectionListsTakeTheSourceEntries()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DSelectionLists.SynchronizeAll());

			var items = synchronizer.SyncCategories.Single().SyncItems;
			Assert.Equal(new[] { "Paint System:Modified", "Old List:Deleted", "Tracing:New" }, items.Select(i => i.Name + ":" + Status(i.Status)));
			Assert.Equal(new[] { "A:Modified", "Z:Deleted", "E:New" }, Fields(items[0]));
			Synchronize(synchronizer);
			PnPPicklistCollection lists = Reload().Picklists;
			Assert.Equal("Alkyd Epoxy", lists["Paint System"]["A"].Description + " " + lists["Paint System"]["E"].Description);
			Assert.False(lists["Paint System"].Contains("Z") || lists.Contains("Old List"));
			Assert.Equal("Electric tracing", lists["Tracing"]["ET"].Description);
		}

		[Fact]
		public void PipingConnectionSettingsTakeTheSourceJointsAndValues()
		{
			ProjectSynchronizer synchronizer = Presync(c =>
			{
				c.P3DPipeConnectionSettings.Joints.SynchronizeAll();
				c.P3DPipeConnectionSettings.PipeSegments.Synchronize = true;
				c.P3DPipeConnectionSettings.WeldGaps.Synchronize = true;
				c.P3DPipeConnectionSettings.WeldDots.Synchronize = true;
				c.P3DPipeConnectionSettings.WaferBolts.Synchronize = true;
			});

			SyncItem root = Root(synchronizer);
			Assert.Equal(new[] { Res.JointSettingsText, Res.PipeSegmentsText, Res.WeldGapsText, Res.WeldDotsText, Res.WaferBoltsText }, root.Items.Select(i => i.Name));
			Assert.Equal(new[] { "Butt Weld:Modified", "Threaded:Deleted", "Socket Weld:New" }, Fields(root.Items[0].Items[0]));
			Assert.Equal(new[] { "Flanged:Modified" }, Fields(root.Items[0].Items[1]));
			Assert.Equal(new[] { "True:NotModified", "3:Modified" }, Fields(root.Items[2]));
			Synchronize(synchronizer);
			Assert.Equal(3, Reload().WeldGapSize);
			AssertSameFile("ConnectorsConfig.xml");
		}

		[Fact]
		public void PnIdObjectMappingIsCopiedWhenItDiffers()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DPnIDObjectMapping.Synchronize = true);

			Assert.Equal(new[] { "PIDTo3dClassMapping:Modified" }, Fields(Root(synchronizer)));
			Synchronize(synchronizer);
			AssertSameFile("PIDTo3dClassMapping.xml");
			Assert.False(Presync(c => c.P3DPnIDObjectMapping.Synchronize = true).HasChanges);
		}

		[Fact]
		public void SpecUpdateSettingsAreCopied()
		{
			ProjectSynchronizer synchronizer = Presync(c => c.P3DSpecUpdateSettings.Synchronize = true);

			Assert.Equal(new[] { "ProjectSetupSpecUpdateSettings:Modified" }, Fields(Root(synchronizer)));
			Synchronize(synchronizer);
			AssertSameFile("ProjectSetupSpecUpdateSettings.xml");
		}

		[Fact]
		public void MiscellaneousSettingsCopyThePipeBendFileAndSpecSheets()
		{
			ProjectSynchronizer synchronizer = Presync(c =>
			{
				c.P3DMiscellaneousSettings.PipeBendDefault.Synchronize = true;
				c.P3DMiscellaneousSettings.SpecSheets.SynchronizeAll();
			});

			SyncItem root = Root(synchronizer);
			Assert.Equal(new[] { "PipeBendDefaultValue.txt:Modified" }, Fields(root.Items[0]));
			Assert.Equal(new[] { "CS150:Modified", "CS600:Deleted", "SS300:New" }, Fields(root.Items[1]));
			Synchronize(synchronizer);
			Assert.Equal(new[] { "CS150", "SS300" }, Reload().SpecSheetNames.Cast<string>().OrderBy(n => n));
			AssertSameFile("PipeBendDefaultValue.txt");
			AssertSameFile(@"Spec Sheets\CS150.pspc");
			AssertSameFile(@"Spec Sheets\SS300.pspx");
		}

		#region Helpers

		private ProjectSynchronizer Presync(Action<SyncConfiguration> configure)
		{
			return _projects.Presync(c =>
			{
				c.Backup = false;
				configure(c);
			});
		}

		private static void Synchronize(ProjectSynchronizer synchronizer)
		{
			ProjectSyncResult result = synchronizer.Synchronize(null, false);
			Assert.Equal(SyncResultType.Success, result.ResultType);
		}

		private static SyncItem Root(ProjectSynchronizer synchronizer) => synchronizer.SyncCategories.Single().SyncItems.Single();

		/// <summary>
		/// Each field as "value:status", the value being the new one, else the current one.
		/// </summary>
		private static string[] Fields(SyncItem item) => item.Fields.Select(f => (f.NewValue ?? f.ActualValue) + ":" + Status(f.Status)).ToArray();

		private static string Status(SyncStatus status) => new[] { "NotModified", "Modified", "New", "Deleted" }[(int)status];

		private PipingProject Reload() => (PipingProject)PlantProject.LoadProject(_projects.Target, false).ProjectParts["Piping"];

		private static string[] MapNames(PipingProject project)
		{
			var names = new System.Collections.Generic.List<string>();
			foreach (var map in project.ImportExportMaps)
			{
				names.Add(map.Name);
			}

			return names.ToArray();
		}

		private static string Scheme(PipingProject project, string scheme, string colorKey)
		{
			string colorBy = null;
			System.Collections.Hashtable colors = null;
			project.GetColorByProp(scheme, ref colorBy);
			project.GetColorSettings(scheme, ref colors);
			return colors[colorKey] + " " + colorBy;
		}

		/// <summary>
		/// The file of the target equals the source's (an XML file by its content, not its layout).
		/// </summary>
		private void AssertSameFile(string relativePath)
		{
			string file = relativePath.Replace('\\', Path.DirectorySeparatorChar);
			Assert.Equal(Content(Path.Combine(_projects.SourceFolder, file)), Content(Path.Combine(_projects.TargetFolder, file)));
		}

		private static string Content(string file)
		{
			if (Path.GetExtension(file) != ".xml")
			{
				return File.ReadAllText(file);
			}

			XmlDocument document = new XmlDocument();
			document.Load(file);
			return document.DocumentElement.OuterXml;
		}

		#endregion
	}
}
