using Autodesk.AutoCAD.ApplicationServices;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.BelvoVia
{
	/// <summary>
	/// Writes to the host's command line.
	/// </summary>
	public static class EditorHelper
	{
		/// <summary>
		/// Writes the message as a line of the active document's command line; without a document it is dropped.
		/// </summary>
		public static void WriteLine(string message)
		{
			Document document = Application.DocumentManager.MdiActiveDocument;
			document?.Editor.WriteMessage(message + "\n");
		}
	}
}
