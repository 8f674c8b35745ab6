using System;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// Shows the status lines of a running job; its Cancel button asks the job to stop. The job
	/// closes the form when it ends.
	/// </summary>
	public class ProgressListForm : Form
	{
		#region Fields

		private readonly ListBox m_statusList = new ListBox { IntegralHeight = false, HorizontalScrollbar = true };
		private readonly Button m_cancelButton = DialogLayout.CreateButton(PlantToolsResources.Cancel, DialogResult.None);

		#endregion

		#region Events

		/// <summary>
		/// Raised once, when the user presses Cancel.
		/// </summary>
		public event EventHandler CancelPresyncProgress;

		#endregion

		#region Constructor

		public ProgressListForm()
		{
			m_cancelButton.Click += (sender, e) =>
			{
				m_cancelButton.Enabled = false;
				CancelPresyncProgress?.Invoke(this, EventArgs.Empty);
			};
			DialogLayout.Build(this, ProgressDialog.OverallTitle, ProgressDialog.FormIcon, new Size(520, 320), m_statusList, m_cancelButton);
			ControlBox = false;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds a line and scrolls to it. Called from another thread, it is passed to the form's
		/// thread.
		/// </summary>
		public void AddStatusMessage(string message)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<string>(AddStatusMessage), message);
				return;
			}
			m_statusList.TopIndex = m_statusList.Items.Add(message);
		}

		#endregion
	}
}
