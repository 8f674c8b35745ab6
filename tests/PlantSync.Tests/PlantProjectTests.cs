using FenroNor.BelvoVia.Project;

using Xunit;

namespace PlantSync.Tests
{
	public class PlantProjectTests
	{
		[Fact]
		public void ALocalDatabaseNeedsNoCredentials()
		{
			// For a local database the out values are not checked.
			Assert.False(PlantProject_.DatabaseNeedsCredentials(TestData.Copy("Source.dcf"), out string user, out string password));
		}

		[Fact]
		public void AnSqlServerLinkWithoutItsPasswordNeedsCredentials()
		{
			Assert.True(PlantProject_.DatabaseNeedsCredentials(TestData.Copy("Target.dcf"), out string user, out string password));
			Assert.Equal("plant", user);
			// The user comes from the link; the password is not stored, so it stays null.
			Assert.Null(password);
		}
	}
}
