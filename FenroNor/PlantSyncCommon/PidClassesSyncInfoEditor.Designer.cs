namespace FenroNor.PlantSyncCommon
{
    partial class PidClassesSyncInfoEditor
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
            this.m_removeAnnNotInSourceChkBox = new System.Windows.Forms.CheckBox();
            this.m_removeTagsNotInSourceChkBox = new System.Windows.Forms.CheckBox();
            this.m_removeSymbolsNotInSourceChkBox = new System.Windows.Forms.CheckBox();
            this.m_overwriteTagsChkBox = new System.Windows.Forms.CheckBox();
            this.m_removeClassesChkBox = new System.Windows.Forms.CheckBox();
            this.m_classesLbl = new System.Windows.Forms.Label();
            this.m_overwriteClassAttributesChkBox = new System.Windows.Forms.CheckBox();
            this.m_overwriteExistingAnnotationsAttribChkBox = new System.Windows.Forms.CheckBox();
            this.m_overwriteSymbolLinesAttributesChkBox = new System.Windows.Forms.CheckBox();
            this.m_overwritePropChkBox = new System.Windows.Forms.CheckBox();
            this.m_removePropNotInSourceChkBox = new System.Windows.Forms.CheckBox();
            this.m_tagsLbl = new System.Windows.Forms.Label();
            this.m_annotattionsLbl = new System.Windows.Forms.Label();
            this.m_symbolLinesLbl = new System.Windows.Forms.Label();
            this.m_propLbl = new System.Windows.Forms.Label();
            this.m_addMissingPropertiesChkBox = new System.Windows.Forms.CheckBox();
            this.m_addMissingSymbolsAndLinesChkBox = new System.Windows.Forms.CheckBox();
            this.m_addMissingTagsChkBox = new System.Windows.Forms.CheckBox();
            this.m_addMissingAnnotationsChkBox = new System.Windows.Forms.CheckBox();
            this.m_overwriteSymbolsBlocksChkBox = new System.Windows.Forms.CheckBox();
            this.m_overwriteAnnotationsBlocksChkBox = new System.Windows.Forms.CheckBox();
            this.m_addNewClassesCheckBox = new System.Windows.Forms.CheckBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_removeAnnNotInSourceChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_removeTagsNotInSourceChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_removeSymbolsNotInSourceChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteTagsChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_removeClassesChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_classesLbl);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteClassAttributesChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteExistingAnnotationsAttribChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteSymbolLinesAttributesChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwritePropChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_removePropNotInSourceChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_tagsLbl);
            this.m_mainGroupBox.Controls.Add(this.m_annotattionsLbl);
            this.m_mainGroupBox.Controls.Add(this.m_symbolLinesLbl);
            this.m_mainGroupBox.Controls.Add(this.m_propLbl);
            this.m_mainGroupBox.Controls.Add(this.m_addMissingPropertiesChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_addMissingSymbolsAndLinesChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_addMissingTagsChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_addMissingAnnotationsChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteSymbolsBlocksChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteAnnotationsBlocksChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_addNewClassesCheckBox);
            this.m_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_mainGroupBox.MinimumSize = new System.Drawing.Size(450, 450);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new System.Drawing.Size(484, 450);
            this.m_mainGroupBox.TabIndex = 2;
            this.m_mainGroupBox.TabStop = false;
            this.m_mainGroupBox.Text = "P&&ID Classes";
            // 
            // m_removeAnnNotInSourceChkBox
            // 
            this.m_removeAnnNotInSourceChkBox.AutoSize = true;
            this.m_removeAnnNotInSourceChkBox.Location = new System.Drawing.Point(9, 311);
            this.m_removeAnnNotInSourceChkBox.Name = "m_removeAnnNotInSourceChkBox";
            this.m_removeAnnNotInSourceChkBox.Size = new System.Drawing.Size(206, 17);
            this.m_removeAnnNotInSourceChkBox.TabIndex = 61;
            this.m_removeAnnNotInSourceChkBox.Text = "Remove annotations not in the source";
            this.m_removeAnnNotInSourceChkBox.UseVisualStyleBackColor = true;
            this.m_removeAnnNotInSourceChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveAnnNotInSourceChkBox_CheckedChanged);
            // 
            // m_removeTagsNotInSourceChkBox
            // 
            this.m_removeTagsNotInSourceChkBox.AutoSize = true;
            this.m_removeTagsNotInSourceChkBox.Location = new System.Drawing.Point(9, 409);
            this.m_removeTagsNotInSourceChkBox.Name = "m_removeTagsNotInSourceChkBox";
            this.m_removeTagsNotInSourceChkBox.Size = new System.Drawing.Size(171, 17);
            this.m_removeTagsNotInSourceChkBox.TabIndex = 60;
            this.m_removeTagsNotInSourceChkBox.Text = "Remove tags not in the source";
            this.m_removeTagsNotInSourceChkBox.UseVisualStyleBackColor = true;
            this.m_removeTagsNotInSourceChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveTagsNotInSourceChkBox_CheckedChanged);
            // 
            // m_removeSymbolsNotInSourceChkBox
            // 
            this.m_removeSymbolsNotInSourceChkBox.AutoSize = true;
            this.m_removeSymbolsNotInSourceChkBox.Location = new System.Drawing.Point(9, 215);
            this.m_removeSymbolsNotInSourceChkBox.Name = "m_removeSymbolsNotInSourceChkBox";
            this.m_removeSymbolsNotInSourceChkBox.Size = new System.Drawing.Size(188, 17);
            this.m_removeSymbolsNotInSourceChkBox.TabIndex = 59;
            this.m_removeSymbolsNotInSourceChkBox.Text = "Remove symbols not in the source";
            this.m_removeSymbolsNotInSourceChkBox.UseVisualStyleBackColor = true;
            this.m_removeSymbolsNotInSourceChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveSymbolsNotInSourceChkBox_CheckedChanged);
            // 
            // m_overwriteTagsChkBox
            // 
            this.m_overwriteTagsChkBox.AutoSize = true;
            this.m_overwriteTagsChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_overwriteTagsChkBox.Enabled = false;
            this.m_overwriteTagsChkBox.Location = new System.Drawing.Point(9, 427);
            this.m_overwriteTagsChkBox.Name = "m_overwriteTagsChkBox";
            this.m_overwriteTagsChkBox.Size = new System.Drawing.Size(137, 17);
            this.m_overwriteTagsChkBox.TabIndex = 58;
            this.m_overwriteTagsChkBox.Text = "Overwrite existings tags";
            this.m_overwriteTagsChkBox.UseVisualStyleBackColor = false;
            this.m_overwriteTagsChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteTagsChkBox_CheckedChanged);
            // 
            // m_removeClassesChkBox
            // 
            this.m_removeClassesChkBox.AutoSize = true;
            this.m_removeClassesChkBox.Location = new System.Drawing.Point(9, 54);
            this.m_removeClassesChkBox.Name = "m_removeClassesChkBox";
            this.m_removeClassesChkBox.Size = new System.Drawing.Size(186, 17);
            this.m_removeClassesChkBox.TabIndex = 57;
            this.m_removeClassesChkBox.Text = "Remove classes not in the source";
            this.m_removeClassesChkBox.UseVisualStyleBackColor = true;
            this.m_removeClassesChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveClassesChkBox_CheckedChanged);
            // 
            // m_classesLbl
            // 
            this.m_classesLbl.AutoSize = true;
            this.m_classesLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_classesLbl.Location = new System.Drawing.Point(6, 20);
            this.m_classesLbl.Name = "m_classesLbl";
            this.m_classesLbl.Size = new System.Drawing.Size(50, 13);
            this.m_classesLbl.TabIndex = 56;
            this.m_classesLbl.Text = "Classes";
            // 
            // m_overwriteClassAttributesChkBox
            // 
            this.m_overwriteClassAttributesChkBox.AutoSize = true;
            this.m_overwriteClassAttributesChkBox.Location = new System.Drawing.Point(9, 72);
            this.m_overwriteClassAttributesChkBox.Name = "m_overwriteClassAttributesChkBox";
            this.m_overwriteClassAttributesChkBox.Size = new System.Drawing.Size(193, 17);
            this.m_overwriteClassAttributesChkBox.TabIndex = 55;
            this.m_overwriteClassAttributesChkBox.Text = "Overwrite existing classes attributes";
            this.m_overwriteClassAttributesChkBox.UseVisualStyleBackColor = true;
            this.m_overwriteClassAttributesChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteClassAttributesChkBox_CheckedChanged);
            // 
            // m_overwriteExistingAnnotationsAttribChkBox
            // 
            this.m_overwriteExistingAnnotationsAttribChkBox.AutoSize = true;
            this.m_overwriteExistingAnnotationsAttribChkBox.Location = new System.Drawing.Point(9, 329);
            this.m_overwriteExistingAnnotationsAttribChkBox.Name = "m_overwriteExistingAnnotationsAttribChkBox";
            this.m_overwriteExistingAnnotationsAttribChkBox.Size = new System.Drawing.Size(213, 17);
            this.m_overwriteExistingAnnotationsAttribChkBox.TabIndex = 54;
            this.m_overwriteExistingAnnotationsAttribChkBox.Text = "Overwrite existing annotations attributes";
            this.m_overwriteExistingAnnotationsAttribChkBox.UseVisualStyleBackColor = true;
            this.m_overwriteExistingAnnotationsAttribChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteExistingAnnotationsAttribChkBox_CheckedChanged);
            // 
            // m_overwriteSymbolLinesAttributesChkBox
            // 
            this.m_overwriteSymbolLinesAttributesChkBox.AutoSize = true;
            this.m_overwriteSymbolLinesAttributesChkBox.Location = new System.Drawing.Point(9, 233);
            this.m_overwriteSymbolLinesAttributesChkBox.Name = "m_overwriteSymbolLinesAttributesChkBox";
            this.m_overwriteSymbolLinesAttributesChkBox.Size = new System.Drawing.Size(240, 17);
            this.m_overwriteSymbolLinesAttributesChkBox.TabIndex = 53;
            this.m_overwriteSymbolLinesAttributesChkBox.Text = "Overwrite existing symbols and lines attributes";
            this.m_overwriteSymbolLinesAttributesChkBox.UseVisualStyleBackColor = true;
            this.m_overwriteSymbolLinesAttributesChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteSymbolLinesAttributesChkBox_CheckedChanged);
            // 
            // m_overwritePropChkBox
            // 
            this.m_overwritePropChkBox.AutoSize = true;
            this.m_overwritePropChkBox.Location = new System.Drawing.Point(9, 152);
            this.m_overwritePropChkBox.Name = "m_overwritePropChkBox";
            this.m_overwritePropChkBox.Size = new System.Drawing.Size(204, 17);
            this.m_overwritePropChkBox.TabIndex = 52;
            this.m_overwritePropChkBox.Text = "Overwrite existing properties attributes";
            this.m_overwritePropChkBox.UseVisualStyleBackColor = true;
            this.m_overwritePropChkBox.CheckedChanged += new System.EventHandler(this.OnOverwritePropChkBox_CheckedChanged);
            // 
            // m_removePropNotInSourceChkBox
            // 
            this.m_removePropNotInSourceChkBox.AutoSize = true;
            this.m_removePropNotInSourceChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_removePropNotInSourceChkBox.Location = new System.Drawing.Point(9, 134);
            this.m_removePropNotInSourceChkBox.Name = "m_removePropNotInSourceChkBox";
            this.m_removePropNotInSourceChkBox.Size = new System.Drawing.Size(317, 17);
            this.m_removePropNotInSourceChkBox.TabIndex = 51;
            this.m_removePropNotInSourceChkBox.Text = "Remove properties not in source project (including Acquitions)";
            this.m_removePropNotInSourceChkBox.UseVisualStyleBackColor = false;
            this.m_removePropNotInSourceChkBox.CheckedChanged += new System.EventHandler(this.OnRemovePropNotInSourceChkBox_CheckedChanged);
            // 
            // m_tagsLbl
            // 
            this.m_tagsLbl.AutoSize = true;
            this.m_tagsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_tagsLbl.Location = new System.Drawing.Point(6, 375);
            this.m_tagsLbl.Name = "m_tagsLbl";
            this.m_tagsLbl.Size = new System.Drawing.Size(35, 13);
            this.m_tagsLbl.TabIndex = 50;
            this.m_tagsLbl.Text = "Tags";
            // 
            // m_annotattionsLbl
            // 
            this.m_annotattionsLbl.AutoSize = true;
            this.m_annotattionsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_annotattionsLbl.Location = new System.Drawing.Point(6, 277);
            this.m_annotattionsLbl.Name = "m_annotattionsLbl";
            this.m_annotattionsLbl.Size = new System.Drawing.Size(74, 13);
            this.m_annotattionsLbl.TabIndex = 49;
            this.m_annotattionsLbl.Text = "Annotations";
            // 
            // m_symbolLinesLbl
            // 
            this.m_symbolLinesLbl.AutoSize = true;
            this.m_symbolLinesLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_symbolLinesLbl.Location = new System.Drawing.Point(6, 181);
            this.m_symbolLinesLbl.Name = "m_symbolLinesLbl";
            this.m_symbolLinesLbl.Size = new System.Drawing.Size(106, 13);
            this.m_symbolLinesLbl.TabIndex = 48;
            this.m_symbolLinesLbl.Text = "Symbol and Lines";
            // 
            // m_propLbl
            // 
            this.m_propLbl.AutoSize = true;
            this.m_propLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_propLbl.Location = new System.Drawing.Point(6, 100);
            this.m_propLbl.Name = "m_propLbl";
            this.m_propLbl.Size = new System.Drawing.Size(64, 13);
            this.m_propLbl.TabIndex = 47;
            this.m_propLbl.Text = "Properties";
            // 
            // m_addMissingPropertiesChkBox
            // 
            this.m_addMissingPropertiesChkBox.AutoSize = true;
            this.m_addMissingPropertiesChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_addMissingPropertiesChkBox.Location = new System.Drawing.Point(9, 116);
            this.m_addMissingPropertiesChkBox.Name = "m_addMissingPropertiesChkBox";
            this.m_addMissingPropertiesChkBox.Size = new System.Drawing.Size(234, 17);
            this.m_addMissingPropertiesChkBox.TabIndex = 41;
            this.m_addMissingPropertiesChkBox.Text = "Add missing properties (including Acquitions)";
            this.m_addMissingPropertiesChkBox.UseVisualStyleBackColor = false;
            this.m_addMissingPropertiesChkBox.CheckedChanged += new System.EventHandler(this.OnAddMissingPropertiesChkBox_CheckedChanged);
            // 
            // m_addMissingSymbolsAndLinesChkBox
            // 
            this.m_addMissingSymbolsAndLinesChkBox.AutoSize = true;
            this.m_addMissingSymbolsAndLinesChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_addMissingSymbolsAndLinesChkBox.Enabled = false;
            this.m_addMissingSymbolsAndLinesChkBox.Location = new System.Drawing.Point(9, 197);
            this.m_addMissingSymbolsAndLinesChkBox.Name = "m_addMissingSymbolsAndLinesChkBox";
            this.m_addMissingSymbolsAndLinesChkBox.Size = new System.Drawing.Size(167, 17);
            this.m_addMissingSymbolsAndLinesChkBox.TabIndex = 42;
            this.m_addMissingSymbolsAndLinesChkBox.Text = "Add missing symbols and lines";
            this.m_addMissingSymbolsAndLinesChkBox.UseVisualStyleBackColor = false;
            this.m_addMissingSymbolsAndLinesChkBox.CheckedChanged += new System.EventHandler(this.OnAddMissingSymbolsAndLinesChkBox_CheckedChanged);
            // 
            // m_addMissingTagsChkBox
            // 
            this.m_addMissingTagsChkBox.AutoSize = true;
            this.m_addMissingTagsChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_addMissingTagsChkBox.Enabled = false;
            this.m_addMissingTagsChkBox.Location = new System.Drawing.Point(9, 391);
            this.m_addMissingTagsChkBox.Name = "m_addMissingTagsChkBox";
            this.m_addMissingTagsChkBox.Size = new System.Drawing.Size(105, 17);
            this.m_addMissingTagsChkBox.TabIndex = 46;
            this.m_addMissingTagsChkBox.Text = "Add missing tags";
            this.m_addMissingTagsChkBox.UseVisualStyleBackColor = false;
            this.m_addMissingTagsChkBox.CheckedChanged += new System.EventHandler(this.OnAddMissingTagsChkBox_CheckedChanged);
            // 
            // m_addMissingAnnotationsChkBox
            // 
            this.m_addMissingAnnotationsChkBox.AutoSize = true;
            this.m_addMissingAnnotationsChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_addMissingAnnotationsChkBox.Enabled = false;
            this.m_addMissingAnnotationsChkBox.Location = new System.Drawing.Point(9, 293);
            this.m_addMissingAnnotationsChkBox.Name = "m_addMissingAnnotationsChkBox";
            this.m_addMissingAnnotationsChkBox.Size = new System.Drawing.Size(140, 17);
            this.m_addMissingAnnotationsChkBox.TabIndex = 44;
            this.m_addMissingAnnotationsChkBox.Text = "Add missing annotations";
            this.m_addMissingAnnotationsChkBox.UseVisualStyleBackColor = false;
            this.m_addMissingAnnotationsChkBox.CheckedChanged += new System.EventHandler(this.OnAddMissingAnnotationsChkBox_CheckedChanged);
            // 
            // m_overwriteSymbolsBlocksChkBox
            // 
            this.m_overwriteSymbolsBlocksChkBox.AutoSize = true;
            this.m_overwriteSymbolsBlocksChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_overwriteSymbolsBlocksChkBox.Enabled = false;
            this.m_overwriteSymbolsBlocksChkBox.Location = new System.Drawing.Point(9, 251);
            this.m_overwriteSymbolsBlocksChkBox.Name = "m_overwriteSymbolsBlocksChkBox";
            this.m_overwriteSymbolsBlocksChkBox.Size = new System.Drawing.Size(105, 17);
            this.m_overwriteSymbolsBlocksChkBox.TabIndex = 43;
            this.m_overwriteSymbolsBlocksChkBox.Text = "Overwrite blocks";
            this.m_overwriteSymbolsBlocksChkBox.UseVisualStyleBackColor = false;
            this.m_overwriteSymbolsBlocksChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteSymbolsBlocksChkBox_CheckedChanged);
            // 
            // m_overwriteAnnotationsBlocksChkBox
            // 
            this.m_overwriteAnnotationsBlocksChkBox.AutoSize = true;
            this.m_overwriteAnnotationsBlocksChkBox.BackColor = System.Drawing.Color.Transparent;
            this.m_overwriteAnnotationsBlocksChkBox.Enabled = false;
            this.m_overwriteAnnotationsBlocksChkBox.Location = new System.Drawing.Point(9, 347);
            this.m_overwriteAnnotationsBlocksChkBox.Name = "m_overwriteAnnotationsBlocksChkBox";
            this.m_overwriteAnnotationsBlocksChkBox.Size = new System.Drawing.Size(105, 17);
            this.m_overwriteAnnotationsBlocksChkBox.TabIndex = 45;
            this.m_overwriteAnnotationsBlocksChkBox.Text = "Overwrite blocks";
            this.m_overwriteAnnotationsBlocksChkBox.UseVisualStyleBackColor = false;
            this.m_overwriteAnnotationsBlocksChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteAnnotationsBlocksChkBox_CheckedChanged);
            // 
            // m_addNewClassesCheckBox
            // 
            this.m_addNewClassesCheckBox.AutoSize = true;
            this.m_addNewClassesCheckBox.Location = new System.Drawing.Point(9, 36);
            this.m_addNewClassesCheckBox.Name = "m_addNewClassesCheckBox";
            this.m_addNewClassesCheckBox.Size = new System.Drawing.Size(106, 17);
            this.m_addNewClassesCheckBox.TabIndex = 0;
            this.m_addNewClassesCheckBox.Text = "Add new classes";
            this.m_addNewClassesCheckBox.UseVisualStyleBackColor = true;
            this.m_addNewClassesCheckBox.CheckedChanged += new System.EventHandler(this.OnAddNewClassesCheckBox_CheckedChanged);
            // 
            // PidClassesSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(484, 450);
            this.Name = "PidClassesSyncInfoEditor";
            this.Size = new System.Drawing.Size(484, 450);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_mainGroupBox;
        private System.Windows.Forms.CheckBox m_addNewClassesCheckBox;
        private System.Windows.Forms.CheckBox m_overwriteTagsChkBox;
        private System.Windows.Forms.CheckBox m_removeClassesChkBox;
        private System.Windows.Forms.Label m_classesLbl;
        private System.Windows.Forms.CheckBox m_overwriteClassAttributesChkBox;
        private System.Windows.Forms.CheckBox m_overwriteExistingAnnotationsAttribChkBox;
        private System.Windows.Forms.CheckBox m_overwriteSymbolLinesAttributesChkBox;
        private System.Windows.Forms.CheckBox m_overwritePropChkBox;
        private System.Windows.Forms.CheckBox m_removePropNotInSourceChkBox;
        private System.Windows.Forms.Label m_tagsLbl;
        private System.Windows.Forms.Label m_annotattionsLbl;
        private System.Windows.Forms.Label m_symbolLinesLbl;
        private System.Windows.Forms.Label m_propLbl;
        private System.Windows.Forms.CheckBox m_addMissingPropertiesChkBox;
        private System.Windows.Forms.CheckBox m_addMissingSymbolsAndLinesChkBox;
        private System.Windows.Forms.CheckBox m_addMissingTagsChkBox;
        private System.Windows.Forms.CheckBox m_addMissingAnnotationsChkBox;
        private System.Windows.Forms.CheckBox m_overwriteSymbolsBlocksChkBox;
        private System.Windows.Forms.CheckBox m_overwriteAnnotationsBlocksChkBox;
        private System.Windows.Forms.CheckBox m_removeAnnNotInSourceChkBox;
        private System.Windows.Forms.CheckBox m_removeTagsNotInSourceChkBox;
        private System.Windows.Forms.CheckBox m_removeSymbolsNotInSourceChkBox;
    }
}
