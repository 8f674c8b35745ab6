// Stand-in for the CAD host's tag formats (Autodesk.ProcessPower.TagFormats): a plain stand-in. A tag
// format is an object of the symbol-and-style drawing's store (Autodesk.AutoCAD.DatabaseServices) with
// the values "Name", "Class" (the class it belongs to), "Description", "FlagValue" and "FormatString".
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.TagFormats
{
	public class TagFormat : DBObject
	{
		public string Description => Get("Description") ?? string.Empty;

		public int FlagValue => GetInt("FlagValue");

		public string FormatString => Get("FormatString") ?? string.Empty;
	}
}
