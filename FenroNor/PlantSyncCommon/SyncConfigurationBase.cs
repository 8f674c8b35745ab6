/*
 * Holds a synchronization configuration that is saved to and loaded from an XML file with
 * XmlSerializer, located at Path plus Name plus the pscf extension. Property setters and nested
 * sync-info objects mark it unsaved and raise Changed, and ToXmlFile writes the file and marks it
 * saved. FromXmlFile first checks the file's Version element against the caller's supported
 * version, then deserializes into the requested type and restores the name, path and saved state.
 * IO, security and serializer failures on both paths are rethrown as PlantSyncException with a
 * localized message.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Serialization;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Base class for all synchronization configurations stored as XML files
    /// </summary>
    public abstract class SyncConfigurationBase
    {
        /// <summary>
        /// The extension is stored without the dot; FullFileName and GetDefaultFileName add it.
        /// </summary>
        public const string SyncFileExtension = "pscf";

        #region ** fields **

        private string m_name;
        private string m_path;
        private bool m_saved;
        private bool m_isNew;
        private int m_version;
        /// <summary>
        /// Both options default to true for a new object; a loaded file can overwrite them through
        /// their setters.
        /// </summary>
        private bool m_backup = true;
        private bool m_SubstituteProjectName = true;
        #endregion

        #region ** abstract methods **

        public abstract bool ValidateData();
        protected abstract int GetRequiredMinimumVersion();
        #endregion

        #region ** constructor **

        protected SyncConfigurationBase()
        {
        }
        #endregion

        #region ** public events **

        public event EventHandler Changed;
        #endregion

        #region ** public properties **

        /// <summary>
        /// Name, Path and the state flags are kept out of the XML; FromXmlFile derives the name and
        /// path from the file location instead.
        /// </summary>
        [XmlIgnore]
        public string FullFileName
        {
            // Example: Path "cfg" and Name "Pumps" give "cfg\Pumps.pscf" on Windows.
            get { return System.IO.Path.Combine(m_path, m_name) + "." + SyncFileExtension; }
        }

        [XmlIgnore]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [XmlIgnore]
        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        [XmlIgnore]
        public bool Saved
        {
            get { return m_saved; }
            protected set { m_saved = value; }
        }

        [XmlIgnore]
        public bool HasUnsavedChanges
        {
            // A configuration never written to disk counts as unsaved even when Saved is true.
            get { return IsNew || !m_saved; }
        }

        [XmlIgnore]
        public bool IsNew
        {
            get { return m_isNew; }
            protected set { m_isNew = value; }
        }

        public bool Backup
        {
            get { return m_backup; }
            set
            {
                // Only a real change marks the configuration unsaved and raises Changed; assigning
                // the same value does nothing.
                if (m_backup != value)
                {
                    m_backup = value;
                    Saved = false;
                    if (Changed != null)
                        Changed(this, EventArgs.Empty);
                }
            }
        }

        public bool SubstituteProjectName
        {
            get { return m_SubstituteProjectName; }
            set
            {
                if (m_SubstituteProjectName != value)
                {
                    m_SubstituteProjectName = value;
                    Saved = false;
                    if (Changed != null)
                        Changed(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Version is serialized with the configuration. ToXmlFile overwrites it with
        /// GetRequiredMinimumVersion before every save, and FromXmlFile compares the file's copy
        /// with the reader's version.
        /// </summary>
        public int Version
        {
            get { return m_version; }
            set { m_version = value; }
        }
        #endregion

        #region ** public methods **

        /// <summary>
        /// Serializes the configuration into its file
        /// </summary>
        public void ToXmlFile()
        {
            // Directory creation failures are mapped to localized messages.
            // DirectoryNotFoundException and PathTooLongException derive from IOException, so
            // their catches must stay above the IOException catch.
            if (!Directory.Exists(Path))
            {
                try
                {
                    Directory.CreateDirectory(Path);
                }
                catch (ArgumentException argEx)
                {
                    throw new PlantSyncException(string.Format(PlantToolsResources.Msg_InvalidDirectory, Path), argEx);
                }
                catch (UnauthorizedAccessException accessEx)
                {
                    throw new PlantSyncException(PlantToolsResources.Msg_SavePermissionRequired, accessEx);
                }
                catch (PathTooLongException pathEx)
                {
                    throw new PlantSyncException(PlantToolsResources.Msg_PathTooLong, pathEx);
                }
                catch (DirectoryNotFoundException dirEx)
                {
                    throw new PlantSyncException(string.Format(PlantToolsResources.Msg_PathNotFound, Path), dirEx);
                }
                catch (IOException ioEx)
                {
                    throw new PlantSyncException(PlantToolsResources.Msg_ErrorDuringFileSaving, ioEx);
                }
            }

            try
            {
                // Stamped before serializing, so the written Version element carries the minimum
                // version needed to read this content.
                Version = GetRequiredMinimumVersion();
                string fileName = FullFileName;
                // An existing file is truncated and overwritten; otherwise CreateNew makes a fresh
                // one.
                FileMode mode = File.Exists(fileName) ? FileMode.Truncate : FileMode.CreateNew;
                using (FileStream stream = new FileStream(fileName, mode, FileAccess.Write))
                {
                    // Using the runtime type serializes the derived configuration together with
                    // its own public properties.
                    XmlSerializer serializer = new XmlSerializer(GetType());
                    serializer.Serialize(stream, this);
                    stream.Close();
                    // This is reached only after Serialize returns, so a failed write leaves IsNew
                    // and Saved unchanged.
                    IsNew = false;
                    Saved = true;
                }
            }
            catch (SecurityException securityEx)
            {
                throw new PlantSyncException(PlantToolsResources.Msg_SavePermissionRequired, securityEx);
            }
            catch (InvalidOperationException invalidEx)
            {
                // XmlSerializer reports serialization problems as InvalidOperationException, so
                // they become the generic save error.
                throw new PlantSyncException(PlantToolsResources.Msg_ErrorDuringFileSaving, invalidEx);
            }
            catch (IOException ioEx)
            {
                throw new PlantSyncException(PlantToolsResources.Msg_ErrorDuringFileSaving, ioEx);
            }
            catch (UnauthorizedAccessException accessEx)
            {
                throw new PlantSyncException(PlantToolsResources.Msg_SavePermissionRequired, accessEx);
            }
        }
        #endregion

        #region ** protected methods **

        /// <summary>
        /// Returns the first default configuration name with no existing file in the given folder
        /// </summary>
        protected static string GetDefaultFileName(string path)
        {
            // Tries indices 1, 2, 3 and so on. If files for 1 and 2 exist, index 3 is formatted
            // and returned as soon as its file is absent. The returned name has no extension.
            int index = 1;
            string name, fileName;
            do
            {
                name = string.Format(CultureInfo.CurrentCulture, PlantToolsResources.DefaultSyncConfigName, index);
                fileName = System.IO.Path.Combine(path, name + "." + SyncFileExtension);
                index++;
            } while (File.Exists(fileName));
            return name;
        }

        /// <summary>
        /// Loads a configuration of the given type from file, rejecting files of a newer version
        /// </summary>
        protected static object FromXmlFile(string fileName, Type type, int currentVersion)
        {
            // Null or empty names are rejected before any file access, with an ArgumentException
            // rather than a PlantSyncException.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException(PlantToolsResources.NullOrEmptyParameter, "fileName");

            try
            {
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    XmlDocument document = new XmlDocument();
                    // With no resolver set, the version probe does not fetch external resources
                    // referenced by the document.
                    document.XmlResolver = null;
                    document.Load(stream);
                    if (document.HasChildNodes)
                    {
                        // Scans the children of each top-level node for an element named Version.
                        // For example, a file with Version 3 read with currentVersion 2 is
                        // rejected, while 2, a lower value or an empty Version passes.
                        foreach (XmlNode node in document.ChildNodes)
                        {
                            if (!node.HasChildNodes)
                                continue;

                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                if (childNode.Name != "Version")
                                    continue;

                                if (string.IsNullOrEmpty(childNode.InnerText) || int.Parse(childNode.InnerText) <= currentVersion)
                                    break;

                                throw new PlantSyncException(PlantToolsResources.Msg_UnsupportedVersion);
                            }
                        }
                    }
                }

                // The file is opened a second time because the first stream was consumed by the
                // version probe.
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(type);
                    SyncConfigurationBase configuration = (SyncConfigurationBase)serializer.Deserialize(stream);
                    // Fields are set directly after deserialization because the serializer runs
                    // setters such as Backup, which mark the object unsaved; this restores the
                    // loaded state.
                    configuration.m_saved = true;
                    // For "cfg\Pumps.pscf", the name becomes "Pumps" and the path "cfg", so a
                    // later save targets the same file.
                    configuration.m_name = System.IO.Path.GetFileNameWithoutExtension(fileName);
                    configuration.m_path = System.IO.Path.GetDirectoryName(fileName);
                    configuration.IsNew = false;
                    return configuration;
                }
            }
            catch (InvalidOperationException invalidEx)
            {
                // Deserialize wraps malformed content in InvalidOperationException, so it is
                // reported as an invalid configuration file.
                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_InvalidConfigFile, fileName), invalidEx);
            }
            catch (XmlException xmlEx)
            {
                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_InvalidConfigFile, fileName), xmlEx);
            }
            catch (FileNotFoundException notFoundEx)
            {
                // FileNotFoundException and PathTooLongException derive from IOException, so these
                // catches must stay above the final IOException catch.
                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_FileNotFound, fileName), notFoundEx);
            }
            catch (SecurityException securityEx)
            {
                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_OpenPermissionRequired, fileName), securityEx);
            }
            catch (PathTooLongException pathEx)
            {
                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_PathNotFound, fileName), pathEx);
            }
            catch (IOException ioEx)
            {
                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_InvalidConfigFile, fileName), ioEx);
            }
        }

        /// <summary>
        /// Handler attached to nested sync-info objects. Any change in them marks the configuration
        /// unsaved and is forwarded through Changed.
        /// </summary>
        protected void OnSyncInfo_ValueChanged(object sender, EventArgs e)
        {
            Saved = false;
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Moves the change subscription from the old object to the new one, so a replaced
        /// sync-info no longer marks this configuration unsaved; either value may be null. The
        /// overloads for the other sync-info types repeat the same steps.
        /// </summary>
        protected void SetNewSyncInfo(ref OptionsSyncInfo prevItem, OptionsSyncInfo newValue)
        {
            if (prevItem != null)
                prevItem.Changed -= OnSyncInfo_ValueChanged;

            // Assigned through ref, so the caller's backing field itself is replaced.
            prevItem = newValue;

            if (prevItem != null)
                prevItem.Changed += OnSyncInfo_ValueChanged;
        }

        protected void SetNewSyncInfo(ref SimpleSyncInfo prevItem, SimpleSyncInfo newValue)
        {
            if (prevItem != null)
                prevItem.Changed -= OnSyncInfo_ValueChanged;

            prevItem = newValue;

            if (prevItem != null)
                prevItem.Changed += OnSyncInfo_ValueChanged;
        }

        protected void SetNewSyncInfo(ref PidClassesSyncInfo prevItem, PidClassesSyncInfo newValue)
        {
            if (prevItem != null)
                prevItem.Changed -= OnSyncInfo_ValueChanged;

            prevItem = newValue;

            if (prevItem != null)
                prevItem.Changed += OnSyncInfo_ValueChanged;
        }

        protected void SetNewSyncInfo(ref LineSettingsSyncInfo prevItem, LineSettingsSyncInfo newValue)
        {
            if (prevItem != null)
                prevItem.Changed -= OnSyncInfo_ValueChanged;

            prevItem = newValue;

            if (prevItem != null)
                prevItem.Changed += OnSyncInfo_ValueChanged;
        }
        #endregion
    }
}
