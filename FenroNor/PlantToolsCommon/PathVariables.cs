using System;
using System.Collections.Generic;
using System.Text;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// Resolves a path template such as "[PP]\Backup\[PN]_[D:yyyyMMdd]_[T:HHmmss]". A variable
	/// stands in brackets; [D:x] and [T:x] are the current date and time in the .NET format x, the
	/// others are defined by the caller. A path variable holds a whole path, so it can only begin
	/// the template and must be followed by a separator and a name.
	/// </summary>
	public class PathVariables
	{
		#region Fields

		private const string DateVariable = "D";
		private const string TimeVariable = "T";
		private static readonly char[] Separators = { '\\', '/' };
		/// <summary>
		/// Characters that a Windows file or folder name cannot hold.
		/// </summary>
		private static readonly char[] InvalidNameChars = "<>:\"/\\|?*".ToCharArray();

		private readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly HashSet<string> m_pathVariables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		#endregion

		#region Methods

		public void DefinePathVariable(string name)
		{
			DefineVariable(name);
			m_pathVariables.Add(name);
		}

		public void DefineVariable(string name)
		{
			m_values[name] = null;
		}

		/// <summary>
		/// Setting the value of a name not defined yet defines it as a plain variable.
		/// </summary>
		public void SetVariableValue(string name, string value)
		{
			m_values[name] = value;
		}

		/// <summary>
		/// With isFile the result is a file path, ending in ".extension" (added when missing).
		/// Throws SyntaxException, whose message tells the user what is wrong, on an empty
		/// template, an unknown variable, an unmatched bracket, a misplaced path variable, a bad
		/// date or time format, or a file path without a file name.
		/// </summary>
		public string SolvePath(string pathWithVariables, bool isFile, string extension)
		{
			if (string.IsNullOrWhiteSpace(pathWithVariables))
			{
				throw new SyntaxException("The path is empty.");
			}

			DateTime now = DateTime.Now;
			StringBuilder result = new StringBuilder();
			int pos = 0;
			while (pos < pathWithVariables.Length)
			{
				int open = pathWithVariables.IndexOf('[', pos);
				int close = pathWithVariables.IndexOf(']', pos);
				if (close >= 0 && (open < 0 || close < open))
				{
					throw new SyntaxException(string.Format("The ']' at position {0} has no '['.", close + 1));
				}
				if (open < 0)
				{
					result.Append(pathWithVariables, pos, pathWithVariables.Length - pos);
					break;
				}
				if (close < 0)
				{
					throw new SyntaxException(string.Format("The '[' at position {0} is not closed.", open + 1));
				}

				result.Append(pathWithVariables, pos, open - pos);
				result.Append(SolveVariable(pathWithVariables, open, close, now));
				pos = close + 1;
			}

			string path = result.ToString();
			if (isFile)
			{
				if (path.Length == 0 || Array.IndexOf(Separators, path[path.Length - 1]) >= 0)
				{
					throw new SyntaxException("The file name at the end of the path is missing.");
				}
				if (!string.IsNullOrEmpty(extension) && !path.EndsWith("." + extension, StringComparison.OrdinalIgnoreCase))
				{
					path += "." + extension;
				}
			}
			return path;
		}

		/// <summary>
		/// The value of the variable between the brackets at open and close; "NAME:format" gives
		/// the format to D and T.
		/// </summary>
		private string SolveVariable(string template, int open, int close, DateTime now)
		{
			string token = template.Substring(open + 1, close - open - 1);
			int colon = token.IndexOf(':');
			string name = colon < 0 ? token : token.Substring(0, colon);
			string format = colon < 0 ? null : token.Substring(colon + 1);

			if (name.Equals(DateVariable, StringComparison.OrdinalIgnoreCase) || name.Equals(TimeVariable, StringComparison.OrdinalIgnoreCase))
			{
				if (string.IsNullOrEmpty(format))
				{
					throw new SyntaxException(string.Format("[{0}] needs a format, e.g. [{0}:{1}].", name, name.Equals(DateVariable, StringComparison.OrdinalIgnoreCase) ? "yyyyMMdd" : "HHmmss"));
				}
				string text;
				try
				{
					text = now.ToString(format);
				}
				catch (FormatException)
				{
					throw new SyntaxException(string.Format("[{0}] has an invalid format.", token));
				}
				if (text.IndexOfAny(InvalidNameChars) >= 0)
				{
					throw new SyntaxException(string.Format("[{0}] gives \"{1}\", which a file or folder name cannot hold.", token, text));
				}
				return text;
			}

			string value;
			if (!m_values.TryGetValue(name, out value))
			{
				throw new SyntaxException(string.Format("[{0}] is not a known variable.", token));
			}
			if (format != null)
			{
				throw new SyntaxException(string.Format("[{0}] takes no format.", name));
			}

			string rest = template.Substring(close + 1);
			if (m_pathVariables.Contains(name) &&
				(open != 0 || rest.Length == 0 || Array.IndexOf(Separators, rest[0]) < 0 || rest.Trim(Separators).Length == 0))
			{
				throw new SyntaxException(string.Format("[{0}] is a path: it can only begin the path and must be followed by '\\' and a name.", name));
			}
			return value;
		}

		#endregion
	}

	/// <summary>
	/// A path template that PathVariables cannot resolve; the message is shown to the user.
	/// </summary>
	public class SyntaxException : Exception
	{
		public SyntaxException(string message)
			: base(message)
		{
		}
	}
}
