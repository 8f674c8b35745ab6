// Stand-in for the CAD host's graphical styles (Autodesk.ProcessPower.Styles): a plain stand-in, nothing
// is drawn. A style is an object of the symbol-and-style drawing's store (Autodesk.AutoCAD.DatabaseServices);
// its properties read the store's values of the same name (missing ones read as 0, false or empty).
// "Layer", "Linetype", "AutoNozzleStyle", "FlowArrowStyle" and "MlineStyle" hold the name of the object
// they refer to; "Class" (the class the style belongs to) and "Block" (its block) are kept for the add-in.
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.Styles
{
	public class Style : DBObject
	{
		public Color Color => new Color(Get("Color"));

		public int TagType => GetInt("TagType");

		public int LineWeight => GetInt("LineWeight");

		public double LinetypeScale => GetDouble("LinetypeScale");

		public bool UseDatabaseColor => GetBool("UseDatabaseColor");

		public bool UseDatabaseLayer => GetBool("UseDatabaseLayer");

		public bool UseDatabaseLinetype => GetBool("UseDatabaseLinetype");

		public bool UseDatabaseLinetypeScale => GetBool("UseDatabaseLinetypeScale");

		public bool UseDatabaseLineWeight => GetBool("UseDatabaseLineWeight");

		public bool UseDatabasePlotStyle => GetBool("UseDatabasePlotStyle");

		public string PlotStyleName => Get("PlotStyleName") ?? string.Empty;

		public ObjectId LinetypeId => GetId<LinetypeTableRecord>("Linetype");

		public ObjectId LayerId => GetId<LayerTableRecord>("Layer");
	}

	public class AssetStyle : Style
	{
		public bool ScaleOnInsert => GetBool("ScaleOnInsert");

		public bool MirrorOnInsert => GetBool("MirrorOnInsert");

		public bool RotateOnInsert => GetBool("RotateOnInsert");

		public double ScaleFactor => GetDouble("ScaleFactor");

		public int ScaleMode => GetInt("ScaleMode");

		public int JoinType => GetInt("JoinType");

		public bool AutoNozzle => GetBool("AutoNozzle");

		public ObjectId AutoNozzleStyleId => GetId<AssetStyle>("AutoNozzleStyle");
	}

	public class AnnotationStyle : Style
	{
		public int AnnotationAutoInsertOptions => GetInt("AnnotationAutoInsertOptions");

		public bool Linked => GetBool("Linked");

		public double PositionalOffset => GetDouble("PositionalOffset");

		public double ScaleFactor => GetDouble("ScaleFactor");

		public int ScaleMode => GetInt("ScaleMode");

		public bool ScaleOnInsert => GetBool("ScaleOnInsert");

		public bool UseTargetProps => GetBool("UseTargetProps");
	}

	public class LineStyle : Style
	{
		public bool ShowFlowDirection => GetBool("ShowFlowDirection");

		public int FlagType => GetInt("FlagType");

		public int GapPriority => GetInt("GapPriority");

		public int SlineType => GetInt("SlineType");

		public ObjectId FlowArrowStyleId => GetId<AssetStyle>("FlowArrowStyle");

		public ObjectId MlineStyleId => GetId<AssetStyle>("MlineStyle");
	}
}
