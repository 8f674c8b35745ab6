/*
 * Looks up an image for a class name, keeping PID-specific, 3D-specific and common tables built
 * from Mapping.xml under the common application data folder. The first GetClassImage call loads
 * the mapping and fills the three case-insensitive tables with image names. Later lookups turn a
 * name into an Image, either from a .png next to the mapping or from embedded resources, and cache
 * it in place of the name. SetClassImage writes into the same tables. ReSizeImage fits an image
 * onto a fixed-size canvas.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantToolsCommon.ClassImages
{
    public static class ClassImagesProvider
    {
        private const string ClassImagesMappingRelativePath = @"FenroNor/PlantTools/General/ClassImages";
        private const string ClassImagesMappingXmlFile = @"Mapping.xml";
        /// <summary>
        /// Null until a load succeeds; a failed load leaves it null, so the next GetClassImage call
        /// tries again.
        /// </summary>
        private static ClassImagesMapping _mapping = null;
        /// <summary>
        /// Values start as image name strings and become Image objects once loaded, so a
        /// successfully loaded entry is read from disk or resources only once.
        /// </summary>
        private static Dictionary<string, object> _pidDict = null;
        private static Dictionary<string, object> _p3DDict = null;
        private static Dictionary<string, object> _commonDict = null;

        private static ILog Log => LogHelper.Log();

        public static Image GetClassImage(string className, bool isP3D)
        {
            if (_mapping == null)
            {
                try
                {
                    // The mapping file lives at CommonApplicationData plus the relative folder and
                    // Mapping.xml; any failure here, a missing file included, is logged at debug
                    // level and returns null.
                    _mapping = ClassImagesMapping.FromXmlFile(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ClassImagesMappingRelativePath), ClassImagesMappingXmlFile));
                    InitializeDictionaries();
                }
                catch (Exception e)
                {
                    Log.Debug("[GetClassImage]", e);
                    return null;
                }
            }

            if (_mapping != null)
            {
                Image image;
                if (isP3D)
                {
                    image = GetImage(_p3DDict, className);
                }
                else
                {
                    image = GetImage(_pidDict, className);
                }

                // Falls back to the common table when the part-specific table has no entry or its
                // image could not be loaded.
                if (image == null)
                {
                    image = GetImage(_commonDict, className);
                }

                return image;
            }

            return null;
        }

        /// <summary>
        /// Has no effect until a successful GetClassImage call has built the tables, and never
        /// touches the common table; later lookups return the stored Image as it is.
        /// </summary>
        public static void SetClassImage(string objectClassName, bool isP3D, Image image)
        {
            if (isP3D)
            {
                if (_p3DDict != null)
                {
                    _p3DDict[objectClassName] = image;
                }
            }
            else if (_pidDict != null)
            {
                _pidDict[objectClassName] = image;
            }
        }

        /// <summary>
        /// The result is always maxWidth by maxHeight with the drawing centered. With scale, the
        /// factor is the smaller ratio, e.g. 200x100 into 50x50 gives min(0.25, 0.5) = 0.25, a
        /// 50x25 drawing at left 0 and top 25 - 12 = 13. Without scale the image keeps its size, so
        /// a larger one is cropped: 100x100 into 50x50 is drawn at -25, -25. The caller owns the
        /// returned Bitmap.
        /// </summary>
        public static Image ReSizeImage(Image image, int maxWidth, int maxHeight, bool scale = false)
        {
            double ratioResult = 1;
            if (scale)
            {
                double ratioWidth = (double)maxWidth / image.Width;
                double ratioHeight = (double)maxHeight / image.Height;
                ratioResult = Math.Min(ratioWidth, ratioHeight);
            }
            int newWidth = (int)(image.Width * ratioResult);
            int newHeight = (int)(image.Height * ratioResult);

            Bitmap b = new Bitmap(maxWidth, maxHeight);
            using (Graphics g = Graphics.FromImage(b))
            {
                int top = maxHeight / 2 - newHeight / 2;
                int left = maxWidth / 2 - newWidth / 2;
                g.DrawImage(image, left, top, newWidth, newHeight);
            }
            return b;
        }

        private static Image GetImage(Dictionary<string, object> dict, string className)
        {
            if (dict == null)
            {
                return null;
            }

            if (dict.ContainsKey(className))
            {
                object resource = dict[className];
                Image resourceImage = resource as Image;
                // A value that is not an Image is the image name from the mapping; a .png file in
                // the mapping folder is preferred over the resource named ClassImage_ plus that
                // name.
                if (resourceImage == null)
                {
                    string resourceString = resource as string;
                    if (string.IsNullOrEmpty(resourceString) == false)
                    {
                        string imageFilePath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ClassImagesMappingRelativePath), resourceString + ".png");
                        // Any load error is swallowed and leaves resourceImage null, so the entry
                        // keeps its name and is tried again on the next call.
                        try
                        {
                            if (File.Exists(imageFilePath))
                            {
                                resourceImage = Image.FromFile(imageFilePath);
                            }
                            else
                            {
                                string resourceName = "ClassImage_" + resourceString;
                                if (PlantToolsResources.ResourceManager != null)
                                {
                                    // Resources are read in PlantToolsResources.Culture; a
                                    // non-Image object under that name makes the cast throw, which
                                    // the catch absorbs.
                                    object obj = PlantToolsResources.ResourceManager.GetObject(resourceName, PlantToolsResources.Culture);
                                    if (obj != null)
                                    {
                                        resourceImage = (Image)obj;
                                    }
                                }
                            }

                            if (resourceImage != null)
                            {
                                // Caching replaces the name, so later calls skip the file and
                                // resource lookup.
                                dict[className] = resourceImage;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                return resourceImage;
            }
            return null;
        }

        /// <summary>
        /// Entries without a class name are skipped. A type naming both PID and 3D, or neither,
        /// goes to the common table: "PID" goes to the PID table, "3D" to the 3D table, and
        /// "PID;3D" or an empty type to the common one. Matching is a case-insensitive substring
        /// search, and a repeated class name keeps its last entry.
        /// </summary>
        private static void InitializeDictionaries()
        {
            // The tables are recreated on each call, so anything cached or set earlier is dropped.
            _pidDict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            _p3DDict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            _commonDict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            if (_mapping == null)
            {
                return;
            }

            if (_mapping.MappingList != null)
            {
                foreach (ClassImagesMapping.ClassImageData classInfo in _mapping.MappingList)
                {
                    if (string.IsNullOrEmpty(classInfo.ClassName) == false)
                    {
                        bool isPid = false;
                        bool is3D = false;
                        if (string.IsNullOrEmpty(classInfo.ProjectPartType) == false)
                        {
                            isPid = classInfo.ProjectPartType.IndexOf("PID", 0, StringComparison.OrdinalIgnoreCase) >= 0;
                            is3D = classInfo.ProjectPartType.IndexOf("3D", 0, StringComparison.OrdinalIgnoreCase) >= 0;
                        }

                        if ((isPid && is3D) || (isPid == false && is3D == false))
                        {
                            _commonDict[classInfo.ClassName] = classInfo.ImageName;
                        }
                        else if (isPid)
                        {
                            _pidDict[classInfo.ClassName] = classInfo.ImageName;
                        }
                        else if (is3D)
                        {
                            _p3DDict[classInfo.ClassName] = classInfo.ImageName;
                        }
                    }
                }
            }
        }
    }
}
