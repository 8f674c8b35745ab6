/*
 * Hosts a settings panel that lets the user choose which parts of a synchronization configuration
 * take part, and edit each part on its own page. The constructor builds the designer controls and
 * creates one editor page per editable item, docking each page Fill in the right-hand panel. It
 * then builds a fixed tree of TreeNodeTag-tagged nodes on the left and hides every page.
 * SetCurrentConfiguration binds a SyncConfiguration, subscribes to its Changed event and calls
 * UpdateFields, which refreshes the icons, the visible page and two check boxes. Selecting a node
 * hides all pages and shows the one for that node's kind, bound to the same item whose Synchronize
 * flag colours the node's icon. m_currentConfig is the state every update method shares, and each
 * of them handles it being null.
 */
using System;
using System.Windows.Forms;

using FenroNor.PlantSyncCommon;

using log4net;
using System.Drawing;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;


namespace FenroNor.PlantSync
{
    public partial class SyncConfigEditor : SyncConfigEditorBase
    {

        #region Private fields


        /// <summary>
        /// Image-list keys for the on/off icon. Both are added in InitTreeView, and every node's
        /// ImageKey and SelectedImageKey is set to one of them.
        /// </summary>
        private const string EnabledSyncItemImageKey = "syncItemEnabled";
        /// <summary>
        /// Nodes refer to the icons by these keys rather than by index, so the order of the two
        /// Images.Add calls in InitTreeView does not decide which icon a node shows.
        /// </summary>
        private const string DisabledSyncItemImageKey = "syncItemDisabled";

        /// <summary>
        /// The configuration being edited. It is null when nothing is bound or when
        /// SetCurrentConfiguration received another SyncConfigurationBase type. While it is
        /// non-null this control is subscribed to its Changed event, and the two check-box handlers
        /// write straight into it.
        /// </summary>
        private SyncConfiguration m_currentConfig;


        /// <summary>
        /// One page per editable tree node. All are created in InitEditors, added to the same panel
        /// and docked Fill, hidden together by HideUserControls and shown singly from the
        /// UpdateSelectedNode switch. This class assigns them only in InitEditors, so after
        /// construction none of the fields is null.
        /// </summary>
        private SimpleSyncInfoEditor m_workHistoryPromptEditor;
        private GenPathsFileLocEditor m_genPathFileLocEditor;
        /// <summary>
        /// Many pages share this one type and differ only in the texts passed to its constructor.
        /// Those texts give each page its labels and decide whether it offers an overwrite choice.
        /// </summary>
        private OptionsSyncInfoEditor m_prjPropertiesEditor;
        private OptionsSyncInfoEditor m_dwgPropertiesEditor;
        private OptionsSyncInfoEditor m_projectReportsEditor;
        private OptionsSyncInfoEditor m_fileNameFormatsEditor;
        private LineSettingsUserControl m_lineSettingsEditor;
        private OptionsSyncInfoEditor m_exportImportEditor;
        private PathsEditor m_pathsEditor;
        private OptionsSyncInfoEditor m_viewsEditor;
        private OptionsSyncInfoEditor m_dwgHistoryStatusEditor;
        private OptionsSyncInfoEditor m_selectionListsEditor;
        private SimpleSyncInfoEditor m_validationSettingsEditor;
        private OptionsSyncInfoEditor m_virtualFoldersEditor;
        private OptionsSyncInfoEditor m_plantReporterEditor;
        private OptionsSyncInfoEditor m_plantReporterFileEditor;
        private OptionsSyncInfoEditor m_linkEditor;
        private OptionsSyncInfoEditor m_linkFileEditor;
        private OptionsSyncInfoEditor m_specDrivenEditor;
        private OptionsSyncInfoEditor m_specDrivenFileEditor;
        private PidClassesSyncInfoEditor m_pidClassesEditor;
        private P3DPathsEditor m_p3DpathsEditor;
        private OptionsSyncInfoEditor m_P3DexportImportEditor;
        private P3DLayerColorSettingsSyncInfoEditor m_p3dLayerandColorSettingsEditor;
        private P3DPipeConnectionSettingsSyncInfoEditor m_p3dPipeConnectionSettingsEditor;
        /// <summary>
        /// These two are assigned in InitEditors like the other pages. The explicit null only
        /// restates the default value of a reference field.
        /// </summary>
        private SimpleSyncInfoEditor m_p3DPnIDObjectMappingEditor = null;
        private SimpleSyncInfoEditor m_p3DSpecUpdateSettingsEditor = null;
        private P3DMiscellaneousSettingsSyncInfoEditor m_p3dMiscellaneousSettingsEditor;
        private P3DClassesSyncInfoEditor m_p3dClassesEditor;
        private OptionsSyncInfoEditor m_P3DselectionListsEditor;
        private OptionsSyncInfoEditor m_P3DviewsEditor;
        #endregion

        #region Private enums

        /// <summary>
        /// Kinds of tree node. The icon switch and the page switch both branch on these, and
        /// grouping kinds have no page.
        /// </summary>
        private enum TreeNodeType
        {
            /// <summary>
            /// GeneralSettings and ProjectDetails are grouping kinds. Their icon is an OR over
            /// several items, and selecting them reaches the default case in UpdateSelectedNode, so
            /// no page is shown.
            /// </summary>
            GeneralSettings,
            ProjectDetails,
            WorkHistoryPrompts,
            GeneralPathsAndFileLocations,
            ProjectProperties,
            DrawingProperties,
            Reports,
            FileNameFormats,

            /// <summary>
            /// The two drawing-settings roots group the P&amp;ID and 3D items. Like the general
            /// roots, they compute their icon from several Synchronize flags and have no page of
            /// their own.
            /// </summary>
            PIDDwgSettings,
            P3DDwgSettings,
            LineSettings,
            ExportImportSettings,
            /// <summary>
            /// Each P3D-prefixed kind pairs with a P&amp;ID kind of similar name but is bound to a
            /// separate configuration item, for example P3DExportImportSettings instead of
            /// ExportImportSettings.
            /// </summary>
            P3DExportImportSettings,
            Paths,
            P3DPaths,
            P3DLayerAndColorSettings,
            P3DPipeConnectionSettings,
            P3DPnIDObjectMapping,
            P3DSpecUpdateSettings,
            P3DMiscellaneousSettings,
            P3DClasses,
            /// <summary>
            /// DataManagerConfiguration and its 3D twin are bound to the Views and P3DViews items,
            /// not to an item of the same name.
            /// </summary>
            DataManagerConfiguration,
            P3DDataManagerConfiguration,
            VirtualFolders,
            SelectionLists,
            P3DSelectionLists,
            DrawingHistoryStatus,
            ValidationSettings,
            PIDClasses,

            /// <summary>
            /// Each of these three pairs is a root with a single file child. The root kind has no
            /// page case and takes the same icon as its child.
            /// </summary>
            PlantReporter,
            PlantReporterFile,

            Link,
            LinkFile,

            SpecDriven,
            SpecDrivenFile
        }
        #endregion

        #region Private classes

        /// <summary>
        /// Per-node data: the node kind that drives the icon and page switches, plus an optional
        /// object that may be null.
        /// </summary>
        private class TreeNodeTag
        {
            #region Private fields

            /// <summary>
            /// Set once in a constructor and read through NodeType by both switches, so a node's
            /// kind cannot change after the tree is built.
            /// </summary>
            private readonly TreeNodeType m_nodeType;

            // can be null
            private readonly object m_tag;

            #endregion

            #region Constructor

            /// <summary>
            /// Stores an extra object alongside the kind. Both switches in this class read only
            /// NodeType, so the extra object affects neither icons nor pages.
            /// </summary>
            public TreeNodeTag(TreeNodeType nodeType, object tag)
            {
                m_nodeType = nodeType;
                m_tag = tag;
            }


