/*
 * Shows per-project synchronization results in a two-column list and lets the user open exception
 * details for failed rows. The constructor subscribes to language changes, builds the controls,
 * localizes their texts and then fills the list; Dispose in the designer part removes the
 * subscription. Each error row stores its exception in Tag, which both the context menu's Opening
 * handler and the menu item's Click handler read from the first selected item.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenroNor.PlantSync
{
    [CLSCompliant(false)]
    internal partial class SyncResultsForm : Form
    {
        #region Properties
        private static ILog Log => LogHelper.Log();
        #endregion

        /// <summary>
        /// Removing the handler before adding it keeps this form attached to the language event at
        /// most once.
        /// </summary>
        public SyncResultsForm(List<ProjectSyncResult> results)
        {
            //Subscribe to when language is changed
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);

            InitializeComponent();

            // Runs after InitializeComponent because it overwrites the fixed English texts set
            // there.
            Localize();

            m_listView.ShowItemToolTips = true; // We want to show tool tip on list items

            this.PopulateList(results);
        }

        private void Localize()
        {
            this.Text = PlantToolsResources.SyncResultText;
            m_targetProjectColumn.Text = PlantToolsResources.ProjectText;
            m_resultColumn.Text = PlantToolsResources.ResultText;
            m_showErrorDetailsToolStripMenuItem.Text = PlantToolsResources.ShowErrorDetails;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            //Localize form
            Localize();
        }

        /// <summary>
        /// A successful project adds one row with its name and the success text; a failed project
        /// adds one row per failed category plus one for its own exception, if any. Only the first
        /// of a failed project's rows carries the project name, so the rest read as continuation
        /// lines. Example: two failed categories and a project exception give three rows, named
        /// only on the first. Results of any other type add no rows.
        /// </summary>
        private void PopulateList(List<ProjectSyncResult> results)
        {
            foreach (var result in results)
            {
                if(result.ResultType == SyncResultType.Success)
                {
                    ListViewItem listViewItem = new ListViewItem(result.TargetProjectName);
                    ListViewItem.ListViewSubItem listViewSubItem = new ListViewItem.ListViewSubItem() { Text = PlantToolsResources.SuccessText };
                    listViewItem.SubItems.Add(listViewSubItem);
                    m_listView.Items.Add(listViewItem);
                }
                else if (result.ResultType == SyncResultType.Error)
                {
                    // Counts whether a row has already taken the project name; it only goes from 0
                    // to 1.
                    int i = 0;
                    foreach (var categoryResult in result.CategoriesResults)
                    {
                        if (categoryResult.ResultType == SyncResultType.Error)
                        {
                            ListViewItem listViewItem = new ListViewItem()
                            {
                                Tag = categoryResult.Exception,
                                ToolTipText = categoryResult.ResultDescription
                            };
                            if(i == 0)
                            {
                                listViewItem.Text = result.TargetProjectName;
                                i++;
                            }
                            ListViewItem.ListViewSubItem listViewSubItem = new ListViewItem.ListViewSubItem()
                            { Text = "[" + categoryResult.CategoryName + "] - " + categoryResult.ResultDescription };
                            listViewItem.SubItems.Add(listViewSubItem);
                            m_listView.Items.Add(listViewItem);
                        }
                    }
                    if(result.Exception != null)
                    {
                        ListViewItem listViewItem = new ListViewItem()
                        {
                            ToolTipText = result.Exception.Message,
                            Tag = result.Exception
                        };
                        // If no category failed, this exception row is the project's first row and
                        // so gets the name.
                        if(i == 0)
                        {
                            listViewItem.Text = result.TargetProjectName;
                        }
                        ListViewItem.ListViewSubItem listViewSubItem = new ListViewItem.ListViewSubItem() { Text = result.Exception.Message };
                        listViewItem.SubItems.Add(listViewSubItem);
                        m_listView.Items.Add(listViewItem);
                    }
                }
            }
        }

        /// <summary>
        /// MultiSelect is off, so index 0 is the only selected row; the using block disposes the
        /// modal dialog once it closes.
        /// </summary>
        private void OnShowErrorDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_listView.SelectedItems.Count > 0)
            {
                Exception exception = m_listView.SelectedItems[0].Tag as Exception;
                if (exception != null)
                {
                    using (ExceptionDetailForm exceptionDetailForm = new ExceptionDetailForm(exception))
                    {
                        exceptionDetailForm.ShowDialog();
                    }
                }
            }
            
        }

        /// <summary>
        /// Cancelling keeps the menu from opening on an empty selection or on a row without an
        /// exception, such as a success row, so the click handler is only reachable when details
        /// exist.
        /// </summary>
        private void OnContextMenuStripShowErrorDetail_Opening(object sender, CancelEventArgs e)
        {
            if (m_listView.SelectedItems.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            if(m_listView.SelectedItems[0].Tag as Exception == null)
            {
                e.Cancel = true;
            }
        }

        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
