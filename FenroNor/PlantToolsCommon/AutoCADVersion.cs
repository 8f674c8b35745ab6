namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// The AutoCAD releases the plant tools know; None is unknown or not read yet.
	/// </summary>
	public enum AutoCADVersion
	{
		None = 0,
		v2009,
		v2010,
		v2011,
		v2012,
		v2013,
		v2014,
		v2015,
		v2016,
		v2017,
		v2018,
		v2019,
		v2020,
		v2021,
		v2022,
		v2023,
		v2024
	}

	/// <summary>
	/// The plant products of the host.
	/// </summary>
	public enum PlantType
	{
		Plant3D
	}
}