            /// <summary>
            /// Leaves m_tag at null. Every node built in InitTreeView is created through this form.
            /// </summary>
            public TreeNodeTag(TreeNodeType nodeType)
            {
                m_nodeType = nodeType;
            }

            #endregion

            #region Public properties

            public TreeNodeType NodeType
            {
                get { return m_nodeType; }
            }
            /// <summary>
            /// Returns the object given to the two-argument constructor, or null for a node built
            /// with the one-argument form.
            /// </summary>
            public object Tag
            {
                get { return m_tag; }
            }

            #endregion
        }

        #endregion

        #region Private static properties

        /// <summary>
        /// The logger is fetched from the shared helper on every access, not cached.
        /// </summary>
        private static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        #endregion

        #region Constructor and Dispose

        public SyncConfigEditor()
        {
            //This will make sure that we display the Language Culture immediately
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing the handler before adding it means this instance is attached to the
            // language event at most once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The event is reached through the type rather than through an instance, so it can
            // outlive this control. Detaching on Disposed stops it from calling Localize on
            // controls that no longer exist, and from keeping the disposed control reachable.
            Disposed += (sender, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // The designer controls must exist before anything below touches them. Localize sets
            // texts on m_backupChkBox and the others, and InitEditors adds pages to
            // m_mainSplitContainer.Panel2.
            InitializeComponent();
            Localize();
            // Pages are created before the tree is built and before HideUserControls runs.
            // HideUserControls calls Hide on every page field and would throw on one still null,
            // and UpdateSelectedNode, reached from any selection, needs the pages too.
            InitEditors();
            // Nodes get their icons only when UpdateFields runs. That happens from
            // SetCurrentConfiguration, not from this constructor.
            InitTreeView();
            // Every editor page is docked Fill in the same panel. Until a node is selected, none
            // of them may show.
            HideUserControls();
        }
        #endregion

        #region Public functions

        /// <summary>
        /// Swaps the configuration the panel edits. Anything that is not a SyncConfiguration, null
        /// included, leaves the panel unbound. An unbound panel shows every icon as off and
        /// disables both check boxes.
        /// </summary>
        public override void SetCurrentConfiguration(SyncConfigurationBase configuration)
        {
            // Unhooks the previous configuration so its later changes no longer repaint this tree.
            if (m_currentConfig != null)
            {
                // If the same configuration is passed again, it is unhooked here and hooked again
                // below, so it still ends up with exactly one subscription.
                m_currentConfig.Changed -= OnCurrentConfig_Changed;
            }

            // The as-cast gives null both for a null argument and for a configuration of another
            // type, so both cases take the unbound path below.
            m_currentConfig = configuration as SyncConfiguration;

            if (m_currentConfig != null)
            {
                // Hooked after the field is assigned, so a Changed event always repaints against
                // the configuration now held in m_currentConfig.
                m_currentConfig.Changed += OnCurrentConfig_Changed;
            }

            // Refreshes icons, the visible page and both check boxes for the new configuration,
            // which may be null.
            UpdateFields();
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Only these three controls are relabelled on a language change. Tree node texts and
        /// editor titles are set once, at construction.
        /// </summary>
        private void Localize()
        {
            m_backupChkBox.Text = PlantToolsResources.BackupBeforeSynchronizeText;
            m_Substitute_ProjectName.Text = PlantToolsResources.SubstituteProjectFolderName;
            m_detailGroupBox.Text = PlantToolsResources.DetailsText;
        }

        #region Event subscribers

        /// <summary>
        /// Handler for the shared language event. It only reruns Localize, so tree node texts and
        /// page titles keep the language they were built with.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Refreshes everything that depends on m_currentConfig. No step reads what another step
        /// writes, so each step can also run alone, as OnCurrentConfig_Changed does with the icons.
        /// </summary>
        private void UpdateFields()
        {
            // Null means start at the root nodes and walk the whole tree.
            UpdateTreeNodesIcon(null);
            // Rebinds the page of the selected node to the matching item of the new configuration,
            // or to null. With no node selected, this call only hides every page.
            UpdateSelectedNode();
            // The check boxes are refreshed after the pages, and their CheckedChanged write-back
            // goes to the configuration that was just bound.
            UpdateBackupCheckBox();
            UpdateSustituteProjectNameCheckBox();
        }

        private void UpdateBackupCheckBox()
        {
            // Enabled and Checked both follow the same null test. For example, a configuration
            // with Backup true gives an enabled, checked box, and a null configuration gives a
            // disabled, unchecked one.
            m_backupChkBox.Enabled = m_currentConfig != null;
            // Setting Checked raises OnBackupChkBox_CheckedChanged. That handler writes the same
            // value back into the configuration, or does nothing when none is bound.
            m_backupChkBox.Checked = m_currentConfig != null ? m_currentConfig.Backup : false;
        }

        private void UpdateSustituteProjectNameCheckBox()
        {
            // For example, a bound configuration with SubstituteProjectName false gives an enabled
            // but unchecked box.
            m_Substitute_ProjectName.Enabled = m_currentConfig != null;
            // Same write-back path as the backup box. With no configuration the box is forced
            // unchecked, even though the designer starts it checked.
            m_Substitute_ProjectName.Checked = m_currentConfig != null ? m_currentConfig.SubstituteProjectName : false;
        }

        /// <summary>
        /// Builds the fixed tree. Every node gets a TreeNodeTag, and UpdateTreeNodeIcon and
        /// UpdateSelectedNode cast Tag to it without a null check. A node added without one would
        /// throw there.
        /// </summary>
        private void InitTreeView()
        {
            // White pixels in the icon bitmaps are drawn transparent.
            m_treeView.ImageList = new ImageList()
            {
                TransparentColor = Color.White
            };
            // Both bitmaps go into one ImageList owned by the tree. Nodes later pick one of them
            // by key through ImageKey and SelectedImageKey.
            m_treeView.ImageList.Images.Add(DisabledSyncItemImageKey, PlantToolsResources.SyncItemDisabled);
            m_treeView.ImageList.Images.Add(EnabledSyncItemImageKey, PlantToolsResources.SyncItem);


            // Top-level roots are General Settings, P&ID drawing settings, 3D settings, Reporter,
            // Link and Spec. Nodes that only group others have no editor page and show nothing
            // when selected.
            TreeNode genSettingsNode = new TreeNode(PlantToolsResources.GeneralSettingsText);
            {
                // Every node below gets its TreeNodeTag right after it is created and before it is
                // added, so no node sits in the tree without one.
                genSettingsNode.Tag = new TreeNodeTag(TreeNodeType.GeneralSettings);

                m_treeView.Nodes.Add(genSettingsNode);
            }

            // Project Details hangs under General Settings and parents three leaves. The nested
            // braces below are plain C# scopes and add no nesting. The tree shape comes only from
            // which Nodes collection each node is added to.
            TreeNode prjDetailsNode = new TreeNode(PlantToolsResources.ProjectDetailsText);
            {
                prjDetailsNode.Tag = new TreeNodeTag(TreeNodeType.ProjectDetails);

                genSettingsNode.Nodes.Add(prjDetailsNode);

                // First leaf under Project Details. Among siblings, the display order follows the
                // order of the Add calls.
                TreeNode workHistoryPromptsNode = new TreeNode(PlantToolsResources.WorkHistoryPromptsText);
                {
                    {
                        workHistoryPromptsNode.Tag = new TreeNodeTag(TreeNodeType.WorkHistoryPrompts);

                        prjDetailsNode.Nodes.Add(workHistoryPromptsNode);
                    }

                    TreeNode generalPathNode = new TreeNode(PlantToolsResources.GeneralPathsAndFileLocationsText);
                    {
                        generalPathNode.Tag = new TreeNodeTag(TreeNodeType.GeneralPathsAndFileLocations);

                        prjDetailsNode.Nodes.Add(generalPathNode);
                    }

                    TreeNode projectPropertiesNode = new TreeNode(PlantToolsResources.ProjectPropertiesText);
                    {
                        {
                            projectPropertiesNode.Tag = new TreeNodeTag(TreeNodeType.ProjectProperties);

                            prjDetailsNode.Nodes.Add(projectPropertiesNode);
                        }
                    }
                }
            }

            // Drawing Properties is a direct child of General Settings, next to Project Details
            // rather than under it.
            TreeNode drawingPropertiesNode = new TreeNode(PlantToolsResources.DrawingPropertiesText);
            {
                drawingPropertiesNode.Tag = new TreeNodeTag(TreeNodeType.DrawingProperties);

                genSettingsNode.Nodes.Add(drawingPropertiesNode);
            }


            // File name formats is the third child of General Settings, and selecting it shows the
            // file name formats page.
            TreeNode fileNameFormatnode = new TreeNode(PlantToolsResources.FileNameFormat);
            {
                fileNameFormatnode.Tag = new TreeNodeTag(TreeNodeType.FileNameFormats);

                genSettingsNode.Nodes.Add(fileNameFormatnode);
            }


            // Second root. Its nine children are added below in the order they are displayed.
            TreeNode pidDwgStuffNode = new TreeNode(PlantToolsResources.PIDDwgSettings);
            {
                pidDwgStuffNode.Tag = new TreeNodeTag(TreeNodeType.PIDDwgSettings);

                m_treeView.Nodes.Add(pidDwgStuffNode);
            }

            TreeNode lineSettingsNode = new TreeNode(PlantToolsResources.LineSettingsText);
            {
                lineSettingsNode.Tag = new TreeNodeTag(TreeNodeType.LineSettings);

                pidDwgStuffNode.Nodes.Add(lineSettingsNode);
            }

            TreeNode exportImportSettingsNode = new TreeNode(PlantToolsResources.ExportImportSettingsText);
            {
                exportImportSettingsNode.Tag = new TreeNodeTag(TreeNodeType.ExportImportSettings);

                pidDwgStuffNode.Nodes.Add(exportImportSettingsNode);
            }

            TreeNode pathsNode = new TreeNode(PlantToolsResources.PathsText);
            {
                pathsNode.Tag = new TreeNodeTag(TreeNodeType.Paths);

                pidDwgStuffNode.Nodes.Add(pathsNode);
            }

            TreeNode projectReportsNode = new TreeNode(PlantToolsResources.ProjectReportsText);
            {
                projectReportsNode.Tag = new TreeNodeTag(TreeNodeType.Reports);

                pidDwgStuffNode.Nodes.Add(projectReportsNode);
            }

            // Labelled as the Data Manager configuration. Its kind binds it to the Views item and
            // to the views page.
            TreeNode viewsNode = new TreeNode(PlantToolsResources.DataManagerConfigText);
            {
                viewsNode.Tag = new TreeNodeTag(TreeNodeType.DataManagerConfiguration);

                pidDwgStuffNode.Nodes.Add(viewsNode);
            }

            // Labelled as the project folder structure. Its kind binds it to the VirtualFolders
            // item.
            TreeNode virtualFoldersNode = new TreeNode(PlantToolsResources.ProjectFolderStructureText);
            {
                virtualFoldersNode.Tag = new TreeNodeTag(TreeNodeType.VirtualFolders);

                pidDwgStuffNode.Nodes.Add(virtualFoldersNode);
            }

            TreeNode selListsNode = new TreeNode(PlantToolsResources.SelectionListsText);
            {
                selListsNode.Tag = new TreeNodeTag(TreeNodeType.SelectionLists);

                pidDwgStuffNode.Nodes.Add(selListsNode);
            }

            TreeNode histStatusNode = new TreeNode(PlantToolsResources.DrawingHistoryStatusText);
            {
                histStatusNode.Tag = new TreeNodeTag(TreeNodeType.DrawingHistoryStatus);

                pidDwgStuffNode.Nodes.Add(histStatusNode);
            }

            TreeNode validationSettingNode = new TreeNode(PlantToolsResources.ValidationSettingsText);
            {
                validationSettingNode.Tag = new TreeNodeTag(TreeNodeType.ValidationSettings);

                pidDwgStuffNode.Nodes.Add(validationSettingNode);
            }

            TreeNode classesNode = new TreeNode(PlantToolsResources.PIDClassesText);
            {
                classesNode.Tag = new TreeNodeTag(TreeNodeType.PIDClasses);

                pidDwgStuffNode.Nodes.Add(classesNode);
            }

            //P3d Settings
            TreeNode P3DDwgSettingsNode = new TreeNode(PlantToolsResources.P3DDwgSettings);
            {
                P3DDwgSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DDwgSettings);
                m_treeView.Nodes.Add(P3DDwgSettingsNode);
            }
            
            // Reuses the P&ID export/import label, so both branches show the same text. Only the
            // tag kind tells the two apart, and it selects the 3D page and the 3D item.
            TreeNode P3DexportImportSettingsNode = new TreeNode(PlantToolsResources.ExportImportSettingsText);
            {
                P3DexportImportSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DExportImportSettings);

                P3DDwgSettingsNode.Nodes.Add(P3DexportImportSettingsNode);
            }

            // Same label as the P&ID paths node. The P3DPaths kind alone is what binds it to the
            // 3D paths page.
            TreeNode P3DPathsNode = new TreeNode(PlantToolsResources.PathsText);
            {
                P3DPathsNode.Tag = new TreeNodeTag(TreeNodeType.P3DPaths);

                P3DDwgSettingsNode.Nodes.Add(P3DPathsNode);
            }

            TreeNode layerandcolorsettingsnode = new TreeNode(PlantToolsResources.LayerAndColorSettingsText);
            {
                layerandcolorsettingsnode.Tag = new TreeNodeTag(TreeNodeType.P3DLayerAndColorSettings);

                P3DDwgSettingsNode.Nodes.Add(layerandcolorsettingsnode);
            }

            // Same label as the P&ID Data Manager node, but its kind binds it to P3DViews.
            TreeNode P3DviewsNode = new TreeNode(PlantToolsResources.DataManagerConfigText);
            {
                P3DviewsNode.Tag = new TreeNodeTag(TreeNodeType.P3DDataManagerConfiguration);

                P3DDwgSettingsNode.Nodes.Add(P3DviewsNode);
            }

            TreeNode P3DselListsNode = new TreeNode(PlantToolsResources.SelectionListsText);
            {
                P3DselListsNode.Tag = new TreeNodeTag(TreeNodeType.P3DSelectionLists);

                P3DDwgSettingsNode.Nodes.Add(P3DselListsNode);
            }


            // Pipe connection, P&ID object mapping, spec update, miscellaneous and 3D classes
            // follow in that order under the 3D root. Each of these kinds has its own icon case
            // and its own page case.
            TreeNode p3dpipenode = new TreeNode(PlantToolsResources.PipingConnectionSettingsText);
            {
                p3dpipenode.Tag = new TreeNodeTag(TreeNodeType.P3DPipeConnectionSettings);

                P3DDwgSettingsNode.Nodes.Add(p3dpipenode);
            }

            TreeNode p3doibjmappingnode = new TreeNode(PlantToolsResources.PnIDObjectMappingText);
            {
                p3doibjmappingnode.Tag = new TreeNodeTag(TreeNodeType.P3DPnIDObjectMapping);

                P3DDwgSettingsNode.Nodes.Add(p3doibjmappingnode);
            }

            TreeNode p3dspecupdatesettingsnode = new TreeNode(PlantToolsResources.SpecUpdateSettingsText);
            {
                p3dspecupdatesettingsnode.Tag = new TreeNodeTag(TreeNodeType.P3DSpecUpdateSettings);

                P3DDwgSettingsNode.Nodes.Add(p3dspecupdatesettingsnode);
            }

            TreeNode p3dmiscellaneoussettings = new TreeNode(PlantToolsResources.MiscellaneousSettingsText);
            {
                p3dmiscellaneoussettings.Tag = new TreeNodeTag(TreeNodeType.P3DMiscellaneousSettings);

                P3DDwgSettingsNode.Nodes.Add(p3dmiscellaneoussettings);
            }

            TreeNode p3dClassesNode = new TreeNode(PlantToolsResources.P3DClassesText);
            {
                p3dClassesNode.Tag = new TreeNodeTag(TreeNodeType.P3DClasses);

                P3DDwgSettingsNode.Nodes.Add(p3dClassesNode);
            }

            //Reporter Node
            TreeNode reporterNode = new TreeNode(PlantToolsResources.PlantReporterSettings);
            {
                reporterNode.Tag = new TreeNodeTag(TreeNodeType.PlantReporter);

                m_treeView.Nodes.Add(reporterNode);

                TreeNode reporterfilenode = new TreeNode(PlantToolsResources.PlantReporterFileText);
                {
                    reporterfilenode.Tag = new TreeNodeTag(TreeNodeType.PlantReporterFile);

                    reporterNode.Nodes.Add(reporterfilenode);
                }
            }

            //Link Node
            TreeNode Linknode = new TreeNode(PlantToolsResources.LinkSettings);
            {
                Linknode.Tag = new TreeNodeTag(TreeNodeType.Link);

                m_treeView.Nodes.Add(Linknode);

                TreeNode linkfilenode = new TreeNode(PlantToolsResources.LinkFileText);
                {
                    linkfilenode.Tag = new TreeNodeTag(TreeNodeType.LinkFile);

                    Linknode.Nodes.Add(linkfilenode);
                }
            }

            //Spec Node
            TreeNode specnode = new TreeNode(PlantToolsResources.SpecDrivenSettings);
            {
                specnode.Tag = new TreeNodeTag(TreeNodeType.SpecDriven);

                m_treeView.Nodes.Add(specnode);

                TreeNode specfilenode = new TreeNode(PlantToolsResources.SpecDrivenFileText);
                {
                    specfilenode.Tag = new TreeNodeTag(TreeNodeType.SpecDrivenFile);

                    specnode.Nodes.Add(specfilenode);
                }
            }
            // Only the general and P&ID branches start expanded. The 3D, Reporter, Link and Spec
            // branches start collapsed.
            genSettingsNode.ExpandAll();
            // ExpandAll also opens Project Details and shows its three leaves. Expand opens the
            // P&ID root one level, which shows everything in that branch because its children have
            // no children of their own.
            pidDwgStuffNode.Expand();
        }

