/*
 * Checks that a report template's layout, saved as a string and loaded into a subclass instance,
 * brings its project parameters back as ProjectParameter objects with their descriptions but
 * without their values. Other parameters keep their values. A malformed layout raises PRException,
 * with the parser's error kept as the inner exception.
 */
using System;
using System.Linq;
using DevExpress.XtraReports.Parameters;
using FenroNor.PlantReporter;
using FenroNor.PlantToolResources.Resources;
using Xunit;

namespace PlantSync.Tests
{
	public class ReportTemplateTests
	{
		/// <summary>
		/// A caller's report, in an assembly of its own.
		/// </summary>
		private class ValveReport : XtraReportTemplate
		{
		}

		[Fact]
		public void LayoutRoundTripIntoASubclassKeepsProjectParametersWithoutTheirValues()
		{
			XtraReportTemplate template = new XtraReportTemplate();
			template.AddProjectParameter("Project Name", "Old", "Old description");
			// Adding the same name a second time replaces the first parameter, since only one
			// "Project_Name" is found and it has the later description.
			template.AddProjectParameter("Project Name", "Plant 1", "Name of the project");
			template.Parameters.Add(new Parameter { Name = "Other", Value = "kept", Description = "" });

			XtraReportTemplate loaded = new ValveReport();
			loaded.LoadLayoutFromString(template.SaveLayoutAsString());

			Parameter projectName = Assert.IsType<ProjectParameter>(loaded.Parameters.Single(p => p.Name == "Project_Name"));
			// "Plant 1" was set before saving, yet the loaded value is empty.
			Assert.Equal(string.Empty, projectName.Value);
			Assert.Equal("Name of the project", projectName.Description);
			Assert.Equal("kept", loaded.Parameters.Single(p => p.Name == "Other").Value);
			// One project parameter plus "Other" gives the count of 2.
			Assert.Equal(2, loaded.Parameters.Count);
			Assert.Equal(4, loaded.Bands.Count);
		}

		[Fact]
		public void BrokenLayoutGivesPRException()
		{
			XtraReportTemplate template = new XtraReportTemplate();

			// The XML is cut off mid-element, so parsing fails.
			PRException ex = Assert.Throws<PRException>(() => template.LoadLayoutFromString("<XtraReport><Band"));

			Assert.Equal(PlantToolsResources.Msg_LoadReportLayoutFailed, ex.Message);
			Assert.NotNull(ex.InnerException);
		}
	}
}
