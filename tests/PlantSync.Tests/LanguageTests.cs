/*
 * Checks that a language update after the thread's UI culture changes moves the resource culture
 * to the neutral language and raises the change event once. The handler, the thread culture and
 * the resource culture are restored in finally, so later tests see the old state.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using Xunit;

namespace PlantSync.Tests
{
	public class LanguageTests
	{
		[Fact]
		public void ChangedHostLanguageSetsTheResourcesCultureAndRaisesTheEventOnce()
		{
			CultureInfo before = Thread.CurrentThread.CurrentUICulture;
			var raised = new List<CultureInfo>();
			void OnChanged(object sender, LanguageCultureEventArgs e) => raised.Add(e.Culture);
			PlantToolResources.PlantToolsLanguageChanged += OnChanged;
			try
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
				LanguageManager.Instance.UpdateLanguage(false);
				// The second call with the same culture must not raise the event again, so the
				// list of raised cultures holds exactly one "de".
				LanguageManager.Instance.UpdateLanguage(false);

				Assert.Equal("de", PlantToolsResources.Culture.Name);
				Assert.Equal(new[] { "de" }, raised.ConvertAll(c => c.Name));
				Assert.Equal("PlantSync", PlantToolsResources.ApplicationPS_Name);
			}
			finally
			{
				PlantToolResources.PlantToolsLanguageChanged -= OnChanged;
				Thread.CurrentThread.CurrentUICulture = before;
				LanguageManager.Instance.UpdateLanguage(false);
			}
		}
	}
}
