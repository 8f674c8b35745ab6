// Stand-in for the CAD host program: it loads the add-in (PlantSync.dll), calls Initialize on its
// IExtensionApplication, then reads command names from standard input like the host's command line.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CadHost
{
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			string addinPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlantSync.dll");
			Assembly addin = Assembly.LoadFrom(addinPath);
			Console.WriteLine("Loaded " + addin.GetName().Name);
			string line;
			Console.Write("Command: ");
			while ((line = Console.ReadLine()) != null)
			{
				Console.Write("Command: ");
			}
			Console.WriteLine();
			return 0;
		}
	}
}
