namespace FenroNor.PlantSyncCommon
{
    partial class LineSettingsUserControl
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
            this.m_standoffDistanceChkBox = new System.Windows.Forms.CheckBox();
            this.m_manualGapSymbolChkBox = new System.Windows.Forms.CheckBox();
            this.m_lineCrossingStyleChkBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_standoffDistanceChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_manualGapSymbolChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_lineCrossingStyleChkBox);
            this.m_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new System.Drawing.Size(309, 221);
            this.m_mainGroupBox.TabIndex = 2;
            this.m_mainGroupBox.TabStop = false;
            this.m_mainGroupBox.Text = "Line Settings";
            // 
            // m_standoffDistanceChkBox
            // 
            this.m_standoffDistanceChkBox.AutoSize = true;
            this.m_standoffDistanceChkBox.Location = new System.Drawing.Point(9, 66);
            this.m_standoffDistanceChkBox.Name = "m_standoffDistanceChkBox";
            this.m_standoffDistanceChkBox.Size = new System.Drawing.Size(111, 17);
            this.m_standoffDistanceChkBox.TabIndex = 3;
            this.m_standoffDistanceChkBox.Text = "Standoff Distance";
            this.m_standoffDistanceChkBox.UseVisualStyleBackColor = true;
            this.m_standoffDistanceChkBox.CheckedChanged += new System.EventHandler(this.OnStandoffDistanceChkBox_CheckedChanged);
            // 
            // m_manualGapSymbolChkBox
            // 
            this.m_manualGapSymbolChkBox.AutoSize = true;
            this.m_manualGapSymbolChkBox.Location = new System.Drawing.Point(9, 48);
            this.m_manualGapSymbolChkBox.Name = "m_manualGapSymbolChkBox";
            this.m_manualGapSymbolChkBox.Size = new System.Drawing.Size(121, 17);
            this.m_manualGapSymbolChkBox.TabIndex = 2;
            this.m_manualGapSymbolChkBox.Text = "Manual Gap Symbol";
            this.m_manualGapSymbolChkBox.UseVisualStyleBackColor = true;
            this.m_manualGapSymbolChkBox.CheckedChanged += new System.EventHandler(this.OnManualGapSymbolChkBox_CheckedChanged);
            // 
            // m_lineCrossingStyleChkBox
            // 
            this.m_lineCrossingStyleChkBox.AutoSize = true;
            this.m_lineCrossingStyleChkBox.Location = new System.Drawing.Point(9, 30);
            this.m_lineCrossingStyleChkBox.Name = "m_lineCrossingStyleChkBox";
            this.m_lineCrossingStyleChkBox.Size = new System.Drawing.Size(115, 17);
            this.m_lineCrossingStyleChkBox.TabIndex = 1;
            this.m_lineCrossingStyleChkBox.Text = "Line Crossing Style";
            this.m_lineCrossingStyleChkBox.UseVisualStyleBackColor = true;
            this.m_lineCrossingStyleChkBox.CheckedChanged += new System.EventHandler(this.OnLineCrossingStyleChkBox_CheckedChanged);
            // 
            // LineSettingsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "LineSettingsUserControl";
            this.Size = new System.Drawing.Size(309, 221);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_mainGroupBox;
        private System.Windows.Forms.CheckBox m_standoffDistanceChkBox;
        private System.Windows.Forms.CheckBox m_manualGapSymbolChkBox;
        private System.Windows.Forms.CheckBox m_lineCrossingStyleChkBox;
    }
}
