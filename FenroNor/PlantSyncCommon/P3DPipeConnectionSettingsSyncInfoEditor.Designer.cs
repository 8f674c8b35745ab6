namespace FenroNor.PlantSyncCommon
{
    partial class P3DPipeConnectionSettingsSyncInfoEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region private void InitializeComponent()

        private System.Windows.Forms.GroupBox m_mainGroupBox;
        private System.Windows.Forms.Label m_WaferBoltsLbl;
        private System.Windows.Forms.CheckBox m_SyncWaferBoltsChkBox;
        private System.Windows.Forms.Label m_WeldDotsLbl;
        private System.Windows.Forms.CheckBox m_SyncWeldDotsDiaChkBox;
        private System.Windows.Forms.Label m_WeldGapsLbl;
        private System.Windows.Forms.CheckBox m_removeJointChkBox;
        private System.Windows.Forms.Label m_JointGeneralLbl;
        private System.Windows.Forms.CheckBox m_overwriteJointChkBox;
        private System.Windows.Forms.CheckBox m_SyncUsedWeldGapsChkBox;
        private System.Windows.Forms.Label m_PipeSegmentsLbl;
        private System.Windows.Forms.CheckBox m_addMissingJointChkBox;
        private System.Windows.Forms.CheckBox m_SyncPipeSegMinLengthCheckBox;


        private void InitializeComponent()
        {
            this.m_mainGroupBox = new System.Windows.Forms.GroupBox();
            this.m_WaferBoltsLbl = new System.Windows.Forms.Label();
            this.m_SyncWaferBoltsChkBox = new System.Windows.Forms.CheckBox();
            this.m_WeldDotsLbl = new System.Windows.Forms.Label();
            this.m_SyncWeldDotsDiaChkBox = new System.Windows.Forms.CheckBox();
            this.m_WeldGapsLbl = new System.Windows.Forms.Label();
            this.m_removeJointChkBox = new System.Windows.Forms.CheckBox();
            this.m_JointGeneralLbl = new System.Windows.Forms.Label();
            this.m_overwriteJointChkBox = new System.Windows.Forms.CheckBox();
            this.m_SyncUsedWeldGapsChkBox = new System.Windows.Forms.CheckBox();
            this.m_PipeSegmentsLbl = new System.Windows.Forms.Label();
            this.m_addMissingJointChkBox = new System.Windows.Forms.CheckBox();
            this.m_SyncPipeSegMinLengthCheckBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_WaferBoltsLbl);
            this.m_mainGroupBox.Controls.Add(this.m_SyncWaferBoltsChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_WeldDotsLbl);
            this.m_mainGroupBox.Controls.Add(this.m_SyncWeldDotsDiaChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_WeldGapsLbl);
            this.m_mainGroupBox.Controls.Add(this.m_removeJointChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_JointGeneralLbl);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteJointChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_SyncUsedWeldGapsChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_PipeSegmentsLbl);
            this.m_mainGroupBox.Controls.Add(this.m_addMissingJointChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_SyncPipeSegMinLengthCheckBox);
            this.m_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_mainGroupBox.MinimumSize = new System.Drawing.Size(450, 450);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new System.Drawing.Size(484, 450);
            this.m_mainGroupBox.TabIndex = 2;
            this.m_mainGroupBox.TabStop = false;
            this.m_mainGroupBox.Text = "Piping Connection Settings";
            // 
            // m_WaferBoltsLbl
            // 
            this.m_WaferBoltsLbl.AutoSize = true;
            this.m_WaferBoltsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_WaferBoltsLbl.Location = new System.Drawing.Point(6, 232);
            this.m_WaferBoltsLbl.Name = "m_WaferBoltsLbl";
            this.m_WaferBoltsLbl.Size = new System.Drawing.Size(73, 13);
            this.m_WaferBoltsLbl.TabIndex = 62;
            this.m_WaferBoltsLbl.Text = "Wafer Bolts";
            // 
            // m_SyncWaferBoltsChkBox
            // 
            this.m_SyncWaferBoltsChkBox.AutoSize = true;
            this.m_SyncWaferBoltsChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SyncWaferBoltsChkBox.Location = new System.Drawing.Point(6, 248);
            this.m_SyncWaferBoltsChkBox.Name = "m_SyncWaferBoltsChkBox";
            this.m_SyncWaferBoltsChkBox.Size = new System.Drawing.Size(200, 17);
            this.m_SyncWaferBoltsChkBox.TabIndex = 61;
            this.m_SyncWaferBoltsChkBox.Text = "Synchronize \"Round up the nearest\"";
            this.m_SyncWaferBoltsChkBox.UseVisualStyleBackColor = false;
            this.m_SyncWaferBoltsChkBox.CheckedChanged += new System.EventHandler(this.OnSyncWaferBoltsDotsChkBox_CheckedChanged);
            // 
            // m_WeldDotsLbl
            // 
            this.m_WeldDotsLbl.AutoSize = true;
            this.m_WeldDotsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_WeldDotsLbl.Location = new System.Drawing.Point(6, 188);
            this.m_WeldDotsLbl.Name = "m_WeldDotsLbl";
            this.m_WeldDotsLbl.Size = new System.Drawing.Size(66, 13);
            this.m_WeldDotsLbl.TabIndex = 60;
            this.m_WeldDotsLbl.Text = "Weld Dots";
            // 
            // m_SyncWeldDotsDiaChkBox
            // 
            this.m_SyncWeldDotsDiaChkBox.AutoSize = true;
            this.m_SyncWeldDotsDiaChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SyncWeldDotsDiaChkBox.Location = new System.Drawing.Point(6, 204);
            this.m_SyncWeldDotsDiaChkBox.Name = "m_SyncWeldDotsDiaChkBox";
            this.m_SyncWeldDotsDiaChkBox.Size = new System.Drawing.Size(139, 17);
            this.m_SyncWeldDotsDiaChkBox.TabIndex = 59;
            this.m_SyncWeldDotsDiaChkBox.Text = "Synchronize \"Diameter\"";
            this.m_SyncWeldDotsDiaChkBox.UseVisualStyleBackColor = false;
            this.m_SyncWeldDotsDiaChkBox.CheckedChanged += new System.EventHandler(this.OnSyncWeldDotsChkBox_CheckedChanged);
            // 
            // m_WeldGapsLbl
            // 
            this.m_WeldGapsLbl.AutoSize = true;
            this.m_WeldGapsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_WeldGapsLbl.Location = new System.Drawing.Point(6, 144);
            this.m_WeldGapsLbl.Name = "m_WeldGapsLbl";
            this.m_WeldGapsLbl.Size = new System.Drawing.Size(69, 13);
            this.m_WeldGapsLbl.TabIndex = 58;
            this.m_WeldGapsLbl.Text = "Weld Gaps";
            // 
            // m_removeJointChkBox
            // 
            this.m_removeJointChkBox.AutoSize = true;
            this.m_removeJointChkBox.Location = new System.Drawing.Point(6, 54);
            this.m_removeJointChkBox.Name = "m_removeJointChkBox";
            this.m_removeJointChkBox.Size = new System.Drawing.Size(196, 17);
            this.m_removeJointChkBox.TabIndex = 57;
            this.m_removeJointChkBox.Text = "Remove Joint Settings not in source";
            this.m_removeJointChkBox.UseVisualStyleBackColor = true;
            this.m_removeJointChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveJointSettingsNotInSourceChkBox_CheckedChanged);
            // 
            // m_JointGeneralLbl
            // 
            this.m_JointGeneralLbl.AutoSize = true;
            this.m_JointGeneralLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_JointGeneralLbl.Location = new System.Drawing.Point(6, 20);
            this.m_JointGeneralLbl.Name = "m_JointGeneralLbl";
            this.m_JointGeneralLbl.Size = new System.Drawing.Size(84, 13);
            this.m_JointGeneralLbl.TabIndex = 56;
            this.m_JointGeneralLbl.Text = "Joint Settings";
            // 
            // m_overwriteJointChkBox
            // 
            this.m_overwriteJointChkBox.AutoSize = true;
            this.m_overwriteJointChkBox.Location = new System.Drawing.Point(6, 72);
            this.m_overwriteJointChkBox.Name = "m_overwriteJointChkBox";
            this.m_overwriteJointChkBox.Size = new System.Drawing.Size(137, 17);
            this.m_overwriteJointChkBox.TabIndex = 52;
            this.m_overwriteJointChkBox.Text = "Overwrite Joint Settings";
            this.m_overwriteJointChkBox.UseVisualStyleBackColor = true;
            this.m_overwriteJointChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteJointsSettingsChkBox_CheckedChanged);
            // 
            // m_SyncUsedWeldGapsChkBox
            // 
            this.m_SyncUsedWeldGapsChkBox.AutoSize = true;
            this.m_SyncUsedWeldGapsChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_SyncUsedWeldGapsChkBox.Location = new System.Drawing.Point(6, 160);
            this.m_SyncUsedWeldGapsChkBox.Name = "m_SyncUsedWeldGapsChkBox";
            this.m_SyncUsedWeldGapsChkBox.Size = new System.Drawing.Size(173, 17);
            this.m_SyncUsedWeldGapsChkBox.TabIndex = 51;
            this.m_SyncUsedWeldGapsChkBox.Text = "Synchronize \"Used weld gaps\"";
            this.m_SyncUsedWeldGapsChkBox.UseVisualStyleBackColor = false;
            this.m_SyncUsedWeldGapsChkBox.CheckedChanged += new System.EventHandler(this.OnSyncWeldGapsChkBox_CheckedChanged);
            // 
            // m_PipeSegmentsLbl
            // 
            this.m_PipeSegmentsLbl.AutoSize = true;
            this.m_PipeSegmentsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_PipeSegmentsLbl.Location = new System.Drawing.Point(6, 100);
            this.m_PipeSegmentsLbl.Name = "m_PipeSegmentsLbl";
            this.m_PipeSegmentsLbl.Size = new System.Drawing.Size(91, 13);
            this.m_PipeSegmentsLbl.TabIndex = 47;
            this.m_PipeSegmentsLbl.Text = "Pipe Segments";
            // 
            // m_addMissingJointChkBox
            // 
            this.m_addMissingJointChkBox.AutoSize = true;
            this.m_addMissingJointChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_addMissingJointChkBox.Location = new System.Drawing.Point(6, 36);
            this.m_addMissingJointChkBox.Name = "m_addMissingJointChkBox";
            this.m_addMissingJointChkBox.Size = new System.Drawing.Size(148, 17);
            this.m_addMissingJointChkBox.TabIndex = 41;
            this.m_addMissingJointChkBox.Text = "Add missing Joint Settings";
            this.m_addMissingJointChkBox.UseVisualStyleBackColor = false;
            this.m_addMissingJointChkBox.CheckedChanged += new System.EventHandler(this.OnaddMissingjointSettingsChkBox_CheckedChanged);
            // 
            // m_SyncPipeSegMinLengthCheckBox
            // 
            this.m_SyncPipeSegMinLengthCheckBox.AutoSize = true;
            this.m_SyncPipeSegMinLengthCheckBox.Location = new System.Drawing.Point(6, 116);
            this.m_SyncPipeSegMinLengthCheckBox.Name = "m_SyncPipeSegMinLengthCheckBox";
            this.m_SyncPipeSegMinLengthCheckBox.Size = new System.Drawing.Size(174, 17);
            this.m_SyncPipeSegMinLengthCheckBox.TabIndex = 0;
            this.m_SyncPipeSegMinLengthCheckBox.Text = "Synchronize \"Minimum Length\"";
            this.m_SyncPipeSegMinLengthCheckBox.UseVisualStyleBackColor = true;
            this.m_SyncPipeSegMinLengthCheckBox.CheckedChanged += new System.EventHandler(this.OnSyncPipeSegmentCheckBox_CheckedChanged);
            // 
            // P3DPipeConnectionSettingsSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(484, 450);
            this.Name = "P3DPipeConnectionSettingsSyncInfoEditor";
            this.Size = new System.Drawing.Size(484, 450);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion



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

    }
}
