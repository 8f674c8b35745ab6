using System.IO;

using Autodesk.ProcessPower.DataObjects;

namespace FenroNor.BelvoVia.Project
{
	/// <summary>
	/// Helpers for plant projects.
	/// </summary>
	public static class PlantProject_
	{
		/// <summary>
		/// True when the project part's database link (in its data cache file) is an SQL Server link
		/// with SQL Server authentication that does not store both user and password. The outs carry
		/// what the link stores (null for what it does not).
		/// </summary>
		public static bool DatabaseNeedsCredentials(string dataCacheFile, out string user, out string password)
		{
			user = null;
			password = null;
			if (!File.Exists(dataCacheFile))
			{
				return false;
			}

			PnPDatabaseLink link = PnPDatabaseLink.FromXmlFile(dataCacheFile);
			if (link.GetParameter("Initial Catalog") == null || link.GetParameter("Integrated Security") as bool? == true)
			{
				return false;
			}

			user = link.GetParameter("User ID") as string;
			password = link.GetParameter("Password") as string;
			return user == null || password == null;
		}
	}
}
