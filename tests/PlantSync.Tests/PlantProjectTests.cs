/*
 * Checks whether a project's data cache file needs database credentials, and that closing the
 * sign-in form while a target project loads fails the load with the cancel as the inner exception.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;

using FenroNor.BelvoVia.Project;
using FenroNor.BelvoViaCommon;
using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;

using Xunit;

namespace PlantSync.Tests
{
	public class PlantProjectTests
	{
		[Fact]
		public void ALocalDatabaseNeedsNoCredentials()
		{
			Assert.False(PlantProject_.DatabaseNeedsCredentials(TestData.Copy("Source.dcf"), out string user, out string password));
		}

		[Fact]
		public void AnSqlServerLinkWithoutItsPasswordNeedsCredentials()
		{
			Assert.True(PlantProject_.DatabaseNeedsCredentials(TestData.Copy("Target.dcf"), out string user, out string password));
			Assert.Equal("plant", user);
			Assert.Null(password);
		}

		[Fact]
		public void CancellingTheSignInFailsTheLoad()
		{
			var projects = new TestProjects();
			// The target gets the SQL Server link without its password, so loading it must ask for
			// a sign-in.
			File.Copy(TestData.Copy("Target.dcf"), Path.Combine(projects.TargetFolder, "ProcessPower.dcf"), true);
			// The form timer ticks on this thread's message loop, so it can close the sign-in
			// dialog while the constructor waits on it.
			using (var timer = new Timer { Interval = 100 })
			{
				timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Text == "Sign in").ToList().ForEach(f => f.Close());
				timer.Start();

				PlantSyncException exception = Assert.Throws<PlantSyncException>(() => new SyncPlantProject(projects.Target));
				Assert.IsType<UserCancelException>(exception.InnerException);
			}
		}
	}
}
