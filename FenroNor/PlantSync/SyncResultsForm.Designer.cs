using FenroNor.PlantToolResources;
using System;

namespace FenroNor.PlantSync
{
    internal partial class SyncResultsForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView m_listView;
        private System.Windows.Forms.ColumnHeader m_targetProjectColumn;
        private System.Windows.Forms.ColumnHeader m_resultColumn;
        private System.Windows.Forms.ContextMenuStrip m_contextMenuStripShowErrorDetail;
        private System.Windows.Forms.ToolStripMenuItem m_showErrorDetailsToolStripMenuItem;
        private System.Windows.Forms.Button m_okBtn;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_listView = new System.Windows.Forms.ListView();
            this.m_targetProjectColumn = new System.Windows.Forms.ColumnHeader();
            this.m_resultColumn = new System.Windows.Forms.ColumnHeader();
            this.m_contextMenuStripShowErrorDetail = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_showErrorDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_okBtn = new System.Windows.Forms.Button();
            this.m_contextMenuStripShowErrorDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_listView
            // 
            this.m_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_targetProjectColumn,
            this.m_resultColumn});
            this.m_listView.ContextMenuStrip = this.m_contextMenuStripShowErrorDetail;
            this.m_listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_listView.FullRowSelect = true;
            this.m_listView.Location = new System.Drawing.Point(10, 10);
            this.m_listView.MultiSelect = false;
            this.m_listView.Name = "m_listView";
            this.m_listView.Size = new System.Drawing.Size(594, 383);
            this.m_listView.TabIndex = 3;
            this.m_listView.UseCompatibleStateImageBehavior = false;
            this.m_listView.View = System.Windows.Forms.View.Details;
            // 
            // m_targetProjectColumn
            // 
            this.m_targetProjectColumn.Text = "Target project";
            this.m_targetProjectColumn.Width = 144;
            // 
            // m_resultColumn
            // 
            this.m_resultColumn.Text = "Result";
            this.m_resultColumn.Width = 465;
            // 
            // m_contextMenuStripShowErrorDetail
            // 
            this.m_contextMenuStripShowErrorDetail.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_showErrorDetailsToolStripMenuItem});
            this.m_contextMenuStripShowErrorDetail.Name = "m_contextMenuStripShowErrorDetail";
            this.m_contextMenuStripShowErrorDetail.Size = new System.Drawing.Size(185, 48);
            this.m_contextMenuStripShowErrorDetail.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuStripShowErrorDetail_Opening);
            // 
            // m_showErrorDetailsToolStripMenuItem
            // 
            this.m_showErrorDetailsToolStripMenuItem.Name = "m_showErrorDetailsToolStripMenuItem";
            this.m_showErrorDetailsToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.m_showErrorDetailsToolStripMenuItem.Text = "Show error details...";
            this.m_showErrorDetailsToolStripMenuItem.Click += new System.EventHandler(this.OnShowErrorDetailsToolStripMenuItem_Click);
            // 
            // m_okBtn
            // 
            this.m_okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okBtn.Location = new System.Drawing.Point(502, 399);
            this.m_okBtn.Name = "m_okBtn";
            this.m_okBtn.Size = new System.Drawing.Size(102, 23);
            this.m_okBtn.TabIndex = 4;
            this.m_okBtn.Text = "OK";
            this.m_okBtn.UseVisualStyleBackColor = true;
            this.m_okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
            // 
            // SyncResultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(614, 433);
            this.Controls.Add(this.m_okBtn);
            this.Controls.Add(this.m_listView);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncResultsForm";
            this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 40);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Synchronization result";
            this.m_contextMenuStripShowErrorDetail.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
