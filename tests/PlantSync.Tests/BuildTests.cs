using FenroNor.Swp;
using Xunit;

namespace PlantSync.Tests
{
	public class BuildTests
	{
		[Fact]
		public void StatusCodesKeepTheirRuns()
		{
			Assert.Equal(211, (int)StatusCode.InvalidVersion);
		}
	}
}
