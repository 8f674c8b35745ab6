namespace FenroNor.PlantProjectConfig.Configs.PSSettings.Enums
{
	/// <summary>
	/// Where the sync configuration files (*.pscf) live: the general folder for all users, a folder
	/// relative to the source project, or a custom folder.
	/// </summary>
	public enum SyncFilesLocationType
	{
		General,
		Project,
		Custom
	}
}
