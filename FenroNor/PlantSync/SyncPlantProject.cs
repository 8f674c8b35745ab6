/*
 * Wraps one loaded plant project that has a PnId part and a Piping part. It gives the sync tool
 * the project's names, its symbol-and-style drawings, localized string lookups, class and style
 * queries, edits to the substitution palette XML, and backup and restore of project files and SQL
 * Server databases. Edits only set dirty flags or change in-memory documents and drawings; Save
 * later reads those flags and writes the changes out. A caller constructs the object, makes edits,
 * calls Save, then calls Close. SQL Server restore depends on BackupProject having run earlier on
 * the same instance, because only BackupProject collects the connection data that restore uses.
 */
namespace FenroNor.PlantSync
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Collections.Concurrent;
	using System.IO;
	using System.Xml;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using System.Reflection;

	using log4net;

	using FenroNor.PlantSyncCommon;
	using FenroNor.BelvoVia.Database;
	using FenroNor.BelvoViaCommon;
	using FenroNor.BelvoVia.ExternalData;
	using FenroNor.PlantToolsCommon;
	using FenroNor.PlantToolLogger;

	using PlantApplication = Autodesk.ProcessPower.PlantInstance.PlantApplication;
	using PnPMap = Autodesk.ProcessPower.Common.PnPMap;
	using AppStringTableReader = Autodesk.ProcessPower.Common.AppStringTableReader;
	using PlantProject = Autodesk.ProcessPower.ProjectManager.PlantProject;
	using Project = Autodesk.ProcessPower.ProjectManager.Project;
	using PnIdProject = Autodesk.ProcessPower.ProjectManager.PnIdProject;
	using P3DProject = Autodesk.ProcessPower.ProjectManager.Project;
	using ProjectPartCollection = Autodesk.ProcessPower.ProjectManager.ProjectPartCollection;
	using PnPDatabaseMode = Autodesk.ProcessPower.DataObjects.PnPDatabaseMode;
	using PnPTables = Autodesk.ProcessPower.DataObjects.PnPTables;
	using PnPTable = Autodesk.ProcessPower.DataObjects.PnPTable;
	using PnPColumn = Autodesk.ProcessPower.DataObjects.PnPColumn;
	using PnPDatabase = Autodesk.ProcessPower.DataObjects.PnPDatabase;
	using PnPDatabaseLink = Autodesk.ProcessPower.DataObjects.PnPDatabaseLink;

	using DataLinksManager = Autodesk.ProcessPower.DataLinks.DataLinksManager;
	using acadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
	using Database = Autodesk.AutoCAD.DatabaseServices.Database;
	using Transaction = Autodesk.AutoCAD.DatabaseServices.Transaction;
	using PnPDrawingHintInfo = Autodesk.ProcessPower.ProjectManager.PnPDrawingHintInfo;
	using FileHelper = Autodesk.ProcessPower.ProjectManager.FileHelper;

	/// <summary>
	/// Holds the project, its two parts, a PlantDatabase wrapper for each part and lazily loaded
	/// caches. Most members assume that Initialize succeeded, so both parts are non-null.
	/// </summary>
	internal class SyncPlantProject
	{
		#region Private Fields

		/// <summary>
		/// Key under which the related-files folder is stored in the project's
		/// ProjectPartDirectories.
		/// </summary>
		private const string RelatedFiles = "Related Files";
		/// <summary>
		/// The same name is passed to SqlServerHelper for both backup and restore, so a restore
		/// finds the backup that was taken.
		/// </summary>
		private const string SqlServerBackupName = "PlantSync";

		private PlantProject m_plantProject = null;
		private PnIdProject m_pnIdProjectPart = null;
		private P3DProject m_p3DProjectPart = null;
		/// <summary>
		/// Wraps the PnId part's database. Most class, tag and annotation queries go through this
		/// field.
		/// </summary>
		private PlantDatabase m_database = null;
		/// <summary>
		/// Wraps the Piping part's database. It is used only for the piping root class.
		/// </summary>
		private PlantDatabase m_P3Ddatabase = null;
		/// <summary>
		/// Set through SetDatabaseModified. When it is true, Save accepts the metadata changes of
		/// the data links.
		/// </summary>
		private bool m_databaseModified = false;
		/// <summary>
		/// Set through SetSymbolStyleDwgModified. When it is true, Save writes the PnId
		/// symbol-and-style drawing back to its cache file.
		/// </summary>
		private bool m_symbolStyleModified = false;
		/// <summary>
		/// SubstitutionPalettes.xml, loaded on first use by LoadSubstitutionPalette. It stays null
		/// while the file does not exist.
		/// </summary>
		private XmlDocument m_substXmlDoc = null;
		/// <summary>
		/// Set by palette edits. Save writes the palette file only while this is true and the
		/// document is loaded.
		/// </summary>
		private bool m_substXmlDocModified = false;
		/// <summary>
		/// Cache behind SymbolStyleDb. Save resets it to null after writing the drawing.
		/// </summary>
		private Database m_symbolAndStyleDwg = null;
		private Database m_symbolAndStyleDwgp3d = null;
		/// <summary>
		/// Captured in Initialize. RestoreProject copies report templates back here rather than to
		/// whatever folder the part names later.
		/// </summary>
		private string m_initialReportsPath = null;
		private string m_initialImportExportPath = null;
		/// <summary>
		/// Stays null until the first BackupProject call. While it is null,
		/// RestoreSqlServerDatabases does nothing.
		/// </summary>
		private List<SqlConnectionStringBuilder> _sqlConnectionBuilders = null;

		private static ILog Log
		{
			// Fetched from LogHelper on every access instead of being stored in a field.
			get { return LogHelper.Log(); }
		}

		#endregion

		#region Constructors and Initalization

		/// <summary>
		/// Wraps a project that is already open. Initialize throws if the project lacks the PnId or
		/// Piping part.
		/// </summary>
		public SyncPlantProject(PlantProject plantProject)
		{
			Initialize(plantProject);
		}

		/// <summary>
		/// Opens the project from a file in two passes. The first load only inspects each part's
		/// data cache file to learn whether credentials are needed. The project is then closed and
		/// loaded again with the credentials.
		/// </summary>
		public SyncPlantProject(string filePath)
		{
			PlantProject plantProject = null;
			Exception exception = null;
			try
			{
				string username = null;
				string password = null;
				plantProject = PlantProject.LoadProject(filePath, false);
				string pipingUsername = null;
				string pipingPassword = null;
				// The credentials passed to the final LoadProject are the ones from the last part
				// that asked for them.
				if (plantProject.ProjectParts.Contains("PnId") && FenroNor.BelvoVia.Project.PlantProject_.DatabaseNeedsCredentials(plantProject.ProjectParts["PnId"].DataCacheFile, out username, out password))
				{
					// If the user cancels sign-in, the project is closed and UserCancelException
					// is thrown. The catch below turns it into the load-failed PlantSyncException,
					// so callers never see UserCancelException itself.
					if (!new SignIn().Do(plantProject.Name, ref username, ref password))
					{
						plantProject.Close();
						throw new UserCancelException();
					}
				}
				if (plantProject.ProjectParts.Contains("Piping") && FenroNor.BelvoVia.Project.PlantProject_.DatabaseNeedsCredentials(plantProject.ProjectParts["Piping"].DataCacheFile, out pipingUsername, out pipingPassword))
				{
					// The sign-in dialog for Piping starts from the values read from the Piping
					// cache file, not from those entered for PnId.
					username = pipingUsername;
					password = pipingPassword;
					if (!new SignIn().Do(plantProject.Name, ref username, ref password))
					{
						plantProject.Close();
						throw new UserCancelException();
					}
				}
				// The inspection load is closed before the real load, so two instances of the same
				// project are never open at once.
				plantProject.Close();
				plantProject = PlantProject.LoadProject(filePath, true, username, password);
			}
			catch (Exception e)
			{
				exception = e;
			}

			// Any failure turns into the load-failed exception here; the original error goes along
			// as the inner exception.
			if (plantProject == null || exception != null)
			{
				// The message comes from the resource table. The caught exception, which is null
				// when LoadProject itself returned null, becomes the inner exception.
				throw new PlantSyncException(PlantToolResources.Resources.PlantToolsResources.Msg_ProjectFailedToLoad, exception);
			}

			Initialize(plantProject);
		}

		#endregion

		#region Properties

		public static string CurrentSupportedProjectVersion
		{
			// A fixed string returned as is. Nothing in this class compares it with Version.
			get { return "92"; }
		}

		public string Name
		{
			get { return m_plantProject.Name; }
		}

		public string Version
		{
			get { return m_plantProject.Version; }
		}

		public string Description
		{
			get { return m_plantProject.Description; }
		}

		public string FilePath
		{
			get { return m_plantProject.FileName; }
		}

		public PnIdProject PnIdProjectPart
		{
			get { return m_pnIdProjectPart; }
		}

		public P3DProject P3DProjectPart
		{
			get { return m_p3DProjectPart; }
		}

		public Database SymbolStyleDb
		{
			// Loads the PnId part's symbol-and-style drawing on first access and reuses it until
			// Save writes it and resets the cache. A load failure surfaces as PlantSyncException
			// from LoadSymbolAndStyleDwg.
			get
			{
				if (m_symbolAndStyleDwg == null)
				{
					m_symbolAndStyleDwg = LoadSymbolAndStyleDwg(m_pnIdProjectPart);
				}
			
				return m_symbolAndStyleDwg;
			}
		}

		public Database SymbolStyleDbp3d
		{
			// The same lazy load for the Piping part's drawing. Save never writes or resets this
			// one.
			get
			{
				if (m_symbolAndStyleDwgp3d == null)
				{
					m_symbolAndStyleDwgp3d = LoadSymbolAndStyleDwg(m_p3DProjectPart);
				}
			
				return m_symbolAndStyleDwgp3d;
			}
		}

		public string ProjectPath
		{
			get { return Path.GetDirectoryName(FilePath); }
		}

		public bool IsGap
		{
			get
			{
				// Returns the inverse of the part's GapLoop result.
				return !PnIdProjectPart.GapLoop();
			}

			set
			{
				// PnIdProject converts to XmlDocument here, so the part's project XML is edited in
				// place.
				XmlDocument xdoc = PnIdProjectPart;
				if (xdoc.DocumentElement == null)
				{
					return;
				}

				// The XPath starts with "//", so the first GeneralSettings element anywhere in the
				// document is used.
				XmlNode propNode = xdoc.DocumentElement.SelectSingleNode("//GeneralSettings");
				if (propNode == null)
				{
					return;
				}

				if (propNode.Attributes != null)
				{
					XmlNode attr = propNode.Attributes.GetNamedItem("gap");
					// bool.ToString gives "True" or "False", and ToLower stores "true" or "false".
					attr.Value = value.ToString().ToLower();

					// Unlike most edits in this class, this change is saved at once and does not
					// wait for Save.
					PnIdProjectPart.Save();
				}
			}
		}

		public string RelatedFilesDirectory
		{
			// Returns an empty string, not null, when the project has no related-files entry.
			get
			{
				if (m_plantProject.ProjectPartDirectories.ContainsKey(RelatedFiles))
				{
					return m_plantProject.ProjectPartDirectories[RelatedFiles].FileName;
				}
				return string.Empty;
			}

			set
			{
				// The entry is removed and added again rather than updated, so the new FileHelper
				// fully replaces the old one.
				FileHelper fileHelper = new FileHelper(string.Empty, value);
				if (m_plantProject.ProjectPartDirectories.ContainsKey(RelatedFiles))
				{
					m_plantProject.ProjectPartDirectories.Remove(RelatedFiles);
				}

				m_plantProject.ProjectPartDirectories.Add(RelatedFiles, fileHelper);
			}
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// Queues files for backup in a fixed order: the project file, the PnId project XML, the
		/// DWF settings, the symbol cache and the substitution palette (each only if it exists),
		/// then import/export maps, report templates, string tables, .rcf files, link configuration
		/// and spec-driven files, and finally the SQL Server databases.
		/// </summary>
		internal void BackupProject(Backup backup)
		{
			backup.AddFileForBackup(FilePath);

			const string ImportExportBackupFolderName = "ImportExportSettings";
			const string ReportBackupFolderName = "ReportTemplates";
			const string StringTablesBackupFolderName = "StringTables";

			string projectFolder = PathHelper.RemoveLastComponent(FilePath);

			string pnidXmlFile = PnIdProjectPart.ProjectXmlFile;
			if (File.Exists(pnidXmlFile))
			{
				backup.AddFileForBackup(pnidXmlFile);
			}

			string dwfSettingsFile = Path.Combine(projectFolder, "ProcessPower.dcf");
			if (File.Exists(dwfSettingsFile))
			{
				backup.AddFileForBackup(dwfSettingsFile);
			}

			string symbolAndStyleCacheFile = PnIdProjectPart.SymbolAndStyleCacheFile;
			if (File.Exists(symbolAndStyleCacheFile))
			{
				backup.AddFileForBackup(symbolAndStyleCacheFile);
			}

			string substPaletteFile = Path.Combine(projectFolder, "SubstitutionPalettes.xml");
			if (File.Exists(substPaletteFile))
			{
				backup.AddFileForBackup(substPaletteFile);
			}

			// Each map name is resolved through the project XML. The file is placed under
			// ImportExportSettings, which RestoreProject copies back to m_initialImportExportPath.
			foreach (PnPMap importExportMap in PnIdProjectPart.ImportExportMaps)
			{
				string mapFile = GetImportExportMapFullFileName(importExportMap.Name);
				backup.AddFileForBackup(mapFile, ImportExportBackupFolderName);
			}

			// Report files go under ReportTemplates, which RestoreProject copies back to
			// m_initialReportsPath.
			foreach (string repName in PnIdProjectPart.GetReportNames())
			{
				string repFile = PnIdProjectPart.GetReportResolvedPathName(repName);
				backup.AddFileForBackup(repFile, ReportBackupFolderName);
			}

			string stringTablesFolder = Path.Combine(projectFolder, StringTablesBackupFolderName);
			if (Directory.Exists(stringTablesFolder))
			{
				backup.AddFolderForBackup(stringTablesFolder, StringTablesBackupFolderName);
			}

			string relFileExt = "*.rcf";
			string curDir = null;
			string curBackupDir = null;
			// Searches every subfolder for .rcf files. A whole top-level subfolder is skipped when
			// it holds a marker file named after itself with ".backup" appended.
			foreach (string file in Directory.GetFiles(projectFolder, relFileExt, SearchOption.AllDirectories))
			{
				// Cuts the project folder and one separator from the path. For projectFolder C:\P
				// and file C:\P\Dwg\Sub\a.rcf, relFile is Dwg\Sub\a.rcf, toks[0] is "Dwg", and the
				// marker is C:\P\Dwg\Dwg.backup.
				string relFile = file.Substring(projectFolder.Length + 1);
				string[] toks = relFile.Split(Path.DirectorySeparatorChar);
				// The marker path is rebuilt only when the top-level folder changes between files,
				// so consecutive files from one folder reuse it.
				if (curDir != toks[0])
				{
					curBackupDir = projectFolder + Path.DirectorySeparatorChar + toks[0] + Path.DirectorySeparatorChar + toks[0] + ".backup";
					curDir = toks[0];
				}

				if (!File.Exists(curBackupDir))
				{
					// The file keeps its relative folder inside the backup, here Dwg\Sub. A file
					// directly in the project folder gets an empty relative folder and lands at
					// the backup root.
					backup.AddFileForBackup(file, Path.GetDirectoryName(relFile));
				}
			}

			// Uses the same marker rule for the link configuration files. The relative path is
			// still cut at projectFolder's length, so this folder must lie inside the project
			// folder.
			string configDir = LinkFileSyncCategory.GetLinkConfigurationFolder(projectFolder);
			if (Directory.Exists(configDir))
			{
				// The cached folder and marker are cleared so that values from the .rcf loop do
				// not carry over.
				curDir = null;
				curBackupDir = null;
				foreach (string file in Directory.GetFiles(configDir, "*.*", SearchOption.AllDirectories))
				{
					string relFile = file.Substring(projectFolder.Length + 1);
					string[] toks = relFile.Split(Path.DirectorySeparatorChar);
					if (curDir != toks[0])
					{
						curBackupDir = projectFolder + Path.DirectorySeparatorChar + toks[0] + Path.DirectorySeparatorChar + toks[0] + ".backup";
						curDir = toks[0];
					}

					if (!File.Exists(curBackupDir))
					{
						backup.AddFileForBackup(file, Path.GetDirectoryName(relFile));
					}
				}
			}

			// Same walk for the spec-driven tool folder under the project folder.
			configDir = projectFolder + Path.DirectorySeparatorChar + "BelvoViaTools" + Path.DirectorySeparatorChar + "PlantSpecDriven";
			if (Directory.Exists(configDir))
			{
				curDir = null;
				curBackupDir = null;
				foreach (string file in Directory.GetFiles(configDir, "*.*", SearchOption.AllDirectories))
				{
					string relFile = file.Substring(projectFolder.Length + 1);
					string[] toks = relFile.Split(Path.DirectorySeparatorChar);
					if (curDir != toks[0])
					{
						curBackupDir = projectFolder + Path.DirectorySeparatorChar + toks[0] + Path.DirectorySeparatorChar + toks[0] + ".backup";
						curDir = toks[0];
					}

					if (!File.Exists(curBackupDir))
					{
						backup.AddFileForBackup(file, Path.GetDirectoryName(relFile));
					}
				}
			}

			// Runs last, so a SQL Server failure raises BackupException only after all files have
			// been queued.
			BackupSqlServerDatabases();
		}

		/// <summary>
		/// Copies the backup back in the same groups that BackupProject created. Each copy takes
		/// only the top-level files of its source and is skipped when either folder is missing.
		/// </summary>
		internal void RestoreProject(string restorePath)
		{
			string source = restorePath;
			string destination = ProjectPath;
			// Keeps the ".backup" marker files from being copied into the project folder.
			StringCollection extensionsBlackList = new StringCollection {".backup"};
			CopyAllFilesFromTo(source, destination, extensionsBlackList);

			source = Path.Combine(restorePath, "ImportExportSettings");
			destination = m_initialImportExportPath;
			CopyAllFilesFromTo(source, destination);

			source = Path.Combine(restorePath, "ReportTemplates");
			destination = m_initialReportsPath;
			CopyAllFilesFromTo(source, destination);

			source = Path.Combine(restorePath, "StringTables");
			destination = Path.Combine(ProjectPath, "StringTables");
			CopyAllFilesFromTo(source, destination);

			source = Path.Combine(restorePath, "PlantReporterConfigFiles");
			destination = Path.Combine(ProjectPath, "PlantReporterConfigFiles");
			CopyAllFilesFromTo(source, destination);

			source = LinkFileSyncCategory.GetLinkConfigurationFolder(restorePath);
			destination = LinkFileSyncCategory.GetLinkConfigurationFolder(ProjectPath);
			CopyAllFilesFromTo(source, destination);

			source = SpecDrivenFileSyncCategory.GetSpecDrivenDirectory(restorePath);
			destination = SpecDrivenFileSyncCategory.GetSpecDrivenDirectory(ProjectPath);
			CopyAllFilesFromTo(source, destination);

			// Restores only the databases collected by an earlier BackupProject on this instance.
			// Failures are logged and not thrown.
			RestoreSqlServerDatabases();
		}

		internal void SetDatabaseModified()
		{
			m_databaseModified = true;
		}

		internal void SetSymbolStyleDwgModified()
		{
			m_symbolStyleModified = true;
		}

		internal void SetExclusiveMode(bool exclusive)
		{
			// Failing to enter exclusive mode throws PlantSyncException. Failing to return to
			// shared mode is only logged.
			PnPDatabaseMode mode = exclusive ? PnPDatabaseMode.Exclusive : PnPDatabaseMode.Shared;

			try
			{
				PnIdProjectPart.Mode = mode;
			}
			catch (Exception exc)
			{
				Log.Error("[SetExclusiveMode] - " + exclusive, exc);
				if (mode == PnPDatabaseMode.Exclusive)
				{
					throw new PlantSyncException(PlantToolResources.Resources.PlantToolsResources.FailedToSetProjectInExclusiveMode, exc);
				}
			}
		}

		internal void Close()
		{
			try
			{
				// The PnId part is closed before the whole project. Any exception is logged and
				// swallowed, so Close never throws.
				PnIdProjectPart.Close();
				m_plantProject.Close();
			}
			catch (Exception e)
			{
				Log.Error("[Close] - caught away ex", e);
			}
		}

		internal bool SaveStringTables()
		{
			// Uses reflection to call whichever SaveStringTables overload the reader type exposes.
			// The overload taking a bool is preferred and gets true; otherwise the parameterless
			// one is used. If neither exists, the method returns false.
			MethodInfo methInfo = m_plantProject.GetStringTableReader().GetType().GetMethod("SaveStringTables", new Type[] { typeof(bool) });
			if (methInfo != null)
			{
				bool flag = true;
				bool result = (bool)methInfo.Invoke(m_plantProject.GetStringTableReader(), new object[] { flag });
				return result;
			}

			methInfo = m_plantProject.GetStringTableReader().GetType().GetMethod("SaveStringTables", new Type[] { });
			if (methInfo != null)
			{
				bool result = (bool)methInfo.Invoke(m_plantProject.GetStringTableReader(), new object[] { });
				return result;
			}

			return false;
		}

		/// <summary>
		/// Writes everything in order: the project file (failure rethrown), string tables (failure
		/// only logged), data link metadata if the database was modified, the substitution palette
		/// if it was modified, a time stamp on the symbol drawing, and the symbol drawing itself if
		/// it was modified.
		/// </summary>
		internal void Save()
		{
			// Save Project
			try
			{
				m_plantProject.Save();
			}
			catch (Exception exc)
			{
				Log.Error("[Save] - failed to save project", exc);
				throw;
			}

			try
			{
				// SaveStringTables calls through reflection, so errors arrive wrapped in
				// TargetInvocationException. They are logged here and Save continues.
				SaveStringTables();
			}
			catch (Exception exc)
			{
				Log.Error("[Save] - failed to save class schema", exc);
			}

			if (m_databaseModified)
			{
				DataLinksManager dataLinksMgr = PnIdProjectPart.DataLinksManager;
				if (dataLinksMgr != null)
				{
					try
					{
						dataLinksMgr.AcceptMetadataChanges();
						// The null-conditional operator lets the Piping part have no data links
						// manager. The PnId part's manager must exist for this block to run at
						// all.
						P3DProjectPart.DataLinksManager?.AcceptMetadataChanges();
					}
					catch (Exception exc)
					{
						Log.Error("[Save] - failed to save database metadata", exc);
						throw new PlantSyncException(
							string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_FailedToSaveDatabaseChanges, exc.Message), exc);
					}
				}
			}

			// Save SubstitutionPalettes.xml
			string destFile = string.Empty;
			try
			{
				if (m_substXmlDocModified && m_substXmlDoc != null)
				{
					// destFile is set before Save is called, so the catch can tell a failed write,
					// which names the file in its message, from a failure before that point.
					destFile = Path.Combine(m_pnIdProjectPart.ProjectDirectory, "SubstitutionPalettes.xml");
					m_substXmlDoc.Save(destFile);
				}
			}
			catch (Exception exc)
			{
				Log.Error("[Save] - failed to save SubstitutionPalettes.xml", exc);

				string err;
				if (!string.IsNullOrEmpty(destFile))
				{
					err = string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_FailedToSaveSubstitutionPalettesToFile, destFile, exc.Message);
				}
				else
				{
					err = string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_FailedToSaveSubstitutionPalettes, exc.Message);
				}

				throw new PlantSyncException(err, exc);
			}
			
			// Save projSymbolStyle.dwg
			Database symbolStyleDwg = SymbolStyleDb;
			try
			{
				using (Transaction trans = symbolStyleDwg.TransactionManager.StartTransaction())
				{
					PnPDrawingHintInfo pnpHintInfo = new PnPDrawingHintInfo(trans, symbolStyleDwg);
					// The time stamp is the current UTC time as a tick count written as a decimal
					// string. A failure only produces a warning.
					pnpHintInfo.TimeStamp = DateTime.UtcNow.Ticks.ToString();
					trans.Commit();
				}
			}
			catch (Exception exc)
			{
				Log.Warn("[Save] - failed to set time stamp", exc);
			}

			if (m_symbolStyleModified)
			{
				try
				{
					try
					{
						// CloseInput is tried before SaveAs. If it fails, the error is logged and
						// the save is still attempted.
						symbolStyleDwg.CloseInput(true);
					}
					catch (Exception exc)
					{
						Log.Error("[Save] - close input error", exc);
					}

					// Overwrites the PnId part's symbol-and-style cache file, the same file that
					// LoadSymbolAndStyleDwg reads.
					symbolStyleDwg.SaveAs(m_pnIdProjectPart.SymbolAndStyleCacheFile, false, Autodesk.AutoCAD.DatabaseServices.DwgVersion.Current, symbolStyleDwg.SecurityParameters);
					symbolStyleDwg.Dispose();
					// The next use of SymbolStyleDb loads the saved file again.
					m_symbolAndStyleDwg = null;
				}
				catch (Exception exc)
				{
					Log.Error("[Save] - failed to save projSymbolStyle to file " + m_pnIdProjectPart.SymbolAndStyleCacheFile, exc);
					throw new PlantSyncException(
						string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_FailedToSaveProjSymbolStyle, m_pnIdProjectPart.SymbolAndStyleCacheFile, exc.Message), exc);
				}
			}
		}

		/// <summary>
		/// Returns the part's own DWF settings path when it is set. Otherwise it returns
		/// DefaultDWFSettings.dsf next to the project file, whether or not that file exists.
		/// </summary>
		internal string GetDefaultDWFSettingsPath()
		{
			string filePath = PnIdProjectPart.ProjectDwfSettingsFile;
			if (!string.IsNullOrEmpty(filePath))
			{
				return filePath;
			}

			string projFolder = PathHelper.RemoveLastComponent(FilePath);
			return Path.Combine(projFolder, "DefaultDWFSettings.dsf");
		}

		internal IClassDefinition GetRootClassDefinition()
		{
			return m_database.GetRootClassDefinition();
		}

		internal IClassDefinition GetRootPipingClassDefinition()
		{
			return m_P3Ddatabase.GetRootClassDefinition();
		}

		internal static SyncPlantProject GetAcadCurrentProject()
		{
			// Returns null when AutoCAD has no current project. Otherwise Initialize may still
			// throw for a project without both parts.
			PlantProject plantProject = PlantApplication.CurrentProject;
			
			if (plantProject == null)
			{
				return null;
			}

			return new SyncPlantProject(plantProject);
		}

		internal StringCollection GetClassSymbolNames(string className)
		{
			// Symbol, annotation and tag names come from the PnId drawing. Only the 3D annotation
			// query below reads the Piping drawing.
			return StyleTagUtils.GetClassSymbolNames(SymbolStyleDb, className);
		}

		internal StringCollection GetClassAnnotationNames(string className)
		{
			return StyleTagUtils.GetClassAnnotationNames(SymbolStyleDb, className);
		}

		internal StringCollection GetClass3DAnnotationNames(string className)
		{
			return StyleTagUtils.GetClass3DAnnotationNames(SymbolStyleDbp3d, className);
		}

		internal StringCollection GetClassTagNames(string className)
		{
			return StyleTagUtils.GetClassTagNames(SymbolStyleDb, className);
		}


		internal StringCollection Get3DClassTagNames(string className)
		{
			// Tag formats come straight from the Piping part, not from a symbol drawing.
			return m_p3DProjectPart.GetTagFormats(className, true);
		}

		internal string GetImportExportMapFullFileName(string mapName)
		{
			XmlNode mapNode = GetProjectImportExportSettingNode(mapName);
			if (mapNode != null)
			{
				// The file reference in the node is resolved against the folder of the PnId
				// project XML. The result is null when no setting has that name.
				return FileHelper.ResolveFileName(Path.GetDirectoryName(m_pnIdProjectPart.ProjectXmlFile), mapNode);
			}

			return null;
		}

		internal string GetP3DImportExportMapFullFileName(string mapName)
		{
			XmlNode mapNode = GetProjectP3DImportExportSettingNode(mapName);
			if (mapNode != null)
			{
				// The node comes from the Piping part, but the file is resolved against the PnId
				// project XML folder, the same as above.
				return FileHelper.ResolveFileName(Path.GetDirectoryName(m_pnIdProjectPart.ProjectXmlFile), mapNode);
			}

			return null;
		}

		/// <summary>
		/// Scans every column of every table in the PnId database. It returns true for the first
		/// pick-list column whose pickListType is not Project.PicklistSymbol and whose pickListName
		/// equals the given name. All string comparisons ignore case.
		/// </summary>
		internal bool IsPickListInUse(string pickListName)
		{
			DataLinksManager dataLinksMgr = PnIdProjectPart.DataLinksManager;
			
			if (dataLinksMgr == null)
			{
				return false;
			}

			PnPDatabase database = null;
			try
			{
				// A failure to get the database is swallowed and treated as "not in use".
				database = dataLinksMgr.GetPnPDatabase();
			}
			catch
			{
			}

			if (database == null)
			{
				return false;
			}

			PnPTables tables = database.Tables;
			if (tables == null)
			{
				return false;
			}

			foreach (PnPTable table in tables)
			{
				foreach (PnPColumn column in table.AllColumns)
				{
					if (string.Compare(table.GetColumnAttribute(column.Name, "type"), "PnPPickListType", true) == 0)
					{
						if (string.Compare(table.GetColumnAttribute(column.Name, "pickListType"), Project.PicklistSymbol, true) != 0)
						{
							string picklist = table.GetColumnAttribute(column.Name, "pickListName");
							if (string.Compare(pickListName, picklist, true) == 0)
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		internal bool IsTagInUse(string tagName)
		{
			return m_database.IsTagInUse(tagName);
		}

		internal bool IsAnnotationInUse(string annotationName)
		{
			return m_database.IsAnnotationInUse(annotationName);
		}

		internal bool IsSymbolLineInUse(string symbolName)
		{
			return m_database.IsSymbolLineInUse(symbolName);
		}

		/// <summary>
		/// Only classes derived from a hand-valve class can match, and only when control valve body
		/// types exist. Each body type is compared, ignoring case, with the localized class name,
		/// the display name and the raw name. For example, body type "ball valve" matches class
		/// "BallValve" whose localized name is "Ball Valve".
		/// </summary>
		internal bool IsValveUsedInControlValves(IClassDefinition clsDef)
		{
			if (m_database.IsHandValvesClass(clsDef.BaseClass.Name) && (m_database.GetControlValveBodyTypes().Count > 0))
			{
				string valveName = clsDef.Name;

				AppStringTableReader.StringTableType type = AppStringTableReader.StringTableType.ClassNames;
				// FindLocalizedString may change valveName even when it fails, so the raw name is
				// put back.
				if (!m_plantProject.GetStringTableReader().FindLocalizedString(type, clsDef.Name, ref valveName))
				{
					valveName = clsDef.Name;
				}

				foreach (string controlValveBodyTypeName in m_database.GetControlValveBodyTypes())
				{
					if (string.Compare(controlValveBodyTypeName, valveName, true) == 0)
					{
						return true;
					}

					if (string.Compare(controlValveBodyTypeName, clsDef.DisplayName, true) == 0)
					{
						return true;
					}

					if (string.Compare(controlValveBodyTypeName, clsDef.Name, true) == 0)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Removes the class from the PnId database first, then from the in-memory palette XML,
		/// then deletes its symbols, annotations and tags from the PnId drawing. The dirty flags
		/// for the database and the drawing are not set here, so the caller must set them for Save
		/// to write these changes.
		/// </summary>
		internal void RemoveClass(IClassDefinition clsDef)
		{
			// Remove the class from the database
			m_database.RemoveClassDefinition(clsDef);

			// Remove any element to the class from Substitution Palette Xml file
			RemoveClassFromSubstituteXml(clsDef.Name);

			// Remove symbols, annotations and tags
			Database symbStyleDb = SymbolStyleDb;
			foreach (string symbolName in GetClassSymbolNames(clsDef.Name))
			{
				StyleTagUtils.RemoveSymbol(symbStyleDb, symbolName);
			}

			foreach (string annotationName in GetClassAnnotationNames(clsDef.Name))
			{
				StyleTagUtils.RemoveAnnotation(symbStyleDb, annotationName);
			}

			foreach (string tagName in GetClassTagNames(clsDef.Name))
			{
				StyleTagUtils.RemoveTag(symbStyleDb, tagName);
			}
		}

		/// <summary>
		/// Uses the string table entry when one exists and otherwise the display name.
		/// "EngineeringItems" always returns LocalizedDisplayName, whatever the lookup found.
		/// </summary>
		internal string GetClassLocalizedName(IClassDefinition clsDef)
		{
			string localizedDisplayName = string.Empty;

			if (!m_plantProject.GetStringTableReader().FindLocalizedString(AppStringTableReader.StringTableType.ClassNames, clsDef.Name, ref localizedDisplayName))
			{
				localizedDisplayName = clsDef.DisplayName;
			}

			if (clsDef.Name == "EngineeringItems")
			{
				localizedDisplayName = clsDef.LocalizedDisplayName;
				return localizedDisplayName;
			}

			return localizedDisplayName;
		}

		internal string GetPropertyLocalizedName(IClassPropertyDefinition propDef)
		{
			string propName = string.Empty;
			// The lookup key is the owning class's name together with the property name, in the
			// ClassNames table.
			if (!m_plantProject.GetStringTableReader().FindLocalizedString(AppStringTableReader.StringTableType.ClassNames, propDef.ClassDefinition.Name, propDef.Name, ref propName))
			{
				propName = propDef.DisplayName;
			}
			return propName;
		}

		internal string GetTagLocalizedName(string tagName)
		{
			// A null or empty tag name is returned as it is, without a lookup.
			string tagDisplayName = tagName;
			if (!string.IsNullOrEmpty(tagName))
			{
				if (!m_plantProject.GetStringTableReader().FindLocalizedString(AppStringTableReader.StringTableType.ShowTagNames, tagName, ref tagDisplayName))
				{
					tagDisplayName = tagName;
				}
			}

			return tagDisplayName;
		}

		internal string GetAnnotationLocalizedName(string annotationName)
		{
			string annotationStyle = annotationName;
			// Falls back to the input name when the annotation has no entry.
			if (!m_plantProject.GetStringTableReader().FindLocalizedString(AppStringTableReader.StringTableType.AnnotationNames, annotationName, ref annotationStyle))
			{
				annotationStyle = annotationName;
			}

			return annotationStyle;
		}

		internal string GetGraphicalStyleLocalizedName(string graphicalName)
		{
			string graphicalStyle = graphicalName;
			// Falls back to the input name when the graphical style has no entry.
			if (!m_plantProject.GetStringTableReader().FindLocalizedString(AppStringTableReader.StringTableType.GraphicalStyleNames, graphicalName, ref graphicalStyle))
			{
				graphicalStyle = graphicalName;
			}

			return graphicalStyle;
		}

		/// <summary>
		/// Walks up the BaseClass chain and returns true at the first class that lists the style.
		/// StringCollection.Contains is case-sensitive. Each level reads the PnId drawing again.
		/// </summary>
		internal bool IsAnnotationAvailableForClass(IClassDefinition clsDef, string srcAnnotationStyle)
		{
			if (GetClassAnnotationNames(clsDef.Name).Contains(srcAnnotationStyle))
			{
				return true;
			}

			if (clsDef.BaseClass != null)
			{
				return IsAnnotationAvailableForClass(clsDef.BaseClass, srcAnnotationStyle);
			}

			return false;
		}

		internal bool IsGraphicalStyleAvailableForClass(IClassDefinition clsDef, string graphicalStyle)
		{
			if (GetClassSymbolNames(clsDef.Name).Contains(graphicalStyle))
			{
				return true;
			}

			if (clsDef.BaseClass != null)
			{
				return IsGraphicalStyleAvailableForClass(clsDef.BaseClass, graphicalStyle);
			}

			return false;
		}

		/// <summary>
		/// Unlike the two methods above, this walk checks the Piping part's 3D tag formats and not
		/// the PnId drawing's tag names.
		/// </summary>
		internal bool IsTagAvailableForClass(IClassDefinition clsDef, string tag)
		{
			if (Get3DClassTagNames(clsDef.Name).Contains(tag))
			{
				return true;
			}

			if (clsDef.BaseClass != null)
			{
				return IsTagAvailableForClass(clsDef.BaseClass, tag);
			}

			return false;
		}

		internal bool IsClassDefined(string className)
		{
			return m_database.IsClassDefined(className);
		}

		internal bool IsClassPropertyDefined(string className, string propName)
		{
			return m_database.IsClassPropertyDefined(className, propName);
		}

		/// <summary>
		/// Replaces the palette entry for a class. Every existing Class element with that name
		/// under the base class is removed, the BaseClass element is created if it is missing, and
		/// a new Class element with its style name and image text is appended. Nothing happens when
		/// the palette file is absent or empty. The change reaches disk only through Save.
		/// </summary>
		internal void AddUpdateClassInSubstitutionPalette(string baseClassName, string className, string graphicalStyleName, string imageData)
		{
			LoadSubstitutionPalette();

			if (m_substXmlDoc == null || m_substXmlDoc.DocumentElement == null)
			{
				return;
			}

			// Only direct children of the root element are searched for the base class.
			string xpath = string.Format("./BaseClass[@name=\"{0}\"]", baseClassName);
			XmlNode baseClassNode = m_substXmlDoc.DocumentElement.SelectSingleNode(xpath);
			if (baseClassNode != null)
			{
				xpath = string.Format("./Class[@name=\"{0}\"]", className);
				XmlNodeList xmlElemNodeList = baseClassNode.SelectNodes(xpath);
				if (xmlElemNodeList != null)
				{
					foreach (XmlNode node in xmlElemNodeList)
					{
						// Removing nodes while looping is allowed because SelectNodes returns a
						// separate list, not the live child list.
						baseClassNode.RemoveChild(node);
					}
				}
			}

			if (baseClassNode == null)
			{
				baseClassNode = m_substXmlDoc.CreateElement("BaseClass");
				m_substXmlDoc.DocumentElement.AppendChild(baseClassNode);

				XmlAttribute nameAttrib = m_substXmlDoc.CreateAttribute("name");
				nameAttrib.Value = baseClassName;
				baseClassNode.Attributes.Append(nameAttrib);
			}

			XmlNode classNode = m_substXmlDoc.CreateElement("Class");
			baseClassNode.AppendChild(classNode);

			XmlAttribute classNameAttrib = m_substXmlDoc.CreateAttribute("name");
			classNameAttrib.Value = className;
			classNode.Attributes.Append(classNameAttrib);

			XmlAttribute graphicalStyleAttrib = m_substXmlDoc.CreateAttribute("GraphicalStyleName");
			graphicalStyleAttrib.Value = graphicalStyleName;
			classNode.Attributes.Append(graphicalStyleAttrib);

			XmlNode imageDataNode = m_substXmlDoc.CreateElement("ImageData");
			imageDataNode.InnerText = imageData;
			classNode.AppendChild(imageDataNode);
			
			m_substXmlDocModified = true;
		}

		/// <summary>
		/// Returns the image text of the first matching Class element. It returns null when the
		/// palette, the base class, the class or its ImageData element is missing.
		/// </summary>
		internal string GetSubstitutionPaletteImageData(string baseClassName, string className)
		{
			LoadSubstitutionPalette();

			if (m_substXmlDoc == null || m_substXmlDoc.DocumentElement == null)
			{
				return null;
			}

			string xpath = string.Format("./BaseClass[@name=\"{0}\"]", baseClassName);
			XmlNode baseClassNode = m_substXmlDoc.DocumentElement.SelectSingleNode(xpath);
			if (baseClassNode != null)
			{
				xpath = string.Format("./Class[@name=\"{0}\"]", className);
				XmlNode clsNode = baseClassNode.SelectSingleNode(xpath);
				if (clsNode != null)
				{
					XmlNode imgNode = clsNode.SelectSingleNode("ImageData");
					if (imgNode != null)
					{
						return imgNode.InnerText;
					}
				}
			}

			return null;
		}

		internal bool SetOrAddLocalizedString(AppStringTableReader.StringTableType type, string enKeyString, string enSubKeyString, string locString)
		{
			// When a subkey is given, the two keys are joined with a hyphen, so "Pump" and "Tag"
			// become the key "Pump-Tag".
			string keyString = string.IsNullOrEmpty(enSubKeyString) ? enKeyString : string.Format("{0}-{1}", enKeyString, enSubKeyString);
			string tmpLocString = null;
			if (!m_plantProject.GetStringTableReader().FindLocalizedString(type, keyString, ref tmpLocString))
			{
				// A new string is added under the combined key. This path then falls through to
				// return false even though the string was added.
				m_plantProject.GetStringTableReader().AddLocalizedString(type, keyString, locString);
			}
			else
			{
				// For an existing entry, the reader's SetLocalizedString is found through
				// reflection and given the key and subkey separately. The overload with a trailing
				// bool, passed false, is preferred over the four-argument one.
				MethodInfo methInfo = m_plantProject.GetStringTableReader().GetType().GetMethod
				("SetLocalizedString", new Type[] { typeof(AppStringTableReader.StringTableType), typeof(string), typeof(string), typeof(string), typeof(bool) });

				if (methInfo != null)
				{
					return (bool)methInfo.Invoke(m_plantProject.GetStringTableReader(), 
					new object[] { type, enKeyString, enSubKeyString, locString, false });
				}

				methInfo = m_plantProject.GetStringTableReader().GetType().GetMethod
				("SetLocalizedString", new Type[] { typeof(AppStringTableReader.StringTableType), typeof(string), typeof(string), typeof(string) });

				if (methInfo != null)
				{
					return (bool)methInfo.Invoke(m_plantProject.GetStringTableReader(),
					new object[] { type, enKeyString, enSubKeyString, locString });
				}
			}

			return false;
		}

		#endregion

		#region Static Methods

		private static Database LoadSymbolAndStyleDwg(Project project)
		{
			try
			{
				// In the AutoCAD API, these arguments create an empty database that is not tied to
				// any open document.
				Database db = new Database(false, true);

				string filename = project.SymbolAndStyleCacheFile;
				string extension;

				try
				{
					// If Path.GetExtension throws, the extension is treated as empty and the file
					// is read as DWG.
					extension = Path.GetExtension(filename);
				}
				catch
				{
					extension = string.Empty;
				}

				if (string.Equals(extension, ".dxf", StringComparison.InvariantCultureIgnoreCase))
				{
					db.DxfIn(filename, null);
				}
				else
				{
					db.ReadDwgFile(filename, FileShare.ReadWrite, false, null);
				}

				// CloseInput(true) reads the whole file into memory, so the database no longer
				// depends on the open file.
				db.CloseInput(true);

				return db;
			}
			catch (Exception e)
			{
				// Any failure while creating or reading the drawing is wrapped in one
				// PlantSyncException, whichever part's drawing was being loaded.
				throw new PlantSyncException("Could not load projSymbolStyle.dwg", e);
			}
		}

		/// <summary>
		/// Copies only the top-level files, overwriting existing ones, and does nothing unless both
		/// folders exist. Blacklisted extensions include the dot and are matched case-sensitively.
		/// A failed copy is logged and the next file is still tried.
		/// </summary>
		private static void CopyAllFilesFromTo(string srcFolder, string destFolder, StringCollection extensionsBlackList = null)
		{
			if (Directory.Exists(srcFolder) && Directory.Exists(destFolder))
			{
				string[] files = Directory.GetFiles(srcFolder);
				for (int i = 0; i < files.Length; i++)
				{
					if (extensionsBlackList == null || !extensionsBlackList.Contains(Path.GetExtension(files[i])))
					{
						string fileName = Path.GetFileName(files[i]);
						string destFilePath = Path.Combine(destFolder, fileName);
						try
						{
							File.Copy(files[i], destFilePath, true);
						}
						catch (Exception exc)
						{
							Log.Error("[CopyAllFilesFromTo] - exception when copying files " + fileName + " " + destFilePath, exc);
						}
					}
				}
			}
		}

		#endregion

		#region Private Methods

		private void Initialize(PlantProject plantProject)
		{
			if (plantProject == null)
			{
				throw new ArgumentNullException("plantProject");
			}

			m_plantProject = plantProject;
			ProjectPartCollection projPartsColl = m_plantProject.ProjectParts;
			// The Piping part is looked up only when a PnId part exists. Both checks below then
			// require each part to be present.
			if (projPartsColl != null && projPartsColl.Count > 0 && projPartsColl.Contains("PnId"))
			{
				// The "as" cast gives null when the part is not a PnIdProject, which leads to the
				// ArgumentException below.
				m_pnIdProjectPart = projPartsColl["PnId"] as PnIdProject;
				m_p3DProjectPart = projPartsColl["Piping"];
			}

			if (m_pnIdProjectPart == null)
			{
				throw new ArgumentException("Project does not contain PnId part");
			}

			if (m_p3DProjectPart == null)
			{
				throw new ArgumentException("Project does not contain P3D part");
			}


			// Both database wrappers use the PnId part's standard and the same main string tables
			// path.
			StandardType standard = PlantUtils.GetStandardTypeFromString(GetProjectStandardType(m_pnIdProjectPart));
			string sstPath = Manager.GetMainStringTablesPath();
			m_database = new PlantDatabase(m_pnIdProjectPart.DataLinksManager.GetPnPDatabase(), standard, sstPath, "PnId");
			m_P3Ddatabase = new PlantDatabase(m_p3DProjectPart.DataLinksManager.GetPnPDatabase(), standard, sstPath, "Piping");

			// These folders are captured once, here, and RestoreProject uses them as copy targets.
			m_initialReportsPath = m_pnIdProjectPart.ReportQueriesDirectory;
			m_initialImportExportPath = m_pnIdProjectPart.ImportExportSettingsDirectory;
		}

		private static string GetProjectStandardType(Project project)
		{
			return project.ProjectStandardAsString;
		}

		private XmlNode GetProjectImportExportSettingNode(string name)
		{
			// Returns null when the part is not loaded. Otherwise it returns the first child whose
			// "name" attribute matches, ignoring case.
			if (m_pnIdProjectPart.Isloaded())
			{
				XmlNode node = m_pnIdProjectPart.SelectSingleNode("/Project/ImportExportSettingsFiles");
				if (node != null && node.HasChildNodes)
				{
					foreach (XmlNode fileNode in node.ChildNodes)
					{
						// Assumes that every child of ImportExportSettingsFiles has a "name"
						// attribute.
						string settingsname = fileNode.Attributes.GetNamedItem("name").Value;
						if (string.Compare(name, settingsname, true) == 0)
						{
							return fileNode;
						}
					}
				}
			}

			return null;
		}

		private XmlNode GetProjectP3DImportExportSettingNode(string name)
		{
			if (m_p3DProjectPart.Isloaded())
			{
				XmlNode node = m_p3DProjectPart.SelectSingleNode("/Project/ImportExportSettingsFiles");
				if (node != null && node.HasChildNodes)
				{
					foreach (XmlNode fileNode in node.ChildNodes)
					{
						string settingsname = fileNode.Attributes.GetNamedItem("name").Value;
						if (string.Compare(name, settingsname, true) == 0)
						{
							return fileNode;
						}
					}
				}
			}

			return null;
		}

		private void LoadSubstitutionPalette()
		{
			// Loads the file at most once per instance. While the file is missing, the field stays
			// null and the next call checks the file again.
			if (m_substXmlDoc == null)
			{
				string destFile = Path.Combine(m_pnIdProjectPart.ProjectDirectory, "SubstitutionPalettes.xml");
				if (File.Exists(destFile))
				{
					try
					{
						// The document is assigned before Load, so after a parse failure the field
						// is not null and later calls do not try to load again. The callers check
						// DocumentElement or catch errors.
						m_substXmlDoc = new XmlDocument();
						m_substXmlDoc.Load(destFile);
					}
					catch (Exception exc)
					{
						Log.Warn("[RemoveClassFromSubstituteXml] - failed to load substitution file", exc);
						// ignoring
					}
				}
			}
		}

		private void RemoveClassFromSubstituteXml(string className)
		{
			LoadSubstitutionPalette();
			if (m_substXmlDoc != null)
			{
				try
				{
					// The XPath starts with "//", so only the first BaseClass with this name
					// anywhere in the document is removed.
					string xpath = string.Format("//BaseClass[@name=\"{0}\"]", className);
					XmlNode node = m_substXmlDoc.DocumentElement.SelectSingleNode(xpath);
					if (node != null && node.ParentNode != null)
					{
						node.ParentNode.RemoveChild(node);
						m_substXmlDocModified = true;
					}

					// Likewise, only the first Class element with this name is removed, even if
					// other base classes also list it.
					xpath = string.Format("//Class[@name=\"{0}\"]", className);
					node = m_substXmlDoc.DocumentElement.SelectSingleNode(xpath);
					if (node != null && node.ParentNode != null)
					{
						node.ParentNode.RemoveChild(node);
						m_substXmlDocModified = true;
					}
				}
				catch (Exception exc)
				{
					Log.Warn("[RemoveClassFromSubstituteXml] - caught away exception", exc);
				}
			}
		}

		private void BackupSqlServerDatabases()
		{
			if (_sqlConnectionBuilders == null)
			{
				InitializeSqlConnectionBuilders();
			}

			// Connection data is gathered on the first backup, which may show sign-in prompts. The
			// first failed database aborts the rest with BackupException.
			foreach (SqlConnectionStringBuilder builder in _sqlConnectionBuilders)
			{
				try
				{
					SqlServerHelper.BackupDatabase(builder, SqlServerBackupName);
				}
				catch (Exception ex)
				{
					throw new BackupException(ex.Message, ex);
				}
			}
		}

		private void RestoreSqlServerDatabases()
		{
			if (_sqlConnectionBuilders == null)
			{
				return;
			}

			foreach (SqlConnectionStringBuilder builder in _sqlConnectionBuilders)
			{
				try
				{
					// Each database is restored on its own. One failure is logged and the others
					// are still tried.
					SqlServerHelper.RestoreDatabase(builder, SqlServerBackupName, false);
				}
				catch (Exception ex)
				{
					Log.Error("[Synchronize] - Failed to restore SQL Server database", ex);
				}
			}
		}

		private void InitializeSqlConnectionBuilders()
		{
			_sqlConnectionBuilders = new List<SqlConnectionStringBuilder>();

			ProjectPartCollection parts = m_plantProject.ProjectParts;
			if (parts != null)
			{
				// Parts are checked in this fixed order, and any part the project lacks is
				// skipped.
				string[] partKeys = { "PnId", "Piping", "Iso", "Ortho", "Misc" };
				foreach (string key in partKeys)
				{
					// The project may not include a project part for every discpline
					if (parts.Contains(key))
					{
						SqlConnectionStringBuilder builder = null;
						string dbLink = parts[key].DataCacheFile;
						try
						{
							// Any error while reading the link file or building the builder leaves
							// builder null, so that part is skipped.
							builder = GetSqlConnectionParameters(PnPDatabaseLink.FromXmlFile(dbLink), m_plantProject.Name);
						}
						catch
						{ }

						if (builder != null)
						{
							_sqlConnectionBuilders.Add(builder);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null for a null link or one without "Data Source" or "Initial Catalog", so such
		/// parts are left out of SQL Server backup.
		/// </summary>
		private static SqlConnectionStringBuilder GetSqlConnectionParameters(PnPDatabaseLink link, string projectName)
		{
			if (link == null)
			{
				return null;
			}

			SqlConnectionStringBuilder cb = new SqlConnectionStringBuilder();

			string dataSource = link.GetParameter("Data Source") as string;
			if (dataSource == null)
			{
				return null;
			}

			cb.DataSource = dataSource;

			string initialCatalog = link.GetParameter("Initial Catalog") as string;
			if (initialCatalog == null)
			{
				return null;
			}

			cb.InitialCatalog = initialCatalog;
			// With SQL authentication, the credentials stored in the link are set on the builder.
			// Only when either one is missing is the user asked to sign in, and the entered values
			// are set instead. If the prompt yields nothing, the part is skipped.
			cb.IntegratedSecurity = (bool)link.GetParameter("Integrated Security");
			if (!cb.IntegratedSecurity)
			{
				string userID = null;
				string password = null;

				if (link.Contains("User ID"))
				{
					userID = link["User ID"].Value as string;
				}

				if (link.Contains("Password"))
				{
					password = link["Password"].Value as string;
				}

				if (userID == null || password == null)
				{
					SignIn signin = new SignIn();
					// The dialog's return value is ignored. Only the null checks below decide
					// whether the part is kept.
					signin.Do(projectName, ref userID, ref password);
					if (userID == null || password == null)
					{
						return null;
					}
				}

				cb.UserID = userID;
				cb.Password = password;
			}

			return cb;
		}

		#endregion
	}
}
