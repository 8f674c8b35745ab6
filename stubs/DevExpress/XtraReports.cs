// Stand-in for DevExpress.XtraReports (report, bands, parameters, designer settings) and .XtraPrinting:
// only the members PlantReporter/ReportTemplate.cs uses. A report's layout is a plain XML document of its
// bands and parameters; nothing is drawn or printed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraPrinting
{
	public enum TextAlignment { TopLeft }

	public struct PaddingInfo
	{
		public PaddingInfo(int left, int right, int top, int bottom, float dpi)
		{
			Left = left;
			Right = right;
			Top = top;
			Bottom = bottom;
			Dpi = dpi;
		}

		public int Left { get; }
		public int Right { get; }
		public int Top { get; }
		public int Bottom { get; }
		public float Dpi { get; }

		/// <summary>"left,right,top,bottom,dpi", as the layout stores it.</summary>
		public override string ToString() => string.Join(",", Left, Right, Top, Bottom, Dpi.ToString(CultureInfo.InvariantCulture));

		internal static PaddingInfo Parse(string text)
		{
			string[] parts = text.Split(',');
			if (parts.Length != 5)
			{
				throw new FormatException("Bad padding: " + text);
			}
			return new PaddingInfo(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture),
				int.Parse(parts[2], CultureInfo.InvariantCulture), int.Parse(parts[3], CultureInfo.InvariantCulture), float.Parse(parts[4], CultureInfo.InvariantCulture));
		}
	}
}

namespace DevExpress.XtraReports.Parameters
{
	public enum ParameterType { String }

	public class Parameter
	{
		public string Name { get; set; }
		public object Value { get; set; }
		public string Description { get; set; }
		public ParameterType ParameterType { get; set; }
	}

	public class ParameterCollection : Collection<Parameter> { }
}

namespace DevExpress.XtraReports.Configuration
{
	using DevExpress.XtraReports.UI;

	public class UserDesignerOptions
	{
		public PromptBoolean ConvertBindingsToExpressions { get; set; }
		public DataBindingMode DataBindingMode { get; set; }
	}

	/// <summary>The process-wide report designer settings.</summary>
	public class Settings
	{
		public static Settings Default { get; } = new Settings();

		public UserDesignerOptions UserDesignerOptions { get; } = new UserDesignerOptions();
	}
}

namespace DevExpress.XtraReports.UI
{
	public enum PromptBoolean { True }

	public enum DataBindingMode { ExpressionsAdvanced }

	public abstract class Band
	{
		public int Height { get; set; }
		public string Name { get; set; }
		public PaddingInfo Padding { get; set; }
		public TextAlignment TextAlignment { get; set; }
	}

	public class DetailBand : Band { }

	public class PageHeaderBand : Band { }

	public class PageFooterBand : Band { }

	public class ReportHeaderBand : Band { }

	public class BandCollection : Collection<Band>
	{
		public void AddRange(Band[] bands)
		{
			foreach (Band band in bands)
			{
				Add(band);
			}
		}
	}

	/// <summary>
	/// A report: its bands, parameters and version. Its layout is an XML document:
	/// &lt;XtraReport Version=".."&gt;&lt;Band Type="DetailBand" Name=".." Height=".." Padding="l,r,t,b,dpi" TextAlignment=".."/&gt;...
	/// &lt;Parameter Type="(full type name)" Name=".." ParameterType="String" Description=".."&gt;value&lt;/Parameter&gt;...&lt;/XtraReport&gt;.
	/// A parameter's type is one derived from Parameter in the assembly of the report's type or of one of its base classes.
	/// </summary>
	public class XtraReport : Component, ISupportInitialize
	{
		public ParameterCollection Parameters { get; } = new ParameterCollection();
		public BandCollection Bands { get; } = new BandCollection();
		public string Version { get; set; }

		public void SaveLayout(string fileName)
		{
			// The layout written here is this stub's own small XML of bands and parameters, and
			// every value is stored as invariant text, so a parameter value that is not a string
			// loads back as a string. DevExpress's REPX layout holds the whole report, including
			// controls and data sources, and restores typed parameter values.
			new XElement("XtraReport", new XAttribute("Version", Version ?? ""),
				Bands.Select(b => new XElement("Band", new XAttribute("Type", b.GetType().Name), new XAttribute("Name", b.Name ?? ""), new XAttribute("Height", b.Height),
					new XAttribute("Padding", b.Padding), new XAttribute("TextAlignment", b.TextAlignment))),
				Parameters.Select(p => new XElement("Parameter", new XAttribute("Type", p.GetType().FullName), new XAttribute("Name", p.Name ?? ""),
					new XAttribute("ParameterType", p.ParameterType), new XAttribute("Description", p.Description ?? ""), Convert.ToString(p.Value, CultureInfo.InvariantCulture))))
				.Save(fileName);
		}

		/// <summary>Replaces the bands, parameters and version with those of the layout; a malformed layout throws and changes nothing.</summary>
		public void LoadLayout(Stream stream)
		{
			XElement root = XDocument.Load(stream).Root;
			if (root.Name != "XtraReport")
			{
				throw new FormatException("Not a report layout: " + root.Name);
			}
			List<Band> bands = root.Elements("Band").Select(e =>
			{
				Band band = Create<Band>("DevExpress.XtraReports.UI." + (string)e.Attribute("Type"), typeof(Band).Assembly);
				band.Name = (string)e.Attribute("Name");
				band.Height = (int)e.Attribute("Height");
				band.Padding = PaddingInfo.Parse((string)e.Attribute("Padding"));
				band.TextAlignment = ParseEnum<TextAlignment>(e.Attribute("TextAlignment"));
				return band;
			}).ToList();
			List<Assembly> assemblies = new List<Assembly>();
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				assemblies.Add(type.Assembly);
			}
			Assembly[] parameterAssemblies = assemblies.ToArray();
			List<Parameter> parameters = root.Elements("Parameter").Select(e =>
			{
				Parameter parameter = Create<Parameter>((string)e.Attribute("Type"), parameterAssemblies);
				parameter.Name = (string)e.Attribute("Name");
				parameter.ParameterType = ParseEnum<ParameterType>(e.Attribute("ParameterType"));
				parameter.Description = (string)e.Attribute("Description");
				parameter.Value = e.Value;
				return parameter;
			}).ToList();
			Version = (string)root.Attribute("Version");
			Bands.Clear();
			Bands.AddRange(bands.ToArray());
			Parameters.Clear();
			parameters.ForEach(Parameters.Add);
		}

		private static T Create<T>(string typeName, params Assembly[] assemblies)
		{
			Type type = assemblies.Select(a => a.GetType(typeName ?? "")).FirstOrDefault(t => t != null);
			if (type == null || type.IsAbstract || !typeof(T).IsAssignableFrom(type))
			{
				throw new FormatException("Unknown " + typeof(T).Name + " type in the report layout: " + typeName);
			}
			return (T)Activator.CreateInstance(type);
		}

		private static T ParseEnum<T>(XAttribute attribute) where T : struct
		{
			if (attribute == null || !Enum.TryParse(attribute.Value, out T value))
			{
				throw new FormatException("Bad " + typeof(T).Name + " in the report layout: " + attribute);
			}
			return value;
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
