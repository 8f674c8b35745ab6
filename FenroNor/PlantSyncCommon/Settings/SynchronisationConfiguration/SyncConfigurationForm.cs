using System;
using System.IO;
using System.Windows.Forms;

using log4net;

using FenroNor.PlantSync;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSyncCommon.Settings.SynchronisationConfiguration
{
	/// <summary>
	/// Creates and edits the sync configurations (*.pscf) of the current configuration folder: the
	/// list of configurations on the left, the configuration editor on the right.
	/// </summary>
	public class SyncConfigurationForm : Form
	{
		#region --- Private Definitions ---

		private readonly ListBox m_configList = new ListBox { Dock = DockStyle.Left, Width = 200 };
		private readonly TextBox m_nameTextBox = new TextBox { Dock = DockStyle.Top };
		private readonly SyncConfigEditorBase m_editor = SyncConfigFactory.GetSyncConfigEditor();
		private SyncConfigurationBase m_current;
		private string m_startConfigPath;
		private string m_lastEditedName;

		private static ILog Log => LogHelper.Log();

		#endregion

		#region --- Life cycle ---

		public SyncConfigurationForm()
		{
			Text = PlantToolsResources.SyncConfiguration;
			Icon = PlantToolsResources.ApplicationIconPS;
			Size = new System.Drawing.Size(900, 600);
			StartPosition = FormStartPosition.CenterParent;

			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			var cancelButton = new Button { Text = PlantToolsResources.Cancel, DialogResult = DialogResult.Cancel };
			var okButton = new Button { Text = PlantToolsResources.OK };
			var newButton = new Button { Text = PlantToolsResources.NewText };
			okButton.Click += (s, e) => { if (SaveCurrent()) DialogResult = DialogResult.OK; };
			newButton.Click += (s, e) => ShowConfiguration(SyncConfigFactory.CreateNewSyncConfiguration());
			buttons.Controls.AddRange(new Control[] { cancelButton, okButton, newButton });
			CancelButton = cancelButton;

			m_editor.Dock = DockStyle.Fill;
			var editorPanel = new Panel { Dock = DockStyle.Fill };
			editorPanel.Controls.Add(m_editor);
			editorPanel.Controls.Add(m_nameTextBox);
			Controls.Add(editorPanel);
			Controls.Add(m_configList);
			Controls.Add(buttons);

			m_configList.SelectedIndexChanged += OnConfigList_SelectedIndexChanged;
		}

		#endregion

		#region --- Properties ---

		/// <summary>
		/// When set, the form starts with a new configuration instead of the current one.
		/// </summary>
		public bool SelectNewOnStartup { get; set; }

		#endregion

		#region --- Methods ---

		/// <summary>
		/// The configuration shown when the form opens; null shows none.
		/// </summary>
		public void SetCurrentSyncConfig(string pscfFullPath)
		{
			m_startConfigPath = pscfFullPath;
		}

		/// <summary>
		/// The name (without ".pscf") of the configuration last saved or selected here.
		/// </summary>
		public string LastEditedSyncConfigurationName()
		{
			return m_lastEditedName;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			FillConfigList();
			try
			{
				if (SelectNewOnStartup)
				{
					ShowConfiguration(SyncConfigFactory.CreateNewSyncConfiguration());
				}
				else if (!string.IsNullOrEmpty(m_startConfigPath) && File.Exists(m_startConfigPath))
				{
					m_configList.SelectedItem = Path.GetFileNameWithoutExtension(m_startConfigPath);
				}
			}
			catch (PlantSyncException ex)
			{
				Log.Error(ex.Message, ex);
				GenericDialog.ShowError(790, PlantToolsResources.ErrorText, ex.Message, ex);
			}
		}

		private void FillConfigList()
		{
			m_configList.Items.Clear();
			foreach (string name in Manager.Instance.GetAvailableSyncConfigs())
			{
				m_configList.Items.Add(name);
			}
		}

		private void ShowConfiguration(SyncConfigurationBase configuration)
		{
			m_current = configuration;
			m_nameTextBox.Text = configuration.Name;
			m_editor.SetCurrentConfiguration(configuration);
		}

		/// <summary>
		/// Saves the shown configuration as "name.pscf" in its folder (a new name saves a copy
		/// under it); false when that failed.
		/// </summary>
		internal bool SaveCurrent()
		{
			if (m_current == null)
			{
				return true;
			}
			try
			{
				string name = m_nameTextBox.Text.Trim();
				bool renamed = name != m_current.Name;
				m_current.Name = name;
				if (renamed || m_current.HasUnsavedChanges)
				{
					m_current.ToXmlFile();
				}
				m_lastEditedName = m_current.Name;
				return true;
			}
			catch (PlantSyncException ex)
			{
				Log.Error(ex.Message, ex);
				GenericDialog.ShowError(791, PlantToolsResources.ErrorText, ex.Message, ex);
				return false;
			}
		}

		private void OnConfigList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_configList.SelectedItem is string name)
			{
				try
				{
					ShowConfiguration(SyncConfigFactory.LoadSyncConfiguration(Manager.Instance.GetSyncConfigFullPath(name)));
					m_lastEditedName = name;
				}
				catch (PlantSyncException ex)
				{
					Log.Error(ex.Message, ex);
					GenericDialog.ShowError(792, PlantToolsResources.ErrorText, ex.Message, ex);
				}
			}
		}

		#endregion
	}
}
