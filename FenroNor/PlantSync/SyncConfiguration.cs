/*
 * Holds a synchronization configuration made of one sync-info object per settings category, and
 * reads, checks and versions it as an XML document whose root element is SyncConfiguration2019.
 * The constructor fills every category through the property setters, and each setter calls
 * SetNewSyncInfo, so the configuration handles the Changed event of whichever object currently
 * sits in a slot. CreateNewSyncConfig builds an unsaved instance in memory, while FromXmlFile and
 * IsSyncConfigForCurrentAutoCAD work from files. ValidateData and GetRequiredMinimumVersion both
 * read the Synchronize flags across the categories: the first tells whether anything is selected,
 * the second which version that selection needs.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using FenroNor.PlantSyncCommon;

namespace FenroNor.PlantSync
{
  /// <summary>
  /// IsSyncConfigForCurrentAutoCAD compares the file's root element with this same literal, so the
  /// two strings must be changed together.
  /// </summary>
  [XmlRoot("SyncConfiguration2019")]
  public class SyncConfiguration : SyncConfigurationBase
  {
    /// <summary>
    /// Each field backs exactly one property and is replaced only through that property's setter,
    /// so the Changed subscription always follows the object now stored in the field.
    /// </summary>
    private OptionsSyncInfo m_projectCategsProps;
    private OptionsSyncInfo m_drawingCategsProps;
    private LineSettingsSyncInfo m_lineSettings;
    private SimpleSyncInfo m_workHistoryPrompts;
    private PathsSyncInfo m_paths;
    private P3DPathsSyncInfo m_p3Dpaths;
    private P3dLayerandColorSettingsSyncInfo m_p3DLayerAndColorSettings;
    private P3dPipingConnectionSettingsSyncInfo m_p3DPipeConnectionSettings;
    private SimpleSyncInfo m_p3DPnIdObjectMapping;
    private SimpleSyncInfo m_p3DSpecUpdateSettings;
    private P3DMiscellaneousSettingsSyncInfo m_p3DMiscellaneousSettings;
    private P3DClassesSyncInfo m_p3DClasses;
    private OptionsSyncInfo m_reports;
    private OptionsSyncInfo m_importExportSettings;
    private OptionsSyncInfo m_p3DimportExportSettings;
    private OptionsSyncInfo m_views;
    private OptionsSyncInfo m_p3dviews;
    private OptionsSyncInfo m_selectionLists;
    private OptionsSyncInfo m_p3dselectionLists;
    private OptionsSyncInfo m_drawingHistoryStatus;
    private SimpleSyncInfo m_validationSettings;
    private OptionsSyncInfo m_virtualFolders;
    private PidClassesSyncInfo m_pidClasses;
    private OptionsSyncInfo m_plantReporter;
    private OptionsSyncInfo m_plantReporterFile;
    private OptionsSyncInfo m_link;
    private OptionsSyncInfo m_linkFile;
    private OptionsSyncInfo m_specDriven;
    private OptionsSyncInfo m_specDrivenFile;
    private GenPathsAndFileLocSyncInfo m_genPathsAndFileLocations;
    private OptionsSyncInfo m_fileNameFormats;

    public SyncConfiguration()
    {
      // Version starts at 1, which is also the lowest value GetRequiredMinimumVersion returns.
      Version = 1;
      // These assignments go through the setters rather than the fields, so SetNewSyncInfo sees
      // every fresh object; on this first call each backing field is still null, so there is
      // nothing to unhook.
      ProjectCategsProps = new OptionsSyncInfo();
      DrawingCategsProps = new OptionsSyncInfo();
      LineSettings = new LineSettingsSyncInfo();
      WorkHistoryPrompts = new SimpleSyncInfo();
      Paths = new PathsSyncInfo();
      P3DPaths = new P3DPathsSyncInfo();
      P3DExportImportSettings = new OptionsSyncInfo();
      P3DLayerAndColorSettings = new P3dLayerandColorSettingsSyncInfo();
      P3DPipeConnectionSettings = new P3dPipingConnectionSettingsSyncInfo();
      P3DPnIDObjectMapping = new SimpleSyncInfo();
      P3DSpecUpdateSettings = new SimpleSyncInfo();
      P3DMiscellaneousSettings = new P3DMiscellaneousSettingsSyncInfo();
      Reports = new OptionsSyncInfo();
      ExportImportSettings = new OptionsSyncInfo();
      Views = new OptionsSyncInfo();
      P3DViews = new OptionsSyncInfo();
      SelectionLists = new OptionsSyncInfo();
      P3DSelectionLists = new OptionsSyncInfo();
      DrawingHistoryStatus = new OptionsSyncInfo();
      ValidationSettings = new SimpleSyncInfo();
      VirtualFolders = new OptionsSyncInfo();
      PidClasses = new PidClassesSyncInfo();
      P3dClasses = new P3DClassesSyncInfo();
      PlantReporter = new OptionsSyncInfo();
      PlantReporterFile = new OptionsSyncInfo();
      Link = new OptionsSyncInfo();
      LinkFile = new OptionsSyncInfo();
      SpecDriven = new OptionsSyncInfo();
      SpecDrivenFile = new OptionsSyncInfo();
      GenPathsAndFileLocations = new GenPathsAndFileLocSyncInfo();
      FileNameFormats = new OptionsSyncInfo();
    }

    public OptionsSyncInfo ProjectCategsProps
    {
      get { return m_projectCategsProps; }
      // Every setter in this class uses this pattern: SetNewSyncInfo takes the backing field by
      // ref so it can detach the old object and store the new one in place.
      set { SetNewSyncInfo(ref m_projectCategsProps, value); }
    }

    public OptionsSyncInfo DrawingCategsProps
    {
      get { return m_drawingCategsProps; }
      set { SetNewSyncInfo(ref m_drawingCategsProps, value); }
    }

    public LineSettingsSyncInfo LineSettings
    {
      get { return m_lineSettings; }
      set { SetNewSyncInfo(ref m_lineSettings, value); }
    }

    public SimpleSyncInfo WorkHistoryPrompts
    {
      get { return m_workHistoryPrompts; }
      set { SetNewSyncInfo(ref m_workHistoryPrompts, value); }
    }

    public PathsSyncInfo Paths
    {
      get { return m_paths; }
      set { SetNewSyncInfo(ref m_paths, value); }
    }

    public P3DPathsSyncInfo P3DPaths
    {
      get { return m_p3Dpaths; }
      set { SetNewSyncInfo(ref m_p3Dpaths, value); }
    }

    public P3dLayerandColorSettingsSyncInfo P3DLayerAndColorSettings
    {
      get { return m_p3DLayerAndColorSettings; }
      set { SetNewSyncInfo(ref m_p3DLayerAndColorSettings, value); }
    }

    public P3dPipingConnectionSettingsSyncInfo P3DPipeConnectionSettings
    {
      get { return m_p3DPipeConnectionSettings; }
      set { SetNewSyncInfo(ref m_p3DPipeConnectionSettings, value); }
    }

    public SimpleSyncInfo P3DPnIDObjectMapping
    {
      get { return m_p3DPnIdObjectMapping; }
      set { SetNewSyncInfo(ref m_p3DPnIdObjectMapping, value); }
    }

    public SimpleSyncInfo P3DSpecUpdateSettings
    {
      get { return m_p3DSpecUpdateSettings; }
      set { SetNewSyncInfo(ref m_p3DSpecUpdateSettings, value); }
    }

    public P3DMiscellaneousSettingsSyncInfo P3DMiscellaneousSettings
    {
      get { return m_p3DMiscellaneousSettings; }
      set { SetNewSyncInfo(ref m_p3DMiscellaneousSettings, value); }
    }

    public P3DClassesSyncInfo P3dClasses
    {
      get { return m_p3DClasses; }
      set { SetNewSyncInfo(ref m_p3DClasses, value); }
    }

    public OptionsSyncInfo Reports
    {
      get { return m_reports; }
      set { SetNewSyncInfo(ref m_reports, value); }
    }

    public OptionsSyncInfo ExportImportSettings
    {
      get { return m_importExportSettings; }
      set { SetNewSyncInfo(ref m_importExportSettings, value); }
    }

    public OptionsSyncInfo P3DExportImportSettings
    {
      // The field name orders import and export the other way round from the property it backs.
      get { return m_p3DimportExportSettings; }
      set { SetNewSyncInfo(ref m_p3DimportExportSettings, value); }
    }

    public OptionsSyncInfo Views
    {
      get { return m_views; }
      set { SetNewSyncInfo(ref m_views, value); }
    }

    public OptionsSyncInfo P3DViews
    {
      get { return m_p3dviews; }
      set { SetNewSyncInfo(ref m_p3dviews, value); }
    }

    public OptionsSyncInfo SelectionLists
    {
      get { return m_selectionLists; }
      set { SetNewSyncInfo(ref m_selectionLists, value); }
    }

    public OptionsSyncInfo P3DSelectionLists
    {
      get { return m_p3dselectionLists; }
      set { SetNewSyncInfo(ref m_p3dselectionLists, value); }
    }

    public OptionsSyncInfo DrawingHistoryStatus
    {
      get { return m_drawingHistoryStatus; }
      set { SetNewSyncInfo(ref m_drawingHistoryStatus, value); }
    }

    public SimpleSyncInfo ValidationSettings
    {
      get { return m_validationSettings; }
      set { SetNewSyncInfo(ref m_validationSettings, value); }
    }

    public OptionsSyncInfo VirtualFolders
    {
      get { return m_virtualFolders; }
      set { SetNewSyncInfo(ref m_virtualFolders, value); }
    }

    public GenPathsAndFileLocSyncInfo GenPathsAndFileLocations
    {
      get { return m_genPathsAndFileLocations; }
      set { SetNewSyncInfo(ref m_genPathsAndFileLocations, value); }
    }

    public OptionsSyncInfo FileNameFormats
    {
      get { return m_fileNameFormats; }
      set { SetNewSyncInfo(ref m_fileNameFormats, value); }
    }

    public PidClassesSyncInfo PidClasses
    {
      get { return m_pidClasses; }
      set { SetNewSyncInfo(ref m_pidClasses, value); }
    }

    public OptionsSyncInfo PlantReporter
    {
      get { return m_plantReporter; }
      set { SetNewSyncInfo(ref m_plantReporter, value); }
    }

    public OptionsSyncInfo PlantReporterFile
    {
      get { return m_plantReporterFile; }
      set { SetNewSyncInfo(ref m_plantReporterFile, value); }
    }

    public OptionsSyncInfo Link
    {
      get { return m_link; }
      set { SetNewSyncInfo(ref m_link, value); }
    }

    public OptionsSyncInfo LinkFile
    {
      get { return m_linkFile; }
      set { SetNewSyncInfo(ref m_linkFile, value); }
    }

    public OptionsSyncInfo SpecDriven
    {
      get { return m_specDriven; }
      set { SetNewSyncInfo(ref m_specDriven, value); }
    }

    public OptionsSyncInfo SpecDrivenFile
    {
      get { return m_specDrivenFile; }
      set { SetNewSyncInfo(ref m_specDrivenFile, value); }
    }

    public static SyncConfiguration CreateNewSyncConfig(string path)
    {
      // The name is derived from the path by the base-class helper GetDefaultFileName.
      string fileName = GetDefaultFileName(path);
      // The object initializer runs after the constructor, so the instance keeps Version 1 and a
      // fresh object in every category, and it is marked as new and not yet saved.
      return new SyncConfiguration
      {
        Name = fileName,
        Path = path,
        Saved = false,
        IsNew = true
      };
    }

    public static SyncConfiguration FromXmlFile(string filename)
    {
      // The base overload receives the type to deserialize and the value 3, which equals the
      // highest result GetRequiredMinimumVersion can produce; a result of another type becomes
      // null through the as cast.
      return FromXmlFile(filename, typeof(SyncConfiguration), 3) as SyncConfiguration;
    }

    public static bool IsSyncConfigForCurrentAutoCAD(string fileName)
    {
      try
      {
        var vDoc = new System.Xml.XmlDocument();
        // Load reads the whole document. A missing file or malformed XML throws, and the empty
        // catch below turns that into a false result.
        vDoc.Load(fileName);
        if (vDoc.DocumentElement != null)
        {
          // Only the root element name is compared, so a file with the right root but different
          // content still returns true.
          return vDoc.DocumentElement.Name == "SyncConfiguration2019";
        }
      }
      catch (Exception)
      {
      }
      // Reached when loading threw or the document has no root element.
      return false;
    }

    public override bool ValidateData()
    {
      // Returns true as soon as one category has Synchronize set, and false only when all of them
      // are off. Every property is dereferenced directly, so every slot must hold an object, as
      // the constructor leaves them.
      return (WorkHistoryPrompts.Synchronize || ProjectCategsProps.Synchronize || DrawingCategsProps.Synchronize
        || Reports.Synchronize || LineSettings.Synchronize || ExportImportSettings.Synchronize
        || Paths.Synchronize || Views.Synchronize || SelectionLists.Synchronize
        || DrawingHistoryStatus.Synchronize || ValidationSettings.Synchronize || VirtualFolders.Synchronize
        || GenPathsAndFileLocations.Synchronize || FileNameFormats.Synchronize || PidClasses.Synchronize || PlantReporter.Synchronize 
        || PlantReporterFile.Synchronize || Link.Synchronize || LinkFile.Synchronize || SpecDriven.Synchronize || SpecDrivenFile.Synchronize
        || P3DPaths.Synchronize || P3DExportImportSettings.Synchronize || P3DLayerAndColorSettings.Synchronize || P3DViews.Synchronize
        || P3DSelectionLists.Synchronize || P3DPipeConnectionSettings.Synchronize || P3DPnIDObjectMapping.Synchronize || P3DSpecUpdateSettings.Synchronize
        || P3DMiscellaneousSettings.Synchronize || P3dClasses.Synchronize);
    }

    protected override int GetRequiredMinimumVersion()
    {
      // The checks go from highest requirement to lowest, so the first match wins. For example,
      // with both PlantReporter and SpecDriven synchronizing, the result is 3, not 2. Reading the
      // fields with null checks lets this run even when a slot is empty.
      if ((m_specDriven != null && m_specDriven.Synchronize) || (m_specDrivenFile != null && m_specDrivenFile.Synchronize))
      {
        return 3;
      }
      else if ((m_plantReporter != null && m_plantReporter.Synchronize) || (m_plantReporterFile != null && m_plantReporterFile.Synchronize) || (m_link != null && m_link.Synchronize) || (m_linkFile != null && m_linkFile.Synchronize))
      {
        // Reached when no spec-driven slot synchronizes but at least one of PlantReporter,
        // PlantReporterFile, Link or LinkFile does.
        return 2;
      }
      else
      {
        // Any other selection, including none at all, needs only version 1.
        return 1;
      }
    }

    /// <summary>
    /// The overloads below have the same body and differ only in the sync-info type they accept;
    /// each detaches the old object, stores the new one and attaches it.
    /// </summary>
    private void SetNewSyncInfo(ref PathsSyncInfo prevItem, PathsSyncInfo newValue)
    {
      if (prevItem != null)
      {
        // Without this unhook, a replaced object would keep raising OnSyncInfo_ValueChanged on
        // this configuration after it has left the slot.
        prevItem.Changed -= OnSyncInfo_ValueChanged;
      }
      // Assigning through the ref parameter writes straight into the caller's backing field.
      prevItem = newValue;
      // A null newValue leaves the slot empty and unsubscribed; the handler is attached only to a
      // non-null object.
      if (prevItem != null)
      {
        prevItem.Changed += OnSyncInfo_ValueChanged;
      }
    }

    /// <summary>
    /// Same detach, store and attach sequence for the P3DPaths slot.
    /// </summary>
    private void SetNewSyncInfo(ref P3DPathsSyncInfo prevItem, P3DPathsSyncInfo newValue)
    {
      if (prevItem != null)
      {
        prevItem.Changed -= OnSyncInfo_ValueChanged;
      }
      prevItem = newValue;
      if (prevItem != null)
      {
        prevItem.Changed += OnSyncInfo_ValueChanged;
      }
    }

    /// <summary>
    /// Same sequence for the layer and color settings slot.
    /// </summary>
    private void SetNewSyncInfo(ref P3dLayerandColorSettingsSyncInfo prevItem, P3dLayerandColorSettingsSyncInfo newValue)
    {
      if (prevItem != null)
      {
        prevItem.Changed -= OnSyncInfo_ValueChanged;
      }
      prevItem = newValue;
      if (prevItem != null)
      {
        prevItem.Changed += OnSyncInfo_ValueChanged;
      }
    }

    /// <summary>
    /// Same sequence for the pipe connection settings slot.
    /// </summary>
    private void SetNewSyncInfo(ref P3dPipingConnectionSettingsSyncInfo prevItem, P3dPipingConnectionSettingsSyncInfo newValue)
    {
      if (prevItem != null)
      {
        prevItem.Changed -= OnSyncInfo_ValueChanged;
      }
      prevItem = newValue;
      if (prevItem != null)
      {
        prevItem.Changed += OnSyncInfo_ValueChanged;
      }
    }

    /// <summary>
    /// Same sequence for the miscellaneous settings slot.
    /// </summary>
    private void SetNewSyncInfo(ref P3DMiscellaneousSettingsSyncInfo prevItem, P3DMiscellaneousSettingsSyncInfo newValue)
    {
      if (prevItem != null)
      {
        prevItem.Changed -= OnSyncInfo_ValueChanged;
      }
      prevItem = newValue;
      if (prevItem != null)
      {
        prevItem.Changed += OnSyncInfo_ValueChanged;
      }
    }

    /// <summary>
    /// Same sequence for the P3dClasses slot.
    /// </summary>
    private void SetNewSyncInfo(ref P3DClassesSyncInfo prevItem, P3DClassesSyncInfo newValue)
    {
      if (prevItem != null)
      {
        prevItem.Changed -= OnSyncInfo_ValueChanged;
      }
      prevItem = newValue;
      if (prevItem != null)
      {
        prevItem.Changed += OnSyncInfo_ValueChanged;
      }
    }

    /// <summary>
    /// Same sequence for GenPathsAndFileLocations. Assigning the same object that is already stored
    /// detaches it and then attaches it again, so it stays subscribed exactly once.
    /// </summary>
    private void SetNewSyncInfo(ref GenPathsAndFileLocSyncInfo prevItem, GenPathsAndFileLocSyncInfo newValue)
    {
      if (prevItem != null)
      {
        prevItem.Changed -= OnSyncInfo_ValueChanged;
      }
      prevItem = newValue;
      if (prevItem != null)
      {
        prevItem.Changed += OnSyncInfo_ValueChanged;
      }
    }
  }
}
