// Stand-in for the licence server, as a program: `mono LicenseServer.exe [url]` listens on the URL
// (default: the one in addin/PlantSync.config.xml) and refuses every request until it is stopped.
using System;
using System.Threading;

namespace LicenseServer
{
	internal static class Program
	{
		private static void Main(string[] args)
		{
			string url = args.Length > 0 ? args[0] : "http://localhost:48230/";
			using (new Server(url))
			{
				Console.WriteLine($"Licence server stand-in on {url}: refuses every request. Stop it with Ctrl+C.");
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
