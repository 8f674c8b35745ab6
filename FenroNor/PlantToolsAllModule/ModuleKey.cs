namespace FenroNor.PlantToolsAllModule
{
	/// <summary>
	/// The plant tools modules, e.g. the module a plant project setup is opened for.
	/// </summary>
	public enum ModuleKey
	{
		PlantSync
	}
}