        /// <summary>
        /// Creates one page per editable node and stacks them all in Panel2. They are shown one at
        /// a time by UpdateSelectedNode. A new page must also be hidden in HideUserControls and
        /// reached from the switch in UpdateSelectedNode.
        /// </summary>
        private void InitEditors()
        {
            // Every page follows the same three steps: create it, add it to Panel2, dock it Fill.
            // They all occupy the whole panel on top of one another, so only the hide and show
            // calls decide which one is seen.
            m_workHistoryPromptEditor = new SimpleSyncInfoEditor(PlantToolsResources.WorkHistoryPromptsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_workHistoryPromptEditor);
            m_workHistoryPromptEditor.Dock = DockStyle.Fill;

            // General paths and file locations use their own editor type, which takes no
            // constructor texts.
            m_genPathFileLocEditor = new GenPathsFileLocEditor();
            m_mainSplitContainer.Panel2.Controls.Add(m_genPathFileLocEditor);
            m_genPathFileLocEditor.Dock = DockStyle.Fill;

            // A null overwrite text together with true builds the page without an overwrite
            // choice. Only add-missing and remove-not-in-source are offered for project
            // properties.
            m_prjPropertiesEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.ProjectPropertiesText,
                                        PlantToolsResources.AddMissingProjectPropCategsText,
                                        PlantToolsResources.RemoveProjectPropCategsNotInSourceText,
                                        null, true); // no overwrite available
            m_mainSplitContainer.Panel2.Controls.Add(m_prjPropertiesEditor);
            m_prjPropertiesEditor.Dock = DockStyle.Fill;

