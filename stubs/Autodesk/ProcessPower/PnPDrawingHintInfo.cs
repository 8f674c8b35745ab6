// Stand-in for the CAD host's drawing hint record (Autodesk.ProcessPower.ProjectManager.PnPDrawingHintInfo):
// a plain stand-in; its time stamp is kept in the drawing's store (the TimeStamp of its root element).
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.ProjectManager
{
	public class PnPDrawingHintInfo
	{
		private readonly Database _database;

		public PnPDrawingHintInfo(Transaction trans, Database db)
		{
			_database = db;
		}

		public string TimeStamp
		{
			get { return _database.TimeStamp; }
			set { _database.TimeStamp = value; }
		}
	}
}
