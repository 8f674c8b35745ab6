namespace FenroNor.PlantProjectConfig.Interfaces
{
	/// <summary>
	/// The settings of one category of the plant project setup.
	/// </summary>
	public interface ICategorySettings
	{
	}
}
