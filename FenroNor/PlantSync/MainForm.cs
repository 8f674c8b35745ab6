/*
 * Drives the main window: the user picks a source project, either from the existing-project list
 * or the template list, builds a list of target project files, chooses a sync configuration and
 * runs a presync whose result is shown in a dialog. Nearly all state outside the controls lives in
 * Manager.Instance. Each handler pushes its choice there through SetTemplateProject, SetTargets or
 * SetConfiguration, then calls UpdateButtons, which reads Manager back to enable Edit and
 * Synchronize. License validity gates the form: CheckState runs Initialize on the first valid
 * check, then enables or disables the controls and the license menu items. Guard flags stop nested
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.Swp;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantSyncCommon.Settings.SynchronisationConfiguration;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantSyncCommon.Settings;

namespace FenroNor.PlantSync
{
    public partial class MainForm : Form
    {
        #region Private members
        /// <summary>
        /// Key under which RegistrySettings loads the window settings on Load and saves them on
        /// FormClosing. Both calls must pass the same value, or the saved layout is never found
        /// again.
        /// </summary>
        private const string MainFormSettingsRegAlias = "MainForm";

        /// <summary>
        /// Fetches the logger from LogHelper on every access instead of caching it in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Set at the start of Initialize and never reset, so the one-time filling of the lists
        /// runs only on the first license check that succeeds.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Last value given to EnableAllFunctionality. UpdateButtons reads it, so Edit and
        /// Synchronize stay off while the form is disabled, whatever Manager reports.
        /// </summary>
        private bool _enabled;
        /// <summary>
        /// Reentrancy guard for EnableAllFunctionality: a nested call made while it runs is
        /// ignored, not queued.
        /// </summary>
        private bool _enableAllFunctionalityInProgress;
        /// <summary>
        /// Reentrancy guard for CheckState(bool). Initialize calls CheckState while the outer
        /// CheckState is still running. That inner call sees the flag and returns at once, so the
        /// outer call goes on to enable the UI exactly once.
        /// </summary>
        private bool _isInCheckState;
        #endregion

        #region Public members
        /// <summary>
        /// Builds the controls, applies the localized texts, hooks the language and license events,
        /// and clears the project info labels. CheckState runs last, so a valid license populates
        /// the combo boxes only after every control exists.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            Localize();
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer makes the form paint
            // through an off-screen buffer, which reduces flicker while the table layout resizes.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.m_targetList.SetControlDoubleBuffer();
            this.Icon = PlantToolsResources.ApplicationIconPS;
            // The status text is filled here and recomputed on Load, on language change, on module
            // status events and after the project setup command.
            UpdateStatusBar();
            // Each event handler is removed before it is added, so repeated subscriptions by this
            // instance leave only one.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The language event is static, so the handler is detached when the form is disposed;
            // otherwise the event would keep referencing a disposed form.
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            Manager.Instance.LicenseManager.ProductStatusChanged -= OnProductStatusChanged;
            Manager.Instance.LicenseManager.ProductStatusChanged += OnProductStatusChanged;
            _settingsToolStripMenuItem.Image = PlantToolsResources.Project_Setup;
            _plantProjectSetupToolStripMenuItem.Image = PlantToolsResources.PlantProjectSetup;
            // Blanks the designer placeholder texts. FillProjectInfoData fills the labels once a
            // source project is set.
            m_projectNameLbl.Text = string.Empty;
            m_projectVersionLbl.Text = string.Empty;
            m_ProjectDescriptionLbl.Text = string.Empty;
            CheckState();
        }

        /// <summary>
        /// Returns every file named Project.xml in the folder and all its subfolders, or null when
        /// the search throws, for example on a missing folder, denied access or an invalid or null
        /// path. Directory.GetFiles builds the whole array before returning, and one unreadable
        /// subfolder makes the entire search fail. Callers treat null as nothing found.
        /// </summary>
        private static IEnumerable<string> ExplorePathForTemplates(string pathToExplore)
        {
            try
            {
                return Directory.GetFiles(pathToExplore, "Project.xml",
                                          SearchOption.AllDirectories);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Exceptions from showing help are shown in an error dialog and logged, so neither the
        /// Help menu item nor the F1 handler lets them escape.
        /// </summary>
        private static void ShowHelp()
        {
            try
            {
                Manager.Instance.ShowHelp();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(772, PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Applies one enabled state to the main panel, the Settings menu item, both combo boxes,
        /// both buttons and the target context menu, then forwards it to Manager and recomputes the
        /// buttons. Afterwards UpdateButtons may switch Edit and Synchronize off again, because
        /// they also need a configuration and complete data. The Help menu and its license items
        /// are not touched here, so they stay reachable while the form is disabled.
        /// </summary>
        public void EnableAllFunctionality(bool enable)
        {
            if(!_enableAllFunctionalityInProgress)
            {
                _enableAllFunctionalityInProgress = true;
                _enabled = enable;
                m_mainTableLayoutPanel.Enabled = enable;
                _settingsToolStripMenuItem.Enabled = enable;
                m_projectCmbBox.Enabled = enable;
                m_syncConfigCmbBox.Enabled = enable;
                m_syncConfigEditBtn.Enabled = enable;
                m_syncBtn.Enabled = enable;
                m_targetListContextMenuStrip.Enabled = enable;
                Manager.Instance.EnableAllFunctionality(enable);
                UpdateButtons();
                _enableAllFunctionalityInProgress = false;
            }
        }

        internal void EnableAllFunctionality()
        {
            EnableAllFunctionality(true);
        }

        internal void DisableAllFunctionality()
        {
            EnableAllFunctionality(false);
        }

        public void CheckState()
        {
            // Derives the enabled state from Manager's license check and applies it through the
            // overload below.
            CheckState(Manager.Instance.IsValidLicense(false));
        }

        /// <summary>
        /// Central state switch. On the first call with enable true it runs Initialize and, if
        /// Manager reports MustShowSettings, opens the settings dialog before anything is enabled.
        /// It then enables or disables the form and refreshes the license menu items. Example: the
        /// license is invalid at construction, so the form is disabled and _initialized stays
        /// false. After a later activation, CheckState(true) runs Initialize and enables
        /// everything.
        /// </summary>
        public void CheckState(bool enable)
        {
            if(!_isInCheckState)
            {
                _isInCheckState = true;
                // A disabled call never initializes, so the lists stay empty until the first valid
                // check.
                if(enable && !_initialized)
                {
                    Initialize();
                    if(Manager.Instance.MustShowSettings)
                    {
                        ShowSettings();
                    }
                }
                EnableAllFunctionality(enable);
                UpdateMenus();
                _isInCheckState = false;
            }
        }

        /// <summary>
        /// Reapplies every user-visible text from the resource class. It runs at construction and
        /// whenever the resource language changes.
        /// </summary>
        void Localize()
        {
            // file menu      
            _fileMenu.Text = PlantToolsResources.File;
            _settingsToolStripMenuItem.Text = PlantToolsResources.SettingsText;
            _plantProjectSetupToolStripMenuItem.Text = PlantToolsResources.PlantProjectSetup_Text;
            m_exitToolStripMenuItem.Text = PlantToolsResources.ExitText;

            // help
            m_helpMenu.Text = PlantToolsResources.HelpText;
            m_helpToolStripMenuItem.Text = PlantToolsResources.HelpText;
            m_activateToolStripMenuItem.Text = PlantToolsResources.ActivateMenuText;
            m_importLicenseToolStripMenuItem.Text = PlantToolsResources.ImportLicenseMenuText;
            m_exportLicenseToolStripMenuItem.Text = PlantToolsResources.ExportLicenseMenuText;
            m_borrowLicenseToolStripMenuItem.Text = PlantToolsResources.BorrowLicenseMenuText;
            m_returnBorrowedLicenseToolStripMenuItem.Text = PlantToolsResources.ReturnBorrowedLicenseMenuText;
            m_infoToolStripMenuItem.Text = PlantToolsResources.InfoMenuItemText;

            // tags
            m_sourceLbl.Text = PlantToolsResources.Source;
            m_targetLbl.Text = PlantToolsResources.Target;
            m_syncConfigLbl.Text = PlantToolsResources.SyncConfiguration;

            m_existingProjectRadioBtn.Text = PlantToolsResources.ExistingProject;
            m_templateProjectRadioBtn.Text = PlantToolsResources.TemplateProject;

            m_syncConfigEditBtn.Text = PlantToolsResources.Edit;
            m_syncBtn.Text = PlantToolsResources.Synchronize;
            m_projectNameAttributeLbl.Text = PlantToolsResources.ProjectName;
            m_projectVersionAttributeLbl.Text = PlantToolsResources.ProjectVersion;
            m_projectDescriptionAttributeLbl.Text = PlantToolsResources.ProjectDescription;

            // context menu
            m_addToolStripMenuItem.Text = PlantToolsResources.AddProjectText;
            m_mruToolStripMenuItem.Text = PlantToolsResources.AddRecentlyUsedProjectText;
            m_addAllToolStripMenuItem.Text = PlantToolsResources.AddAllProjectsText;
            m_removeToolStripMenuItem.Text = PlantToolsResources.RemoveProjectText;
            m_removeAllToolStripMenuItem.Text = PlantToolsResources.RemoveAllText;
            m_browseToolStripMenuItem.Text = PlantToolsResources.BrowseText;

            // Index 0 of the project list is the Open command that UpdateMRUProjects adds. Only
            // that entry is replaced, so the paths and the selected index stay as they are. At
            // construction the list is still empty, which is why Count is checked.
            if(m_projectCmbBox.Items.Count > 0)
            {
                // change open string
                m_projectCmbBox.Items[0] = PlantToolsResources.OpenText;
            }

            // Index 0 of the config list is the New command that UpdateAvailableSyncConfigs adds;
            // selecting it opens the configuration editor.
            if(m_syncConfigCmbBox.Items.Count > 0)
            {
                // change new string
                m_syncConfigCmbBox.Items[0] = PlantToolsResources.NewText;
            }
        }

        /// <summary>
        /// One-time setup after the first valid license check. It fills the MRU, template, context
        /// menu and sync config lists, applies the radio mode, and then preselects the project
        /// Manager reports as current. The project is matched against the list entries with
        /// PathHelper.ArePathsEqual and is appended if absent. In both cases Manager is told to use
        /// it as the source.
        /// </summary>
        private void Initialize()
        {
            _initialized = true;
            // This runs inside CheckState, so the _isInCheckState guard makes the nested call
            // return without doing anything.
            CheckState();
            UpdateMRUProjects();
            UpdateTemplateProjects();
            PopulateTargetListContextMenuStripWithMRU();
            SetTopDirectoryInContextMenuStrip();
            UpdateAvailableSyncConfigs();
            // Calls the radio handler directly with null arguments to apply Existing Project mode,
            // which the designer checks. The project list was just cleared, so nothing is selected
            // yet and Manager's source is cleared.
            OnExistingProjectRadioButton_CheckedChanged(null, null);
            
            string currentAcadProject = Manager.Instance.CurrentAcadProject;
            if(!string.IsNullOrEmpty(currentAcadProject))
            {
                bool found = false;
                // exist in the combo box
                foreach(string item in m_projectCmbBox.Items)
                {
                    // Skips the Open command so it is never compared as a path.
                    if(item != PlantToolsResources.OpenText)
                    {
                        if(PathHelper.ArePathsEqual(currentAcadProject, item))
                        {
                            m_projectCmbBox.SelectedItem = item;
                            found = true;
                            // If the project fails to load, only Manager's source is cleared and
                            // the entry stays selected. The selection handlers, by contrast, also
                            // reset the selection when SourceProjectValid is false.
                            try
                            {
                                Manager.Instance.SetTemplateProject(item);
                            }
                            catch(Exception)
                            {
                                // invalid file
                                Manager.Instance.ClearTemplateProject();
                            }
                            FillProjectInfoData();
                            break;
                        }
                    }
                }

                // Appends the current project after the MRU entries. Only the combo box gains the
                // entry here.
                if(!found)
                {
                    m_projectCmbBox.Items.Add(currentAcadProject);
                    m_projectCmbBox.SelectedItem = currentAcadProject;
                    try
                    {
                        Manager.Instance.SetTemplateProject(currentAcadProject);
                    }
                    catch(Exception)
                    {
                        // invalid file
                        Manager.Instance.ClearTemplateProject();
                    }
                    FillProjectInfoData();
                }
            }

            // On this first run _enabled is still false, so both buttons stay off until the
            // EnableAllFunctionality call in CheckState recomputes them.
            UpdateButtons();
        }

        /// <summary>
        /// Rebuilds the config list: New at index 0, then each name from GetAvailableSyncConfigs.
        /// The previous selection is restored by its text. If it is gone, IndexOf gives -1, the
        /// selection is cleared and Manager's configuration is reset to null, and any failure
        /// during that reset is shown and logged. Example: A was selected and only B exists now, so
        /// the items become [New, B], the index is -1 and SetConfiguration(null) runs.
        /// </summary>
        private void UpdateAvailableSyncConfigs()
        {
            // remember current config
            string currentConfig = null;
            if(m_syncConfigCmbBox.SelectedItem != null)
            {
                currentConfig = m_syncConfigCmbBox.SelectedItem as string;
            }

            m_syncConfigCmbBox.Items.Clear();

            StringCollection availableConfigs = Manager.Instance.GetAvailableSyncConfigs();
            m_syncConfigCmbBox.Items.Add(PlantToolsResources.NewText);
            foreach(string config in availableConfigs)
            {
                m_syncConfigCmbBox.Items.Add(config);
            }

            // If nothing was selected before, nothing is selected afterwards and Manager's
            // configuration is left alone.
            if(!string.IsNullOrEmpty(currentConfig))
            {
                int configIndex = m_syncConfigCmbBox.Items.IndexOf(currentConfig);
                m_syncConfigCmbBox.SelectedIndex = configIndex;

                if(configIndex == -1)
                {
                    try
                    {
                        Manager.Instance.SetConfiguration(null);
                    }
                    catch(Exception ex)
                    {
                        GenericDialog.ShowError(773, PlantToolsResources.ErrorText, ex.Message, ex);
                        Log.Error(ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the source project's name, version and description from Manager into the labels
        /// without checking that a source is set. After ClearTemplateProject the labels show
        /// whatever Manager returns at that point.
        /// </summary>
        private void FillProjectInfoData()
        {
            m_projectNameLbl.Text = Manager.Instance.SourceProjectName;
            m_projectVersionLbl.Text = Manager.Instance.SourceProjectVersion;
            m_ProjectDescriptionLbl.Text = Manager.Instance.SourceProjectDescription;
        }

        /// <summary>
        /// Rebuilds the project list: Open at index 0, then Manager's MRU paths in the order given.
        /// A null MRU collection leaves only Open. Items.Clear drops the selection, so callers must
        /// reselect.
        /// </summary>
        private void UpdateMRUProjects()
        {
            m_projectCmbBox.Items.Clear();
            m_projectCmbBox.Items.Add(PlantToolsResources.OpenText);

            StringCollection mru = Manager.Instance.GetMRUProjects();
            if(mru != null)
            {
                foreach(string proj in mru)
                {
                    m_projectCmbBox.Items.Add(proj);
                }
            }
        }

        /// <summary>
        /// Fills the template list from the Templates of the current settings; without settings it
        /// stays empty. The selection is lost here, which is why ShowSettings remembers the
        /// selection and restores it afterwards.
        /// </summary>
        private void UpdateTemplateProjects()
        {
            m_templateCmbBox.Items.Clear();
            PSSettings settings = Manager.Instance.Settings;
            if(settings != null)
            {
                foreach(string proj in settings.Templates)
                {
                    m_templateCmbBox.Items.Add(proj);
                }
            }
        }

        /// <summary>
        /// Rebuilds the MRU submenu from the same source as the project list. It runs each time the
        /// context menu opens. Each item's text is the path, which
        /// OnMRUToolStripMenuItem_DropDownItemClicked reads back.
        /// </summary>
        private void PopulateTargetListContextMenuStripWithMRU()
        {
            m_mruToolStripMenuItem.DropDownItems.Clear();

            StringCollection mru = Manager.Instance.GetMRUProjects();
            if(mru != null)
            {
                foreach(string mruItem in mru)
                {
                    m_mruToolStripMenuItem.DropDownItems.Add(mruItem);
                }
            }
        }

        /// <summary>
        /// Shows the top-directory entry only when the settings name a top directory, and uses that
        /// path as its text in place of the designer placeholder. The folder's existence is not
        /// checked here. A missing folder makes the scan return null, and nothing is added.
        /// </summary>
        private void SetTopDirectoryInContextMenuStrip()
        {
            PSSettings settings = Manager.Instance.Settings;
            if(settings == null || string.IsNullOrEmpty(settings.ProjectTopDirectory))
            {
                m_topDirToolStripMenuItem.Visible = false;
            }
            else
            {
                m_topDirToolStripMenuItem.Visible = true;
                m_topDirToolStripMenuItem.Text = settings.ProjectTopDirectory;
            }
        }

        /// <summary>
        /// Edit needs a current configuration name and Synchronize needs Manager's HasAllData.
        /// While the form is disabled, both stay off. It is called after each change to the source,
        /// the targets or the configuration.
        /// </summary>
        private void UpdateButtons()
        {
            if(_enabled)
            {
                m_syncConfigEditBtn.Enabled = !string.IsNullOrEmpty(Manager.Instance.CurrentConfigurationName);
                m_syncBtn.Enabled = Manager.Instance.HasAllData;
            }
            else
            {
                m_syncConfigEditBtn.Enabled = false;
                m_syncBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Reloads the config list, then aligns the selection with Manager's current configuration.
        /// An empty name clears the selection. A listed name is selected only at an index above 0,
        /// so the New entry is never chosen through this path. A name missing from the list keeps
        /// whatever selection the reload left.
        /// </summary>
        private void UpdateCurrentConfiguration()
        {
            UpdateAvailableSyncConfigs();

            string currentConfig = Manager.Instance.CurrentConfigurationName;
            if(string.IsNullOrEmpty(currentConfig))
            {
                m_syncConfigCmbBox.SelectedIndex = -1;
            }
            else if(m_syncConfigCmbBox.Items.Contains(currentConfig))
            {
                int configIndex = m_syncConfigCmbBox.Items.IndexOf(currentConfig);
                if(configIndex > 0 && configIndex < m_syncConfigCmbBox.Items.Count)
                {
                    m_syncConfigCmbBox.SelectedIndex = configIndex;
                }
            }
        }

        /// <summary>
        /// Sends the target list to Manager in display order. An empty list is sent as null, not as
        /// an empty collection. Each item is cast to string, so only strings may be added to the
        /// list.
        /// </summary>
        private void SetTargets()
        {
            if(m_targetList.Items.Count == 0)
            {
                Manager.Instance.SetTargets(null);
            }
            else
            {
                var targets = new StringCollection();
                foreach(object project in m_targetList.Items)
                {
                    targets.Add((string)project);
                }
                Manager.Instance.SetTargets(targets);
            }
        }

        /// <summary>
        /// Stops a project that is already a target from being used as the source. For the active
        /// radio mode it reads the selected entry of the matching combo box. If the target list
        /// contains that exact string, it warns, clears that selection and Manager's source,
        /// refreshes the buttons and returns true, and callers then stop. Otherwise it returns
        /// false.
        /// </summary>
        private bool CheckIfTemplateInTargetList()
        {
            string selectedProject;
            if(m_existingProjectRadioBtn.Checked)
            {
                // existing project
                if(m_projectCmbBox.SelectedIndex != -1)
                {
                    selectedProject = (string) m_projectCmbBox.Items[m_projectCmbBox.SelectedIndex];
                    if(m_targetList.Items.Contains(selectedProject))
                    {
                        string mainInstruction = PlantToolsResources.Msg_ExistingProjectInTargetList_MainInstruction;
                        string content0 = PlantToolsResources.Msg_ExistingProjectInTargetList_Content0;

                        // string.Join with a single part yields that part unchanged.
                        string message = string.Join("|",
                                                     new List<string> { content0 });

                        GenericDialog.ShowWarning(774, mainInstruction, message);
                        m_projectCmbBox.SelectedIndex = -1;
                        Manager.Instance.ClearTemplateProject();
                        UpdateButtons();
                        return true;
                    }
                }
            }
            else
            {
                // project template
                if (m_templateCmbBox.SelectedIndex != -1)
                {
                    selectedProject = (string) m_templateCmbBox.Items[m_templateCmbBox.SelectedIndex];
                    if (m_targetList.Items.Contains(selectedProject))
                    {
                        string mainInstruction = PlantToolsResources.Msg_TemplateInTargetList_MainInstruction;
                        string content0 = PlantToolsResources.Msg_TemplateInTargetList_Content0;

                        string message = string.Join("|",
                                                     new List<string> { content0 });

                        GenericDialog.ShowWarning(775, mainInstruction, message);
                        m_templateCmbBox.SelectedIndex = -1;
                        Manager.Instance.ClearTemplateProject();
                        UpdateButtons();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the selected path of the active mode's combo box, or null when nothing is
        /// selected there. It reads the controls, not Manager, so a path that failed to load is
        /// still returned while it stays selected.
        /// </summary>
        private string GetTemplateProjectPath()
        {
            string projectPath = null;
            if(m_existingProjectRadioBtn.Checked)
            {
                // existing project
                if(m_projectCmbBox.SelectedIndex != -1)
                {
                    projectPath = (string) m_projectCmbBox.Items[m_projectCmbBox.SelectedIndex];
                }
            }
            else
            {
                // project template
                if (m_templateCmbBox.SelectedIndex != -1)
                {
                    projectPath = (string)m_templateCmbBox.Items[m_templateCmbBox.SelectedIndex];
                }
            }

            return projectPath;
        }

        /// <summary>
        /// Returns true and shows a warning when a candidate target equals the current source path,
        /// using plain string equality. With no source it returns false without a dialog.
        /// AddTargetProjectsFromPath makes the same comparison but skips matches silently.
        /// </summary>
        private bool CheckIfTargetIsSameAsTemplate(string target)
        {
            var templatePath = GetTemplateProjectPath();
            if(templatePath == null)
            {
                return false;
            }

            if(target == templatePath)
            {
                string mainInstruction = PlantToolsResources.Msg_TargetSameAsTemplate_MainInstruction;
                string content0 = PlantToolsResources.Msg_TargetSameAsTemplate_Content0;
                string content1 = PlantToolsResources.Msg_TargetSameAsTemplate_Content1;

                string message = string.Join("|",
                                             new List<string> { content0, content1 });

                GenericDialog.ShowWarning(776, mainInstruction, message);
                return true;
            }

            return false;
        }

        /// <summary>
        /// With automatic update checks on, it asks ModuleVersion for the "PS" module info and
        /// subscribes to the change events. If that info exists, its StatusInfo is shown; otherwise
        /// the localized format is filled with Manager's assembly version. Because each handler is
        /// removed before it is added, repeated calls from Load, language changes and status events
        /// keep one subscription per event.
        /// </summary>
        private void UpdateStatusBar()
        {
            ModuleVersionInfo moduleVersionInfo = null;
            if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
            {
                moduleVersionInfo = ModuleVersion.GetModuleVersionInfo("PS");

                ModuleVersion.ModuleVersionInfoDictChanged -= OnModuleVersionInfo_StatusChanged;
                ModuleVersion.ModuleVersionInfoDictChanged += OnModuleVersionInfo_StatusChanged;
            }

            if (moduleVersionInfo != null)
            {
                m_toolStripStatusLbl.Text = moduleVersionInfo.StatusInfo;
                // Refresh repaints the strip at once with the new text.
                m_toolStatusStrip.Refresh();

                moduleVersionInfo.StatusChanged -= OnModuleVersionInfo_StatusChanged;
                moduleVersionInfo.StatusChanged += OnModuleVersionInfo_StatusChanged;
            }
            else
            {
                m_toolStripStatusLbl.Text = String.Format(PlantToolsResources.ModuleVersion_Status_ActualUsed, Manager.Instance.AssemblyVersion);
            }
        }

        /// <summary>
        /// Shared by the dictionary event and the per-module event. Recomputing the whole text also
        /// subscribes to a newly created module info object.
        /// </summary>
        private void OnModuleVersionInfo_StatusChanged(object sender, EventArgs e)
        {
            UpdateStatusBar();
        }

        /// <summary>
        /// Sets each license menu item from the matching permission on Manager's LicenseManager,
        /// and disables all five when there is none. It runs in every CheckState and each time the
        /// Help menu opens, so the entries are current when shown.
        /// </summary>
        private void UpdateMenus()
        {
            if(Manager.Instance.LicenseManager == null)
            {
                m_activateToolStripMenuItem.Enabled = false;
                m_importLicenseToolStripMenuItem.Enabled = false;
                m_exportLicenseToolStripMenuItem.Enabled = false;
                m_borrowLicenseToolStripMenuItem.Enabled = false;
                m_returnBorrowedLicenseToolStripMenuItem.Enabled = false;
            }
            else
            {
                m_activateToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsActivationAllowed;
                m_importLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsImportAllowed;
                m_exportLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsExportAllowed;
                m_borrowLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsBorrowLicenseAllowed;
                m_returnBorrowedLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed;
            }
        }

        /// <summary>
        /// Opens the settings dialog modally. The config files directory is read before the dialog
        /// so the comparison sees the old value. On OK, a changed directory resets the selected
        /// configuration and reloads the list. The template list is reloaded, the previous template
        /// is reselected by its text if it is still present, otherwise Manager's source is cleared,
        /// and the top-directory entry is refreshed. The buttons are updated on Cancel too.
        /// </summary>
        private void ShowSettings()
        {
            string settingsFolder = Manager.Instance.GetCurrentConfigFilesDirectory();

            using (var frm = new SettingsForm())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // if the location of the syncconf files changed, we have to clean the selected one
                    if (settingsFolder != Manager.Instance.GetCurrentConfigFilesDirectory())
                    {
                        Manager.Instance.SetConfiguration(null);
                        UpdateAvailableSyncConfigs();
                    }

                    // remember current template
                    string currentTemplate = null;
                    if (m_templateCmbBox.SelectedIndex != -1)
                    {
                        currentTemplate = m_templateCmbBox.SelectedItem as string;
                    }

                    UpdateTemplateProjects();

                    if (currentTemplate != null)
                    {
                        if (m_templateCmbBox.Items.Contains(currentTemplate))
                        {
                            m_templateCmbBox.SelectedItem = currentTemplate;
                        }
                        else
                        {
                            m_templateCmbBox.SelectedItem = -1;
                            Manager.Instance.ClearTemplateProject();
                        }
                    }

                    SetTopDirectoryInContextMenuStrip();
                }
            }
            UpdateButtons();
        }
        #endregion

        #region Event handlers

        private void OnSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettings();
        }

        private void OnPlantProjectSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the project setup command synchronously; the status text is recomputed once it
            // returns.
            PelberaPlantSyncCommands.PSPlantProjectSetup();
            UpdateStatusBar();
        }

        private void OnExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Each license action first clears LicenseManager's do-not-show-soon-again state, even
        /// when Manager has no license manager. Activation runs only if it is allowed. CheckState
        /// then re-evaluates the license, so a successful activation enables the form and, the
        /// first time, runs Initialize.
        /// </summary>
        private void OnActivateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if(Manager.Instance.LicenseManager == null)
            {
                return;
            }

            if (Manager.Instance.LicenseManager.IsActivationAllowed)
            {
                Manager.Instance.LicenseManager.Activate();
            }

            CheckState();
        }

        /// <summary>
        /// Borrowing failures are shown and logged, and CheckState runs either way, so the UI
        /// matches whatever license state results.
        /// </summary>
        private void OnBorrowLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if(Manager.Instance.LicenseManager == null)
            {
                return;
            }

            try
            {
                if (Manager.Instance.LicenseManager.IsBorrowLicenseAllowed)
                {
                    Manager.Instance.LicenseManager.BorrowLicense();
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(777, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            CheckState();
        }

        /// <summary>
        /// Same pattern as borrowing: failures are shown and logged, and CheckState runs afterwards
        /// in every case.
        /// </summary>
        private void OnReturnBorrowedLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if(Manager.Instance.LicenseManager == null)
            {
                return;
            }

            try
            {
                if(Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed)
                {
                    Manager.Instance.LicenseManager.ReturnBorrowedLicense();
                }
            }
            catch(Exception ex)
            {
                GenericDialog.ShowError(778, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            CheckState();
        }

        /// <summary>
        /// The wait cursor covers only the import, and finally restores it. Only SwpException is
        /// caught and shown. CheckState runs only after a successful import.
        /// </summary>
        private void OnImportLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if(Manager.Instance.LicenseManager == null)
            {
                return;
            }

            var dlg = new OpenFileDialog{Filter = LicenseManager.FileDialogLicenseFilter};
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    Manager.Instance.LicenseManager.ImportLicense(dlg.FileName);
                    CheckState();
                }
                catch(SwpException ex)
                {
                    GenericDialog.ShowError(780, PlantToolsResources.ErrorText, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// CheckState runs only after a successful export; SwpException failures are shown and
        /// logged instead.
        /// </summary>
        private void OnExportLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LicenseManager.ClearDoNotShowSoonAgainDialog();
            if(Manager.Instance.LicenseManager == null)
            {
                return;
            }

            var dlg = new SaveFileDialog{Filter = LicenseManager.FileDialogLicenseFilter};
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Manager.Instance.LicenseManager.ExportLicense(dlg.FileName);
                    CheckState();
                }
                catch(SwpException ex)
                {
                    GenericDialog.ShowError(781, PlantToolsResources.ErrorText, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Builds the About box. Title, name and description come from resources, the version from
        /// the executing assembly, and the license details from LicenseManager. Without a license
        /// manager, the license fields stay empty strings.
        /// </summary>
        private void OnInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // get assembly informations
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string title = PlantToolsResources.ApplicationPS_About;
            string productName = PlantToolsResources.ApplicationPS_Name;
            string description = PlantToolsResources.ApplicationPS_Description;
            string version = assembly.GetName().Version.ToString();
                
            string licenseInfo = string.Empty;
            string expirationDateInfo = string.Empty;
            string rentalPeriodInfo = string.Empty;
            string borrowPeriodInfo = string.Empty;
            string supportedVersions = string.Empty;

            if(Manager.Instance.LicenseManager != null)
            {
                licenseInfo = Manager.Instance.LicenseManager.LicenseInfo;
                expirationDateInfo = Manager.Instance.LicenseManager.ExpirationDateInfo;
                rentalPeriodInfo = Manager.Instance.LicenseManager.RentalPeriod;
                borrowPeriodInfo = Manager.Instance.LicenseManager.BorrowPeriod;
                supportedVersions = Manager.Instance.LicenseManager.SupportedVersionsInfo;
            }

            using(var info = new AboutBox(title, productName, version, licenseInfo, description, expirationDateInfo, rentalPeriodInfo, borrowPeriodInfo, supportedVersions))
            {
                info.ShowDialog();
            }
        }

        private void OnHelpMenu_DropDownOpening(object sender, EventArgs e)
        {
            UpdateMenus();
        }

        /// <summary>
        /// Restores the saved window settings under the MainForm alias; OnMainForm_FormClosing
        /// saves them with the same arguments.
        /// </summary>
        private void OnMainForm_Load(object sender, EventArgs e)
        {
            RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPS_Name, MainFormSettingsRegAlias,
                                              this, "Software\\FenroNor\\PlantTools\\");
            UpdateStatusBar();
        }

        /// <summary>
        /// Runs the presync under a wait cursor. SyncCategoryBase.PresyncCacel is a static flag.
        /// When it is set after Presync, no result is shown and the flag is reset, so the next run
        /// starts clear. Otherwise the result dialog is shown. Any exception, including one from
        /// the result form, is logged and shown.
        /// </summary>
        private void OnSyncBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Manager.Instance.Presync();
                Cursor.Current = Cursors.Default;

                if (PlantSyncCommon.SyncCategoryBase.PresyncCacel)
                {
                    PlantSyncCommon.SyncCategoryBase.PresyncCacel = false;
                }
                else
                {
                    using (var presyncForm = new PresyncForm(Manager.Instance.GetPresyncResult()))
                    {
                        presyncForm.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnSyncBtn_Click] - error", ex);
                GenericDialog.ShowError(782, PlantToolsResources.ErrorText, ex.Message, ex);
            }
        }

        /// <summary>
        /// Relocalizes all texts and recomputes the status bar, whose text also comes from
        /// resources.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
            UpdateStatusBar();
        }

        #region Source project

        /// <summary>
        /// CheckedChanged fires on both radio buttons when switching, so this acts only for the
        /// button that became checked. It enables the project list and disables the template list,
        /// then makes Manager's source match the selection. A selection that is already a target is
        /// rejected. A load exception clears the source silently, an invalid source also clears the
        /// selection, and with nothing selected the source is cleared.
        /// </summary>
        private void OnExistingProjectRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if(m_existingProjectRadioBtn.Checked)
            {
                m_projectCmbBox.Enabled = true;
                m_templateCmbBox.Enabled = false;

                if(CheckIfTemplateInTargetList())
                {
                    return;
                }

                if(m_projectCmbBox.SelectedIndex != -1)
                {
                    var projectFullPath = m_projectCmbBox.Items[m_projectCmbBox.SelectedIndex] as string;

                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        Manager.Instance.SetTemplateProject(projectFullPath);
                    }
                    catch(Exception)
                    {
                        // invalid file
                        Manager.Instance.ClearTemplateProject();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }

                    if(!Manager.Instance.SourceProjectValid)
                    {
                        m_projectCmbBox.SelectedIndex = -1;
                    }
                }
                else
                {
                    Manager.Instance.ClearTemplateProject();
                }

                FillProjectInfoData();
                UpdateButtons();
            }
        }

        /// <summary>
        /// Index 0 is Open. The selection is reset to -1 before the dialog, so Open never stays
        /// selected. On OK the chosen file is selected and appended if it is new; Items.Add returns
        /// its index. Example: [Open, A, B] plus a new C gives [Open, A, B, C] at index 3. On
        /// Cancel the path stays null and the source is cleared. Unlike the radio handler, this one
        /// shows and logs load errors.
        /// </summary>
        private void OnProjectCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string projectFullPath = null;

            if( m_projectCmbBox.SelectedIndex == 0 )
            {
                var dlg = new OpenFileDialog
                {
                    Multiselect = false,
                    Filter = PlantToolsResources.OpenFileDialogProjectFilter
                };
                // reset selected index
                m_projectCmbBox.SelectedIndex = -1;

                if( dlg.ShowDialog() == DialogResult.OK )
                {
                    // add project to index 1
                    projectFullPath = dlg.FileName;
                    int index = m_projectCmbBox.Items.IndexOf( projectFullPath );
                    m_projectCmbBox.SelectedIndex = index == -1
                                                        ? m_projectCmbBox.Items.Add( projectFullPath )
                                                        : index;
                }
            }
            else
            {
                projectFullPath = m_projectCmbBox.SelectedItem as string;
            }

            if( CheckIfTemplateInTargetList() )
            {
                return;
            }

            if( projectFullPath != null )
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Manager.Instance.SetTemplateProject( projectFullPath );
                }
                catch( Exception ex )
                {
                    GenericDialog.ShowError(783, PlantToolsResources.ErrorText, ex.Message, ex);
                    Log.Error( ex.Message, ex );
                    // invalid file
                    Manager.Instance.ClearTemplateProject();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                if( !Manager.Instance.SourceProjectValid )
                {
                    m_projectCmbBox.SelectedIndex = -1;
                }
            }
            else
            {
                Manager.Instance.ClearTemplateProject();
            }

            FillProjectInfoData();
            UpdateButtons();
        }

        /// <summary>
        /// Mirror of the existing-project handler for template mode. It enables the template list,
        /// checks the target list, loads the selected template and clears the selection when
        /// Manager finds the source invalid.
        /// </summary>
        private void OnProjectTemplateRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if(m_templateProjectRadioBtn.Checked)
            {
                m_projectCmbBox.Enabled = false;
                m_templateCmbBox.Enabled = true;

                if(CheckIfTemplateInTargetList())
                {
                    return;
                }

                if(m_templateCmbBox.SelectedIndex != -1)
                {
                    var projectFullPath = m_templateCmbBox.Items[m_templateCmbBox.SelectedIndex] as string;

                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        Manager.Instance.SetTemplateProject(projectFullPath);
                    }
                    catch(Exception)
                    {
                        // invalid file
                        Manager.Instance.ClearTemplateProject();
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }

                    if(!Manager.Instance.SourceProjectValid)
                    {
                        m_templateCmbBox.SelectedIndex = -1;
                    }
                }
                else
                {
                    Manager.Instance.ClearTemplateProject();
                }

                FillProjectInfoData();
                UpdateButtons();
            }
        }

        /// <summary>
        /// The template list has no command entry, so any selected item is a path. The target-list
        /// check runs only when something is selected. A load exception clears the source silently.
        /// </summary>
        private void OnTemplateCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var projectFullPath = m_templateCmbBox.SelectedItem as string;

            if(projectFullPath != null)
            {
                if(CheckIfTemplateInTargetList())
                {
                    return;
                }

                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Manager.Instance.SetTemplateProject(projectFullPath);
                }
                catch(Exception)
                {
                    // invalid file
                    Manager.Instance.ClearTemplateProject();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                if(!Manager.Instance.SourceProjectValid)
                {
                    m_templateCmbBox.SelectedIndex = -1;
                }
            }
            else
            {
                Manager.Instance.ClearTemplateProject();
            }

            FillProjectInfoData();
            UpdateButtons();
        }
        #endregion

        #region Target list

        /// <summary>
        /// Adds one target chosen in a file dialog. A path equal to the source is refused with a
        /// warning, and a duplicate is ignored silently. Otherwise the list, Manager's targets and
        /// the buttons are updated.
        /// </summary>
        void OnAddToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dlg = new OpenFileDialog
                          {
                              Multiselect = false,
                              Filter = PlantToolsResources.OpenFileDialogProjectFilter
                          };

            if(dlg.ShowDialog() == DialogResult.OK)
            {
                string projectPath = dlg.FileName;
                if(CheckIfTargetIsSameAsTemplate(projectPath))
                {
                    return;
                }

                if(m_targetList.Items.IndexOf(projectPath) == -1)
                {
                    m_targetList.Items.Add(projectPath);
                    SetTargets();
                    UpdateButtons();
                }
            }
        }

        /// <summary>
        /// The clicked item's text is the MRU path. It gets the same source check and the same
        /// silent duplicate check as OnAddToolStripMenuItem_Click. The buttons are recomputed in
        /// every case.
        /// </summary>
        private void OnMRUToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string item = e.ClickedItem.Text;
            if(item != null)
            {
                if(CheckIfTargetIsSameAsTemplate(item))
                {
                    return;
                }

                if(m_targetList.Items.IndexOf(item) == -1)
                {
                    m_targetList.Items.Add(item);
                    SetTargets();
                }
            }
            UpdateButtons();
        }

        /// <summary>
        /// The list allows multiple selections, and indices shift after each removal, so the first
        /// selected index is removed until none remain. Example: indices [1, 3]; removing 1 moves
        /// the old 3 to 2, which is still selected and is removed next.
        /// </summary>
        void OnRemoveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(m_targetList.SelectedItems.Count > 0)
            {
                while(m_targetList.SelectedIndices.Count > 0)
                {
                    m_targetList.Items.RemoveAt(m_targetList.SelectedIndices[0]);
                }

                SetTargets();
                UpdateButtons();
            }
        }

        /// <summary>
        /// Clears every target; SetTargets then sends null to Manager.
        /// </summary>
        void OnRemoveAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_targetList.Items.Clear();
            SetTargets();
            UpdateButtons();
        }
        #endregion

        #region Synchronization configuration
        /// <summary>
        /// Index 0 is New. The editor opens with a new configuration preselected. On OK the last
        /// edited name is taken; on Cancel the selection is cleared and string.Empty is passed on.
        /// Any other entry is taken by its text. Manager then receives the name, and failures are
        /// logged and shown. UpdateCurrentConfiguration aligns the list with whatever Manager ends
        /// up holding.
        /// </summary>
        private void OnSyncConfigCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string projectFullPath = string.Empty;

            if(m_syncConfigCmbBox.SelectedIndex == 0)
            {
                using(var dlg = new SyncConfigurationForm())
                {
                    dlg.SelectNewOnStartup = true;
                    if(dlg.ShowDialog() == DialogResult.OK)
                    {
                        projectFullPath = dlg.LastEditedSyncConfigurationName();
                    }
                    else
                    {
                        m_syncConfigCmbBox.SelectedIndex = -1;
                    }
                }
            }
            else
            {
                projectFullPath = m_syncConfigCmbBox.SelectedItem as string;
            }

            try
            {
                Manager.Instance.SetConfiguration(projectFullPath);
            }
            catch(Exception ex)
            {
                Log.Error("[OnSyncConfigCmbBox_SelectionChangeCommitted] - exception", ex);
                GenericDialog.ShowError(784, PlantToolsResources.ErrorText, ex.Message, ex);
            }

            UpdateCurrentConfiguration();
            UpdateButtons();
        }
       
        /// <summary>
        /// Opens the editor on the full path of the selected configuration. On OK the list is
        /// reloaded, the last edited configuration is applied and selected, and a
        /// PlantSyncException clears both the selection and Manager's configuration. On Cancel the
        /// list is only reloaded.
        /// </summary>
        private void OnSyncConfigEditBtn_Click(object sender, EventArgs e)
        {
            using(var frm = new SyncConfigurationForm())
            {
                frm.SetCurrentSyncConfig(Manager.Instance.GetSyncConfigFullPath(m_syncConfigCmbBox.SelectedItem as string));
                if(frm.ShowDialog() == DialogResult.OK)
                {
                    UpdateAvailableSyncConfigs();
                    try
                    {
                        var configName = frm.LastEditedSyncConfigurationName();
                        Manager.Instance.SetConfiguration(configName);
                        m_syncConfigCmbBox.SelectedItem = configName;
                    }
                    catch(PlantSyncException ex)
                    {
                        GenericDialog.ShowError(785, PlantToolsResources.ErrorText, ex.Message, ex);
                        Log.Error(ex.Message, ex);
                        m_syncConfigCmbBox.SelectedItem = null;
                        Manager.Instance.SetConfiguration(null);
                    }
                }
                else
                {
                    UpdateAvailableSyncConfigs();
                }
            }
            UpdateButtons();
        }
        #endregion

        #endregion

        private void OnToolStripStatusLbl_DoubleClick(object sender, EventArgs e)
        {
            // Runs the module check with true on double-click. On Shown, the same check runs with
            // false, and only when automatic update checks are on.
            ModuleVersion.CheckInstalledModules(true, "PS");
        }

        /// <summary>
        /// Refresh paints the form before CheckState, which may open the settings dialog, and
        /// before the module check. Errors from either are logged and shown.
        /// </summary>
        private void OnMainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                this.Refresh();

                CheckState();
                if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
                {
                    ModuleVersion.CheckInstalledModules(false, "PS");
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnMainForm_Shown] - exception", ex);
                GenericDialog.ShowError(787, PlantToolsResources.ErrorText, ex.Message, ex);
            }
        }

        /// <summary>
        /// Before the menu shows, Remove All requires items, Remove requires a selection and the
        /// MRU submenu is rebuilt. While the form is disabled, EnableAllFunctionality turns off the
        /// whole menu.
        /// </summary>
        private void OnTargetListContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_removeAllToolStripMenuItem.Enabled = m_targetList.Items.Count > 0 ? true : false;
            m_removeToolStripMenuItem.Enabled = m_targetList.SelectedIndex != -1 ? true : false;
            PopulateTargetListContextMenuStripWithMRU();
        }

        private void OnMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the window settings under the same alias and key that OnMainForm_Load reads.
            RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPS_Name, MainFormSettingsRegAlias, this, "Software\\FenroNor\\PlantTools\\");
        }

        /// <summary>
        /// Lets the user pick a folder, starting at the settings top directory when that folder
        /// exists, and adds every Project.xml found beneath it as a target.
        /// </summary>
        private void OnBrowseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dlg = new FolderBrowserDialog
                          {
                              Description = PlantToolsResources.Settings_ProjectTopDirectoryBrowserDescription
                          };

            if(        Manager.Instance.Settings != null 
                    && !string.IsNullOrEmpty( Manager.Instance.Settings.ProjectTopDirectory ) 
                    && Directory.Exists( Manager.Instance.Settings.ProjectTopDirectory ) )
            {
                dlg.SelectedPath = Manager.Instance.Settings.ProjectTopDirectory;
            }

            if(dlg.ShowDialog() == DialogResult.OK)
            {
                string folderPath = dlg.SelectedPath;
                AddTargetProjectsFromPath(folderPath);
            }
        }

        /// <summary>
        /// Scans the settings top directory. SetTopDirectoryInContextMenuStrip hides this entry
        /// when that value is empty.
        /// </summary>
        private void OnTopDirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(Manager.Instance.Settings != null)
            {
                string folderPath = Manager.Instance.Settings.ProjectTopDirectory;
                AddTargetProjectsFromPath(folderPath);
            }
        }

        /// <summary>
        /// Adds each found project that is not already listed and differs from the current source
        /// path, and skips the source silently. Manager and the buttons are updated only when
        /// something was added. A failed scan adds nothing and shows no message. Example: found [a,
        /// b, src], list [a], source src; only b is added.
        /// </summary>
        private void AddTargetProjectsFromPath(string pathToExplore)
        {
            IEnumerable<string> projects = ExplorePathForTemplates(pathToExplore);

            bool itemAdded = false;
            string templateProjectPath = GetTemplateProjectPath();
            if(projects != null)
            {
                foreach(string projectFile in projects)
                {
                    if(!m_targetList.Items.Contains(projectFile) && templateProjectPath != projectFile)
                    {
                        itemAdded = true;
                        m_targetList.Items.Add(projectFile);
                    }
                }
            }

            if(itemAdded)
            {
                SetTargets();
                UpdateButtons();
            }
        }

        private void OnSyncConfigCmbBox_DropDown(object sender, EventArgs e)
        {
            // Reloads on each drop-down, so configurations created elsewhere appear; the current
            // selection is kept, or cleared if it is gone.
            UpdateAvailableSyncConfigs();
        }

        private void OnMainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// License status events re-run the full CheckState with a fresh license check, which can
        /// disable the form or initialize it for the first time.
        /// </summary>
        private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
            CheckState(Manager.Instance.IsValidLicense(false));
        }
    }
}