            m_dwgPropertiesEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.DrawingPropertiesText,
                                        PlantToolsResources.AddMissingDwgPropCategsText,
                                        PlantToolsResources.RemoveDwgPropCategsNotInSourceText,
                                        null, true); // no overwrite available
            m_mainSplitContainer.Panel2.Controls.Add(m_dwgPropertiesEditor);
            m_dwgPropertiesEditor.Dock = DockStyle.Fill;

            // Reports get an overwrite text as a fourth argument, so this page is built with the
            // overwrite choice that the null-plus-true pages lack.
            m_projectReportsEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.ProjectReportsText,
                                        PlantToolsResources.AddMissingReportsText,
                                        PlantToolsResources.RemoveReportsNotInSourceText,
                                        PlantToolsResources.OverwriteReportsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_projectReportsEditor);
            m_projectReportsEditor.Dock = DockStyle.Fill;

            // File name formats use the same four-text form as reports, overwrite choice included.
            m_fileNameFormatsEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.FileNameFormat,
                                        PlantToolsResources.AddMissingFileFormats,
                                        PlantToolsResources.RemoveFileFormatsNotInSource,
                                        PlantToolsResources.OverwriteFileFormatsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_fileNameFormatsEditor);
            m_fileNameFormatsEditor.Dock = DockStyle.Fill;

            // Line settings have their own control type. It is bound later through SetSyncInfo,
            // like the other pages.
            m_lineSettingsEditor = new LineSettingsUserControl();
            m_mainSplitContainer.Panel2.Controls.Add(m_lineSettingsEditor);
            m_lineSettingsEditor.Dock = DockStyle.Fill;

            // P&ID export/import page, bound to ExportImportSettings in UpdateSelectedNode.
            m_exportImportEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.ExportImportSettingsText,
                                        PlantToolsResources.AddMissingExpImpText,
                                        PlantToolsResources.RemoveExpImpNotInSourceText,
                                        PlantToolsResources.OverwriteImportExportText);
            m_mainSplitContainer.Panel2.Controls.Add(m_exportImportEditor);
            m_exportImportEditor.Dock = DockStyle.Fill;

            // The 3D export/import page uses the same texts as the P&ID one. It is bound to
            // P3DExportImportSettings rather than ExportImportSettings.
            m_P3DexportImportEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.ExportImportSettingsText,
                                        PlantToolsResources.AddMissingExpImpText,
                                        PlantToolsResources.RemoveExpImpNotInSourceText,
                                        PlantToolsResources.OverwriteImportExportText);
            m_mainSplitContainer.Panel2.Controls.Add(m_P3DexportImportEditor);
            m_P3DexportImportEditor.Dock = DockStyle.Fill;

            // P&ID and 3D paths use separate editor types. The 3D one below is bound to P3DPaths.
            m_pathsEditor = new PathsEditor();
            m_mainSplitContainer.Panel2.Controls.Add(m_pathsEditor);
            m_pathsEditor.Dock = DockStyle.Fill;


            m_p3DpathsEditor = new P3DPathsEditor();
            m_mainSplitContainer.Panel2.Controls.Add(m_p3DpathsEditor);
            m_p3DpathsEditor.Dock = DockStyle.Fill;


            // P&ID Data Manager page, bound to the Views item. It offers an overwrite choice.
            m_viewsEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.DataManagerConfigText,
                                        PlantToolsResources.AddMissingViewsText,
                                        PlantToolsResources.RemoveViewsNotInSourceText,
                                        PlantToolsResources.OverwriteViewsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_viewsEditor);
            m_viewsEditor.Dock = DockStyle.Fill;

            // The 3D Data Manager page reuses the P&ID texts but edits P3DViews.
            m_P3DviewsEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.DataManagerConfigText,
                                        PlantToolsResources.AddMissingViewsText,
                                        PlantToolsResources.RemoveViewsNotInSourceText,
                                        PlantToolsResources.OverwriteViewsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_P3DviewsEditor);
            m_P3DviewsEditor.Dock = DockStyle.Fill;

            // Drawing history status offers no overwrite choice, like the two property pages.
            m_dwgHistoryStatusEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.DrawingHistoryStatusText,
                                        PlantToolsResources.AddMissingDwgHistStatusText,
                                        PlantToolsResources.RemoveDwgHistStatusNotInSourceText,
                                        null, true); // no overwrite available
            m_mainSplitContainer.Panel2.Controls.Add(m_dwgHistoryStatusEditor);
            m_dwgHistoryStatusEditor.Dock = DockStyle.Fill;

            // Both selection-list pages use the same texts and have no overwrite choice. The 3D
            // one below is bound to P3DSelectionLists.
            m_selectionListsEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.SelectionListsText,
                                        PlantToolsResources.AddMissingListsValuesText,
                                        PlantToolsResources.RemoveListsValuesNotInSourceText,
                                        null, true); // no overwrite available
            m_mainSplitContainer.Panel2.Controls.Add(m_selectionListsEditor);
            m_selectionListsEditor.Dock = DockStyle.Fill;

            m_P3DselectionListsEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.SelectionListsText,
                                        PlantToolsResources.AddMissingListsValuesText,
                                        PlantToolsResources.RemoveListsValuesNotInSourceText,
                                        null, true); // no overwrite available
            m_mainSplitContainer.Panel2.Controls.Add(m_P3DselectionListsEditor);
            m_P3DselectionListsEditor.Dock = DockStyle.Fill;

            // Validation settings use the simple editor with a title only, like the work-history
            // prompts page.
            m_validationSettingsEditor = new SimpleSyncInfoEditor(PlantToolsResources.ValidationSettingsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_validationSettingsEditor);
            m_validationSettingsEditor.Dock = DockStyle.Fill;

            // Folder structure page, with an overwrite choice, bound to VirtualFolders.
            m_virtualFoldersEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.ProjectFolderStructureText,
                                        PlantToolsResources.AddMissingFoldersText,
                                        PlantToolsResources.RemoveFoldersNotInSourceText,
                                        PlantToolsResources.OverwriteFoldersText);
            m_mainSplitContainer.Panel2.Controls.Add(m_virtualFoldersEditor);
            m_virtualFoldersEditor.Dock = DockStyle.Fill;

            // The classes, layer-and-colour, pipe connection and miscellaneous pages each have a
            // dedicated editor type and take no constructor texts.
            m_pidClassesEditor = new PidClassesSyncInfoEditor();
            m_mainSplitContainer.Panel2.Controls.Add(m_pidClassesEditor);
            m_pidClassesEditor.Dock = DockStyle.Fill;

            m_p3dClassesEditor = new P3DClassesSyncInfoEditor();
            m_mainSplitContainer.Panel2.Controls.Add(m_p3dClassesEditor);
            m_p3dClassesEditor.Dock = DockStyle.Fill;

            m_p3dLayerandColorSettingsEditor = new P3DLayerColorSettingsSyncInfoEditor();
            m_mainSplitContainer.Panel2.Controls.Add(m_p3dLayerandColorSettingsEditor);
            m_p3dLayerandColorSettingsEditor.Dock = DockStyle.Fill;

            m_p3dPipeConnectionSettingsEditor = new P3DPipeConnectionSettingsSyncInfoEditor();
            m_mainSplitContainer.Panel2.Controls.Add(m_p3dPipeConnectionSettingsEditor);
            m_p3dPipeConnectionSettingsEditor.Dock = DockStyle.Fill;

            // The second text is passed alongside the title, unlike the work-history and
            // validation pages, which take only a title.
            m_p3DPnIDObjectMappingEditor = new SimpleSyncInfoEditor(PlantToolsResources.PnIDObjectMappingText, PlantToolsResources.SyncPnIDObjectMappingText);
            m_mainSplitContainer.Panel2.Controls.Add(m_p3DPnIDObjectMappingEditor);
            m_p3DPnIDObjectMappingEditor.Dock = DockStyle.Fill;

            // Spec update settings use the same two-text simple form as the object mapping page
            // above.
            m_p3DSpecUpdateSettingsEditor = new SimpleSyncInfoEditor(PlantToolsResources.SpecUpdateSettingsText, PlantToolsResources.SyncSpecUpdateSettingsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_p3DSpecUpdateSettingsEditor);
            m_p3DSpecUpdateSettingsEditor.Dock = DockStyle.Fill;

            m_p3dMiscellaneousSettingsEditor = new P3DMiscellaneousSettingsSyncInfoEditor();
            m_mainSplitContainer.Panel2.Controls.Add(m_p3dMiscellaneousSettingsEditor);
            m_p3dMiscellaneousSettingsEditor.Dock = DockStyle.Fill;

            // The single-text constructor is used for the Reporter, Link and Spec parent pages.
            m_plantReporterEditor = new OptionsSyncInfoEditor(PlantToolsResources.PlantReporterSettingsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_plantReporterEditor);
            m_plantReporterEditor.Dock = DockStyle.Fill;

            // The Reporter, Link and Spec file pages each take four texts, including an overwrite
            // option.
            m_plantReporterFileEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.PlantReporterFileSettingsText,
                                        PlantToolsResources.PlantReporterFileAddOptionText,
                                        PlantToolsResources.PlantReporterFileRemoveOptionText,
                                        PlantToolsResources.PlantReporterFileOverwriteOptionText);
            m_mainSplitContainer.Panel2.Controls.Add(m_plantReporterFileEditor);
            m_plantReporterFileEditor.Dock = DockStyle.Fill;

            // Link parent page, built with the single-text form like the Reporter parent page.
            m_linkEditor = new OptionsSyncInfoEditor(PlantToolsResources.LinkSettingsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_linkEditor);
            m_linkEditor.Dock = DockStyle.Fill;

            m_linkFileEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.LinkFileSettingsText,
                                        PlantToolsResources.LinkFileAddOptionText,
                                        PlantToolsResources.LinkFileRemoveOptionText,
                                        PlantToolsResources.LinkFileOverwriteOptionText);
            m_mainSplitContainer.Panel2.Controls.Add(m_linkFileEditor);
            m_linkFileEditor.Dock = DockStyle.Fill;

            m_specDrivenEditor = new OptionsSyncInfoEditor(PlantToolsResources.SpecDrivenSettingsText);
            m_mainSplitContainer.Panel2.Controls.Add(m_specDrivenEditor);
            m_specDrivenEditor.Dock = DockStyle.Fill;

            m_specDrivenFileEditor = new OptionsSyncInfoEditor(
                                        PlantToolsResources.SpecDrivenFileSettingsText,
                                        PlantToolsResources.SpecDrivenFileAddOptionText,
                                        PlantToolsResources.SpecDrivenFileRemoveOptionText,
                                        PlantToolsResources.SpecDrivenFileOverwriteOptionText);
            m_mainSplitContainer.Panel2.Controls.Add(m_specDrivenFileEditor);
            m_specDrivenFileEditor.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// Hides every page so that UpdateSelectedNode can show exactly one. A page missing from
        /// this list would stay visible behind or over the next one.
        /// </summary>
        private void HideUserControls()
        {
            // Each call hides one page. The order of the calls has no effect; what matters is that
            // every page field created in InitEditors appears once.
            m_workHistoryPromptEditor.Hide();
            m_genPathFileLocEditor.Hide();
            m_prjPropertiesEditor.Hide();
            m_dwgPropertiesEditor.Hide();
            m_projectReportsEditor.Hide();
            m_fileNameFormatsEditor.Hide();
            m_lineSettingsEditor.Hide();
            m_exportImportEditor.Hide();
            m_pathsEditor.Hide();
            m_viewsEditor.Hide();
            m_dwgHistoryStatusEditor.Hide();
            m_selectionListsEditor.Hide();
            m_validationSettingsEditor.Hide();
            m_virtualFoldersEditor.Hide();
            m_pidClassesEditor.Hide();

            m_plantReporterEditor.Hide();
            m_plantReporterFileEditor.Hide();

            m_linkEditor.Hide();
            m_linkFileEditor.Hide();

            m_specDrivenEditor.Hide();
            m_specDrivenFileEditor.Hide();

            // The 3D pages are grouped at the end of this list. They are docked pages of the same
            // kind as the rest.
            m_p3DpathsEditor.Hide();
            m_P3DexportImportEditor.Hide();
            m_p3dLayerandColorSettingsEditor.Hide();
            m_p3dPipeConnectionSettingsEditor.Hide();
            m_p3DPnIDObjectMappingEditor.Hide();
            m_p3DSpecUpdateSettingsEditor.Hide();
            m_p3dMiscellaneousSettingsEditor.Hide();
            m_p3dClassesEditor.Hide();
            m_P3DviewsEditor.Hide();
            m_P3DselectionListsEditor.Hide();
        }

        /// <summary>
        /// Depth-first walk that sets each node's icon before visiting its children. Parent icons
        /// are computed from the configuration directly, not from the children's icons.
        /// </summary>
        private void UpdateTreeNodesIcon(TreeNode parentNode)
        {
            // A null argument starts at the tree's root collection, and any other node starts at
            // that node's children.
            TreeNodeCollection nodes = (parentNode != null) ? parentNode.Nodes : m_treeView.Nodes;
            foreach (TreeNode childNode in nodes)
            {
                // For example, starting from the General Settings root this sets General Settings,
                // then Project Details, then its three leaves, then Drawing Properties and File
                // Name Formats.
                UpdateTreeNodeIcon(childNode);
                // The recursion goes as deep as the tree, which InitTreeView builds at most three
                // levels deep.
                UpdateTreeNodesIcon(childNode);
            }
        }

        /// <summary>
        /// Chooses the on or off icon for one node. Both ImageKey and SelectedImageKey are set so
        /// the icon does not change when the node is selected.
        /// </summary>
        private void UpdateTreeNodeIcon(TreeNode node)
        {
            // With no configuration bound, every node shows as off.
            if (m_currentConfig == null)
            {
                node.SelectedImageKey = node.ImageKey = DisabledSyncItemImageKey;
                return;
            }

            // Stays false for a kind with no case below, so an enum member added without a case
            // shows the off icon instead of failing.
            bool enabled = false;
            // Tag is cast without a null check, so each node needs a TreeNodeTag.
            switch ((node.Tag as TreeNodeTag).NodeType)
            {
                // On if any of these five items synchronizes. File name formats is not among them.
                case TreeNodeType.GeneralSettings:
                    {
                        // For example, if only DrawingCategsProps synchronizes, General Settings
                        // is on while Project Details stays off.
                        enabled = m_currentConfig.WorkHistoryPrompts.Synchronize ||
                            m_currentConfig.GenPathsAndFileLocations.Synchronize ||
                            m_currentConfig.ProjectCategsProps.Synchronize ||
                            m_currentConfig.DrawingCategsProps.Synchronize ||
                            m_currentConfig.Reports.Synchronize;

                        break;
                    }
                // On if any of its three child items synchronizes.
                case TreeNodeType.ProjectDetails:
                    {
                        // For example, if only ProjectCategsProps synchronizes, Project Details,
                        // Project Properties and General Settings are on, and the other two
                        // Project Details leaves are off.
                        enabled = m_currentConfig.WorkHistoryPrompts.Synchronize ||
                            m_currentConfig.GenPathsAndFileLocations.Synchronize ||
                            m_currentConfig.ProjectCategsProps.Synchronize;

                        break;
                    }
                // Leaf cases copy one item's Synchronize flag. The item read here must be the one
                // UpdateSelectedNode binds for the same kind, or the icon and the page would
                // describe different items.
                case TreeNodeType.WorkHistoryPrompts:
                    {
                        enabled = m_currentConfig.WorkHistoryPrompts.Synchronize;
                        break;
                    }
                case TreeNodeType.GeneralPathsAndFileLocations:
                    {
                        enabled = m_currentConfig.GenPathsAndFileLocations.Synchronize;
                        break;
                    }
                case TreeNodeType.ProjectProperties:
                    {
                        enabled = m_currentConfig.ProjectCategsProps.Synchronize;
                        break;
                    }
                case TreeNodeType.DrawingProperties:
                    {
                        enabled = m_currentConfig.DrawingCategsProps.Synchronize;
                        break;
                    }
                case TreeNodeType.Reports:
                    {
                        enabled = m_currentConfig.Reports.Synchronize;
                        break;
                    }
                case TreeNodeType.FileNameFormats:
                    {
                        enabled = m_currentConfig.FileNameFormats.Synchronize;
                        break;
                    }

                // On if any of the nine P&ID items synchronizes.
                case TreeNodeType.PIDDwgSettings:
                    {
                        // For example, with only VirtualFolders synchronizing, this root and the
                        // folder structure leaf are on and every other P&ID leaf is off.
                        enabled = m_currentConfig.LineSettings.Synchronize ||
                            m_currentConfig.ExportImportSettings.Synchronize ||
                            m_currentConfig.Paths.Synchronize ||
                            m_currentConfig.Views.Synchronize ||
                            m_currentConfig.VirtualFolders.Synchronize ||
                            m_currentConfig.SelectionLists.Synchronize ||
                            m_currentConfig.DrawingHistoryStatus.Synchronize ||
                            m_currentConfig.ValidationSettings.Synchronize ||
                            m_currentConfig.PidClasses.Synchronize;

                        break;
                    }
                // On if any of the ten 3D items synchronizes.
                case TreeNodeType.P3DDwgSettings:
                    {
                        // For example, with only P3dClasses synchronizing, the 3D root and the 3D
                        // classes leaf are on and the other 3D leaves are off.
                        enabled = m_currentConfig.P3DPaths.Synchronize ||
                            m_currentConfig.P3DExportImportSettings.Synchronize ||
                            m_currentConfig.P3DLayerAndColorSettings.Synchronize ||
                            m_currentConfig.P3DViews.Synchronize ||
                            m_currentConfig.P3DSelectionLists.Synchronize ||
                            m_currentConfig.P3DPipeConnectionSettings.Synchronize ||
                            m_currentConfig.P3DPnIDObjectMapping.Synchronize ||
                            m_currentConfig.P3DSpecUpdateSettings.Synchronize ||
                            m_currentConfig.P3DMiscellaneousSettings.Synchronize ||
                            m_currentConfig.P3dClasses.Synchronize;

                        break;
                    }
                case TreeNodeType.LineSettings:
                    {
                        enabled = m_currentConfig.LineSettings.Synchronize;
                        break;
                    }
                case TreeNodeType.ExportImportSettings:
                    {
                        enabled = m_currentConfig.ExportImportSettings.Synchronize;
                        break;
                    }
                // Reads the 3D item, not ExportImportSettings, so the two export/import nodes can
                // show different icons.
                case TreeNodeType.P3DExportImportSettings:
                    {
                        enabled = m_currentConfig.P3DExportImportSettings.Synchronize;
                        break;
                    }

                case TreeNodeType.Paths:
                    {
                        enabled = m_currentConfig.Paths.Synchronize;
                        break;
                    }
                case TreeNodeType.P3DPaths:
                    {
                        enabled = m_currentConfig.P3DPaths.Synchronize;
                        break;
                    }
                case TreeNodeType.P3DLayerAndColorSettings:
                    {
                        enabled = m_currentConfig.P3DLayerAndColorSettings.Synchronize;
                        break;
                    }

                case TreeNodeType.P3DPipeConnectionSettings:
                    {
                        enabled = m_currentConfig.P3DPipeConnectionSettings.Synchronize;
                        break;
                    }
                case TreeNodeType.P3DPnIDObjectMapping:
                    {
                        enabled = m_currentConfig.P3DPnIDObjectMapping.Synchronize;
                        break;
                    }
                case TreeNodeType.P3DSpecUpdateSettings:
                    {
                        enabled = m_currentConfig.P3DSpecUpdateSettings.Synchronize;
                        break;
                    }
                case TreeNodeType.P3DMiscellaneousSettings:
                    {
                        enabled = m_currentConfig.P3DMiscellaneousSettings.Synchronize;
                        break;
                    }
                // The node is named after the Data Manager, but its flag comes from the Views
                // item, which is the item its page edits.
                case TreeNodeType.DataManagerConfiguration:
                    {
                        enabled = m_currentConfig.Views.Synchronize;
                        break;
                    }
                case TreeNodeType.P3DDataManagerConfiguration:
                    {
                        enabled = m_currentConfig.P3DViews.Synchronize;
                        break;
                    }
                case TreeNodeType.VirtualFolders:
                    {
                        enabled = m_currentConfig.VirtualFolders.Synchronize;
                        break;
                    }
                case TreeNodeType.SelectionLists:
                    {
                        enabled = m_currentConfig.SelectionLists.Synchronize;
                        break;
                    }
                case TreeNodeType.P3DSelectionLists:
                    {
                        enabled = m_currentConfig.P3DSelectionLists.Synchronize;
                        break;
                    }
                case TreeNodeType.DrawingHistoryStatus:
                    {
                        enabled = m_currentConfig.DrawingHistoryStatus.Synchronize;
                        break;
                    }
                case TreeNodeType.ValidationSettings:
                    {
                        enabled = m_currentConfig.ValidationSettings.Synchronize;
                        break;
                    }
                case TreeNodeType.PIDClasses:
                    {
                        enabled = m_currentConfig.PidClasses.Synchronize;
                        break;
                    }
                case TreeNodeType.P3DClasses:
                    {
                        enabled = m_currentConfig.P3dClasses.Synchronize;
                        break;
                    }

                // Reporter, Link and Spec parent nodes mirror their single file child, so parent
                // and child always show the same icon.
                case TreeNodeType.PlantReporter:
                    {
                        enabled = m_currentConfig.PlantReporterFile.Synchronize;
                        break;
                    }
                case TreeNodeType.PlantReporterFile:
                    {
                        enabled = m_currentConfig.PlantReporterFile.Synchronize;
                        break;
                    }

                case TreeNodeType.Link:
                    {
                        enabled = m_currentConfig.LinkFile.Synchronize;
                        break;
                    }
                case TreeNodeType.LinkFile:
                    {
                        enabled = m_currentConfig.LinkFile.Synchronize;
                        break;
                    }

                case TreeNodeType.SpecDriven:
                    {
                        enabled = m_currentConfig.SpecDrivenFile.Synchronize;
                        break;
                    }
                case TreeNodeType.SpecDrivenFile:
                    {
                        enabled = m_currentConfig.SpecDrivenFile.Synchronize;
                        break;
                    }
            }

            // Each branch assigns both keys together, so selecting a node never swaps its icon.
            if (enabled)
            {
                node.SelectedImageKey = node.ImageKey = EnabledSyncItemImageKey;
            }
            else
            {
                node.SelectedImageKey = node.ImageKey = DisabledSyncItemImageKey;
            }
        }

        /// <summary>
        /// Shows the page and details text for the selected node. Hiding all pages first guarantees
        /// at most one is visible.
        /// </summary>
        private void UpdateSelectedNode()
        {
            HideUserControls();

            // SelectedNode is null until a node has been selected, and UpdateFields can reach this
            // method in that state.
            var selNode = m_treeView.SelectedNode;

            // With nothing selected the method returns before clearing m_detailsLbl, so the
            // previous details text stays.
            if (selNode == null)
            {
                // Returning here skips the switch, so no page is shown and none is rebound to a
                // newly set configuration.
                return;
            }

            // Cleared here so grouping nodes, which reach the default case, show an empty details
            // box.
            m_detailsLbl.Text = string.Empty;

            // Cast without a null check, as in UpdateTreeNodeIcon. Every node built by
            // InitTreeView carries a TreeNodeTag, so the cast holds.
            switch ((selNode.Tag as TreeNodeTag).NodeType)
            {
                case TreeNodeType.WorkHistoryPrompts:
                    // The category group box is docked Fill in the same panel. BringToFront puts
                    // this page above it and above the other pages.
                    m_workHistoryPromptEditor.BringToFront();
                    m_workHistoryPromptEditor.Show();
                    // Each editor is handed null when no configuration is bound, and must accept
                    // it.
                    m_workHistoryPromptEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.WorkHistoryPrompts : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_HistoryPrompt;
                    break;

                // Each case repeats the four steps of the first one: raise the page, show it, bind
                // it to the matching item or null, and set the details text. A new case needs all
                // four steps and a matching icon case.
                case TreeNodeType.GeneralPathsAndFileLocations:
                    m_genPathFileLocEditor.BringToFront();
                    m_genPathFileLocEditor.Show();
                    m_genPathFileLocEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.GenPathsAndFileLocations : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_GeneralPath;
                    break;

                case TreeNodeType.ProjectProperties:
                    m_prjPropertiesEditor.BringToFront();
                    m_prjPropertiesEditor.Show();
                    m_prjPropertiesEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.ProjectCategsProps : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_ProjectProperties;
                    break;

                case TreeNodeType.DrawingProperties:
                    m_dwgPropertiesEditor.BringToFront();
                    m_dwgPropertiesEditor.Show();
                    m_dwgPropertiesEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.DrawingCategsProps : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_DrawingProperties;
                    break;

                case TreeNodeType.Reports:
                    m_projectReportsEditor.BringToFront();
                    m_projectReportsEditor.Show();
                    m_projectReportsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.Reports : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_Reports;
                    break;

                case TreeNodeType.FileNameFormats:
                    m_fileNameFormatsEditor.BringToFront();
                    m_fileNameFormatsEditor.Show();
                    m_fileNameFormatsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.FileNameFormats : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_FileNameFormats;
                    break;
                case TreeNodeType.LineSettings:
                    m_lineSettingsEditor.BringToFront();
                    m_lineSettingsEditor.Show();
                    m_lineSettingsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.LineSettings : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_LineSettings;
                    break;
                case TreeNodeType.ExportImportSettings:
                    m_exportImportEditor.BringToFront();
                    m_exportImportEditor.Show();
                    m_exportImportEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.ExportImportSettings : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_ImportExport;
                    break;
                // The 3D export/import page gets its own details text, unlike the 3D Data Manager
                // and 3D selection list pages.
                case TreeNodeType.P3DExportImportSettings:
                    m_P3DexportImportEditor.BringToFront();
                    m_P3DexportImportEditor.Show();
                    m_P3DexportImportEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3DExportImportSettings : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_P3DImportExport;
                    break;
                case TreeNodeType.Paths:
                    m_pathsEditor.BringToFront();
                    m_pathsEditor.Show();
                    m_pathsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.Paths : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_Paths;
                    break;

                case TreeNodeType.P3DPaths:
                    m_p3DpathsEditor.BringToFront();
                    m_p3DpathsEditor.Show();
                    m_p3DpathsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3DPaths : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_P3DPaths;
                    break;

                case TreeNodeType.P3DLayerAndColorSettings:
                    m_p3dLayerandColorSettingsEditor.BringToFront();
                    m_p3dLayerandColorSettingsEditor.Show();
                    m_p3dLayerandColorSettingsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3DLayerAndColorSettings : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_LayerAndColor;
                    break;

                case TreeNodeType.P3DPipeConnectionSettings:
                    m_p3dPipeConnectionSettingsEditor.BringToFront();
                    m_p3dPipeConnectionSettingsEditor.Show();
                    m_p3dPipeConnectionSettingsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3DPipeConnectionSettings : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_PipingConnectionSettings;
                    break;
                case TreeNodeType.P3DPnIDObjectMapping:
                    m_p3DPnIDObjectMappingEditor.BringToFront();
                    m_p3DPnIDObjectMappingEditor.Show();
                    m_p3DPnIDObjectMappingEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3DPnIDObjectMapping : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_PIDobjMapping;
                    break;
                case TreeNodeType.P3DSpecUpdateSettings:
                    m_p3DSpecUpdateSettingsEditor.BringToFront();
                    m_p3DSpecUpdateSettingsEditor.Show();
                    m_p3DSpecUpdateSettingsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3DSpecUpdateSettings : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_SpecUpdateSettings;
                    break;

                case TreeNodeType.P3DMiscellaneousSettings:
                    m_p3dMiscellaneousSettingsEditor.BringToFront();
                    m_p3dMiscellaneousSettingsEditor.Show();
                    m_p3dMiscellaneousSettingsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3DMiscellaneousSettings : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_MiscellaneousSettings;
                    break;

                case TreeNodeType.DataManagerConfiguration:
                    m_viewsEditor.BringToFront();
                    m_viewsEditor.Show();
                    m_viewsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.Views : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_Views;
                    break;
                case TreeNodeType.P3DDataManagerConfiguration:
                    m_P3DviewsEditor.BringToFront();
                    m_P3DviewsEditor.Show();
                    m_P3DviewsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3DViews : null);
                    // The P&ID and 3D Data Manager pages share the same details text.
                    m_detailsLbl.Text = PlantToolsResources.Details_Views;
                    break;
                case TreeNodeType.SelectionLists:
                    m_selectionListsEditor.BringToFront();
                    m_selectionListsEditor.Show();
                    m_selectionListsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.SelectionLists : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_SelectionLists;
                    break;
                // Reuses the P&ID details text, like the 3D Data Manager page above.
                case TreeNodeType.P3DSelectionLists:
                    m_P3DselectionListsEditor.BringToFront();
                    m_P3DselectionListsEditor.Show();
                    m_P3DselectionListsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3DSelectionLists : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_SelectionLists;
                    break;
                case TreeNodeType.DrawingHistoryStatus:
                    m_dwgHistoryStatusEditor.BringToFront();
                    m_dwgHistoryStatusEditor.Show();
                    m_dwgHistoryStatusEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.DrawingHistoryStatus : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_DrawingHistoryStatus;
                    break;
                case TreeNodeType.ValidationSettings:
                    m_validationSettingsEditor.BringToFront();
                    m_validationSettingsEditor.Show();
                    m_validationSettingsEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.ValidationSettings : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_ValidationSettings;
                    break;
                case TreeNodeType.VirtualFolders:
                    m_virtualFoldersEditor.BringToFront();
                    m_virtualFoldersEditor.Show();
                    m_virtualFoldersEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.VirtualFolders : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_ProjectFolderStructure;
                    break;
                case TreeNodeType.PIDClasses:
                    m_pidClassesEditor.BringToFront();
                    m_pidClassesEditor.Show();
                    m_pidClassesEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.PidClasses : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_PIDClasses;
                    break;
                case TreeNodeType.P3DClasses:
                    m_p3dClassesEditor.BringToFront();
                    m_p3dClassesEditor.Show();
                    m_p3dClassesEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.P3dClasses : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_3DClasses;
                    break;

                // Only the file child has a page here. Its PlantReporter parent falls to the
                // default case.
                case TreeNodeType.PlantReporterFile:
                    m_plantReporterFileEditor.BringToFront();
                    m_plantReporterFileEditor.Show();
                    m_plantReporterFileEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.PlantReporterFile : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_PlantReporterFile;
                    break;

                case TreeNodeType.LinkFile:
                    m_linkFileEditor.BringToFront();
                    m_linkFileEditor.Show();
                    m_linkFileEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.LinkFile : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_LinkFile;
                    break;

                case TreeNodeType.SpecDrivenFile:
                    m_specDrivenFileEditor.BringToFront();
                    m_specDrivenFileEditor.Show();
                    m_specDrivenFileEditor.SetSyncInfo(m_currentConfig != null ? m_currentConfig.SpecDrivenFile : null);
                    m_detailsLbl.Text = PlantToolsResources.Details_SpecDrivenFile;
                    break;

                // Grouping nodes have no page. All pages stay hidden and the details box stays
                // empty.
                default:
                    break;
            }
        }
        #endregion
        #region Controls event handlers
        /// <summary>
        /// Runs after any selection change: by keyboard, by left click, or by the SelectedNode
        /// assignment in OnTreeView_MouseDown.
        /// </summary>
        private void OnTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateSelectedNode();
        }
        #endregion
        #endregion

        #region Event subscribers

        /// <summary>
        /// A configuration change repaints only the icons. The visible page is not rebound, so it
        /// keeps the object it was given.
        /// </summary>
        private void OnCurrentConfig_Changed(object sender, EventArgs e)
        {
            // The check boxes are left as they are too. They are refreshed only through
            // UpdateFields.
            UpdateTreeNodesIcon(null);
        }

        /// <summary>
        /// A TreeView selects a node only on left click natively. Selecting on any mouse button
        /// makes a right click also switch the page.
        /// </summary>
        private void OnTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            // Hit-tests the mouse position, given in the tree's client coordinates, to find the
            // node under the pointer.
            TreeViewHitTestInfo testInfo = m_treeView.HitTest(e.X, e.Y);

            // Clicks on empty space leave the current selection unchanged.
            if (testInfo.Node != null)
            {
                // When this node differs from the current selection, the assignment raises
                // AfterSelect and so reaches UpdateSelectedNode, just as a left click would.
                m_treeView.SelectedNode = testInfo.Node;
            }
        }

        private void OnBackupChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_currentConfig != null)
            {
                // Only a bound configuration is written. While nothing is bound,
                // UpdateBackupCheckBox keeps this box disabled.
                m_currentConfig.Backup = m_backupChkBox.Checked;
            }
        }

        private void OnSubstitute_ProjectName_CheckedChanged(object sender, EventArgs e)
        {
            if (m_currentConfig != null)
            {
                // Mirrors the backup handler, for the project-name substitution flag.
                m_currentConfig.SubstituteProjectName = m_Substitute_ProjectName.Checked;
            }
        }

        /// <summary>
        /// Panel2MinSize is applied at Load, after the control has its real size, not in
        /// InitializeComponent. Setting it while the split container is still at its initial size
        /// can conflict with SplitterDistance. The 415 keeps the editor side wide enough for the
        /// pages.
        /// </summary>
        private void SyncConfigEditor2010_Load(object sender, EventArgs e)
        {
            m_mainSplitContainer.Panel2MinSize = 415;
        }

        /// <summary>
        /// Caps the label width so AutoSize wraps long details text instead of widening it. The
        /// height of 0 leaves height unlimited, and the panel's AutoScroll then scrolls vertically.
        /// Twenty pixels are kept back for the scroll bar, so a 451-wide panel gives a 431-wide
        /// label.
        /// </summary>
        private void OnDetailsPanel_SizeChanged(object sender, EventArgs e)
        {
            m_detailsLbl.MaximumSize = new Size(m_detailsPanel.Size.Width - 20, 0);
        }
        #endregion
    }
}
