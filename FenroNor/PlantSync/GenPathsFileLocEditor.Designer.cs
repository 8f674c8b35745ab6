namespace FenroNor.PlantSync
{
    partial class GenPathsFileLocEditor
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
            this.m_relFilesPathChkBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_relFilesPathChkBox);
            this.m_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new System.Drawing.Size(331, 225);
            this.m_mainGroupBox.TabIndex = 3;
            this.m_mainGroupBox.TabStop = false;
            this.m_mainGroupBox.Text = "General Paths and File Locations";
            // 
            // m_relFilesPathChkBox
            // 
            this.m_relFilesPathChkBox.AutoSize = true;
            this.m_relFilesPathChkBox.Location = new System.Drawing.Point(9, 33);
            this.m_relFilesPathChkBox.Name = "m_relFilesPathChkBox";
            this.m_relFilesPathChkBox.Size = new System.Drawing.Size(112, 17);
            this.m_relFilesPathChkBox.TabIndex = 3;
            this.m_relFilesPathChkBox.Text = "Related Files Path";
            this.m_relFilesPathChkBox.UseVisualStyleBackColor = true;
            this.m_relFilesPathChkBox.CheckedChanged += new System.EventHandler(this.OnRelFilesPathChkBox_CheckedChanged);
            // 
            // GenPathsFileLocEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "GenPathsFileLocEditor";
            this.Size = new System.Drawing.Size(331, 225);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_mainGroupBox;
        private System.Windows.Forms.CheckBox m_relFilesPathChkBox;


    }
}
