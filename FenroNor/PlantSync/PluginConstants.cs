/*
 * Fixed plant type and AutoCAD version constants read elsewhere by the sync add-in.
 */
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSync
{
	internal static class PluginConstants
	{
		public static PlantType PlantType
		{
			get { return PlantType.Plant3D; }
		}

		public static AutoCADVersion AutoCADVersion
		{
			get { return AutoCADVersion.v2019; }
		}
	}
}
