/*
 * Tests two parts that read machine-wide sources. ClassImagesProvider maps class names to images
 * through a Mapping.xml in a fixed CommonApplicationData folder, and it resizes images.
 * InstalledAutocadPlantVersions builds its list from keys under HKLM\SOFTWARE\Autodesk\AutoCAD.
 * Each test writes what it needs first and deletes the folder or keys in finally, so it needs
 * write access to both places.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.AutoCADVersions;
using FenroNor.PlantToolsCommon.ClassImages;
using Microsoft.Win32;
using Xunit;

namespace PlantSync.Tests
{
	public class ClassImagesTests
	{
		/// <summary>
		/// The provider reads its mapping once, from this fixed folder; the test fills it first.
		/// </summary>
		[Fact]
		public void ImagesComeFromTheMappingByProjectPart()
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "General", "ClassImages");
			Directory.CreateDirectory(folder);
			try
			{
				foreach (string name in new[] { "PumpImg", "ValveImg", "TankImg" })
				{
					using (Bitmap bitmap = new Bitmap(4, 4))
					{
						bitmap.Save(Path.Combine(folder, name + ".png"), ImageFormat.Png);
					}
				}
				string mappingFile = Path.Combine(folder, "Mapping.xml");
				// a longer mapping first: writing the shorter one over it must leave no rest behind
				Mapping(Enumerable.Range(0, 20).Select(i => Entry("LongClassName" + i, "PID", "LongImageName" + i)).ToArray()).ToXmlFile(mappingFile);
				Mapping(Entry("Pump", "PID", "PumpImg"), Entry("Valve", "Plant 3D", "ValveImg"), Entry("Tank", "PID,3D", "TankImg"),
					Entry("Ghost", "PID", "GhostImg")).ToXmlFile(mappingFile);

				// Lookups ignore the case of the class name. The flag picks the project part:
				// false matches PID entries, true matches Plant 3D entries, and a "PID,3D" entry
				// serves both.
				Assert.NotNull(ClassImagesProvider.GetClassImage("pump", false));
				Assert.Null(ClassImagesProvider.GetClassImage("Pump", true));
				Assert.NotNull(ClassImagesProvider.GetClassImage("Valve", true));
				Assert.Null(ClassImagesProvider.GetClassImage("Valve", false));
				Assert.NotNull(ClassImagesProvider.GetClassImage("Tank", true));
				Assert.NotNull(ClassImagesProvider.GetClassImage("Tank", false));
				// Ghost is mapped, but GhostImg.png was never written, so an entry whose image
				// file does not exist yields null.
				Assert.Null(ClassImagesProvider.GetClassImage("Ghost", false));

				Image own = new Bitmap(7, 7);
				// An image set by hand replaces the mapped one and comes back as the same object
				// for any case of the name.
				ClassImagesProvider.SetClassImage("Pump", false, own);
				Assert.Same(own, ClassImagesProvider.GetClassImage("PUMP", false));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void ResizedImagesAreCentredInTheNewSize()
		{
			using (Bitmap wide = new Bitmap(200, 100))
			{
				using (Graphics g = Graphics.FromImage(wide))
				{
					g.Clear(Color.Red);
				}
				// scaled by 0.32 to 64x32, drawn from row 16
				Bitmap scaled = (Bitmap)ClassImagesProvider.ReSizeImage(wide, 64, 64, true);
				Assert.Equal(new Size(64, 64), scaled.Size);
				// Row 5 lies above the drawn band (rows 16 to 47, which is 32 rows starting at
				// 16), so it stays transparent, while the centre pixel is red.
				Assert.Equal(0, scaled.GetPixel(32, 5).A);
				Assert.Equal(Color.Red.ToArgb(), scaled.GetPixel(32, 32).ToArgb());
				// kept at 200x100, so cropped to its middle: no empty rows
				Bitmap cropped = (Bitmap)ClassImagesProvider.ReSizeImage(wide, 64, 64);
				Assert.Equal(Color.Red.ToArgb(), cropped.GetPixel(32, 5).ToArgb());
			}
		}

		private static ClassImagesMapping Mapping(params ClassImagesMapping.ClassImageData[] entries)
		{
			return new ClassImagesMapping { MappingList = entries.ToList() };
		}

		private static ClassImagesMapping.ClassImageData Entry(string className, string part, string image)
		{
			return new ClassImagesMapping.ClassImageData { ClassName = className, ProjectPartType = part, ImageName = image };
		}
	}

	public class InstalledAutocadPlantVersionsTests
	{
		private const string AutoCADKey = @"SOFTWARE\Autodesk\AutoCAD\";

		/// <summary>
		/// R24.0 (2021) with a plant product ("..17") in two languages and its AutoCAD product
		/// ("..01"); R23.1 without AutoCAD product; R99.0, complete but unknown.
		/// </summary>
		[Fact]
		public void ReadsTheInstalledVersionsFromTheRegistry()
		{
			// Every version key the test may create, deleted in finally even if writing stopped
			// part way.
			string[] versions = { "R24.0", "R23.1", "R99.0" };
			try
			{
				foreach (string version in new[] { "R24.0", "R99.0" })
				{
					// Both versions get the same complete set: the main product key with its
					// install, plant and language folders; a content folder subkey; a
					// second-language key with only its language folder; and the AutoCAD product
					// key with its language folder.
					Write(version + @"\ACAD-5117:409", "AcadLocation", @"C:\Acad", "GlobUPILocation", @"C:\Acad\PLNT3D", "UPILocation", @"C:\Acad\PLNT3D\en-US");
					Write(version + @"\ACAD-5117:409\PLANTCONTENTFOLDER", "", @"C:\Content");
					Write(version + @"\ACAD-5117:407", "UPILocation", @"C:\Acad\PLNT3D\de-DE");
					Write(version + @"\ACAD-5101:409", "UPILocation", @"C:\Acad\en-US");
				}
				// R23.1 has only the plant product key, so v2020 is expected to be absent and its
				// lookup null.
				Write(@"R23.1\ACAD-4017:409", "AcadLocation", @"C:\Acad", "GlobUPILocation", @"C:\Acad\PLNT3D", "UPILocation", @"C:\Acad\PLNT3D\en-US");

				InstalledAutocadPlantVersions installed = new InstalledAutocadPlantVersions();

				List<AutocadDefinition> v2021 = installed[AutoCADVersion.v2021];
				// Two language keys give two definitions for 2021. Both share the install, plant
				// and content folders of the main product key.
				Assert.Equal(new[] { @"C:\Acad\PLNT3D\de-DE", @"C:\Acad\PLNT3D\en-US" }, v2021.Select(d => d.PlantLanguageLocation).OrderBy(s => s));
				Assert.All(v2021, d =>
				{
					Assert.Equal(@"C:\Acad", d.AcadLocation);
					Assert.Equal(@"C:\Acad\PLNT3D", d.PlantLocation);
					Assert.Equal(@"C:\Content", d.PlantContentFolder);
				});
				Assert.True(installed.Contains(AutoCADVersion.v2021));
				Assert.False(installed.Contains(AutoCADVersion.v2020));
				// R99.0 is complete but maps to no known release, and no definition with version
				// None may appear in the list.
				Assert.DoesNotContain(installed, d => d.AutoCADVersion == AutoCADVersion.None);
				Assert.Equal(@"C:\Acad\PLNT3D\de-DE", installed[AutoCADVersion.v2021, Language.German].PlantLanguageLocation);
				// The AutoCAD product's language folder appears on the English definition as
				// AcadLanguageLocation.
				Assert.Equal(@"C:\Acad\en-US", installed[AutoCADVersion.v2021, Language.English].AcadLanguageLocation);
				Assert.Null(installed[AutoCADVersion.v2020, Language.English]);
			}
			finally
			{
				foreach (string version in versions)
				{
					// With false, DeleteSubKeyTree does not throw for an absent key, so the
					// cleanup also works after a partial setup.
					Registry.LocalMachine.DeleteSubKeyTree(AutoCADKey + version, false);
				}
			}
		}

		/// <summary>
		/// Writes name/value pairs into the key below HKLM\SOFTWARE\Autodesk\AutoCAD.
		/// </summary>
		private static void Write(string subKey, params string[] namesAndValues)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AutoCADKey + subKey))
			{
				// Arguments alternate name then value, so their count must be even.
				for (int i = 0; i < namesAndValues.Length; i += 2)
				{
					key.SetValue(namesAndValues[i], namesAndValues[i + 1]);
				}
			}
		}
	}
}
