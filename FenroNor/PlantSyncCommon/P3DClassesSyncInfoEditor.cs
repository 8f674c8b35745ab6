/*
 * Shows the synchronisation flags of one P3DClassesSyncInfo as a Windows Forms panel of checkboxes
 * and edits them in place. A host attaches the object with SetSyncInfo, which reads every flag
 * into its box, or passes null to clear and disable them all. After that, each CheckedChanged
 * handler writes straight into the attached object, so there is no apply or cancel step and the
 * host sees each edit at once. Captions come from resource strings through Localize. Localize runs
 * once at construction and again each time a static language event is raised, and the control
 * leaves that event when it is disposed.
 */
using System;
using FenroNor.PlantSyncCommon;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using System.ComponentModel;
using System.Drawing;


namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Checkbox panel bound to one P3DClassesSyncInfo. Classes, Properties, Annotations and Tags
    /// each carry their own add, remove and overwrite flags. Annotations also has a separate
    /// OverwriteBlocks flag. Every box writes its flag back as soon as it changes.
    /// </summary>
    public class P3DClassesSyncInfoEditor : UserControl
    {
        /// <summary>
        /// The object every handler writes into. It is null from construction until SetSyncInfo
        /// supplies one, and null again after SetSyncInfo(null), so each handler checks it before
        /// writing.
        /// </summary>
        private P3DClassesSyncInfo m_syncInfo = null;
        private IContainer components = null;
        private GroupBox m_mainGroupBox;
        private Label m_classesLbl;
        private CheckBox m_overwriteClassAttributesChkBox;
        private CheckBox m_overwriteExistingAnnotationsAttribChkBox;
        private CheckBox m_overwritePropChkBox;
        private CheckBox m_removePropNotInSourceChkBox;
        private Label m_tagsLbl;
        private Label m_annotattionsLbl;
        private Label m_propLbl;
        private CheckBox m_addMissingPropertiesChkBox;
        private CheckBox m_addMissingTagsChkBox;
        private CheckBox m_addMissingAnnotationsChkBox;
        private CheckBox m_overwriteAnnotationsBlocksChkBox;
        private CheckBox m_overwriteTagsChkBox;
        private CheckBox m_removeTagsNotInSourceChkBox;
        private CheckBox m_removeAnnNotInSourceChkBox;

        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        public P3DClassesSyncInfoEditor()
        {
            // The language event is static, so every open editor hears it. Removing the handler
            // before adding it keeps this instance registered at most once, which means one
            // relabel per change.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // A static event holds a reference to each subscriber. Without this removal a disposed
            // editor would stay reachable and would still run Localize on controls that have
            // already been disposed.
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // Builds the controls and wires each box to its handler. m_syncInfo is still null
            // here, so boxes the designer leaves enabled can be toggled before SetSyncInfo runs,
            // but they write nothing.
            InitializeComponent();
            // This runs after InitializeComponent because it needs the controls to exist. It
            // replaces the fixed designer text with strings in the current language.
            Localize();
        }

        /// <summary>
        /// Assigning the field before touching any box matters: setting Checked raises
        /// CheckedChanged, and the handlers write into m_syncInfo. With null assigned first,
        /// clearing the boxes cannot push false into the settings object that was shown before.
        /// </summary>
        public void SetSyncInfo(P3DClassesSyncInfo syncInfo)
        {
            // Suppose object A is shown and then object B. After this assignment the boxes are
            // loaded from B, so any handler fired by that load writes into B and never into A.
            m_syncInfo = syncInfo;

            if (m_syncInfo == null)
            {
                m_overwriteClassAttributesChkBox.Checked = m_overwriteClassAttributesChkBox.Enabled = false;

                m_addMissingPropertiesChkBox.Checked = m_addMissingPropertiesChkBox.Enabled = false;
                m_removePropNotInSourceChkBox.Checked = m_removePropNotInSourceChkBox.Enabled = false;
                m_overwritePropChkBox.Checked = m_overwritePropChkBox.Enabled = false;

                m_addMissingAnnotationsChkBox.Checked = m_addMissingAnnotationsChkBox.Enabled = false;
                m_removeAnnNotInSourceChkBox.Checked = m_removeAnnNotInSourceChkBox.Enabled = false;
                
                // The chained assignment sets Enabled to false and then Checked to that same
                // false, so the box ends both cleared and disabled.
                m_overwriteExistingAnnotationsAttribChkBox.Checked =
                m_overwriteExistingAnnotationsAttribChkBox.Enabled = false;
                m_overwriteAnnotationsBlocksChkBox.Checked =
                m_overwriteAnnotationsBlocksChkBox.Enabled = false;

                m_addMissingTagsChkBox.Checked = m_addMissingTagsChkBox.Enabled = false;
                m_overwriteTagsChkBox.Checked = m_overwriteTagsChkBox.Enabled = false;
                m_removeTagsNotInSourceChkBox.Checked = m_removeTagsNotInSourceChkBox.Enabled = false;

                // Returning here leaves all eleven boxes disabled, so the user cannot toggle
                // anything while no object is attached.
                return;
            }

            // The designer starts several boxes disabled, so each box is enabled explicitly before
            // its state is loaded. Setting Checked fires the handler, which only writes the same
            // value back into the object just read.
            m_overwriteClassAttributesChkBox.Enabled = true;
            // Precondition: Classes, Properties, Annotations and Tags must all be non-null,
            // because each is read here without a check. Classes gets a single box, for its
            // overwrite flag only.
            m_overwriteClassAttributesChkBox.Checked = m_syncInfo.Classes.OverwriteExistingItems;

            m_addMissingPropertiesChkBox.Enabled = true;
            // When a box already shows the stored value, Checked does not change and its handler
            // does not run.
            m_addMissingPropertiesChkBox.Checked = m_syncInfo.Properties.AddMissingItems;
            m_removePropNotInSourceChkBox.Enabled = true;
            m_removePropNotInSourceChkBox.Checked = m_syncInfo.Properties.RemoveItemsNotInSource;
            m_overwritePropChkBox.Enabled = true;
            m_overwritePropChkBox.Checked = m_syncInfo.Properties.OverwriteExistingItems;

            m_addMissingAnnotationsChkBox.Enabled = true;
            m_addMissingAnnotationsChkBox.Checked = m_syncInfo.Annotations.AddMissingItems;
            m_removeAnnNotInSourceChkBox.Enabled = true;
            m_removeAnnNotInSourceChkBox.Checked = m_syncInfo.Annotations.RemoveItemsNotInSource;

            m_overwriteExistingAnnotationsAttribChkBox.Enabled = true;
            m_overwriteExistingAnnotationsAttribChkBox.Checked = m_syncInfo.Annotations.OverwriteExistingItems;

            // This is a separate flag from OverwriteExistingItems on the same Annotations object.
            // The two are loaded and saved independently.
            m_overwriteAnnotationsBlocksChkBox.Enabled = true;
            m_overwriteAnnotationsBlocksChkBox.Checked = m_syncInfo.Annotations.OverwriteBlocks;

            m_addMissingTagsChkBox.Enabled = true;
            m_addMissingTagsChkBox.Checked = m_syncInfo.Tags.AddMissingItems;
            m_removeTagsNotInSourceChkBox.Enabled = true;
            m_removeTagsNotInSourceChkBox.Checked = m_syncInfo.Tags.RemoveItemsNotInSource;
            m_overwriteTagsChkBox.Enabled = true;
            m_overwriteTagsChkBox.Checked = m_syncInfo.Tags.OverwriteExistingItems;
        }

        /// <summary>
        /// Public so that a host can relabel the panel on demand. Each label and box reads its text
        /// from the resource class, so a new control needs its own line here.
        /// </summary>
        public void Localize()
        {
            // The order follows the panel from top to bottom: the group caption, then each section
            // label followed by its boxes. Only Text is set, so the checked and enabled states,
            // and with them the attached settings, stay untouched.
            m_mainGroupBox.Text = PlantToolsResources.P3DClassesText;

            m_classesLbl.Text = PlantToolsResources.ClassesText;
            m_overwriteClassAttributesChkBox.Text = PlantToolsResources.OverwriteClassAttributesText;

            m_propLbl.Text = PlantToolsResources.PropertiesText;
            m_addMissingPropertiesChkBox.Text = PlantToolsResources.AddMissingPropertiesText;
            m_removePropNotInSourceChkBox.Text = PlantToolsResources.RemovePropertiesNotInSourceText;
            m_overwritePropChkBox.Text = PlantToolsResources.OverwriteExistingPropertiesText;

            m_annotattionsLbl.Text = PlantToolsResources.AnnotationsText;
            m_addMissingAnnotationsChkBox.Text = PlantToolsResources.AddMissingAnnotationsText;
            m_removeAnnNotInSourceChkBox.Text = PlantToolsResources.RemoveAnnotationsNotInSourceText;
            m_overwriteExistingAnnotationsAttribChkBox.Text = PlantToolsResources.OverwriteExistingAnnotationsText;
            
            m_overwriteAnnotationsBlocksChkBox.Text = PlantToolsResources.OverwriteBlocksText;

            m_tagsLbl.Text = PlantToolsResources.TagsText;
            m_addMissingTagsChkBox.Text = PlantToolsResources.AddMissingTagsText;
            m_removeTagsNotInSourceChkBox.Text = PlantToolsResources.RemoveTagsNotInSourceText;
            m_overwriteTagsChkBox.Text = PlantToolsResources.OverwriteExistingTagsText;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Rereads every caption from the resource class, whatever the sender. The event
            // arguments are not used.
            Localize();
        }

        private void OnOverwriteClassAttributesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The null check lets the box change without writing anywhere while no settings object
            // is attached, for example during SetSyncInfo(null).
            if (m_syncInfo != null)
            {
                m_syncInfo.Classes.OverwriteExistingItems = m_overwriteClassAttributesChkBox.Checked;
            }
        }

        private void OnAddMissingPropertiesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // This also runs when SetSyncInfo loads a value that differs from the box. In that
                // case the value just read is written back unchanged.
                m_syncInfo.Properties.AddMissingItems = m_addMissingPropertiesChkBox.Checked;
            }
        }

        private void OnRemovePropNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // The three Properties boxes are independent. Nothing links them, so add, remove
                // and overwrite can all be on at once.
                m_syncInfo.Properties.RemoveItemsNotInSource = m_removePropNotInSourceChkBox.Checked;
            }
        }

        private void OnOverwritePropChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Properties.OverwriteExistingItems = m_overwritePropChkBox.Checked;
            }
        }

        private void OnAddMissingAnnotationsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // Same pattern for Annotations: one box maps to one flag, and the handler reads
                // the field's box rather than the sender.
                m_syncInfo.Annotations.AddMissingItems = m_addMissingAnnotationsChkBox.Checked;
            }
        }

        private void OnOverwriteExistingAnnotationsAttribChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Annotations.OverwriteExistingItems = m_overwriteExistingAnnotationsAttribChkBox.Checked;
            }
        }
        private void OnOverwriteAnnotationsBlocksChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // OverwriteExistingItems and OverwriteBlocks live on the same Annotations object,
                // but each box writes only its own flag, so toggling one never changes the other.
                m_syncInfo.Annotations.OverwriteBlocks = m_overwriteAnnotationsBlocksChkBox.Checked;
            }
        }

        private void OnRemoveAnnNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Annotations.RemoveItemsNotInSource = m_removeAnnNotInSourceChkBox.Checked;
            }
        }

        private void OnAddMissingTagsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                // Tags follow the Properties pattern: three boxes, each writing one flag on
                // m_syncInfo.Tags.
                m_syncInfo.Tags.AddMissingItems = m_addMissingTagsChkBox.Checked;
            }
        }

        private void OnOverwriteTagsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Tags.OverwriteExistingItems = m_overwriteTagsChkBox.Checked;
            }
        }

        private void OnRemoveTagsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_syncInfo != null)
            {
                m_syncInfo.Tags.RemoveItemsNotInSource = m_removeTagsNotInSourceChkBox.Checked;
            }
        }

        /// <summary>
        /// The designer container is disposed only on an explicit dispose, not when the finalizer
        /// runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal disposes the child controls and raises Disposed, which runs the lambda
            // from the constructor and unsubscribes from the language event.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a group box docked to fill holds four bold section labels, each
        /// followed by its checkboxes at x 9, ordered by y from 20 at Classes down to 271 at the
        /// last tag box. Each box's CheckedChanged is wired to its handler here. Add missing
        /// annotations, overwrite blocks, add missing tags and overwrite tags start disabled until
        /// SetSyncInfo enables them. The English Text values last only until Localize replaces
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_mainGroupBox = new GroupBox();
            this.m_removeAnnNotInSourceChkBox = new CheckBox();
            this.m_removeTagsNotInSourceChkBox = new CheckBox();
            this.m_overwriteTagsChkBox = new CheckBox();
            this.m_classesLbl = new Label();
            this.m_overwriteClassAttributesChkBox = new CheckBox();
            this.m_overwriteExistingAnnotationsAttribChkBox = new CheckBox();
            this.m_overwritePropChkBox = new CheckBox();
            this.m_removePropNotInSourceChkBox = new CheckBox();
            this.m_tagsLbl = new Label();
            this.m_annotattionsLbl = new Label();
            this.m_propLbl = new Label();
            this.m_addMissingPropertiesChkBox = new CheckBox();
            this.m_addMissingTagsChkBox = new CheckBox();
            this.m_addMissingAnnotationsChkBox = new CheckBox();
            this.m_overwriteAnnotationsBlocksChkBox = new CheckBox();
            this.m_mainGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainGroupBox
            // 
            this.m_mainGroupBox.Controls.Add(this.m_removeAnnNotInSourceChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_removeTagsNotInSourceChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteTagsChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_classesLbl);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteClassAttributesChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteExistingAnnotationsAttribChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwritePropChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_removePropNotInSourceChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_tagsLbl);
            this.m_mainGroupBox.Controls.Add(this.m_annotattionsLbl);
            this.m_mainGroupBox.Controls.Add(this.m_propLbl);
            this.m_mainGroupBox.Controls.Add(this.m_addMissingPropertiesChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_addMissingTagsChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_addMissingAnnotationsChkBox);
            this.m_mainGroupBox.Controls.Add(this.m_overwriteAnnotationsBlocksChkBox);
            this.m_mainGroupBox.Dock = DockStyle.Fill;
            this.m_mainGroupBox.Location = new Point(0, 0);
            this.m_mainGroupBox.MinimumSize = new Size(450, 450);
            this.m_mainGroupBox.Name = "m_mainGroupBox";
            this.m_mainGroupBox.Size = new Size(484, 450);
            this.m_mainGroupBox.TabIndex = 2;
            this.m_mainGroupBox.TabStop = false;
            this.m_mainGroupBox.Text = "3D Classes";
            // 
            // m_removeAnnNotInSourceChkBox
            // 
            this.m_removeAnnNotInSourceChkBox.AutoSize = true;
            this.m_removeAnnNotInSourceChkBox.Location = new Point(9, 163);
            this.m_removeAnnNotInSourceChkBox.Name = "m_removeAnnNotInSourceChkBox";
            this.m_removeAnnNotInSourceChkBox.Size = new Size(206, 17);
            this.m_removeAnnNotInSourceChkBox.TabIndex = 61;
            this.m_removeAnnNotInSourceChkBox.Text = "Remove annotations not in the source";
            this.m_removeAnnNotInSourceChkBox.UseVisualStyleBackColor = true;
            this.m_removeAnnNotInSourceChkBox.CheckedChanged += new EventHandler(this.OnRemoveAnnNotInSourceChkBox_CheckedChanged);
            // 
            // m_removeTagsNotInSourceChkBox
            // 
            this.m_removeTagsNotInSourceChkBox.AutoSize = true;
            this.m_removeTagsNotInSourceChkBox.Location = new Point(9, 253);
            this.m_removeTagsNotInSourceChkBox.Name = "m_removeTagsNotInSourceChkBox";
            this.m_removeTagsNotInSourceChkBox.Size = new Size(171, 17);
            this.m_removeTagsNotInSourceChkBox.TabIndex = 60;
            this.m_removeTagsNotInSourceChkBox.Text = "Remove tags not in the source";
            this.m_removeTagsNotInSourceChkBox.UseVisualStyleBackColor = true;
            this.m_removeTagsNotInSourceChkBox.CheckedChanged += new EventHandler(this.OnRemoveTagsNotInSourceChkBox_CheckedChanged);
            // 
            // m_overwriteTagsChkBox
            // 
            this.m_overwriteTagsChkBox.AutoSize = true;
            this.m_overwriteTagsChkBox.BackColor = Color.Transparent;
            this.m_overwriteTagsChkBox.Enabled = false;
            this.m_overwriteTagsChkBox.Location = new Point(9, 271);
            this.m_overwriteTagsChkBox.Name = "m_overwriteTagsChkBox";
            this.m_overwriteTagsChkBox.Size = new Size(137, 17);
            this.m_overwriteTagsChkBox.TabIndex = 58;
            this.m_overwriteTagsChkBox.Text = "Overwrite existings tags";
            this.m_overwriteTagsChkBox.UseVisualStyleBackColor = false;
            this.m_overwriteTagsChkBox.CheckedChanged += new EventHandler(this.OnOverwriteTagsChkBox_CheckedChanged);
            // 
            // m_classesLbl
            // 
            this.m_classesLbl.AutoSize = true;
            this.m_classesLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.m_classesLbl.Location = new Point(6, 20);
            this.m_classesLbl.Name = "m_classesLbl";
            this.m_classesLbl.Size = new Size(50, 13);
            this.m_classesLbl.TabIndex = 56;
            this.m_classesLbl.Text = "Classes";
            // 
            // m_overwriteClassAttributesChkBox
            // 
            this.m_overwriteClassAttributesChkBox.AutoSize = true;
            this.m_overwriteClassAttributesChkBox.Location = new Point(9, 36);
            this.m_overwriteClassAttributesChkBox.Name = "m_overwriteClassAttributesChkBox";
            this.m_overwriteClassAttributesChkBox.Size = new Size(193, 17);
            this.m_overwriteClassAttributesChkBox.TabIndex = 55;
            this.m_overwriteClassAttributesChkBox.Text = "Overwrite existing classes attributes";
            this.m_overwriteClassAttributesChkBox.UseVisualStyleBackColor = true;
            this.m_overwriteClassAttributesChkBox.CheckedChanged += new EventHandler(this.OnOverwriteClassAttributesChkBox_CheckedChanged);
            // 
            // m_overwriteExistingAnnotationsAttribChkBox
            // 
            this.m_overwriteExistingAnnotationsAttribChkBox.AutoSize = true;
            this.m_overwriteExistingAnnotationsAttribChkBox.Location = new Point(9, 181);
            this.m_overwriteExistingAnnotationsAttribChkBox.Name = "m_overwriteExistingAnnotationsAttribChkBox";
            this.m_overwriteExistingAnnotationsAttribChkBox.Size = new Size(213, 17);
            this.m_overwriteExistingAnnotationsAttribChkBox.TabIndex = 54;
            this.m_overwriteExistingAnnotationsAttribChkBox.Text = "Overwrite existing annotations attributes";
            this.m_overwriteExistingAnnotationsAttribChkBox.UseVisualStyleBackColor = true;
            this.m_overwriteExistingAnnotationsAttribChkBox.CheckedChanged += new EventHandler(this.OnOverwriteExistingAnnotationsAttribChkBox_CheckedChanged);
            // 
            // m_overwritePropChkBox
            // 
            this.m_overwritePropChkBox.AutoSize = true;
            this.m_overwritePropChkBox.Location = new Point(9, 108);
            this.m_overwritePropChkBox.Name = "m_overwritePropChkBox";
            this.m_overwritePropChkBox.Size = new Size(204, 17);
            this.m_overwritePropChkBox.TabIndex = 52;
            this.m_overwritePropChkBox.Text = "Overwrite existing properties attributes";
            this.m_overwritePropChkBox.UseVisualStyleBackColor = true;
            this.m_overwritePropChkBox.CheckedChanged += new EventHandler(this.OnOverwritePropChkBox_CheckedChanged);
            // 
            // m_removePropNotInSourceChkBox
            // 
            this.m_removePropNotInSourceChkBox.AutoSize = true;
            this.m_removePropNotInSourceChkBox.BackColor = Color.Transparent;
            this.m_removePropNotInSourceChkBox.Location = new Point(9, 91);
            this.m_removePropNotInSourceChkBox.Name = "m_removePropNotInSourceChkBox";
            this.m_removePropNotInSourceChkBox.Size = new Size(317, 17);
            this.m_removePropNotInSourceChkBox.TabIndex = 51;
            this.m_removePropNotInSourceChkBox.Text = "Remove properties not in source project (including Acquitions)";
            this.m_removePropNotInSourceChkBox.UseVisualStyleBackColor = false;
            this.m_removePropNotInSourceChkBox.CheckedChanged += new EventHandler(this.OnRemovePropNotInSourceChkBox_CheckedChanged);
            // 
            // m_tagsLbl
            // 
            this.m_tagsLbl.AutoSize = true;
            this.m_tagsLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.m_tagsLbl.Location = new Point(6, 219);
            this.m_tagsLbl.Name = "m_tagsLbl";
            this.m_tagsLbl.Size = new Size(35, 13);
            this.m_tagsLbl.TabIndex = 50;
            this.m_tagsLbl.Text = "Tags";
            // 
            // m_annotattionsLbl
            // 
            this.m_annotattionsLbl.AutoSize = true;
            this.m_annotattionsLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.m_annotattionsLbl.Location = new Point(6, 129);
            this.m_annotattionsLbl.Name = "m_annotattionsLbl";
            this.m_annotattionsLbl.Size = new Size(74, 13);
            this.m_annotattionsLbl.TabIndex = 49;
            this.m_annotattionsLbl.Text = "Annotations";
            // 
            // m_propLbl
            // 
            this.m_propLbl.AutoSize = true;
            this.m_propLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.m_propLbl.Location = new Point(6, 57);
            this.m_propLbl.Name = "m_propLbl";
            this.m_propLbl.Size = new Size(64, 13);
            this.m_propLbl.TabIndex = 47;
            this.m_propLbl.Text = "Properties";
            // 
            // m_addMissingPropertiesChkBox
            // 
            this.m_addMissingPropertiesChkBox.AutoSize = true;
            this.m_addMissingPropertiesChkBox.BackColor = Color.Transparent;
            this.m_addMissingPropertiesChkBox.Location = new Point(9, 73);
            this.m_addMissingPropertiesChkBox.Name = "m_addMissingPropertiesChkBox";
            this.m_addMissingPropertiesChkBox.Size = new Size(234, 17);
            this.m_addMissingPropertiesChkBox.TabIndex = 41;
            this.m_addMissingPropertiesChkBox.Text = "Add missing properties (including Acquitions)";
            this.m_addMissingPropertiesChkBox.UseVisualStyleBackColor = false;
            this.m_addMissingPropertiesChkBox.CheckedChanged += new EventHandler(this.OnAddMissingPropertiesChkBox_CheckedChanged);
            // 
            // m_addMissingTagsChkBox
            // 
            this.m_addMissingTagsChkBox.AutoSize = true;
            this.m_addMissingTagsChkBox.BackColor = Color.Transparent;
            this.m_addMissingTagsChkBox.Enabled = false;
            this.m_addMissingTagsChkBox.Location = new Point(9, 235);
            this.m_addMissingTagsChkBox.Name = "m_addMissingTagsChkBox";
            this.m_addMissingTagsChkBox.Size = new Size(105, 17);
            this.m_addMissingTagsChkBox.TabIndex = 46;
            this.m_addMissingTagsChkBox.Text = "Add missing tags";
            this.m_addMissingTagsChkBox.UseVisualStyleBackColor = false;
            this.m_addMissingTagsChkBox.CheckedChanged += new EventHandler(this.OnAddMissingTagsChkBox_CheckedChanged);
            // 
            // m_addMissingAnnotationsChkBox
            // 
            this.m_addMissingAnnotationsChkBox.AutoSize = true;
            this.m_addMissingAnnotationsChkBox.BackColor = Color.Transparent;
            this.m_addMissingAnnotationsChkBox.Enabled = false;
            this.m_addMissingAnnotationsChkBox.Location = new Point(9, 145);
            this.m_addMissingAnnotationsChkBox.Name = "m_addMissingAnnotationsChkBox";
            this.m_addMissingAnnotationsChkBox.Size = new Size(140, 17);
            this.m_addMissingAnnotationsChkBox.TabIndex = 44;
            this.m_addMissingAnnotationsChkBox.Text = "Add missing annotations";
            this.m_addMissingAnnotationsChkBox.UseVisualStyleBackColor = false;
            this.m_addMissingAnnotationsChkBox.CheckedChanged += new EventHandler(this.OnAddMissingAnnotationsChkBox_CheckedChanged);
            // 
            // m_overwriteAnnotationsBlocksChkBox
            // 
            this.m_overwriteAnnotationsBlocksChkBox.AutoSize = true;
            this.m_overwriteAnnotationsBlocksChkBox.BackColor = Color.Transparent;
            this.m_overwriteAnnotationsBlocksChkBox.Enabled = false;
            this.m_overwriteAnnotationsBlocksChkBox.Location = new Point(9, 199);
            this.m_overwriteAnnotationsBlocksChkBox.Name = "m_overwriteAnnotationsBlocksChkBox";
            this.m_overwriteAnnotationsBlocksChkBox.Size = new Size(105, 17);
            this.m_overwriteAnnotationsBlocksChkBox.TabIndex = 45;
            this.m_overwriteAnnotationsBlocksChkBox.Text = "Overwrite blocks";
            this.m_overwriteAnnotationsBlocksChkBox.UseVisualStyleBackColor = false;
            this.m_overwriteAnnotationsBlocksChkBox.CheckedChanged += new EventHandler(this.OnOverwriteAnnotationsBlocksChkBox_CheckedChanged);
            // 
            // P3DClassesSyncInfoEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_mainGroupBox);
            this.DoubleBuffered = true;
            this.MinimumSize = new Size(484, 450);
            this.Name = "P3DClassesSyncInfoEditor";
            this.Size = new Size(484, 450);
            this.m_mainGroupBox.ResumeLayout(false);
            this.m_mainGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
