namespace FenroNor.PlantSyncCommon
{
    partial class P3DLayerColorSettingsSyncInfoEditor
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
            this.m_mainGroupBox = new System.Windows.Forms.GroupBox();
			this.m_SyncCurrentSchemesChkBox = new System.Windows.Forms.CheckBox();
			this.m_LayerColorGeneralLbl = new System.Windows.Forms.Label();
            this.m_overwriteSchemeChkBox = new System.Windows.Forms.CheckBox();
            this.m_removeSchemeNotInSourceChkBox = new System.Windows.Forms.CheckBox();
            this.m_SchemesLbl = new System.Windows.Forms.Label();
            this.m_addMissingSchemesChkBox = new System.Windows.Forms.CheckBox();
            this.m_SyncLayerColorCheckBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_SyncCurrentSchemesChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_LayerColorGeneralLbl);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteSchemeChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_removeSchemeNotInSourceChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_SchemesLbl);
            this.m_mainGroupBox.Controls.Add(this.m_addMissingSchemesChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_SyncLayerColorCheckBox);
            this.m_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_mainGroupBox.MinimumSize = new System.Drawing.Size(450, 450);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new System.Drawing.Size(484, 450);
            this.m_mainGroupBox.TabIndex = 2;
            this.m_mainGroupBox.TabStop = false;
            this.m_mainGroupBox.Text = "Layer Color Settings";
			// 
			// m_SyncCurrentSchemesChkBox
			// 
			this.m_SyncCurrentSchemesChkBox.AutoSize = true;
			this.m_SyncCurrentSchemesChkBox.Location = new System.Drawing.Point(9, 54);
			this.m_SyncCurrentSchemesChkBox.Name = "m_SyncCurrentSchemesChkBox";
			this.m_SyncCurrentSchemesChkBox.Size = new System.Drawing.Size(217, 17);
			this.m_SyncCurrentSchemesChkBox.TabIndex = 57;
			this.m_SyncCurrentSchemesChkBox.Text = "Synchronize current automation Scheme";
			this.m_SyncCurrentSchemesChkBox.UseVisualStyleBackColor = true;
			this.m_SyncCurrentSchemesChkBox.CheckedChanged += new System.EventHandler(this.OnSyncCurrentSchemesChkBox_CheckedChanged);
			// 
			// m_LayerColorGeneralLbl
			// 
			this.m_LayerColorGeneralLbl.AutoSize = true;
			this.m_LayerColorGeneralLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ( System.Drawing.FontStyle.Bold ), System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ));
			this.m_LayerColorGeneralLbl.Location = new System.Drawing.Point(6, 20);
			this.m_LayerColorGeneralLbl.Name = "m_LayerColorGeneralLbl";
			this.m_LayerColorGeneralLbl.Size = new System.Drawing.Size(51, 13);
			this.m_LayerColorGeneralLbl.TabIndex = 56;
			this.m_LayerColorGeneralLbl.Text = "General";
			// 
			// m_overwriteSchemeChkBox
			// 
			this.m_overwriteSchemeChkBox.AutoSize = true;
            this.m_overwriteSchemeChkBox.Location = new System.Drawing.Point(9, 127);
            this.m_overwriteSchemeChkBox.Name = "m_overwriteSchemeChkBox";
            this.m_overwriteSchemeChkBox.Size = new System.Drawing.Size(118, 17);
            this.m_overwriteSchemeChkBox.TabIndex = 52;
            this.m_overwriteSchemeChkBox.Text = "Overwrite Schemes";
            this.m_overwriteSchemeChkBox.UseVisualStyleBackColor = true;
            this.m_overwriteSchemeChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteSchemeChkBox_CheckedChanged);
            // 
            // m_removeSchemeNotInSourceChkBox
            // 
            this.m_removeSchemeNotInSourceChkBox.AutoSize = true;
            this.m_removeSchemeNotInSourceChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_removeSchemeNotInSourceChkBox.Location = new System.Drawing.Point(9, 109);
            this.m_removeSchemeNotInSourceChkBox.Name = "m_removeSchemeNotInSourceChkBox";
            this.m_removeSchemeNotInSourceChkBox.Size = new System.Drawing.Size(212, 17);
            this.m_removeSchemeNotInSourceChkBox.TabIndex = 51;
            this.m_removeSchemeNotInSourceChkBox.Text = "Remove Schemes not in source project";
            this.m_removeSchemeNotInSourceChkBox.UseVisualStyleBackColor = false;
            this.m_removeSchemeNotInSourceChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveSchemeNotInSourceChkBox_CheckedChanged);
            // 
            // m_SchemesLbl
            // 
            this.m_SchemesLbl.AutoSize = true;
            this.m_SchemesLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ( System.Drawing.FontStyle.Bold ), System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ));
            this.m_SchemesLbl.Location = new System.Drawing.Point(6, 75);
            this.m_SchemesLbl.Name = "m_SchemesLbl";
            this.m_SchemesLbl.Size = new System.Drawing.Size(58, 13);
            this.m_SchemesLbl.TabIndex = 47;
            this.m_SchemesLbl.Text = "Schemes";
            // 
            // m_addMissingSchemesChkBox
            // 
            this.m_addMissingSchemesChkBox.AutoSize = true;
            this.m_addMissingSchemesChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_addMissingSchemesChkBox.Location = new System.Drawing.Point(9, 91);
            this.m_addMissingSchemesChkBox.Name = "m_addMissingSchemesChkBox";
            this.m_addMissingSchemesChkBox.Size = new System.Drawing.Size(129, 17);
            this.m_addMissingSchemesChkBox.TabIndex = 41;
            this.m_addMissingSchemesChkBox.Text = "Add missing Schemes";
            this.m_addMissingSchemesChkBox.UseVisualStyleBackColor = false;
            this.m_addMissingSchemesChkBox.CheckedChanged += new System.EventHandler(this.OnaddMissingSchemesChkBox_CheckedChanged);
            // 
            // m_SyncLayerColorCheckBox
            // 
            this.m_SyncLayerColorCheckBox.AutoSize = true;
            this.m_SyncLayerColorCheckBox.Location = new System.Drawing.Point(9, 36);
            this.m_SyncLayerColorCheckBox.Name = "m_SyncLayerColorCheckBox";
            this.m_SyncLayerColorCheckBox.Size = new System.Drawing.Size(377, 17);
            this.m_SyncLayerColorCheckBox.TabIndex = 0;
            this.m_SyncLayerColorCheckBox.Text = "Synchronize automated layer and color assignments when creating objects";
            this.m_SyncLayerColorCheckBox.UseVisualStyleBackColor = true;
            this.m_SyncLayerColorCheckBox.CheckedChanged += new System.EventHandler(this.OnSyncLayerColorCheckBox_CheckedChanged);
            // 
            // P3DLayerColorSettingsSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(484, 450);
            this.Name = "P3DLayerColorSettingsSyncInfoEditor";
            this.Size = new System.Drawing.Size(484, 450);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_mainGroupBox;
        private System.Windows.Forms.CheckBox m_SyncLayerColorCheckBox;
        private System.Windows.Forms.CheckBox m_SyncCurrentSchemesChkBox;
		private System.Windows.Forms.Label m_LayerColorGeneralLbl;
		private System.Windows.Forms.CheckBox m_overwriteSchemeChkBox;
        private System.Windows.Forms.CheckBox m_removeSchemeNotInSourceChkBox;
        private System.Windows.Forms.Label m_SchemesLbl;
        private System.Windows.Forms.CheckBox m_addMissingSchemesChkBox;
    }
}
