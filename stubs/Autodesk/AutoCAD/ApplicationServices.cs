// Stand-in for the CAD host's application services (Autodesk.AutoCAD.ApplicationServices and .Core): the host's
// version, modal dialogs, the document lock event that lets an add-in veto a command, the quit event and the
// command line (standard output). Members marked "host's part" are raised or called by the host program.
using System;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.ApplicationServices
{
	public static class Application
	{
		/// <summary>
		/// Shows the form modally over the host.
		/// </summary>
		public static DialogResult ShowModalDialog(Form form) => form.ShowDialog();
	}

	public delegate void DocumentLockModeChangedEventHandler(object sender, DocumentLockModeChangedEventArgs e);

	/// <summary>
	/// Raised before a command locks the document; a handler may veto the command.
	/// </summary>
	public class DocumentLockModeChangedEventArgs
	{
		internal DocumentLockModeChangedEventArgs(string globalCommandName)
		{
			GlobalCommandName = globalCommandName;
		}

		public string GlobalCommandName { get; }

		internal bool IsVetoed { get; private set; }

		public void Veto() => IsVetoed = true;
	}

	/// <summary>
	/// The host's documents; the stand-in has one document, whose editor is the command line.
	/// </summary>
	public class DocumentCollection
	{
		internal DocumentCollection()
		{
		}

		public event DocumentLockModeChangedEventHandler DocumentLockModeChanged;

		public Document MdiActiveDocument { get; } = new Document();

		/// <summary>
		/// The host's part: raised before the host runs the command; true when a handler vetoed it.
		/// </summary>
		public bool RaiseDocumentLockModeChanged(string globalCommandName)
		{
			DocumentLockModeChangedEventArgs e = new DocumentLockModeChangedEventArgs(globalCommandName);
			DocumentLockModeChanged?.Invoke(this, e);
			return e.IsVetoed;
		}
	}

	public class Document
	{
		internal Document()
		{
		}

		public Editor Editor { get; } = new Editor();
	}

	/// <summary>
	/// The host's command line: standard output.
	/// </summary>
	public class Editor
	{
		internal Editor()
		{
		}

		public void WriteMessage(string message) => Console.Write(message);
	}
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
	public static class Application
	{
		/// <summary>
		/// The host's release: 24.3 (2024).
		/// </summary>
		public static Version Version { get; } = new Version(24, 3);

		public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

		public static event EventHandler QuitWillStart;

		/// <summary>
		/// The host's part: raised when the host begins to quit, before the add-ins are terminated.
		/// </summary>
		public static void RaiseQuitWillStart() => QuitWillStart?.Invoke(null, EventArgs.Empty);
	}
}
