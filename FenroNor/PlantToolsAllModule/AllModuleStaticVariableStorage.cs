namespace FenroNor.PlantToolsAllModule
{
	/// <summary>
	/// Paths the plant tools modules share.
	/// </summary>
	public static class AllModuleStaticVariableStorage
	{
		/// <summary>
		/// The shared library folder of the plant tools (...\FenroNor\PlantTools\General\Libraries).
		/// </summary>
		public static string GeneralDllPath { get; set; }
	}
}
