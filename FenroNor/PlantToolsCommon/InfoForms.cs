/*
 * Builds three info dialogs, each by placing one body control into DialogLayout.Build with a
 * single OK button. VariablesInfoForm starts empty and is filled through AddVariableDescription
 * and AddBottomNotes before it is shown. AboutBox and ExceptionDetailForm take all their content
 * in the constructor. Each reads GenericDialog.FormIcon when it is constructed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsCommon
{
	/// <summary>
	/// A table of path variables with their descriptions, and notes below it.
	/// </summary>
	public class VariablesInfoForm : Form
	{
		private readonly ListView m_variables = new ListView { View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None };
		private readonly Label m_notes = new Label { AutoSize = true, Dock = DockStyle.Bottom, MaximumSize = new Size(500, 0), Padding = new Padding(0, 10, 0, 0) };

		public VariablesInfoForm()
		{
			// The widths of 70 and 420 add up to 490, which fits within the 520 pixels left of the
			// 540 client width after the root's padding of 10 on each side.
			m_variables.Columns.Add(string.Empty, 70);
			m_variables.Columns.Add(string.Empty, 420);
			Panel body = new Panel();
			body.Controls.Add(m_variables);
			// The notes are added after the list, so they are docked to the bottom first and the
			// filling list takes only the space left.
			body.Controls.Add(m_notes);
			m_variables.Dock = DockStyle.Fill;
			DialogLayout.Build(this, GenericDialog.OverallTitle, GenericDialog.FormIcon, new Size(540, 300), body,
				DialogLayout.CreateButton(PlantToolsResources.OK, DialogResult.OK));
		}

		/// <summary>
		/// Each call appends one row, and duplicate variables are kept.
		/// </summary>
		public void AddVariableDescription(string variable, string text)
		{
			m_variables.Items.Add(new ListViewItem(new[] { variable, text }));
		}

		/// <summary>
		/// Replaces any earlier notes.
		/// </summary>
		public void AddBottomNotes(string notes)
		{
			m_notes.Text = notes;
		}
	}

	/// <summary>
	/// The product's name, version, description and licence lines; empty lines are left out.
	/// </summary>
	public class AboutBox : Form
	{
		public AboutBox(string title, string productName, string version, string licenseInfo, string description,
			string expirationDateInfo, string rentalPeriodInfo, string borrowPeriodInfo, string supportedVersions)
		{
			FlowLayoutPanel lines = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true };
			Label name = new Label { Text = productName, AutoSize = true };
			name.Font = new Font(name.Font.FontFamily, name.Font.Size * 1.5f, FontStyle.Bold);
			lines.Controls.Add(name);
			// The version line always shows, because a null version still gives the non-empty
			// "Version ".
			foreach (string line in new[] { "Version " + version, description, licenseInfo, expirationDateInfo, rentalPeriodInfo, borrowPeriodInfo, supportedVersions })
			{
				if (!string.IsNullOrEmpty(line))
				{
					lines.Controls.Add(new Label { Text = line, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(3, 6, 3, 0) });
				}
			}
			DialogLayout.Build(this, title, GenericDialog.FormIcon, null, lines, DialogLayout.CreateButton(PlantToolsResources.OK, DialogResult.OK));
		}
	}

	/// <summary>
	/// The message and stack trace of an exception, with its inner exceptions.
	/// </summary>
	public class ExceptionDetailForm : Form
	{
		public ExceptionDetailForm(Exception ex)
		{
			// A null exception leaves the box empty.
			TextBox text = new TextBox
			{
				Multiline = true,
				ReadOnly = true,
				WordWrap = false,
				ScrollBars = ScrollBars.Both,
				Text = ex?.ToString()
			};
			DialogLayout.Build(this, PlantToolsResources.DetailsText, GenericDialog.FormIcon, new Size(640, 400), text,
				DialogLayout.CreateButton(PlantToolsResources.OK, DialogResult.OK));
		}
	}

	/// <summary>
	/// Tells of a changed skin.
	/// </summary>
	public class SkinEventArgs : EventArgs
	{
	}
}
