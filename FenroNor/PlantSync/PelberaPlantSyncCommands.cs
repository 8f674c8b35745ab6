/*
 * Defines AutoCAD commands for PlantSync and, through reflection, lists their names for the
 * unlicensed case. PelberaPS opens the manager's main form modally, then logs and shows any
 * exception it raises. PelberaPSPlantProjectSetup opens the project setup dialog for the PlantSync
 * module and disposes it afterwards. GetACPCommandsList scans this class's public static methods
 * for command attributes and caches the upper-cased names in a static list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Autodesk.AutoCAD.Runtime;

using log4net;

using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantSync;

namespace FenroNor.PlantSync
{
	using FenroNor.PlantProjectSetup.PlantProjectSetup;
	public class PelberaPlantSyncCommands
	{
		#region --- Private Definitions ---

		public static List<string> _acpCommandsList;

		#endregion

		#region --- Properties ---

		private static ILog Log { get { return LogHelper.Log(); } }

		#endregion

		/// <summary>
		/// start of the plant project synchronization
		/// </summary>
		[CommandMethod("PelberaPS")]
		public static void PelberaPlantSyncMethod()
		{
			// Any exception from building or showing the form is logged and reported through
			// GenericDialog with the code 771 instead of propagating to AutoCAD.
			try
			{
				// show setup dialog ...
				Manager.Instance.GetMainForm().ShowDialog();
			}
			catch (Exception e)
			{ 
				Log.Error("[PelberaPlantSyncMethod] - caught away exception", e);

				GenericDialog.ShowError(771, PlantToolsResources.ErrorText, e.Message, e);
			}
		}

		/// <summary>
		/// start of the plant project synchronization confi dialog
		/// </summary>
		[CommandMethod("PelberaPSPlantProjectSetup", CommandFlags.Session | CommandFlags.NoHistory | CommandFlags.NoUndoMarker)]
		public static void PSPlantProjectSetup()
		{
			// using statement makes sure any instances are properly disposed 
			using (PlantProjectSetup plantProjectSetup = new PlantProjectSetup(ModuleKey.PlantSync, PlantToolsResources.ApplicationIconPS))
			{
				plantProjectSetup.ShowDialog();
			}
		}

		#region --- Gettings ---

		/// <summary>
		/// Returns null when the license is valid; otherwise returns the cached names of commands
		/// not in commandsAlwaysAvailable. The cache is filled on the first unlicensed call and
		/// never rebuilt, so a different commandsAlwaysAvailable on a later call has no effect. If
		/// every command is always available, the list stays null and the scan repeats on each
		/// call.
		/// </summary>
		public static List<string> GetACPCommandsList(List<string> commandsAlwaysAvailable, bool isValidLicense)
		{
			if (isValidLicense)
			{
				return null;
			}

			if (_acpCommandsList == null)
			{
				MethodInfo[] methods = typeof(PelberaPlantSyncCommands).GetMethods(BindingFlags.Static | BindingFlags.Public);

				foreach (MethodInfo method in methods)
				{
					foreach (CustomAttributeData attributes in method.CustomAttributes)
					{
						// Matched by type name only, so any attribute class named
						// CommandMethodAttribute counts.
						if (attributes.AttributeType.Name.Equals("CommandMethodAttribute"))
						{
							IList<CustomAttributeTypedArgument> argns = attributes.ConstructorArguments;
							if (argns.Count > 0)
							{
								// The first constructor argument is the global command name, e.g.
								// "PelberaPS".
								CustomAttributeTypedArgument arg = argns[0];

								string cmd = arg.Value.ToString();
								// The always-available check uses the name as written and is
								// case-sensitive; upper-casing happens afterwards, so "PelberaPS"
								// is stored as "PELBERAPS".
								if (!string.IsNullOrEmpty(cmd) && !commandsAlwaysAvailable.Contains(cmd))
								{
									string cmdToAdd = cmd.ToUpper();
									{
										if (_acpCommandsList == null)
										{
											_acpCommandsList = new List<string>();
										}

										if (!_acpCommandsList.Contains(cmdToAdd))
										{
											_acpCommandsList.Add(cmdToAdd);
										}
									}
								}
							}
						}
					}
				}
			}

			return _acpCommandsList;
		}
		#endregion
	}
}
