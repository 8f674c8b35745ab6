// Stand-in for the CAD host's data links (Autodesk.ProcessPower.DataLinks): a plain stand-in, not a database.
namespace Autodesk.ProcessPower.DataLinks
{
	/// <summary>
	/// The data link of one project part; it hands out the part's class database, kept in the
	/// part's data cache file.
	/// </summary>
	public class DataLinksManager
	{
		private readonly string _dataCacheFile;

		internal DataLinksManager(string dataCacheFile)
		{
			_dataCacheFile = dataCacheFile;
		}
	}
}
