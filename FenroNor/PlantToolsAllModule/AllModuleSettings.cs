namespace FenroNor.PlantToolsAllModule
{
	/// <summary>
	/// Process-wide state the plant tools modules share.
	/// </summary>
	public static class AllModuleSettings
	{
		/// <summary>
		/// True while the PlantSync add-in is loaded (set on Initialize, cleared when the host quits).
		/// </summary>
		public static bool IsPlantSyncAPILoaded { get; set; }
	}
}
