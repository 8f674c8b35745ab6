// Stand-in for the CAD host program: it loads the add-in (PlantSync.dll), calls Initialize on its
// IExtensionApplication, creates the ribbon, then reads command names from standard input like the host's
// command line. Each command first raises the document lock event (an add-in may veto it), then its
// [CommandMethod] runs. A ribbon button runs by its id, RIBBON lists the ribbon, OPEN <path of a Project.xml>
// makes that project the current one and CLOSE closes it. At end of input the host raises QuitWillStart and
// calls Terminate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.Windows;
using CoreApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace CadHost
{
	internal static class Program
	{
		// Main runs on an STA thread, and so do the commands: they open WinForms dialogs.
		[STAThread]
		private static int Main(string[] args)
		{
			string addinPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlantSync.dll");
			Assembly addin = Assembly.LoadFrom(addinPath);
			Type[] types;
			try
			{
				types = addin.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types.Where(t => t != null).ToArray();
			}

			List<IExtensionApplication> apps = new List<IExtensionApplication>();
			foreach (Type type in types.Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract))
			{
				Run(() => apps.Add((IExtensionApplication)Activator.CreateInstance(type)));
			}
			Dictionary<string, MethodInfo> commands = types.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
				.Where(m => m.GetCustomAttribute<CommandMethodAttribute>() != null)
				.ToDictionary(m => m.GetCustomAttribute<CommandMethodAttribute>().GlobalName, StringComparer.OrdinalIgnoreCase);
			Console.WriteLine($"Loaded {addin.GetName().Name}: extension application(s): {Names(apps.Select(a => a.GetType().FullName))}; commands: {Names(commands.Keys)}");

			apps.ForEach(a => Run(a.Initialize));
			Run(() => ComponentManager.CreateRibbon());

			string line;
			for (Console.Write("Command: "); (line = Console.ReadLine()) != null; Console.Write("Command: "))
			{
				string name = line.Trim();
				if (Console.IsInputRedirected)
				{
					Console.WriteLine(name);
				}
				RibbonButton button = Buttons().FirstOrDefault(b => string.Equals(b.Id, name, StringComparison.OrdinalIgnoreCase));
				if (name.Equals("RIBBON", StringComparison.OrdinalIgnoreCase))
				{
					PrintRibbon();
				}
				else if (name.StartsWith("OPEN ", StringComparison.OrdinalIgnoreCase))
				{
					Run(() => PlantApplication.CurrentProject = PlantProject.LoadProject(name.Substring(5).Trim().Trim('"'), false));
				}
				else if (name.Equals("CLOSE", StringComparison.OrdinalIgnoreCase))
				{
					Run(() => PlantApplication.CurrentProject = null);
				}
				else if (button != null && !button.IsEnabled)
				{
					Console.WriteLine($"The button {button.Id} is disabled.");
				}
				else if (name.Length > 0)
				{
					RunCommand(button != null ? button.Command : name, commands);
				}
			}

			Console.WriteLine();
			Run(CoreApplication.RaiseQuitWillStart);
			apps.ForEach(a => Run(a.Terminate));
			return 0;
		}

		private static string Names(IEnumerable<string> names) => names.Any() ? string.Join(", ", names) : "none";

		private static void RunCommand(string name, Dictionary<string, MethodInfo> commands)
		{
			if (!commands.TryGetValue(name, out MethodInfo method))
			{
				Console.WriteLine($"Unknown command \"{name}\".");
			}
			else if (CoreApplication.DocumentManager.RaiseDocumentLockModeChanged(method.GetCustomAttribute<CommandMethodAttribute>().GlobalName))
			{
				Console.WriteLine($"The command {name} was vetoed.");
			}
			else
			{
				Run(() => method.Invoke(null, null));
			}
		}

		/// <summary>
		/// Runs a call into the add-in; what it throws is printed, the host goes on.
		/// </summary>
		private static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.WriteLine((e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).ToString());
			}
		}

		private static IEnumerable<RibbonButton> Buttons()
		{
			return ComponentManager.Ribbon?.Tabs.SelectMany(t => t.Panels).SelectMany(p => p.Rows).SelectMany(r => r.Buttons) ?? Enumerable.Empty<RibbonButton>();
		}

		private static void PrintRibbon()
		{
			List<RibbonTab> tabs = ComponentManager.Ribbon?.Tabs ?? new List<RibbonTab>();
			if (tabs.Count == 0)
			{
				Console.WriteLine("The ribbon has no tabs.");
			}
			foreach (RibbonTab tab in tabs)
			{
				Console.WriteLine($"Tab {tab.Id} \"{tab.Title}\"");
				foreach (RibbonPanel panel in tab.Panels)
				{
					Console.WriteLine($"  Panel {panel.Id} \"{panel.Title}\"");
					foreach (RibbonButton button in panel.Rows.SelectMany(r => r.Buttons))
					{
						Console.WriteLine($"    Button {button.Id} \"{button.Text}\" runs {button.Command}: {(button.IsEnabled ? "enabled" : "disabled")}");
					}
				}
			}
		}
	}
}
