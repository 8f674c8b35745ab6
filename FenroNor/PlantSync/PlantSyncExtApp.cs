/*
 * Starts and stops the PlantSync extension inside AutoCAD. Initialize sets the module directory
 * list to the shared general library folder, hooks the assembly resolve and load events,
 * configures log4net from PlantSync.log4net.xml beside this assembly, then marks the API as loaded
 * and initializes the Manager singleton. Quitting AutoCAD clears that flag, and Terminate shuts
 * the Manager down. The resolve handler searches the module directories for missing assemblies by
 * file name. The listing helpers snapshot every assembly in the current AppDomain and write them
 * to a temp log file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows;

using log4net;
using log4net.Repository;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
	public class PlantSyncExtApp : IExtensionApplication
	{
		#region --- Private Definitions ---

		/// <summary>
		/// If this is shared across several ACAP AppDomains, variations of
		/// the name are needed to avoid collision for each AppDomain
		/// </summary>
		private readonly static Mutex _appMutex = new Mutex(true, "PlantSync_7227E0EE-A7B2-404a-96D7-04BAD9168602");

		private static ILoggerRepository _loggingRepository = null;

		private static List<string> _moduleDirectories = null;
		/// <summary>
		/// Maps each loaded assembly's full name to its code base, or to null for dynamic
		/// assemblies; AssemblyLoadEventHandler fills it.
		/// </summary>
		private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();

		/// <summary>
		/// The common application data folder followed by FenroNor, PlantTools, General and
		/// Libraries.
		/// </summary>
		public static string GeneralDllPath = Path.Combine(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "General", "Libraries" });

		/// <summary>
		/// Contains the key = name of loaded DLL, value = AssemblyName
		/// </summary>
		private static Dictionary<string, AssemblyName> _allLoadedDll = new Dictionary<string, AssemblyName>();

		#endregion

		#region --- Properties ---

		private static ILog Log { get { return LogHelper.Log(); } }

		#endregion

		#region --- Methods ---

		public void Initialize() 
		{
			// This must be set before the resolve handler is hooked, because that handler
			// enumerates the list and would throw on null.
			ModuleDirectories = new List<string> { GeneralDllPath };

			AppDomain currentAppDomain = AppDomain.CurrentDomain;
			currentAppDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
			currentAppDomain.AssemblyLoad += new AssemblyLoadEventHandler(AssemblyLoadEventHandler);

			// Log4Net...
			try
			{
				// Failures while setting up logging are swallowed, so the Manager initialization
				// below still runs without configured logging.
				_loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly());
				string logConfigFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "PlantSync.log4net.xml");

				log4net.Config.XmlConfigurator.Configure(_loggingRepository, new FileInfo(logConfigFile));
			}
			catch (Exception) { }

			try
			{
				#region --- Initialize PELBERA ---

				Log.Info("[Base Initialize] - PlantSync ... start");

				// The flag is set before Manager.Initialize, and the quit handler registered next
				// resets it.
				Manager.Instance.IsPlantSyncAPILoaded = true;

				Autodesk.AutoCAD.ApplicationServices.Core.Application.QuitWillStart += OnApplication_QuitWillStart;

				Manager.Instance.Initialize();

				#endregion
				Log.Info("[Base Initialize] - PlantSync ... end");
			}
			catch (Exception ex)
			{
				Log.Error("[Base Initialize] - PlantSync ... error", ex);
			}
		}

		public static List<string> ModuleDirectories
		{
			get { return _moduleDirectories; }
			set { _moduleDirectories = value; }
		}

		internal static void GetAssemblyInformation(AssemblyName assembly = null)
		{
			// Rebuilds the map on each call, keyed by simple name, so when two loaded assemblies
			// share a name, the one enumerated last wins.
			_allLoadedDll = new Dictionary<string, AssemblyName>();

			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				AssemblyName name = a.GetName();
				_allLoadedDll[name.Name] = name;
			}
		}

		/// <summary>
		/// Returns all loaded assemblies (dll)
		/// </summary>
		public static string LoadedAssembliesStr
		{
			get
			{
				// Starts as null and stays null if nothing is listed. A separator is written
				// before the first entry only, and each entry ends with its own separator, so
				// exactly one separator line sits between entries.
				string s = null;
				string separator = new string('-', 80);

				GetAssemblyInformation();

				bool isFirst = true;
				foreach (string name in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
				{
					if (isFirst)
					{
						s += $"{separator}{Environment.NewLine}";
					}

					AssemblyName assembly = _allLoadedDll[name];
					s += $"{name}{Environment.NewLine}    Assembly Version: {assembly.Version}{Environment.NewLine}    Details: {assembly.FullName}{Environment.NewLine}    CodeBase: {assembly.CodeBase}{Environment.NewLine}{separator}{Environment.NewLine}";
					isFirst = false;
				}

				return s;
			}
		}

		public static void LogLoadedAssemlyDefinitions()
		{
			DateTime dateTime = DateTime.Now;
			// The name carries the time to the second, so two calls within the same second write
			// to the same path and StreamWriter overwrites the earlier file.
			string filePath = Path.Combine(Path.GetTempPath(), $"PlantSync_LoadedAssemblies_{dateTime.ToString("yyMMdd_HHmmss")}.log");

			using (StreamWriter sw = new StreamWriter(filePath))
			{
				sw.WriteLine($"PlantSync loaded assemblies {dateTime.ToString()}\n");
				sw.Write(LoadedAssembliesStr);
			}
		}

		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			List<string> moduleDirectoriesRemove = null;

			foreach (string path in ModuleDirectories)
			{
				if (Directory.Exists(path))
				{
					DirectoryInfo dir = new DirectoryInfo(path);
					string dllName = args.Name.Split(new Char[] { ',' })[0] + ".dll";

					// Names are compared case-insensitively. The first match in the first existing
					// directory is loaded, and later directories are not searched.
					FileInfo file = dir.GetFiles().FirstOrDefault(i => i.Name.Equals(dllName, StringComparison.CurrentCultureIgnoreCase));
					if (file == null)
					{
						continue;
					}

					return Assembly.LoadFrom(file.FullName);
				}
				else
				{
					// Missing directories are collected here and removed after the loop, because
					// removing them from ModuleDirectories during the foreach would invalidate the
					// enumerator. Removal happens only when no directory produced a match, since a
					// successful load returns early.
					if (moduleDirectoriesRemove == null)
					{
						moduleDirectoriesRemove = new List<string>();
					}

					moduleDirectoriesRemove.Add(path);
				}
			}

			//remove invalid module directories from list
			if (moduleDirectoriesRemove != null)
			{
				foreach (string path in moduleDirectoriesRemove)
				{
					ModuleDirectories.Remove(path);
				}
			}

			// Returning null tells the runtime this handler could not supply the assembly.
			return null;
		}


		private static void AssemblyLoadEventHandler(Object sender, AssemblyLoadEventArgs args)
		{
			// Reading CodeBase on a dynamic assembly throws, so dynamic assemblies are stored with
			// null.
			_loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.IsDynamic ? null : args.LoadedAssembly.CodeBase;
		}

		public void Terminate()
		{
			try
			{
				// Errors from the Manager shutdown are logged rather than rethrown.
				Manager.Instance.Terminate();
			}
			catch (Exception ex)
			{
				Log.Error("[Terminate]", ex);
			}
		}

		#endregion

		#region --- Events ---

		void OnApplication_QuitWillStart(object sender, EventArgs e)
		{
			// Clears the flag set in Initialize once AutoCAD signals that it is quitting.
			Manager.Instance.IsPlantSyncAPILoaded = false;
		}
		#endregion

	}
  
}
