namespace FenroNor.PlantSyncCommon
{
    partial class OptionsSyncInfoEditor
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox m_mainGroupBox;
        private System.Windows.Forms.CheckBox m_removeChkBox;
        private System.Windows.Forms.CheckBox m_addChkBox;
        private System.Windows.Forms.CheckBox m_overwriteChkBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_mainGroupBox = new System.Windows.Forms.GroupBox();
            this.m_overwriteChkBox = new System.Windows.Forms.CheckBox();
            this.m_removeChkBox = new System.Windows.Forms.CheckBox();
            this.m_addChkBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_overwriteChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_removeChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_addChkBox);
            this.m_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new System.Drawing.Size(407, 219);
            this.m_mainGroupBox.TabIndex = 2;
            this.m_mainGroupBox.TabStop = false;
            // 
            // m_overwriteChkBox
            // 
            this.m_overwriteChkBox.AutoSize = true;
            this.m_overwriteChkBox.Location = new System.Drawing.Point(9, 72);
            this.m_overwriteChkBox.Name = "m_overwriteChkBox";
            this.m_overwriteChkBox.Size = new System.Drawing.Size(136, 17);
            this.m_overwriteChkBox.TabIndex = 3;
            this.m_overwriteChkBox.Text = "Overwrite existing items";
            this.m_overwriteChkBox.UseVisualStyleBackColor = true;
            this.m_overwriteChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteChkBox_CheckedChanged);
            // 
            // m_removeChkBox
            // 
            this.m_removeChkBox.AutoSize = true;
            this.m_removeChkBox.Location = new System.Drawing.Point(9, 54);
            this.m_removeChkBox.Name = "m_removeChkBox";
            this.m_removeChkBox.Size = new System.Drawing.Size(210, 17);
            this.m_removeChkBox.TabIndex = 2;
            this.m_removeChkBox.Text = "Remove items not in the source project";
            this.m_removeChkBox.UseVisualStyleBackColor = true;
            this.m_removeChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveChkBox_CheckedChanged);
            // 
            // m_addChkBox
            // 
            this.m_addChkBox.AutoSize = true;
            this.m_addChkBox.Location = new System.Drawing.Point(9, 36);
            this.m_addChkBox.Name = "m_addChkBox";
            this.m_addChkBox.Size = new System.Drawing.Size(109, 17);
            this.m_addChkBox.TabIndex = 1;
            this.m_addChkBox.Text = "Add missing items";
            this.m_addChkBox.UseVisualStyleBackColor = true;
            this.m_addChkBox.CheckedChanged += new System.EventHandler(this.OnAddChkBox_CheckedChanged);
            // 
            // OptionsSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "OptionsSyncInfoEditor";
            this.Size = new System.Drawing.Size(407, 219);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
