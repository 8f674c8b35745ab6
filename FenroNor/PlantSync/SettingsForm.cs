/*
 * A modal settings dialog that reads the shared PSSettings object from Manager.Instance when it
 * loads and writes the edited values back when OK is pressed. On Load, the Fill methods copy the
 * templates, the top directory and the sync-file location into the controls, and the backup fields
 * are copied after them. On OK, the Collect methods write those values into the same settings
 * object in place. The backup path is then validated, and settings.Save persists the object; if
 * saving throws, the settings are reloaded from Manager. Control texts come from
 * PlantToolsResources and are set again whenever the static language-changed event fires.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using log4net;

namespace FenroNor.PlantSync {
    /// <summary>
    /// A DevExpress form whose controls are built in InitializeComponent. It holds no settings of
    /// its own: every method reads Manager.Instance.Settings when it runs, so they all work on the
    /// same shared object.
    /// </summary>
    public class SettingsForm : DevExpress.XtraEditors.XtraForm
	{

		#region Private Fields

		#region Static

		/// <summary>
		/// The logger is fetched from LogHelper on every access and is not cached.
		/// </summary>
		private static ILog Log { get { return LogHelper.Log(); } }

		#endregion

		#endregion



		#region Public Methods

		/// <summary>
		/// Subscribes to the static language event, builds the controls, then applies the skin and
		/// the texts. Loading the settings is left to the Load handler.
		/// </summary>
		public SettingsForm()
		{
            // Removing first keeps a second handler off the static event if the constructor runs
            // again for this instance. Removal matches by target and method, so a new delegate
            // instance is enough.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new System.EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new System.EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            // The static event keeps a reference to this form until the handler is removed. This
            // lambda removes it once Dispose raises Disposed.
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // DevExpress Mechanism
            InitializeComponent();
            // Skin and texts are set after InitializeComponent, because the controls only exist
            // from that point.
            SetCurrentSkin();
            Localize();
        }
        ~SettingsForm()
        {
            // Removal here matches the handler added in the constructor by target and method.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Every text is read from PlantToolsResources when this runs, so running it again replaces
        /// all of them. The path editors, the general-path label and the list contents are data and
        /// are left alone.
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.SettingsTitle;

            _okBtn.Text = PlantToolsResources.OK;
            _cancelBtn.Text = PlantToolsResources.Cancel;

            _generalTabPage.Text = PlantToolsResources.General;

            _grpProjectTopDirectory.Text = PlantToolsResources.ProjectTopDirectoryText;
            _grpProjectTemplates.Text = PlantToolsResources.ProjectTemplatesText;
            _grpSyncFilesLocation.Text = PlantToolsResources.SyncFileLocationText;
            _syncFilesLocGeneralRadioBtn.Text = PlantToolsResources.GeneralText;
            _syncFilesLocProjectRadioBtn.Text = PlantToolsResources.ProjectText;
            _syncFilesLocCustomRadioBtn.Text = PlantToolsResources.CustomPathText;
            _grpBackupFiles.Text = PlantToolsResources.BackupFilesText;
            _chkBackupZipFile.Text = PlantToolsResources.CreateAsZipText;

            _templateContextMenu_Add.Text = PlantToolsResources.TemplateAdd;
            _templateContextMenu_Remove.Text = PlantToolsResources.TemplateRemove;
            _templateContextMenu_RemoveAll.Text = PlantToolsResources.TemplateRemoveAll;
        }

        /// <summary>
        /// The event arguments are not used; any language change simply reruns Localize on this
        /// form.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Selects the radio button for the stored location type and enables only the matching
        /// editor. All three path texts are filled whatever type is stored, so switching modes
        /// shows the saved values.
        /// </summary>
        private void FillSyncFilesLocations()
        {
            // Read fresh from the singleton, so this reflects any reload Manager has done since
            // the form was created.
            PSSettings settings = Manager.Instance.Settings;
            // With no settings loaded, the controls keep their designer texts.
            if (settings != null)
            {
                // There is no default case. A value outside the three listed leaves no button
                // checked and both editors in their designer state. Setting Checked also raises
                // that button's CheckedChanged handler, which sets the same Enabled values again.
                switch (settings.SyncFileLocationType)
                {
                    case SyncFilesLocationType.General:
                        _syncFilesLocGeneralRadioBtn.Checked = true;
                        _txeProjectPath.Enabled = false;
                        _bteCustomPath.Enabled = false;
                        break;

                    case SyncFilesLocationType.Project:
                        _syncFilesLocProjectRadioBtn.Checked = true;
                        _txeProjectPath.Enabled = true;
                        _bteCustomPath.Enabled = false;
                        break;

                    case SyncFilesLocationType.Custom:
                        _syncFilesLocCustomRadioBtn.Checked = true;
                        _txeProjectPath.Enabled = false;
                        _bteCustomPath.Enabled = true;
                        break;
                }

                // The general path comes from Manager rather than from the settings, and it is
                // shown in a label. No Collect method reads it back.
                _lblGeneralPath.Text = Manager.ConfigFilesGeneralPath();
                _txeProjectPath.Text = settings.SyncFilesProjectRelativePath;
                _bteCustomPath.Text = settings.SyncFilesCustomPath;
            }
        }

        /// <summary>
        /// Items are appended, not replaced, so this expects an empty list and runs once per load.
        /// </summary>
        private void FillTemplatesListBox()
        {
            // A null settings object or a null Templates collection leaves the list box empty.
            PSSettings settings = Manager.Instance.Settings;
            if (settings != null)
            {
                System.Collections.Specialized.StringCollection templates = settings.Templates;
                if (templates != null)
                {
                    foreach (string str in templates)
                    {
                        _lstTemplates.Items.Add(str);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the stored top directory into its ButtonEdit, whose folder behavior is attached
        /// in InitializeComponent.
        /// </summary>
        private void FillProjectTopDirectory()
        {
            PSSettings settings = Manager.Instance.Settings;
            if (settings != null)
            {
                string projectTopDirectory = settings.ProjectTopDirectory;
                // An empty or null stored value leaves the editor's designer text in place.
                if (!string.IsNullOrEmpty(projectTopDirectory))
                {
                    _bteProjectTopDirectory.Text = projectTopDirectory;
                }
            }
        }

        /// <summary>
        /// Only the selected mode's path is written back; the other path keeps its stored value. If
        /// no button is checked, the location type stays unchanged.
        /// </summary>
        private void CollectSyncFilesLocation()
        {
            PSSettings settings = Manager.Instance.Settings;
            if (settings != null)
            {
                if (_syncFilesLocGeneralRadioBtn.Checked)
                {
                    settings.SyncFileLocationType = SyncFilesLocationType.General;
                }

                if (_syncFilesLocProjectRadioBtn.Checked)
                {
                    settings.SyncFileLocationType = SyncFilesLocationType.Project;
                    settings.SyncFilesProjectRelativePath = _txeProjectPath.Text;
                }

                if (_syncFilesLocCustomRadioBtn.Checked)
                {
                    settings.SyncFileLocationType = SyncFilesLocationType.Custom;
                    settings.SyncFilesCustomPath = _bteCustomPath.Text;
                }
            }
        }

        /// <summary>
        /// Like the other Collect methods, this only changes the settings in memory. Persisting
        /// them is done by settings.Save in the OK handler.
        /// </summary>
        private void CollectTopDirectory()
        {
            PSSettings settings = Manager.Instance.Settings;
            if (settings != null)
            {
                string projectTopDirectory = _bteProjectTopDirectory.Text;
                // An empty editor keeps the previous top directory, so it cannot be cleared from
                // this dialog.
                if (!string.IsNullOrEmpty(projectTopDirectory))
                {
                    settings.ProjectTopDirectory = projectTopDirectory;
                }
            }
        }

        /// <summary>
        /// Rebuilds the stored collection in list order, so removals and order in the list carry
        /// over. If the settings hold no collection, nothing is stored.
        /// </summary>
        private void CollectTemplates()
        {
            PSSettings settings = Manager.Instance.Settings;
            if (settings != null)
            {
                System.Collections.Specialized.StringCollection templates = settings.Templates;
                // Clearing before the loop lets an empty list box store an empty collection. For
                // example, stored [b, c] and list [a, b] become stored [a, b].
                templates?.Clear();
                foreach (object item in _lstTemplates.Items)
                {
                    // Items added by this form are strings from FillTemplatesListBox or the Add
                    // handler, so the cast yields the path. A non-string item would be added as
                    // null.
                    string template = item as string;

                    if (templates != null)
                    {
                        templates.Add(template);
                    }
                }
            }
        }

        #region Form Events

        /// <summary>
        /// The fill methods check for null settings themselves; the early return only guards the
        /// backup fields.
        /// </summary>
        private void OnSettingsForm_Load(object sender, EventArgs e)
		{
            // These three run before the null check, because each one reads and checks the
            // settings itself.
            FillTemplatesListBox();
            FillProjectTopDirectory();
            FillSyncFilesLocations();

            PSSettings settings = Manager.Instance.Settings;
            if (settings == null)
            {
                return;
            }

            // Backup-Path
            _backupPathTxtBox.Text = settings.BackupPath;

            // Backup-ZIP
            _chkBackupZipFile.Checked = settings.CreateBackupZipFile;
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Settings are written from the controls before the backup path is validated. If
        /// validation fails, the dialog stays open, but the template, top-directory and
        /// sync-location changes are already in the shared settings object.
        /// </summary>
        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            // This is the same object the Collect calls below write into, so the later assignments
            // and Save see their changes.
            PSSettings settings = Manager.Instance.Settings;

            CollectTemplates();
            CollectTopDirectory();
            CollectSyncFilesLocation();

            // Backup-Path
            try
            {
                // The zip flag is passed with the path, so whether a path is accepted can depend
                // on the checkbox.
                PlantSyncCommon.Helpers.ValidatePathVariables(_backupPathTxtBox.Text, _chkBackupZipFile.Checked);
            }
            catch (SyntaxException ex)
            {
                // The number passed to the error dialog is kept as it stands.
                const int msgType = 1090;
                string title = PlantToolsResources.ErrorText;
                string syntErrorMsg = PlantToolsResources.Msg_SyntaxError + ": " + ex.Message;
                GenericDialog.ShowError(msgType, title, syntErrorMsg);
                Log.Error(PlantToolsResources.Msg_SyntaxError + ": " + ex.Message);

                return;
            }

            // The backup path and the zip flag are stored only after validation passes, so a
            // rejected path never reaches the settings.
            settings.BackupPath = _backupPathTxtBox.Text;

            // Backup-ZIP
            settings.CreateBackupZipFile = _chkBackupZipFile.Checked;

            try
            {
                // Persists the whole settings object, including the template, top-directory and
                // sync-location values collected above.
                settings.Save(false);
            }
            catch (SettingsException ex)
            {
                const int msgType = 794;
                string title = PlantToolsResources.ErrorText;
                string message = ex.Message;
                Exception exception = ex;
                GenericDialog.ShowError(msgType, title, message, exception);

                Log.Error(ex.Message, ex);

                // Any exception from reloading is swallowed, so a failing reload never stops the
                // dialog from closing below.
                try
                {
                    // Reload the Setting because it was changed in case of Error
                    Manager.Instance.LoadSettings();
                }
                catch
                {
                }
            }

            // This runs whether or not Save threw, so the caller sees OK in both cases.
            DialogResult = DialogResult.OK;
            // Setting DialogResult already ends a modal dialog. Close also closes the form when it
            // is shown modeless.
            Close();
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            // Nothing is collected on this path, so the shared settings receive no changes from
            // this dialog session. The designer also gives this button DialogResult.Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

        #region ContextMenu Events

        private void OnTemplateContextMenu_Add_Click(object sender, EventArgs e)
		{
			// Only one file can be picked, and the shown file types come from the resource filter.
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
			{
				Multiselect = false,
				Filter = PlantToolsResources.OpenFileDialogProjectFilter
			};

			// Cancelling the file dialog adds nothing.
			if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string templateFilePath = openFileDialog.FileName;
				// IndexOf compares by string equality, so the same path is not added twice. Paths
				// that differ only in case are still both added.
				int index = _lstTemplates.Items.IndexOf(templateFilePath);
				if (index == -1)
                {
					_lstTemplates.Items.Add(templateFilePath);
				}
			}
		}

		private void OnTemplateContextMenu_Remove_Click(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, and RemoveAt would throw on it.
			if (_lstTemplates.SelectedIndex != -1)
			{
				// Only the selected entry goes; the remaining items keep their order, which
				// CollectTemplates later stores.
				_lstTemplates.Items.RemoveAt(_lstTemplates.SelectedIndex);
			}
		}

		private void OnTemplateContextMenu_RemoveAll_Click(object sender, EventArgs e)
		{
			// After this, a later OK stores an empty template collection, because CollectTemplates
			// clears before adding.
			_lstTemplates.Items.Clear();
		}

		#endregion

		#region RadioButton Events

        /// <summary>
        /// Each handler sets both editors without checking its own Checked state, so it also runs
        /// when its button is unchecked.
        /// </summary>
        private void OnSyncFilesLocGeneralRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // The General mode uses the path from Manager and takes no editable path, so both
            // editors are disabled.
            _txeProjectPath.Enabled = false;
            _bteCustomPath.Enabled = false;
        }

        private void OnSyncFilesLocProjectRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // The Project mode edits only the relative path, so the custom-path editor is
            // disabled.
            _txeProjectPath.Enabled = true;
            _bteCustomPath.Enabled = false;
        }

        private void OnSyncFilesLocCustomRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // The Custom mode edits only the custom path, so the project-path editor is disabled.
            _txeProjectPath.Enabled = false;
            _bteCustomPath.Enabled = true;
        }

        #endregion

        #region ButtonEdit Events

        private void OnBackupPathTxtBox_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Only the Glyph ("?") button opens the variable help. The plain button is left to the
            // folder behavior attached in InitializeComponent.
            if (sender is DevExpress.XtraEditors.ButtonEdit buttonEdit)
            {
                // The pattern check gives access to the editor, but only the button kind decides
                // the action; other kinds fall through with no action.
                switch (e.Button.Kind)
                {
                    case DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph:
                        OnPathVarsHelpBtn_Click();
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Shows a modal help list that pairs each path token with its resource description,
        /// followed by the bottom notes.
        /// </summary>
        private void OnPathVarsHelpBtn_Click()
        {
            // Disposing after ShowDialog is needed, because a modal form is not disposed when it
            // closes.
            using (VariablesInfoForm variablesInfoForm = new VariablesInfoForm())
            {
                // These tokens are only displayed here. Checking a path that contains them is done
                // by Helpers.ValidatePathVariables in the OK handler.
                variablesInfoForm.AddVariableDescription("[PP]", PlantToolsResources.Var_ProjPath);
                variablesInfoForm.AddVariableDescription("[PN]", PlantToolsResources.Var_ProjName);
                variablesInfoForm.AddVariableDescription("[D:x]", PlantToolsResources.Var_Date);
                variablesInfoForm.AddVariableDescription("[T:x]", PlantToolsResources.Var_Time);
                variablesInfoForm.AddVariableDescription("[SCF]", PlantToolsResources.Var_SynConfigFile);
                variablesInfoForm.AddVariableDescription("[FN]", PlantToolsResources.Var_FileName);
                variablesInfoForm.AddBottomNotes(PlantToolsResources.VarsInfoBottomNotes);
                variablesInfoForm.ShowDialog();
            }
        }

        #region Skin Events

        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        /// <summary>
        /// This always applies the same fixed skin style, whatever skin the event reports.
        /// </summary>
        private void SetCurrentSkin()
        {
            LookAndFeel.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
            // Refresh repaints the form at once, so the style change shows without waiting for
            // another paint.
            Refresh();
        }

        #endregion

        #endregion

        #region Designer Code

        /// <summary>
        /// The components container owns the context menu, the tooltip and the behavior manager, so
        /// disposing it releases them. base.Dispose then releases the child controls and raises
        /// Disposed, which runs the unsubscribe lambda added in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control with layout suspended and inside BeginInit/EndInit pairs, so
        /// properties are applied as one batch. In _mainTableLayoutPanel the four groups sit in
        /// rows 2 to 5, and row 3 has a 100 percent style, so the templates group takes any spare
        /// height. _tlpMain places the tab control across three columns in row 0, with OK and
        /// Cancel in columns 1 and 2 of row 1. The folder behaviors on the top-directory and backup
        /// editors are attached here through _behaviorManager.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._grpProjectTopDirectory = new DevExpress.XtraEditors.GroupControl();
            this._tlpProjectTopDirectory = new System.Windows.Forms.TableLayoutPanel();
            this._bteProjectTopDirectory = new DevExpress.XtraEditors.ButtonEdit();
            this._grpProjectTemplates = new DevExpress.XtraEditors.GroupControl();
            this._tlpProjectTemplates = new System.Windows.Forms.TableLayoutPanel();
            this._lstTemplates = new DevExpress.XtraEditors.ListBoxControl();
            this._projTemplateContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._templateContextMenu_Add = new System.Windows.Forms.ToolStripMenuItem();
            this._templateContextMenu_Remove = new System.Windows.Forms.ToolStripMenuItem();
            this._templateContextMenu_RemoveAll = new System.Windows.Forms.ToolStripMenuItem();
            this._grpSyncFilesLocation = new DevExpress.XtraEditors.GroupControl();
            this._tlpSyncFilesLocation = new System.Windows.Forms.TableLayoutPanel();
            this._syncFilesLocGeneralRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._syncFilesLocCustomRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._syncFilesLocProjectRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._lblGeneralPath = new DevExpress.XtraEditors.LabelControl();
            this._txeProjectPath = new DevExpress.XtraEditors.TextEdit();
            this._bteCustomPath = new DevExpress.XtraEditors.ButtonEdit();
            this._grpBackupFiles = new DevExpress.XtraEditors.GroupControl();
            this._tlpBackupFiles = new System.Windows.Forms.TableLayoutPanel();
            this._backupPathTxtBox = new DevExpress.XtraEditors.ButtonEdit();
            this._chkBackupZipFile = new DevExpress.XtraEditors.CheckEdit();
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._tabControl = new DevExpress.XtraTab.XtraTabControl();
            this._generalTabPage = new DevExpress.XtraTab.XtraTabPage();
            this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this._behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this._mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpProjectTopDirectory)).BeginInit();
            this._grpProjectTopDirectory.SuspendLayout();
            this._tlpProjectTopDirectory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bteProjectTopDirectory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpProjectTemplates)).BeginInit();
            this._grpProjectTemplates.SuspendLayout();
            this._tlpProjectTemplates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._lstTemplates)).BeginInit();
            this._projTemplateContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpSyncFilesLocation)).BeginInit();
            this._grpSyncFilesLocation.SuspendLayout();
            this._tlpSyncFilesLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocGeneralRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocCustomRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocProjectRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._txeProjectPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bteCustomPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpBackupFiles)).BeginInit();
            this._grpBackupFiles.SuspendLayout();
            this._tlpBackupFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._backupPathTxtBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkBackupZipFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tabControl)).BeginInit();
            this._tabControl.SuspendLayout();
            this._generalTabPage.SuspendLayout();
            this._tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._behaviorManager)).BeginInit();
            this.SuspendLayout();
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.AutoSize = true;
            this._mainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._mainTableLayoutPanel.ColumnCount = 1;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._grpProjectTopDirectory, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._grpProjectTemplates, 0, 3);
            this._mainTableLayoutPanel.Controls.Add(this._grpSyncFilesLocation, 0, 4);
            this._mainTableLayoutPanel.Controls.Add(this._grpBackupFiles, 0, 5);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 6;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(580, 484);
            this._mainTableLayoutPanel.TabIndex = 4;
            // 
            // _grpProjectTopDirectory
            // 
            this._grpProjectTopDirectory.AutoSize = true;
            this._grpProjectTopDirectory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpProjectTopDirectory.Controls.Add(this._tlpProjectTopDirectory);
            this._grpProjectTopDirectory.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpProjectTopDirectory.Location = new System.Drawing.Point(0, 0);
            this._grpProjectTopDirectory.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpProjectTopDirectory.Name = "_grpProjectTopDirectory";
            this._grpProjectTopDirectory.Padding = new System.Windows.Forms.Padding(5);
            this._grpProjectTopDirectory.Size = new System.Drawing.Size(580, 61);
            this._grpProjectTopDirectory.TabIndex = 43;
            this._grpProjectTopDirectory.Text = "ResXX:Project Top Directory";
            // 
            // _tlpProjectTopDirectory
            // 
            this._tlpProjectTopDirectory.AutoSize = true;
            this._tlpProjectTopDirectory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpProjectTopDirectory.ColumnCount = 1;
            this._tlpProjectTopDirectory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpProjectTopDirectory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpProjectTopDirectory.Controls.Add(this._bteProjectTopDirectory, 0, 0);
            this._tlpProjectTopDirectory.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpProjectTopDirectory.Location = new System.Drawing.Point(7, 28);
            this._tlpProjectTopDirectory.Margin = new System.Windows.Forms.Padding(0);
            this._tlpProjectTopDirectory.Name = "_tlpProjectTopDirectory";
            this._tlpProjectTopDirectory.RowCount = 1;
            this._tlpProjectTopDirectory.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpProjectTopDirectory.Size = new System.Drawing.Size(566, 26);
            this._tlpProjectTopDirectory.TabIndex = 0;
            // 
            // _bteProjectTopDirectory
            // 
            this._behaviorManager.SetBehaviors(this._bteProjectTopDirectory, new DevExpress.Utils.Behaviors.Behavior[] {
            DevExpress.Utils.Behaviors.Common.OpenFolderBehavior.Create(typeof(DevExpress.XtraEditors.Behaviors.OpenFolderBehaviorSourceForButtonEdit), true, DevExpress.Utils.Behaviors.Common.FileIconSize.Small, null, null, DevExpress.Utils.Behaviors.Common.CompletionMode.PopupList, null, DevExpress.Utils.CommonDialogs.FolderBrowserStyle.Default)});
            this._bteProjectTopDirectory.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bteProjectTopDirectory.Location = new System.Drawing.Point(3, 3);
            this._bteProjectTopDirectory.Name = "_bteProjectTopDirectory";
            this._bteProjectTopDirectory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._bteProjectTopDirectory.Size = new System.Drawing.Size(560, 20);
            this._bteProjectTopDirectory.TabIndex = 0;
            // 
            // _grpProjectTemplates
            // 
            this._grpProjectTemplates.AutoSize = true;
            this._grpProjectTemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpProjectTemplates.Controls.Add(this._tlpProjectTemplates);
            this._grpProjectTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpProjectTemplates.Location = new System.Drawing.Point(0, 66);
            this._grpProjectTemplates.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpProjectTemplates.Name = "_grpProjectTemplates";
            this._grpProjectTemplates.Padding = new System.Windows.Forms.Padding(5);
            this._grpProjectTemplates.Size = new System.Drawing.Size(580, 222);
            this._grpProjectTemplates.TabIndex = 44;
            this._grpProjectTemplates.Text = "ResXX:Project Templates";
            // 
            // _tlpProjectTemplates
            // 
            this._tlpProjectTemplates.AutoSize = true;
            this._tlpProjectTemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpProjectTemplates.ColumnCount = 1;
            this._tlpProjectTemplates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpProjectTemplates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpProjectTemplates.Controls.Add(this._lstTemplates, 0, 0);
            this._tlpProjectTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpProjectTemplates.Location = new System.Drawing.Point(7, 28);
            this._tlpProjectTemplates.Margin = new System.Windows.Forms.Padding(0);
            this._tlpProjectTemplates.Name = "_tlpProjectTemplates";
            this._tlpProjectTemplates.RowCount = 1;
            this._tlpProjectTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpProjectTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 71F));
            this._tlpProjectTemplates.Size = new System.Drawing.Size(566, 187);
            this._tlpProjectTemplates.TabIndex = 0;
            // 
            // _lstTemplates
            // 
            this._lstTemplates.ContextMenuStrip = this._projTemplateContextMenuStrip;
            this._lstTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lstTemplates.Location = new System.Drawing.Point(0, 0);
            this._lstTemplates.Margin = new System.Windows.Forms.Padding(0);
            this._lstTemplates.MinimumSize = new System.Drawing.Size(0, 70);
            this._lstTemplates.Name = "_lstTemplates";
            this._lstTemplates.Size = new System.Drawing.Size(566, 187);
            this._lstTemplates.TabIndex = 0;
            // 
            // _projTemplateContextMenuStrip
            // 
            this._projTemplateContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._templateContextMenu_Add,
            this._templateContextMenu_Remove,
            this._templateContextMenu_RemoveAll});
            this._projTemplateContextMenuStrip.Name = "m_projTemplateContextMenuStrip";
            this._projTemplateContextMenuStrip.Size = new System.Drawing.Size(135, 70);
            // 
            // _templateContextMenu_Add
            // 
            this._templateContextMenu_Add.Name = "_templateContextMenu_Add";
            this._templateContextMenu_Add.Size = new System.Drawing.Size(134, 22);
            this._templateContextMenu_Add.Text = "Add...";
            this._templateContextMenu_Add.Click += new System.EventHandler(this.OnTemplateContextMenu_Add_Click);
            // 
            // _templateContextMenu_Remove
            // 
            this._templateContextMenu_Remove.Name = "_templateContextMenu_Remove";
            this._templateContextMenu_Remove.Size = new System.Drawing.Size(134, 22);
            this._templateContextMenu_Remove.Text = "Remove";
            this._templateContextMenu_Remove.Click += new System.EventHandler(this.OnTemplateContextMenu_Remove_Click);
            // 
            // _templateContextMenu_RemoveAll
            // 
            this._templateContextMenu_RemoveAll.Name = "_templateContextMenu_RemoveAll";
            this._templateContextMenu_RemoveAll.Size = new System.Drawing.Size(134, 22);
            this._templateContextMenu_RemoveAll.Text = "Remove All";
            this._templateContextMenu_RemoveAll.Click += new System.EventHandler(this.OnTemplateContextMenu_RemoveAll_Click);
            // 
            // _grpSyncFilesLocation
            // 
            this._grpSyncFilesLocation.AutoSize = true;
            this._grpSyncFilesLocation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpSyncFilesLocation.Controls.Add(this._tlpSyncFilesLocation);
            this._grpSyncFilesLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpSyncFilesLocation.Location = new System.Drawing.Point(0, 293);
            this._grpSyncFilesLocation.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpSyncFilesLocation.Name = "_grpSyncFilesLocation";
            this._grpSyncFilesLocation.Padding = new System.Windows.Forms.Padding(5);
            this._grpSyncFilesLocation.Size = new System.Drawing.Size(580, 101);
            this._grpSyncFilesLocation.TabIndex = 45;
            this._grpSyncFilesLocation.Text = "ResXX:Sync Files Location";
            // 
            // _tlpSyncFilesLocation
            // 
            this._tlpSyncFilesLocation.AutoSize = true;
            this._tlpSyncFilesLocation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpSyncFilesLocation.ColumnCount = 2;
            this._tlpSyncFilesLocation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpSyncFilesLocation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpSyncFilesLocation.Controls.Add(this._syncFilesLocGeneralRadioBtn, 0, 0);
            this._tlpSyncFilesLocation.Controls.Add(this._syncFilesLocCustomRadioBtn, 0, 2);
            this._tlpSyncFilesLocation.Controls.Add(this._syncFilesLocProjectRadioBtn, 0, 1);
            this._tlpSyncFilesLocation.Controls.Add(this._lblGeneralPath, 1, 0);
            this._tlpSyncFilesLocation.Controls.Add(this._txeProjectPath, 1, 1);
            this._tlpSyncFilesLocation.Controls.Add(this._bteCustomPath, 1, 2);
            this._tlpSyncFilesLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpSyncFilesLocation.Location = new System.Drawing.Point(7, 28);
            this._tlpSyncFilesLocation.Margin = new System.Windows.Forms.Padding(0);
            this._tlpSyncFilesLocation.Name = "_tlpSyncFilesLocation";
            this._tlpSyncFilesLocation.RowCount = 3;
            this._tlpSyncFilesLocation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSyncFilesLocation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSyncFilesLocation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSyncFilesLocation.Size = new System.Drawing.Size(566, 66);
            this._tlpSyncFilesLocation.TabIndex = 0;
            // 
            // _syncFilesLocGeneralRadioBtn
            // 
            this._syncFilesLocGeneralRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._syncFilesLocGeneralRadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._syncFilesLocGeneralRadioBtn.Location = new System.Drawing.Point(0, 0);
            this._syncFilesLocGeneralRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._syncFilesLocGeneralRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            this._syncFilesLocGeneralRadioBtn.Name = "_syncFilesLocGeneralRadioBtn";
            this._syncFilesLocGeneralRadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._syncFilesLocGeneralRadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._syncFilesLocGeneralRadioBtn.Properties.Appearance.Options.UseBackColor = true;
            this._syncFilesLocGeneralRadioBtn.Properties.Appearance.Options.UseFont = true;
            this._syncFilesLocGeneralRadioBtn.Properties.AutoWidth = true;
            this._syncFilesLocGeneralRadioBtn.Properties.Caption = "ResXX:General";
            this._syncFilesLocGeneralRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._syncFilesLocGeneralRadioBtn.Properties.RadioGroupIndex = 5002;
            this._syncFilesLocGeneralRadioBtn.Size = new System.Drawing.Size(119, 21);
            this._syncFilesLocGeneralRadioBtn.TabIndex = 0;
            this._syncFilesLocGeneralRadioBtn.TabStop = false;
            this._syncFilesLocGeneralRadioBtn.CheckedChanged += new System.EventHandler(this.OnSyncFilesLocGeneralRadioBtn_CheckedChanged);
            // 
            // _syncFilesLocCustomRadioBtn
            // 
            this._syncFilesLocCustomRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._syncFilesLocCustomRadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._syncFilesLocCustomRadioBtn.Location = new System.Drawing.Point(0, 46);
            this._syncFilesLocCustomRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._syncFilesLocCustomRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            this._syncFilesLocCustomRadioBtn.Name = "_syncFilesLocCustomRadioBtn";
            this._syncFilesLocCustomRadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._syncFilesLocCustomRadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._syncFilesLocCustomRadioBtn.Properties.Appearance.Options.UseBackColor = true;
            this._syncFilesLocCustomRadioBtn.Properties.Appearance.Options.UseFont = true;
            this._syncFilesLocCustomRadioBtn.Properties.AutoWidth = true;
            this._syncFilesLocCustomRadioBtn.Properties.Caption = "ResXX:Custom Path";
            this._syncFilesLocCustomRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._syncFilesLocCustomRadioBtn.Properties.RadioGroupIndex = 5002;
            this._syncFilesLocCustomRadioBtn.Size = new System.Drawing.Size(119, 21);
            this._syncFilesLocCustomRadioBtn.TabIndex = 2;
            this._syncFilesLocCustomRadioBtn.TabStop = false;
            this._syncFilesLocCustomRadioBtn.CheckedChanged += new System.EventHandler(this.OnSyncFilesLocCustomRadioBtn_CheckedChanged);
            // 
            // _syncFilesLocProjectRadioBtn
            // 
            this._syncFilesLocProjectRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._syncFilesLocProjectRadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._syncFilesLocProjectRadioBtn.Location = new System.Drawing.Point(0, 23);
            this._syncFilesLocProjectRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._syncFilesLocProjectRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            this._syncFilesLocProjectRadioBtn.Name = "_syncFilesLocProjectRadioBtn";
            this._syncFilesLocProjectRadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._syncFilesLocProjectRadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._syncFilesLocProjectRadioBtn.Properties.Appearance.Options.UseBackColor = true;
            this._syncFilesLocProjectRadioBtn.Properties.Appearance.Options.UseFont = true;
            this._syncFilesLocProjectRadioBtn.Properties.AutoWidth = true;
            this._syncFilesLocProjectRadioBtn.Properties.Caption = "ResXX:Project";
            this._syncFilesLocProjectRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._syncFilesLocProjectRadioBtn.Properties.RadioGroupIndex = 5002;
            this._syncFilesLocProjectRadioBtn.Size = new System.Drawing.Size(119, 21);
            this._syncFilesLocProjectRadioBtn.TabIndex = 1;
            this._syncFilesLocProjectRadioBtn.TabStop = false;
            this._syncFilesLocProjectRadioBtn.CheckedChanged += new System.EventHandler(this.OnSyncFilesLocProjectRadioBtn_CheckedChanged);
            // 
            // _lblGeneralPath
            // 
            this._lblGeneralPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblGeneralPath.Location = new System.Drawing.Point(129, 0);
            this._lblGeneralPath.Margin = new System.Windows.Forms.Padding(0);
            this._lblGeneralPath.MinimumSize = new System.Drawing.Size(0, 21);
            this._lblGeneralPath.Name = "_lblGeneralPath";
            this._lblGeneralPath.Size = new System.Drawing.Size(437, 23);
            this._lblGeneralPath.TabIndex = 3;
            this._lblGeneralPath.Text = "ResXX:General_Path";
            // 
            // _txeProjectPath
            // 
            this._txeProjectPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txeProjectPath.Location = new System.Drawing.Point(129, 23);
            this._txeProjectPath.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._txeProjectPath.Name = "_txeProjectPath";
            this._txeProjectPath.Size = new System.Drawing.Size(437, 20);
            this._txeProjectPath.TabIndex = 4;
            // 
            // _bteCustomPath
            // 
            this._bteCustomPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bteCustomPath.Location = new System.Drawing.Point(129, 46);
            this._bteCustomPath.Margin = new System.Windows.Forms.Padding(0);
            this._bteCustomPath.Name = "_bteCustomPath";
            this._bteCustomPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._bteCustomPath.Size = new System.Drawing.Size(437, 20);
            this._bteCustomPath.TabIndex = 5;
            // 
            // _grpBackupFiles
            // 
            this._grpBackupFiles.AutoSize = true;
            this._grpBackupFiles.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpBackupFiles.Controls.Add(this._tlpBackupFiles);
            this._grpBackupFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpBackupFiles.Location = new System.Drawing.Point(0, 399);
            this._grpBackupFiles.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpBackupFiles.Name = "_grpBackupFiles";
            this._grpBackupFiles.Padding = new System.Windows.Forms.Padding(5);
            this._grpBackupFiles.Size = new System.Drawing.Size(580, 80);
            this._grpBackupFiles.TabIndex = 46;
            this._grpBackupFiles.Text = "ResXX:Backup Files Location and Names";
            // 
            // _tlpBackupFiles
            // 
            this._tlpBackupFiles.AutoSize = true;
            this._tlpBackupFiles.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpBackupFiles.ColumnCount = 1;
            this._tlpBackupFiles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpBackupFiles.Controls.Add(this._backupPathTxtBox, 0, 0);
            this._tlpBackupFiles.Controls.Add(this._chkBackupZipFile, 0, 1);
            this._tlpBackupFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpBackupFiles.Location = new System.Drawing.Point(7, 28);
            this._tlpBackupFiles.Margin = new System.Windows.Forms.Padding(0);
            this._tlpBackupFiles.Name = "_tlpBackupFiles";
            this._tlpBackupFiles.RowCount = 2;
            this._tlpBackupFiles.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpBackupFiles.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpBackupFiles.Size = new System.Drawing.Size(566, 45);
            this._tlpBackupFiles.TabIndex = 0;
            // 
            // _backupPathTxtBox
            // 
            this._behaviorManager.SetBehaviors(this._backupPathTxtBox, new DevExpress.Utils.Behaviors.Behavior[] {
            DevExpress.Utils.Behaviors.Common.OpenFolderBehavior.Create(typeof(DevExpress.XtraEditors.Behaviors.OpenFolderBehaviorSourceForButtonEdit), true, DevExpress.Utils.Behaviors.Common.FileIconSize.Small, null, null, DevExpress.Utils.Behaviors.Common.CompletionMode.PopupList, null, DevExpress.Utils.CommonDialogs.FolderBrowserStyle.Default)});
            this._backupPathTxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._backupPathTxtBox.Location = new System.Drawing.Point(0, 0);
            this._backupPathTxtBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._backupPathTxtBox.Name = "_backupPathTxtBox";
            this._backupPathTxtBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "?", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this._backupPathTxtBox.Size = new System.Drawing.Size(566, 22);
            this._backupPathTxtBox.TabIndex = 0;
            this._backupPathTxtBox.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnBackupPathTxtBox_ButtonClick);
            // 
            // _chkBackupZipFile
            // 
            this._chkBackupZipFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkBackupZipFile.Location = new System.Drawing.Point(0, 25);
            this._chkBackupZipFile.Margin = new System.Windows.Forms.Padding(0);
            this._chkBackupZipFile.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkBackupZipFile.Name = "_chkBackupZipFile";
            this._chkBackupZipFile.Properties.AutoWidth = true;
            this._chkBackupZipFile.Properties.Caption = "ResXX:Create as Zip File";
            this._chkBackupZipFile.Size = new System.Drawing.Size(566, 21);
            this._chkBackupZipFile.TabIndex = 1;
            // 
            // _okBtn
            // 
            this._okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._okBtn.Location = new System.Drawing.Point(388, 530);
            this._okBtn.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this._okBtn.MinimumSize = new System.Drawing.Size(100, 23);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size(100, 23);
            this._okBtn.TabIndex = 5;
            this._okBtn.Text = "ResXX:OK";
            this._okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(498, 530);
            this._cancelBtn.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this._cancelBtn.MinimumSize = new System.Drawing.Size(100, 23);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(100, 23);
            this._cancelBtn.TabIndex = 6;
            this._cancelBtn.Text = "ResXX:Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // _tabControl
            // 
            this._tlpMain.SetColumnSpan(this._tabControl, 3);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Location = new System.Drawing.Point(3, 3);
            this._tabControl.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            this._tabControl.Name = "_tabControl";
            this._tabControl.Padding = new System.Windows.Forms.Padding(5);
            this._tabControl.SelectedTabPage = this._generalTabPage;
            this._tabControl.Size = new System.Drawing.Size(592, 519);
            this._tabControl.TabIndex = 7;
            this._tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._generalTabPage});
            // 
            // _generalTabPage
            // 
            this._generalTabPage.AutoScroll = true;
            this._generalTabPage.Controls.Add(this._mainTableLayoutPanel);
            this._generalTabPage.Margin = new System.Windows.Forms.Padding(0);
            this._generalTabPage.Name = "_generalTabPage";
            this._generalTabPage.Padding = new System.Windows.Forms.Padding(5);
            this._generalTabPage.Size = new System.Drawing.Size(590, 494);
            this._generalTabPage.Text = "ResXX:General";
            // 
            // _tlpMain
            // 
            this._tlpMain.AutoSize = true;
            this._tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpMain.ColumnCount = 3;
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMain.Controls.Add(this._okBtn, 1, 1);
            this._tlpMain.Controls.Add(this._tabControl, 0, 0);
            this._tlpMain.Controls.Add(this._cancelBtn, 2, 1);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(10, 10);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.RowCount = 2;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.Size = new System.Drawing.Size(598, 553);
            this._tlpMain.TabIndex = 8;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(618, 573);
            this.Controls.Add(this._tlpMain);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.OnSettingsForm_Load);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpProjectTopDirectory)).EndInit();
            this._grpProjectTopDirectory.ResumeLayout(false);
            this._grpProjectTopDirectory.PerformLayout();
            this._tlpProjectTopDirectory.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._bteProjectTopDirectory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpProjectTemplates)).EndInit();
            this._grpProjectTemplates.ResumeLayout(false);
            this._grpProjectTemplates.PerformLayout();
            this._tlpProjectTemplates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._lstTemplates)).EndInit();
            this._projTemplateContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._grpSyncFilesLocation)).EndInit();
            this._grpSyncFilesLocation.ResumeLayout(false);
            this._grpSyncFilesLocation.PerformLayout();
            this._tlpSyncFilesLocation.ResumeLayout(false);
            this._tlpSyncFilesLocation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocGeneralRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocCustomRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocProjectRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._txeProjectPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bteCustomPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpBackupFiles)).EndInit();
            this._grpBackupFiles.ResumeLayout(false);
            this._grpBackupFiles.PerformLayout();
            this._tlpBackupFiles.ResumeLayout(false);
            this._tlpBackupFiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._backupPathTxtBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkBackupZipFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tabControl)).EndInit();
            this._tabControl.ResumeLayout(false);
            this._generalTabPage.ResumeLayout(false);
            this._generalTabPage.PerformLayout();
            this._tlpMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._behaviorManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Holds the context menu, the tooltip and the behavior manager, which are created with
        /// this container, so Dispose(bool) can release them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        /// <summary>
        /// This and the next two fields are CheckEdits drawn as radio buttons that share one
        /// RadioGroupIndex, so checking one unchecks the others.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _syncFilesLocGeneralRadioBtn;
        private DevExpress.XtraEditors.CheckEdit _syncFilesLocProjectRadioBtn;
        private DevExpress.XtraEditors.CheckEdit _syncFilesLocCustomRadioBtn;
        private DevExpress.XtraEditors.SimpleButton _okBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.ContextMenuStrip _projTemplateContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _templateContextMenu_Add;
        private System.Windows.Forms.ToolStripMenuItem _templateContextMenu_Remove;
        private System.Windows.Forms.ToolStripMenuItem _templateContextMenu_RemoveAll;
        private DevExpress.XtraTab.XtraTabControl _tabControl;
        private DevExpress.XtraTab.XtraTabPage _generalTabPage;
        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private DevExpress.XtraEditors.GroupControl _grpProjectTopDirectory;
        private DevExpress.XtraEditors.GroupControl _grpProjectTemplates;
        private DevExpress.XtraEditors.GroupControl _grpSyncFilesLocation;
        private DevExpress.XtraEditors.GroupControl _grpBackupFiles;
        private System.Windows.Forms.TableLayoutPanel _tlpProjectTopDirectory;
        private System.Windows.Forms.TableLayoutPanel _tlpProjectTemplates;
        private System.Windows.Forms.TableLayoutPanel _tlpSyncFilesLocation;
        private System.Windows.Forms.TableLayoutPanel _tlpBackupFiles;
        private DevExpress.XtraEditors.ButtonEdit _bteProjectTopDirectory;
        /// <summary>
        /// Attaches folder-browsing behavior with popup-list completion to _bteProjectTopDirectory
        /// and _backupPathTxtBox.
        /// </summary>
        private DevExpress.Utils.Behaviors.BehaviorManager _behaviorManager;
        /// <summary>
        /// Has two buttons: a plain one handled by the folder behavior, and a Glyph "?" button that
        /// opens the variable help through OnBackupPathTxtBox_ButtonClick.
        /// </summary>
        private DevExpress.XtraEditors.ButtonEdit _backupPathTxtBox;
        private DevExpress.XtraEditors.CheckEdit _chkBackupZipFile;
        private DevExpress.XtraEditors.LabelControl _lblGeneralPath;
        private DevExpress.XtraEditors.TextEdit _txeProjectPath;
        private DevExpress.XtraEditors.ButtonEdit _bteCustomPath;
        /// <summary>
        /// Holds template file paths as strings, filled on Load, edited through the context menu,
        /// and read back by CollectTemplates.
        /// </summary>
        private DevExpress.XtraEditors.ListBoxControl _lstTemplates;

        #endregion

    }
}
