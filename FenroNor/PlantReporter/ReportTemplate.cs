/*
 * Provides a report base with four fixed bands, string parameters that are added or updated by
 * name, and a layout that can be turned into an XML string and back. LoadLayoutFromString parses
 * the layout from UTF-8 bytes and then blanks the values of ProjectParameter instances. Parameter
 * values stored with a layout are therefore not kept, and AddProjectParameter must be called after
 * loading to fill them. SaveLayoutAsString writes the layout to a temporary file and reads the
 * text back.
 */
using System;
using DevExpress.XtraReports.UI;
using System.IO;
using DevExpress.XtraReports.Parameters;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantReporter
{

    /// <summary>
    /// Marker subclass that lets ResetProjectParamsValues tell parameters added through
    /// AddProjectParameter apart from other report parameters.
    /// </summary>
    public class ProjectParameter : DevExpress.XtraReports.Parameters.Parameter
    {

    }

    public class XtraReportTemplate : DevExpress.XtraReports.UI.XtraReport
    {
        private System.ComponentModel.IContainer components = null;
        public DevExpress.XtraReports.UI.DetailBand Detail;
        public DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        public DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        public DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;

        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }

        public XtraReportTemplate()
        {
            InitializeComponent();

            // These options live on the shared default settings object, so they apply to every
            // report designer in the process, not only to this report.
            DevExpress.XtraReports.Configuration.Settings.Default.UserDesignerOptions.ConvertBindingsToExpressions = DevExpress.XtraReports.UI.PromptBoolean.True;
            DevExpress.XtraReports.Configuration.Settings.Default.UserDesignerOptions.DataBindingMode = DevExpress.XtraReports.UI.DataBindingMode.ExpressionsAdvanced;
        }


        public void AddProjectParameter(string name, string value, string description)
        {
            // Only spaces are replaced, so "Plant Area" becomes "Plant_Area", and a later call
            // with either spelling finds the same parameter.
            string paramName = name.Replace(' ', '_');

            foreach (DevExpress.XtraReports.Parameters.Parameter param in this.Parameters)
            {
                // A parameter of any type with this name counts as a match, not only a
                // ProjectParameter; only its value and description are replaced and its type is
                // kept.
                if (param.Name == paramName)
                {
                    param.Value = value;
                    param.Description = description;
                    return;
                }
            }

            ProjectParameter newParam = new ProjectParameter();
            newParam.ParameterType = DevExpress.XtraReports.Parameters.ParameterType.String;
            newParam.Name = paramName;
            newParam.Value = value;
            newParam.Description = description;
            
            this.Parameters.Add(newParam);
        }

        private void ResetProjectParamsValues()
        {
            foreach (DevExpress.XtraReports.Parameters.Parameter param in this.Parameters)
            {
                // The exact type is compared, so subclasses of ProjectParameter keep their values.
                if (param.GetType() == typeof(ProjectParameter))
                {
                    param.Value = string.Empty;
                }
            }
        }

        public void LoadLayoutFromString(string layout)
        {
            // Null or empty input leaves the current layout and parameter values untouched.
            if (string.IsNullOrEmpty(layout))
            {
                return;
            }

            try
            {
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layout ?? "")))
                {
                    LoadLayout(stream);
                }
                // Runs only after a successful load and inside the try, so a failure here is also
                // logged and wrapped.
                ResetProjectParamsValues();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Callers see a PRException with a localized message, and the original exception
                // stays as its inner exception.
                throw new PRException(PlantToolResources.Resources.PlantToolsResources.Msg_LoadReportLayoutFailed, ex);
            }
        }

        public string SaveLayoutAsString()
        {
            string tempFileName = Path.GetTempFileName();
            SaveLayout(tempFileName);
            string xml = File.ReadAllText(tempFileName);
            File.Delete(tempFileName);
            return xml;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Height = 24;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // PageHeader
            // 
            this.PageHeader.Height = 30;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.PageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // PageFooter
            // 
            this.PageFooter.Height = 30;
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.PageFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // ReportHeader
            // 
            this.ReportHeader.Height = 82;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // XtraReportTemplate
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.PageHeader,
            this.PageFooter,
            this.ReportHeader});
            this.Version = "8.3";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
