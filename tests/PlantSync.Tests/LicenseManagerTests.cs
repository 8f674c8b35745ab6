/*
 * Drives LicenseManager against a local licence server, or against no server at all, and checks
 * the status code named in each SwpException message. Each test gets its own free loopback port
 * from FreeUrl.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using FenroNor.Swp;
using Xunit;

namespace PlantSync.Tests
{
	public class LicenseManagerTests
	{
		private static string FreeUrl()
		{
			// Binding port 0 lets the system pick a free port. The listener is stopped at once, so
			// the server can bind that port afterwards.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return $"http://localhost:{port}/";
		}

		private static LicenseManager NewManager(string url)
		{
			return new LicenseManager(url, "PlantSync", "1.0.0.0", null, new ConnectionSettings(), null);
		}

		[Fact]
		public void ServerRefusesTheLicence()
		{
			string url = FreeUrl();
			using (new LicenseServer.Server(url))
			{
				LicenseManager manager = NewManager(url);
				bool changed = false;
				manager.ProductStatusChanged += (s, e) => changed = true;
				// With true the refusal shows through IsLicenseValid and the status event rather
				// than an exception; the three-argument call below throws instead.
				manager.CheckLicense(true);
				Assert.False(manager.IsLicenseValid);
				Assert.True(changed);
				var refusal = Assert.Throws<SwpException>(() => manager.CheckLicense(false, true, true));
				Assert.Contains(nameof(StatusCode.ProductNotLicensed), refusal.Message);
				Assert.False(manager.IsActivationAllowed);
			}
		}

		[Fact]
		public void ImportOfALicenceFileIsRefused()
		{
			string url = FreeUrl();
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "licence");
			using (new LicenseServer.Server(url))
			{
				var refusal = Assert.Throws<SwpException>(() => NewManager(url).ImportLicense(file));
				Assert.Contains(nameof(StatusCode.ProductFailedLicensesToImport), refusal.Message);
			}
			File.Delete(file);
		}

		[Fact]
		public void NoServerIsUnreachableNotValid()
		{
			// Nothing listens on the free port, so the code is ServerUnreachable rather than
			// ProductNotLicensed.
			LicenseManager manager = NewManager(FreeUrl());
			var refusal = Assert.Throws<SwpException>(() => manager.CheckLicense(false, true, true));
			Assert.Contains(nameof(StatusCode.ServerUnreachable), refusal.Message);
			Assert.False(manager.IsLicenseValid);
		}
	}
}
