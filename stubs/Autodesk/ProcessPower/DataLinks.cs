// Stand-in for the CAD host's data links (Autodesk.ProcessPower.DataLinks): a plain stand-in, not a database.
using System.Xml.Linq;

using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.DataLinks
{
	/// <summary>
	/// The data link of one project part; it hands out the part's class database, kept in the
	/// part's data cache file, and writes it back there when the schema changes are accepted.
	/// </summary>
	public class DataLinksManager
	{
		private readonly string _dataCacheFile;
		private PnPDatabase _database;

		internal DataLinksManager(string dataCacheFile)
		{
			_dataCacheFile = dataCacheFile;
		}

		/// <summary>
		/// The part's class database, read from the data cache file on first use; the same one each time.
		/// </summary>
		public PnPDatabase GetPnPDatabase() => _database ?? (_database = new PnPDatabase(_dataCacheFile));

		/// <summary>
		/// Writes the class database, with the changes made to it, back to the data cache file.
		/// </summary>
		public void AcceptMetadataChanges() => _database?.Save();

		/// <summary>
		/// Records the column in the named tag registry (a TagRegistry element of the data cache file).
		/// </summary>
		public void EnlistColumnInTagRegistry(string registryName, string tableName, string columnName)
		{
			GetPnPDatabase().Root.Add(new XElement("TagRegistry", new XAttribute("Name", registryName),
				new XAttribute("Table", tableName), new XAttribute("Column", columnName)));
		}
	}
}
