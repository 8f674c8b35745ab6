namespace FenroNor.PlantSync
{
    partial class PathsEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_exportImportPathChkBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox = new System.Windows.Forms.GroupBox();
            this.m_PID_DWTPathChkBox = new System.Windows.Forms.CheckBox();
            this.m_PID_DWGDirChkBox = new System.Windows.Forms.CheckBox();
            this.m_reportsPathChkBox = new System.Windows.Forms.CheckBox();
            this.m_prjSymbolStylePathChkBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_exportImportPathChkBox
            // 
            this.m_exportImportPathChkBox.AutoSize = true;
            this.m_exportImportPathChkBox.Location = new System.Drawing.Point(9, 33);
            this.m_exportImportPathChkBox.Name = "m_exportImportPathChkBox";
            this.m_exportImportPathChkBox.Size = new System.Drawing.Size(113, 17);
            this.m_exportImportPathChkBox.TabIndex = 2;
            this.m_exportImportPathChkBox.Text = "Import Export Path";
            this.m_exportImportPathChkBox.UseVisualStyleBackColor = true;
            this.m_exportImportPathChkBox.CheckedChanged += new System.EventHandler(this.OnImportExportPathChkBox_CheckedChanged);
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_PID_DWTPathChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_PID_DWGDirChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_reportsPathChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_prjSymbolStylePathChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_exportImportPathChkBox);
            this.m_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new System.Drawing.Size(331, 225);
            this.m_mainGroupBox.TabIndex = 3;
            this.m_mainGroupBox.TabStop = false;
            this.m_mainGroupBox.Text = "Paths";
            this.m_mainGroupBox.Enter += new System.EventHandler(this.m_mainGroupBox_Enter);
            // 
            // m_PID_DWTPathChkBox
            // 
            this.m_PID_DWTPathChkBox.AutoSize = true;
            this.m_PID_DWTPathChkBox.Location = new System.Drawing.Point(9, 125);
            this.m_PID_DWTPathChkBox.Name = "m_PID_DWTPathChkBox";
            this.m_PID_DWTPathChkBox.Size = new System.Drawing.Size(77, 17);
            this.m_PID_DWTPathChkBox.TabIndex = 6;
            this.m_PID_DWTPathChkBox.Text = "DWT Path";
            this.m_PID_DWTPathChkBox.UseVisualStyleBackColor = true;
            this.m_PID_DWTPathChkBox.CheckedChanged += new System.EventHandler(this.OnPID_DWTPathChkBox_CheckedChanged);
            // 
            // m_PID_DWGDirChkBox
            // 
            this.m_PID_DWGDirChkBox.AutoSize = true;
            this.m_PID_DWGDirChkBox.Location = new System.Drawing.Point(9, 102);
            this.m_PID_DWGDirChkBox.Name = "m_PID_DWGDirChkBox";
            this.m_PID_DWGDirChkBox.Size = new System.Drawing.Size(98, 17);
            this.m_PID_DWGDirChkBox.TabIndex = 5;
            this.m_PID_DWGDirChkBox.Text = "DWG Directory";
            this.m_PID_DWGDirChkBox.UseVisualStyleBackColor = true;
            this.m_PID_DWGDirChkBox.CheckedChanged += new System.EventHandler(this.OnPID_DWGDirChkBox_CheckedChanged);
            // 
            // m_reportsPathChkBox
            // 
            this.m_reportsPathChkBox.AutoSize = true;
            this.m_reportsPathChkBox.Location = new System.Drawing.Point(9, 79);
            this.m_reportsPathChkBox.Name = "m_reportsPathChkBox";
            this.m_reportsPathChkBox.Size = new System.Drawing.Size(88, 17);
            this.m_reportsPathChkBox.TabIndex = 4;
            this.m_reportsPathChkBox.Text = "Reports Path";
            this.m_reportsPathChkBox.UseVisualStyleBackColor = true;
            this.m_reportsPathChkBox.CheckedChanged += new System.EventHandler(this.OnReportsPathChkBox_CheckedChanged);
            // 
            // m_prjSymbolStylePathChkBox
            // 
            this.m_prjSymbolStylePathChkBox.AutoSize = true;
            this.m_prjSymbolStylePathChkBox.Location = new System.Drawing.Point(9, 56);
            this.m_prjSymbolStylePathChkBox.Name = "m_prjSymbolStylePathChkBox";
            this.m_prjSymbolStylePathChkBox.Size = new System.Drawing.Size(166, 17);
            this.m_prjSymbolStylePathChkBox.TabIndex = 3;
            this.m_prjSymbolStylePathChkBox.Text = "Project Symbol Style File Path";
            this.m_prjSymbolStylePathChkBox.UseVisualStyleBackColor = true;
            this.m_prjSymbolStylePathChkBox.CheckedChanged += new System.EventHandler(this.OnPrjSymbolStylePathChkBox_CheckedChanged);
            // 
            // PathsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "PathsEditor";
            this.Size = new System.Drawing.Size(331, 225);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox m_exportImportPathChkBox;
        private System.Windows.Forms.GroupBox m_mainGroupBox;
        private System.Windows.Forms.CheckBox m_prjSymbolStylePathChkBox;
        private System.Windows.Forms.CheckBox m_reportsPathChkBox;
        private System.Windows.Forms.CheckBox m_PID_DWTPathChkBox;
        private System.Windows.Forms.CheckBox m_PID_DWGDirChkBox;


    }
}
