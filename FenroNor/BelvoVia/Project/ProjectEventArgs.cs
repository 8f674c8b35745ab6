using System;
using System.Collections.Generic;

namespace FenroNor.BelvoVia.Project
{
	/// <summary>
	/// Carries a PET guid back to the PET command (BelvoVia.PETGuidEvent).
	/// </summary>
	public class PETGuidEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Asks to add files to, or remove them from, Misc (BelvoVia.FilesInMiscEvent).
	/// </summary>
	public class FilesInMiscEventArgs : EventArgs
	{
		public FilesInMiscEventArgs(string fileName, bool remove)
			: this(new List<string> { fileName }, remove)
		{
		}

		public FilesInMiscEventArgs(List<string> fileNames, bool remove)
		{
			FileNames = fileNames;
			Remove = remove;
		}

		public List<string> FileNames { get; }

		/// <summary>
		/// True to remove the files from Misc, false to add them.
		/// </summary>
		public bool Remove { get; }
	}
}
