using System;
using System.IO;
using System.Linq;
using System.Reflection;

using log4net;
using log4net.Repository;

namespace FenroNor.PlantToolLogger
{
	/// <summary>
	/// The add-in's log4net repository and logger. The repository is named after the add-in
	/// assembly; until PlantSyncExtApp.Initialize configures it, what is logged goes nowhere.
	/// </summary>
	public static class LogHelper
	{
		#region --- Private Definitions ---

		private const string RepositoryName = "PlantSync";
		private static readonly object _lock = new object();
		private static ILog _log;

		#endregion

		#region --- Methods ---

		/// <summary>
		/// Creates (or returns) the repository that PlantSync.log4net.xml configures; the log
		/// folder of that file ("%property{TempFolder}") is the user's temp folder.
		/// </summary>
		public static ILoggerRepository CreateRepository(Assembly assembly)
		{
			GlobalContext.Properties["TempFolder"] = Path.GetTempPath();
			return GetOrCreateRepository();
		}

		/// <summary>
		/// The add-in's logger.
		/// </summary>
		public static ILog Log()
		{
			if (_log == null)
			{
				_log = LogManager.GetLogger(GetOrCreateRepository().Name, RepositoryName);
			}
			return _log;
		}

		private static ILoggerRepository GetOrCreateRepository()
		{
			lock (_lock)
			{
				ILoggerRepository repository = LogManager.GetAllRepositories().FirstOrDefault(r => r.Name == RepositoryName);
				return repository ?? LogManager.CreateRepository(RepositoryName);
			}
		}

		#endregion
	}
}
