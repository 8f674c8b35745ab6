/*
 * XML-serializable list of class name to image name entries, each tagged with a project part type,
 * with helpers that load it from a file and save it to one through XmlSerializer.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantToolsCommon.ClassImages
{
    public class ClassImagesMapping
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Opens the file read-only; a missing file or malformed XML surfaces as an exception from
        /// FileStream or Deserialize.
        /// </summary>
        public static ClassImagesMapping FromXmlFile(string fullFileName)
        {
            using (FileStream fileStream = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ClassImagesMapping));
                return (ClassImagesMapping)serializer.Deserialize(fileStream);
            }
        }

        public void ToXmlFile(string fullFileName)
        {
            // An existing file is truncated and rewritten in place; otherwise a new file is
            // created.
            FileMode fileMode = File.Exists(fullFileName) ? FileMode.Truncate : FileMode.CreateNew;
            using (FileStream fileStream = new FileStream(fullFileName, fileMode, FileAccess.Write))
            {
                XmlSerializer serializer = new XmlSerializer(GetType());
                serializer.Serialize(fileStream, this);
            }
        }

        public List<ClassImageData> MappingList { get; set; }

        public class ClassImageData
        {
            public string ClassName { get; set; }
            /// <summary>
            /// Free text that ClassImagesProvider searches for "PID" and "3D" to choose a table.
            /// </summary>
            public string ProjectPartType { get; set; }
            public string ImageName { get; set; }
        }
    }
}
