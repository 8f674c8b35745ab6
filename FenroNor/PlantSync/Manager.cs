/*
 * Manager is a lazily created singleton that drives the sync add-in inside AutoCAD. It builds the
 * main form, loads settings, hooks up the ribbon and help, and passes project, configuration and
 * target choices to an ISyncManager that is created on first use. The license manager is also
 * created lazily, with a single attempt; its events feed EnableAllFunctionality, which updates the
 * form, the ribbon and a command-veto hook on document lock changes. Presync runs on a
 * BackgroundWorker through PresyncHelper while a modal progress dialog blocks, and any worker
 * error is rethrown afterwards. GetMainForm runs Initialize, which fills _settings, and several
 * members dereference _settings without a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using FenroNor.DevExpressUtils.HelpViewer;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.Swp;
using Autodesk.AutoCAD.Colors;
using Autodesk.ProcessPower.PlantInstance;
using log4net;
using AdWindows = Autodesk.Windows;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using LicenseManager = FenroNor.Swp.LicenseManager;

namespace FenroNor.PlantSync
{
	/// <summary>
	/// Holds per-session state in instance fields, reached through Instance; the AppConfig cache
	/// and the AutoCAD version are static.
	/// </summary>
	internal sealed class Manager
	{
		#region constants/fields
		/// <summary>
		/// Passed to the first-start check in the constructor.
		/// </summary>
		private const string RegKey = @"HKEY_LOCAL_MACHINE\Software\FenroNor\PlantTools\PlantSync";
		/// <summary>
		/// Folder names that GetMainStringTablesPath appends to the general DLL path, one for each
		/// supported AutoCAD version.
		/// </summary>
		private const string MainStringTablesFolder2024 = "2024";
		private const string MainStringTablesFolder2023 = "2023";
		private const string MainStringTablesFolder2022 = "2022";
		private const string MainStringTablesFolder2021 = "2021";
		private const string MainStringTablesFolder2020 = "2020";
		private const string MainStringTablesFolder2019 = "2019";
		private const string MainStringTablesFolder2018 = "2018";
		private const string MainStringTablesFolder2017 = "2017";
		private const string MainStringTablesFolder2016 = "2016";
		private const string MainStringTablesFolder2015 = "2015";
		private const string MainStringTablesFolder2014 = "2014";
		private const string MainStringTablesFolder2013 = "2013";
		private const string MainStringTablesFolder2012 = "2012";
		private const string MainStringTablesFolder2011 = "2011";
		private const string MainStringTablesFolder2010 = "2010";
		private const string MainStringTablesFolder2009 = "2009";
        private const string ConfigFileName = "PlantSync.config.xml"; //this is already localized version! DONT CHANGE !!!
		/// <summary>
		/// Cache behind the AppConfig property; once filled it is not reloaded.
		/// </summary>
		private static AppConfig _appConfig;
		private static Manager _instance;
		/// <summary>
		/// Set at most once by the LicenseManager getter and left null if that single attempt
		/// fails.
		/// </summary>
		private LicenseManager _licenseManager;
		/// <summary>
		/// Set in a finally block, so a failed license setup is not retried on later accesses.
		/// </summary>
		private bool _licenseLoaded;
		/// <summary>
		/// Kept so a later non-silent IsValidLicense call can show why no license manager exists.
		/// </summary>
		private SwpException _licenseException;
		private PSSettings _settings;
		/// <summary>
		/// True when the registry reports a first start; exposed as MustShowSettings and cleared by
		/// Cleanup.
		/// </summary>
		private bool _firstStart;
		/// <summary>
		/// Null while no form is open; the network-license handler uses this to skip all dialogs.
		/// </summary>
		private MainForm _mainForm;
		/// <summary>
		/// Filled by the SyncManager getter; stays null if creation fails, so the next access tries
		/// again.
		/// </summary>
		private ISyncManager _syncManager;
		private PresyncHelper _presyncHelper;
		/// <summary>
		/// None means not resolved yet; see CurrentAutoCadVersion.
		/// </summary>
		private static AutoCADVersion _currentAutoCadVersion = AutoCADVersion.None;
		/// <summary>
		/// Used to marshal AddStatusMessage onto the progress form's thread through Control.Invoke.
		/// </summary>
		internal delegate void AddStatusMessageDelegate(string message);
		#endregion

		#region nested classes
		/// <summary>
		/// Runs ISyncManager.Presync on a worker thread and relays its status events into a
		/// ProgressListForm shown as a modal dialog. Presync creates a new helper for each run, so
		/// the form and the worker are used only once.
		/// </summary>
		private class PresyncHelper
		{
			private readonly BackgroundWorker _backgroundWorker;
			private readonly ProgressListForm _presyncProgressListForm;
			private readonly ISyncManager _syncManager;

			/// <summary>
			/// Set from RunWorkerCompleted and read by StartPresync after the modal dialog returns.
			/// </summary>
			private Exception _error;
			/// <summary>
			/// Buffers status messages raised on the form's own thread; they are added to the form
			/// only when the next event arrives from another thread.
			/// </summary>
			private List<string> _pendingStatusMessages;

			internal PresyncHelper(ISyncManager syncManager)
			{
				_syncManager = syncManager;
				// Removed again in RunWorkerCompleted, so messages from later runs don't reach
				// this closed form.
				_syncManager.StatusEvent += OnSyncManager_StatusEvent;

				_presyncProgressListForm = new ProgressListForm();
				// Cancel goes through a static flag rather than BackgroundWorker.CancelAsync; see
				// OnCancelPresyncProgress.
				_presyncProgressListForm.CancelPresyncProgress += OnCancelPresyncProgress;

				_backgroundWorker = new BackgroundWorker
				{
					WorkerSupportsCancellation = true
				};
				_backgroundWorker.DoWork += OnBackgroundWorker_DoWork;
				_backgroundWorker.RunWorkerCompleted += OnPresyncBackgroundWorker_RunWorkerCompleted;
			}

			internal void StartPresync()
			{
                // Force create of window handle to avoid exception on "if (_presyncProgressListForm.InvokeRequired) {"
				IntPtr foo = _presyncProgressListForm.Handle;

				// The sync manager travels as the worker argument because DoWork is static and
				// reads it from e.Argument.
				_backgroundWorker.RunWorkerAsync(_syncManager);

				// Blocks until RunWorkerCompleted closes the form; _error is assigned before
				// Close, so the check below sees the worker's outcome.
				Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(_presyncProgressListForm);

				if (_error != null)
				{
					// Wraps the worker exception, so callers of Presync get a PlantSyncException
					// with the original as the inner exception.
					throw new PlantSyncException(string.Format(PlantToolsResources.Msg_PresyncFailed, _error.Message), _error);
				}
			}

			private void OnSyncManager_StatusEvent(object sender, StatusEventArgs e)
			{
				if ((_presyncProgressListForm != null) && !_presyncProgressListForm.IsDisposed)
				{
					// True when the event comes from the worker thread; buffered messages are
					// flushed first so the order of all messages is kept.
					if (_presyncProgressListForm.InvokeRequired)
					{
						//first add all pending messages from the BackgroundWorker thread to the
						//progress control
						if ((_pendingStatusMessages != null) && (_pendingStatusMessages.Count > 0))
						{
							foreach (string message in _pendingStatusMessages)
							{
								//it is also necessary to invoke calls to the progress control
								//on the created thread
								_presyncProgressListForm.Invoke(new AddStatusMessageDelegate(_presyncProgressListForm.AddStatusMessage), message);
							}
							// Clearing the buffer stops flushed messages from being added a second
							// time on the next event.
							_pendingStatusMessages.Clear();
						}
						//it is also necessary to invoke calls to the progress control
						//on the created thread
						_presyncProgressListForm.Invoke(new AddStatusMessageDelegate(_presyncProgressListForm.AddStatusMessage), e.CurrentStatus);
					}
					else
					{
						// Example: two messages raised on the UI thread and then one from the
						// worker all appear together, in that order, when the worker's message
						// arrives.
						if (_pendingStatusMessages == null)
						{
							_pendingStatusMessages = new List<string>();
						}
						_pendingStatusMessages.Add(e.CurrentStatus);
					}
				}
			}

			/// <summary>
			/// Runs when Presync returns or throws; the exception reaches this handler through
			/// e.Error.
			/// </summary>
			private void OnPresyncBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
			{
				// Unsubscribed before the form closes, so late status events don't touch the
				// closing form.
				_syncManager.StatusEvent -= OnSyncManager_StatusEvent;
				_error = e.Error;

				if (e.Error != null)
				{
					Log.Error("[OnPresyncBackgroundWorker_RunWorkerCompleted] - exception caught", e.Error);
				}

				if (_presyncProgressListForm != null)
				{
					_presyncProgressListForm.Close();
				}
			}

			/// <summary>
			/// Sets the static cancel flag on SyncCategoryBase; the worker itself is not stopped
			/// here and still ends through RunWorkerCompleted.
			/// </summary>
			private void OnCancelPresyncProgress(object sender, EventArgs e)
			{
				SyncCategoryBase.PresyncCacel = true;
			}

			/// <summary>
			/// If the argument is not an ISyncManager, the worker does nothing and finishes with no
			/// error.
			/// </summary>
			private static void OnBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
			{
				if (((BackgroundWorker) sender).CancellationPending)
				{
					e.Cancel = true;
					return;
				}

				var syncManager = e.Argument as ISyncManager;
				if (syncManager != null)
				{
					try
					{
						syncManager.Presync();
					}
					catch (Exception exception)
					{
						Log.Error("[OnBackgroundWorker_DoWork] - error", exception);
						// Rethrowing lets BackgroundWorker pass the exception to
						// RunWorkerCompleted as e.Error.
						throw;
					}
				}
			}
		}
		#endregion

		#region constructor
		/// <summary>
		/// Only the first-start check runs here; settings, license and sync manager are created
		/// later on demand.
		/// </summary>
		internal Manager()
		{
			//check first start
			_firstStart = RegistrySettings.CheckApplicationFirstStart(RegKey);
		}
		#endregion

		#region properties
		/// <summary>
		/// Fetched from LogHelper on each access rather than cached.
		/// </summary>
		private static ILog Log
		{
			get { return PlantToolLogger.LogHelper.Log(); }
		}
		
		/// <summary>
		/// The first access builds the Manager, which reads the registry through the constructor.
		/// </summary>
		internal static Manager Instance
		{
			get
			{
				return _instance ?? (_instance = new Manager());
			}
		}

		internal string AssemblyKey
		{
            get { return PlantToolsResources.ApplicationPS_Name; }
		}

        private System.Reflection.AssemblyName _assemblyDef;
        /// <summary>
        /// Name and version of the executing assembly, read once and cached.
        /// </summary>
        internal System.Reflection.AssemblyName AssemblyDef
        {
           get
           {
              if (_assemblyDef == null)
              {
                    _assemblyDef = System.Reflection.Assembly.GetExecutingAssembly().GetName(); 
              }
              return _assemblyDef;
           }
        }

		internal string AssemblyName
		{
           get { return AssemblyDef.Name; }
		}

		internal Version AssemblyVersion
		{
           get { return AssemblyDef.Version; }
		}

		internal bool IsPlantSyncAPILoaded
		{
			// Stored in the shared AllModuleSettings static, not in this instance.
			get { return AllModuleSettings.IsPlantSyncAPILoaded; }
			set { AllModuleSettings.IsPlantSyncAPILoaded = value; }
		}

		/// <summary>
		/// Reads the config XML next to the assembly. Any failure, including a null path, is
		/// swallowed and a default AppConfig is used, so this never returns null. A fallback is
		/// cached too, so the file is not read again.
		/// </summary>
		internal static AppConfig AppConfig
		{
			get
			{
				if (_appConfig == null)
				{
					try
					{
						_appConfig = AppConfig.FromXml(AssembleAppConfigFilePath());
					}
					catch {}

					if (_appConfig == null)
					{
						_appConfig = new AppConfig();
					}
				}
				return _appConfig;
			}
		}

		/// <summary>
		/// Attempts construction once. The connection-update flag for this module is reset and the
		/// manager is built from the config server URL, product name, assembly version, a DLL path
		/// in the system directory and the current connection settings. Event handlers are attached
		/// before the first CheckLicense. An SwpException is stored; other exceptions propagate,
		/// but _licenseLoaded is still set.
		/// </summary>
		internal LicenseManager LicenseManager
		{
			get
			{
				if ((_licenseManager == null) && !_licenseLoaded)
				{
					try
					{
						string swpDllName = System.Environment.SystemDirectory;
						swpDllName = System.IO.Path.Combine(swpDllName, "smadev22.dll");

						PlantToolsSettings.TouchConnectionUpdateNeeded(ConnectionUpdateKey, false); 

                        _licenseManager = new LicenseManager(AppConfig.ServerURL,
															AssemblyKey,
                                                            AssemblyVersion.ToString(),
															swpDllName,
															SettingsManager.Instance.PlantToolsSettings.ConnectionSettings,
															null);
                        // Refers to whichever form is open at creation time; it is null when the
                        // getter is reached before GetMainForm.
                        _licenseManager.Owner = _mainForm;
						_licenseManager.NetworkLicenseLost += OnLicenseMng_NetworkLicenseLost;
                        _licenseManager.ProductStatusChanged += OnProductStatusChanged;
						_licenseManager.CheckLicense(true);
					}
					catch (SwpException swpEx)
					{
						_licenseException = swpEx;
					}
					finally
					{
						_licenseLoaded = true;
					}
				}
				return _licenseManager;
			}
		}

		//bool tells wheter the method accepts the "more-then-none" return state of LicenseManager.CheckLicense(...)
        //e.g. on constructor we do not allow WasProductAssigned - thus, while loading app on first time we must 
        //call with false
		internal bool IsValidLicense(bool silent = true)
		{
			// Reading the property here may trigger the single construction attempt.
			if (LicenseManager == null)
			{
                // The error dialog is shown only for non-silent calls and only when construction
                // failed with an SwpException.
                if ((_licenseException != null) && !(silent))
                {
					GenericDialog.ShowError(485,
					                        PlantToolsResources.ErrorText,
					                        _licenseException.Message,
											_licenseException);
					Log.Error(_licenseException.Message, _licenseException);
                }
				// Each path records its result in _lastIsValidLicense, which VetoCommandIfInList
				// reads.
				return _lastIsValidLicense = false;
			}

			LicenseManager.CheckLicense(silent, true, false);
			return _lastIsValidLicense = LicenseManager.IsLicenseValid;
		}

		/// <summary>
		/// Null until LoadSettings succeeds or Initialize falls back to a default PSSettings.
		/// </summary>
		internal PSSettings Settings
		{
			get
			{
				return _settings;
			}
		}

		/// <summary>
		/// Reads the field instead of the property, so it returns an empty string without creating
		/// a sync manager.
		/// </summary>
		internal string CurrentConfigurationName
		{
			get
			{
				if (_syncManager != null)
					return _syncManager.SyncConfigurationName;
				else
					return string.Empty;
			}
		}
		/// <summary>
		/// Can return null when CreateSyncManager fails; the pass-through members below dereference
		/// it directly.
		/// </summary>
		internal ISyncManager SyncManager
		{
			get
			{
				if (_syncManager == null)
				{
					_syncManager = CreateSyncManager();
				}
				return _syncManager;
			}
		}

		internal string SourceProjectName
		{
			get { return SyncManager.SourceProjectName; }
		}

		internal string SourceProjectVersion
		{
			get { return SyncManager.SourceProjectVersion;}
		}

		internal string SourceProjectDescription
		{
			get { return SyncManager.SourceProjectDescription;}
		}

		internal string SourceProjectPath
		{
			get { return SyncManager.SourceProjectPath; }
		}

		internal bool SourceProjectValid
		{
            get { return SyncManager.SourceProjectValid; }
		}

		/// <summary>
		/// True only from a first start until Cleanup runs.
		/// </summary>
		internal bool MustShowSettings
		{
			get
			{
				return _firstStart;
			}
		}

		internal bool HasAllData
		{
			get { return SyncManager.HasAllData;}
		}

		internal string CurrentAcadProject
		{
			get
			{
				return SyncManager.GetCurrentAcadProject();
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Starts from the parent of the startup folder. General uses the common application-data
		/// path, Project uses the source project's folder plus the relative path, and Custom uses
		/// the configured path unchanged. Example: source project path C:\Proj\Site.xml and
		/// relative path Sync give C:\Proj\Sync. Project with no source path keeps the default.
		/// </summary>
		internal string GetCurrentConfigFilesDirectory()
		{
            string configFilesDirectory = Path.GetDirectoryName(System.Windows.Forms.Application.StartupPath);

			try
			{ 
				switch (_settings.SyncFileLocationType)
				{
					case SyncFilesLocationType.General:
                        configFilesDirectory = ConfigFilesGeneralPath();
						break;

					case SyncFilesLocationType.Project:
						if (!string.IsNullOrEmpty(SyncManager.SourceProjectPath))
						{
							configFilesDirectory = Path.Combine(Path.GetDirectoryName(SyncManager.SourceProjectPath), Settings.SyncFilesProjectRelativePath);
						}
						break;

					case SyncFilesLocationType.Custom:
						configFilesDirectory = Settings.SyncFilesCustomPath;
						break;
				}
			}
			catch (ArgumentException argEx)
			{
				Log.Error("[GetCurrentConfigFilesDirectory] - ", argEx);
			}
			return configFilesDirectory;
		}

		/// <summary>
		/// Returns configuration names (file names without .pscf) accepted by
		/// IsSyncConfigForCurrentAutoCAD; a missing folder gives an empty collection.
		/// </summary>
		internal StringCollection GetAvailableSyncConfigs()
		{
			var availableConfigurations = new StringCollection();

			string pscfDirectory = GetCurrentConfigFilesDirectory();
			if (Directory.Exists(pscfDirectory)) //if first start or configuration gets deleted
			{
				var dirInfo = new DirectoryInfo(pscfDirectory);
				var fileInfos = dirInfo.GetFiles("*.pscf");
				foreach (FileInfo fileInfo in fileInfos)
				{
					try
					{
						if (SyncConfiguration.IsSyncConfigForCurrentAutoCAD(fileInfo.FullName))
						{
							availableConfigurations.Add(Path.GetFileNameWithoutExtension(fileInfo.Name));
						}
					}
					catch (Exception e)
					{
						Log.Error("[GetAvailableSyncConfigs] - caught exception", e);
					}
				}
			}
			return availableConfigurations;
		}

		/// <summary>
		/// Called when the main form closes; after this, MustShowSettings is false.
		/// </summary>
		internal void Cleanup()
		{
			SyncManager.Clear();
			_firstStart = false;
		}
		
		internal StringCollection GetMRUProjects()
		{
		    // Uses the version of the running AutoCAD and the fixed Plant3D type from
		    // PluginConstants.
		    return MruProjectUtil.MostRecentlyUsedProjects(CurrentAutoCadVersion, PluginConstants.PlantType);

		}

        internal void Terminate()
        {
            Log.Debug("[Terminate]");
        }
		
        /// <summary>
        /// Replaces any previous form after detaching its close handler; the old form is not
        /// disposed here. Initialize runs on every call.
        /// </summary>
        internal MainForm GetMainForm()
		{
			if (_mainForm != null)
			{
				_mainForm.FormClosed -= OnMainForm_FormClosed;
			}
			_mainForm = new MainForm();
			_mainForm.FormClosed += OnMainForm_FormClosed;

            //Tweaks
            Initialize();
			return _mainForm;
		}
		
        internal void LoadSettings()
		{
            // Removing the handler before adding it keeps at most one subscription from repeated
            // calls.
            PlantApplication.CurrentProjectToBeClosedEvent -= OnPlantApplication_CurrentProjectToBeClosedEvent;
            PlantApplication.CurrentProjectToBeClosedEvent += OnPlantApplication_CurrentProjectToBeClosedEvent;

            // SettingsManager may throw SettingsException here; Initialize catches it and uses
            // default settings.
            _settings = SettingsManager.Instance.PSSettings;

			PlantToolsSettings.ConnectionSettingsChanged -= OnSettings_ConnectionSettingsChanged;
            PlantToolsSettings.ConnectionSettingsChanged += OnSettings_ConnectionSettingsChanged;

			LanguageManager.Instance.UpdateLanguage(false);
		}

		internal void SetTargets(StringCollection targets)
		{
			SyncManager.TargetProjects = targets;
		}

		
		internal void ClearTemplateProject()
		{
			// Null clears the source project on the sync manager.
			SyncManager.SourceProjectPath = null;
		}

		internal void SetTemplateProject(string path)
		{
			SyncManager.SourceProjectPath = path;
		}

		/// <summary>
		/// A null or empty name passes null to SetSyncConfiguration; otherwise the name is resolved
		/// to a .pscf path in the current folder.
		/// </summary>
		internal void SetConfiguration(string configurationName)
		{
			string pscfFullPath = null;
			if (!string.IsNullOrEmpty(configurationName))
			{
				pscfFullPath = GetSyncConfigFullPath(configurationName);
			}
            SyncManager.SetSyncConfiguration(pscfFullPath);
		}

		internal string GetSyncConfigFullPath(string configurationName)
		{
            // The extension is appended after Combine, so dotted names stay whole. Example: folder
            // D:\Sync and name Main give D:\Sync\Main.pscf.
            return Path.Combine(GetCurrentConfigFilesDirectory(), configurationName) + ".pscf";
		}

		/// <summary>
		/// Blocks behind the modal progress dialog and throws PlantSyncException if presync failed.
		/// </summary>
		internal void Presync()
		{
			_presyncHelper = new PresyncHelper(SyncManager);
			_presyncHelper.StartPresync();
		}

		/// <summary>
		/// Returns false when the user cancels the warning. Otherwise it synchronizes with the
		/// configured backup path and zip flag, shows the results modally and returns true.
		/// Exceptions from the sync propagate after the cursor is reset.
		/// </summary>
		internal bool Synchronize()
		{
            string ContentLine1 = PlantToolsResources.SyncCommitWarning_Content0;
            string ContentLine2 = PlantToolsResources.SyncCommitWarning_Content1;
            // The two content lines are passed to GenericDialog as one string separated by "|".
            string content = string.Join("|", new List<string> {ContentLine1, ContentLine2});
            if (GenericDialog.ShowOkCancelInfo(788, PlantToolsResources.SyncCommitWarning_MainInstruction, content) == System.Windows.Forms.DialogResult.Cancel)
            {
                return false;
            }
            else
            {
                //continue as errors should have been covered
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    using (var syncResultsForm = new SyncResultsForm(SyncManager.Synchronize(Settings.BackupPath, Settings.CreateBackupZipFile)))
                    {
                        syncResultsForm.ShowDialog();
                        return true;
                    }
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
		}
		internal ReadOnlyCollection<ProjectPresyncResult> GetPresyncResult()
		{
			// Wrapped read-only so callers can't change the sync manager's result list.
			return SyncManager.GetPresyncResult().AsReadOnly();
		}

		internal void ShowHelp()
		{
			ShowHelp(PlantToolsResources.ID_MENU_PlantSync_HelpSource);
		}

		/// <summary>
		/// Falls back to handing the URL to the shell through Process.Start; if that also fails,
		/// the error is ignored and nothing is shown.
		/// </summary>
		internal void ShowHelp(string url)
		{
            try
            {
                DevExpressUtils.HelpViewer.HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
		}
		#endregion

		#region static methods
		internal static string ConfigFilesGeneralPath()
		{
            /// Hack for multi user computers !!!
            /// Remember: CommonApplicationdata-Folder does already contain
            ///           one user-Level since in "...Documents and Settings\All Users\Anwendungsdaten\FenroNor\..."
            ///           "All users" is language dependent (!)
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor\\PlantTools\\PlantSync\\"), "SyncFiles");
		}

        /// <summary>
        /// Method will return the path where the actual AutoCAD-version localized StringTable for Labels and Headers resides
        /// </summary>
        internal static string GetMainStringTablesPath()
        {
            // Returns null when the general DLL path is unset. The version comes from
            // PluginConstants, and an unlisted version throws. Example: prefix P and v2019 give
            // P\2019.
            string prefix = PlantSyncExtApp.GeneralDllPath;
            if (string.IsNullOrEmpty(prefix))
            {
                return null;
            }

            switch (PluginConstants.AutoCADVersion)
            {
                case AutoCADVersion.v2024:
                    return Path.Combine(prefix, MainStringTablesFolder2024);
				case AutoCADVersion.v2023:
                    return Path.Combine(prefix, MainStringTablesFolder2023);
                case AutoCADVersion.v2022:
                    return Path.Combine(prefix, MainStringTablesFolder2022);
                case AutoCADVersion.v2021:
                    return Path.Combine(prefix, MainStringTablesFolder2021);
                case AutoCADVersion.v2020:
                    return Path.Combine(prefix, MainStringTablesFolder2020);
                case AutoCADVersion.v2019:
                    return Path.Combine(prefix, MainStringTablesFolder2019);
                case AutoCADVersion.v2018:
                    return Path.Combine(prefix, MainStringTablesFolder2018);
                case AutoCADVersion.v2017:
                    return Path.Combine(prefix, MainStringTablesFolder2017);
                case AutoCADVersion.v2016:
                    return Path.Combine(prefix, MainStringTablesFolder2016);
                case AutoCADVersion.v2015:
                    return Path.Combine(prefix, MainStringTablesFolder2015);
                case AutoCADVersion.v2014:
                    return Path.Combine(prefix, MainStringTablesFolder2014);
                case AutoCADVersion.v2013:
                    return Path.Combine(prefix, MainStringTablesFolder2013);
                case AutoCADVersion.v2012:
                    return Path.Combine(prefix, MainStringTablesFolder2012);
                case AutoCADVersion.v2011:
                    return Path.Combine(prefix, MainStringTablesFolder2011);
                case AutoCADVersion.v2010:
                    return Path.Combine(prefix, MainStringTablesFolder2010);
                case AutoCADVersion.v2009:
                    return Path.Combine(prefix, MainStringTablesFolder2009);
                default:
					throw new System.ComponentModel.InvalidEnumArgumentException("AutoCAD version not known");
            }
        }

		#region private methods
		/// <summary>
		/// Returns null when the assembly location is empty or cannot be read; the AppConfig getter
		/// then falls back to defaults.
		/// </summary>
		private static string AssembleAppConfigFilePath()
		{
			try
			{
				string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
				if (!string.IsNullOrEmpty(location))
				{
					return Path.Combine(Path.GetDirectoryName(location), ConfigFileName);
				}
			}
			catch (Exception) {}
			return null;
		}

		/// <summary>
		/// On failure it shows an error dialog, logs, and returns null, so the SyncManager getter
		/// retries on its next access.
		/// </summary>
		private static ISyncManager CreateSyncManager()
		{
			ISyncManager syncManager = null;
            try
			{
				syncManager = new SyncManager();
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(789, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
			return syncManager;
		}
		#endregion
		#endregion

        #region Additions
        /// <summary>
        /// Resolved from the running AutoCAD's Application.Version on first access and cached; a
        /// result of None is recomputed on every access.
        /// </summary>
        public static AutoCADVersion CurrentAutoCadVersion
        {
            get
            {
                //Buffer value
                if (_currentAutoCadVersion == AutoCADVersion.None)
                {
                    _currentAutoCadVersion = 
                        AutoCADVersionHelper.GetVersionFromMajor(Autodesk.AutoCAD.ApplicationServices.Core.Application.Version);
                }
                return _currentAutoCadVersion;
            }
        }


        /// <summary>
        /// Sets shared dialog titles and icons, logs the assembly identity, initializes path
        /// variables and the language handler, and registers ribbon setup. It then loads settings,
        /// falling back to a default PSSettings on SettingsException, and publishes the DLL path
        /// for other modules.
        /// </summary>
        internal void Initialize()
        {
            //Build custom settings for static classes
            GenericDialog.OverallTitle = PlantToolsResources.ApplicationPS_Name;
            ProgressDialog.OverallTitle = PlantToolsResources.ApplicationPS_Name;

            GenericDialog.FormIcon = PlantToolsResources.ApplicationIconPS;
            ProgressDialog.FormIcon = PlantToolsResources.ApplicationIconPS;

            GenericDialog.HelpViewerBase = new HelpViewerBase();

            Log.Info("Name: <" + AssemblyName + ">");
            Log.Info(string.Format("Version: <{0}>", AssemblyVersion));

			PathVariablesUtilities.Initialize(CurrentAutoCadVersion, BelvoVia.LanguageManager.Instance.AutoCADCurrentLanguage);
            LanguageChangeLog.AddEventHandler();  //fuer Projekt Manager Events jetzt neu

			BaseInit();

			try
            {
            LoadSettings();
            }
			catch (SettingsException)
			{
				_settings = new PSSettings();
			}

            AllModuleStaticVariableStorage.GeneralDllPath = PlantSyncExtApp.GeneralDllPath;
        }

		/// <summary>
		/// Adds the version-specific library folder to the module directories; ribbon setup is
		/// deferred until the ribbon is found and SetupRibbon is called back.
		/// </summary>
		internal void BaseInit()
		{
            // Do not use direct references in Tools - we may get them dynamically .exe <-> .dll load
            PlantSyncExtApp.ModuleDirectories.Add(AutoCADVersionHelper.GetGlobalLibAutoCADVersionSubPath(PlantSyncExtApp.GeneralDllPath));
            BelvoVia.AcadRibbon.RibbonHelper.OnRibbonFound(SetupRibbon, PSRibbon.MenuName, PSRibbon.RibbonTabUid);
		}

        private void SetupRibbon(Autodesk.Windows.RibbonControl ribbon)
        {
            PSRibbon.PSRibbonInit(ribbon);
        }

        private void OnPlantApplication_CurrentProjectToBeClosedEvent()
        {
            Log.Debug("[OnPlantApplication_CurrentProjectToBeClosedEvent]");
            //this informs other ACPT-modules that the project is closing, giving them the soonest 
            //opportunity to release locks, or anything else that might prevent the project to be
            //closed.
            SettingsManager.Instance.CurrentProjectClosing();
        }


        /// <summary>
        /// Clears sync state and disposes the form, then releases any network license. Reading
        /// LicenseManager here runs the one-time construction if it has not happened yet.
        /// </summary>
        void OnMainForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Log.Debug("[OnMainForm_FormClosed]");
            Cleanup();
            _mainForm.FormClosed -= OnMainForm_FormClosed;
            _mainForm.Dispose();
            _mainForm = null;

            if (LicenseManager != null)
            {
                LicenseManager.ReleaseNetworkLicenseIfUsed();
                //don't want any further notifications.
                LicenseManager.Owner = null;
            }
        }

			/// <summary>
			/// Acts only when the update flag for this module's key is set, and pushes a copy of
			/// the new connection settings to an existing license manager. Without one, only the
			/// log line is written.
			/// </summary>
			void OnSettings_ConnectionSettingsChanged(object sender, EventArgs e)
		{
				if (!PlantToolsSettings.IsConnectionUpdateNeeded(Manager.ConnectionUpdateKey))
			{
				return;
			}
				
				if (_licenseManager != null)
				{
					_licenseManager.ConnectionSettings = SettingsManager.Instance.PlantToolsSettings.ConnectionSettings.Clone();
				}
				Log.Info("Connection settings updated");
			}

			internal static string ConnectionUpdateKey
			{
                // Same key the LicenseManager getter resets with TouchConnectionUpdateNeeded.
                get { return PlantToolsResources.ApplicationPS_Name + "_PLG"; }
			}

        /// <summary>
        /// Without an open form it returns at once. Otherwise it warns, reactivates and re-checks
        /// the license non-silently, then enables or disables functionality from a second check.
        /// Any exception is logged and not passed to the license manager.
        /// </summary>
        void OnLicenseMng_NetworkLicenseLost(object sender, EventArgs e)
        {
            try
            {
                //in non GUI-Mode (Calls from DLL!) no license manager is used
                if (_mainForm == null)
                {
                    return;
                }

                string ContentLine1 = PlantToolsResources.Msg_NwLicenseLost_Content0;
                string ContentLine2 = PlantToolsResources.Msg_NwLicenseLost_Content1;
                string content = string.Join("|",
                                             new List<string> {ContentLine1, ContentLine2});
                GenericDialog.ShowWarning(790,
                                          _mainForm,
                                          PlantToolsResources.Msg_NwLicenseLost_MainInstruction,
                                          content);
                LicenseManager.Activate();

                if (!IsValidLicense(false))
                {
                    string ContentLineA = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content0;
                    string ContentLineB = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content1;
                    string contentLines = string.Join("|",
                                                 new List<string>{ContentLineA, ContentLineB});
                    GenericDialog.ShowError(791,
                                            _mainForm, 
                                            PlantToolsResources.Msg_NoValidLicenseAppDisabled_MainInstruction, 
                                            contentLines);
                    Log.Error(contentLines);
                }
                EnableAllFunctionality(IsValidLicense(false));
            }
            catch (Exception err)
            {
                Log.Error("[OnLicenseMng_NetworkLicenseLost] - caught away exception", err);
            }
        }

        /// <summary>
        /// Updates the form and the ribbon. When disabling, the veto handler is removed and added
        /// again so only one subscription exists; when enabling, it is removed.
        /// </summary>
        public void EnableAllFunctionality(bool enable)
        {
            if (_mainForm != null)
            {
                _mainForm.CheckState(enable);
            }

            Autodesk.AutoCAD.ApplicationServices.DocumentCollection documentManager = Application.DocumentManager;

            if (enable)
            {
                documentManager.DocumentLockModeChanged -= VetoCommandIfInList;
            }
            else
            {
                documentManager.DocumentLockModeChanged -= VetoCommandIfInList;
                documentManager.DocumentLockModeChanged += VetoCommandIfInList;
            }
            //you have to call the Enable method to update the state
            PSRibbon.PSRibbonEnable(enable);
        }
        private void EnableAllFunctionality()
        {
            EnableAllFunctionality(true);
        }
        public void DisableAllFunctionality()
        {
            EnableAllFunctionality(false);
        }

        #region Temporary LicenseCode

        private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
            // A silent check, so status changes don't open dialogs.
            EnableAllFunctionality(IsValidLicense(silent:true));
        }

        /// <summary>
        /// Starts true and is updated by each IsValidLicense call; VetoCommandIfInList reads it.
        /// </summary>
        private bool _lastIsValidLicense = true;
        /// <summary>
        /// Runs on each document lock change while functionality is disabled. The command name is
        /// upper-cased before lookup, so only uppercase list entries can match. A matching command
        /// is vetoed and a message is written to the editor.
        /// </summary>
        private void VetoCommandIfInList(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentLockModeChangedEventArgs e)
        {
            List<string> cmdsToVeto = PelberaPlantSyncCommands.GetACPCommandsList(new List<string> {"PelberaPS"}, _lastIsValidLicense);
            string inCommand = e.GlobalCommandName;
            if (cmdsToVeto != null && cmdsToVeto.Contains(e.GlobalCommandName.ToUpper()))
            {
                e.Veto();
                BelvoVia.EditorHelper.WriteLine(string.Format(PlantToolsResources.VetoCommand_Message, inCommand));
            }
        
        }
        #endregion


        #endregion
    }
}
