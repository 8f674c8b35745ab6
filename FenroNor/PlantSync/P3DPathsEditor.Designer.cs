namespace FenroNor.PlantSync
{
    partial class P3DPathsEditor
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
            this.m_p3DexportImportPathChkBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox = new System.Windows.Forms.GroupBox();
            this.m_P3D_DWTPathChkBox = new System.Windows.Forms.CheckBox();
            this.m_P3D_DWGDirChkBox = new System.Windows.Forms.CheckBox();
            this.m_equipmentTemplateDirChkBox = new System.Windows.Forms.CheckBox();
            this.m_p3DSpecSheetDirectoryChkBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_p3DexportImportPathChkBox
            // 
            this.m_p3DexportImportPathChkBox.AutoSize = true;
            this.m_p3DexportImportPathChkBox.Location = new System.Drawing.Point(9, 33);
            this.m_p3DexportImportPathChkBox.Name = "m_p3DexportImportPathChkBox";
            this.m_p3DexportImportPathChkBox.Size = new System.Drawing.Size(113, 17);
            this.m_p3DexportImportPathChkBox.TabIndex = 2;
            this.m_p3DexportImportPathChkBox.Text = "Import Export Path";
            this.m_p3DexportImportPathChkBox.UseVisualStyleBackColor = true;
            this.m_p3DexportImportPathChkBox.CheckedChanged += new System.EventHandler(this.OnP3DexportImportPathChkBox_CheckedChanged);
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_P3D_DWTPathChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_P3D_DWGDirChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_equipmentTemplateDirChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_p3DSpecSheetDirectoryChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_p3DexportImportPathChkBox);
            this.m_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new System.Drawing.Size(331, 225);
            this.m_mainGroupBox.TabIndex = 3;
            this.m_mainGroupBox.TabStop = false;
            this.m_mainGroupBox.Text = "Paths";
            // 
            // m_P3D_DWTPathChkBox
            // 
            this.m_P3D_DWTPathChkBox.AutoSize = true;
            this.m_P3D_DWTPathChkBox.Location = new System.Drawing.Point(9, 125);
            this.m_P3D_DWTPathChkBox.Name = "m_P3D_DWTPathChkBox";
            this.m_P3D_DWTPathChkBox.Size = new System.Drawing.Size(101, 17);
            this.m_P3D_DWTPathChkBox.TabIndex = 6;
            this.m_P3D_DWTPathChkBox.Text = "P3D DWT Path";
            this.m_P3D_DWTPathChkBox.UseVisualStyleBackColor = true;
            this.m_P3D_DWTPathChkBox.CheckedChanged += new System.EventHandler(this.OnP3D_DWTPathChkBox_CheckedChanged);
            // 
            // m_P3D_DWGDirChkBox
            // 
            this.m_P3D_DWGDirChkBox.AutoSize = true;
            this.m_P3D_DWGDirChkBox.Location = new System.Drawing.Point(9, 102);
            this.m_P3D_DWGDirChkBox.Name = "m_P3D_DWGDirChkBox";
            this.m_P3D_DWGDirChkBox.Size = new System.Drawing.Size(122, 17);
            this.m_P3D_DWGDirChkBox.TabIndex = 5;
            this.m_P3D_DWGDirChkBox.Text = "P3D DWG Directory";
            this.m_P3D_DWGDirChkBox.UseVisualStyleBackColor = true;
            this.m_P3D_DWGDirChkBox.CheckedChanged += new System.EventHandler(this.OnP3D_DWGDirChkBox_CheckedChanged);
            // 
            // m_equipmentTemplateDirChkBox
            // 
            this.m_equipmentTemplateDirChkBox.AutoSize = true;
            this.m_equipmentTemplateDirChkBox.Location = new System.Drawing.Point(9, 79);
            this.m_equipmentTemplateDirChkBox.Name = "m_equipmentTemplateDirChkBox";
            this.m_equipmentTemplateDirChkBox.Size = new System.Drawing.Size(123, 17);
            this.m_equipmentTemplateDirChkBox.TabIndex = 4;
            this.m_equipmentTemplateDirChkBox.Text = "Equipment Template";
            this.m_equipmentTemplateDirChkBox.UseVisualStyleBackColor = true;
            this.m_equipmentTemplateDirChkBox.CheckedChanged += new System.EventHandler(this.OnEquipmentTemplateDirChkBox_CheckedChanged);
            // 
            // m_p3DSpecSheetDirectoryChkBox
            // 
            this.m_p3DSpecSheetDirectoryChkBox.AutoSize = true;
            this.m_p3DSpecSheetDirectoryChkBox.Location = new System.Drawing.Point(9, 56);
            this.m_p3DSpecSheetDirectoryChkBox.Name = "m_p3DSpecSheetDirectoryChkBox";
            this.m_p3DSpecSheetDirectoryChkBox.Size = new System.Drawing.Size(127, 17);
            this.m_p3DSpecSheetDirectoryChkBox.TabIndex = 3;
            this.m_p3DSpecSheetDirectoryChkBox.Text = "Spec Sheet Directory";
            this.m_p3DSpecSheetDirectoryChkBox.UseVisualStyleBackColor = true;
            this.m_p3DSpecSheetDirectoryChkBox.CheckedChanged += new System.EventHandler(this.OnP3DSpecSheetDirectoryChkBox_CheckedChanged);
            // 
            // P3DPathsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "P3DPathsEditor";
            this.Size = new System.Drawing.Size(331, 225);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox m_p3DexportImportPathChkBox;
        private System.Windows.Forms.GroupBox m_mainGroupBox;
        private System.Windows.Forms.CheckBox m_p3DSpecSheetDirectoryChkBox;
        private System.Windows.Forms.CheckBox m_equipmentTemplateDirChkBox;
        private System.Windows.Forms.CheckBox m_P3D_DWTPathChkBox;
        private System.Windows.Forms.CheckBox m_P3D_DWGDirChkBox;


    }
}
