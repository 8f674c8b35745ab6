// Stand-in for the CAD host's add-in runtime (Autodesk.AutoCAD.Runtime): the entry-point interface and the
// command attribute by which the host program finds an add-in's commands.
using System;

namespace Autodesk.AutoCAD.Runtime
{
	/// <summary>
	/// An add-in's entry point: the host calls Initialize after loading the add-in and Terminate when it quits.
	/// </summary>
	public interface IExtensionApplication
	{
		void Initialize();

		void Terminate();
	}

	[Flags]
	public enum CommandFlags
	{
		Session = 1,
		NoHistory = 2,
		NoUndoMarker = 4
	}

	/// <summary>
	/// Marks a public static method as the host command of the given global name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class CommandMethodAttribute : Attribute
	{
		public CommandMethodAttribute(string globalName)
		{
			GlobalName = globalName;
		}

		public CommandMethodAttribute(string globalName, CommandFlags flags) : this(globalName)
		{
			Flags = flags;
		}

		/// <summary>The host's part: the name the command is typed by.</summary>
		public string GlobalName { get; }

		public CommandFlags Flags { get; }
	}
}
