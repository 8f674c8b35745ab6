using System;
using System.IO;
using System.Reflection;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;

using FenroNor.BelvoVia.Database;
using FenroNor.BelvoViaCommon;

namespace PlantSync.Tests
{
	/// <summary>
	/// The data files of Data/, copied to a folder of their own for each test.
	/// </summary>
	internal static class TestData
	{
		public static string Copy(string name)
		{
			string folder = Path.Combine(Path.GetTempPath(), "PlantSync.Tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, name);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name), path);
			return path;
		}

		/// <summary>
		/// The data link of a project part over its data cache file, as the project part makes it.
		/// </summary>
		public static DataLinksManager DataLinks(string dataCacheFile) =>
			(DataLinksManager)Activator.CreateInstance(typeof(DataLinksManager), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { dataCacheFile }, null);

		public static PlantDatabase PlantDatabase(DataLinksManager dataLinks) => new PlantDatabase(dataLinks.GetPnPDatabase(), StandardType.Undefined, null, "PnId");

		public static IClassDefinition Root(string dataCacheFile) => PlantDatabase(DataLinks(dataCacheFile)).GetRootClassDefinition();

		public static Database Drawing(string file)
		{
			Database db = new Database(false, true);
			db.ReadDwgFile(file, FileShare.ReadWrite, false, null);
			return db;
		}
	}
}
