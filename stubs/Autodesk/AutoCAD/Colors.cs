// Stand-in for the CAD host's colour type (Autodesk.AutoCAD.Colors): a plain value, not a colour system.
// A colour is kept as the text the project files hold ("1", "ByLayer", "255,0,0") and compared by value.
namespace Autodesk.AutoCAD.Colors
{
	public sealed class Color
	{
		private readonly string _name;

		internal Color(string name)
		{
			_name = name ?? string.Empty;
		}

		public string ColorNameForDisplay => _name;

		public override bool Equals(object obj) => obj is Color other && other._name == _name;

		public override int GetHashCode() => _name.GetHashCode();

		public override string ToString() => _name;

		public static bool operator ==(Color a, Color b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);

		public static bool operator !=(Color a, Color b) => !(a == b);
	}
}
