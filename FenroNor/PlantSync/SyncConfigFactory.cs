/*
 * Hands out the sync configuration objects: one loaded from an XML file path, a new one created in
 * Manager.Instance's current configuration-files directory, and a fresh editor on each call.
 */
using FenroNor.PlantSyncCommon;

namespace FenroNor.PlantSync
{
    internal static class SyncConfigFactory
    {
        internal static SyncConfigurationBase LoadSyncConfiguration(string syncConfigFullPath) {
            return SyncConfiguration.FromXmlFile(syncConfigFullPath);
        }

        internal static SyncConfigurationBase CreateNewSyncConfiguration() {
            return SyncConfiguration.CreateNewSyncConfig(Manager.Instance.GetCurrentConfigFilesDirectory());
        }

        internal static SyncConfigEditorBase GetSyncConfigEditor() {
            return new SyncConfigEditor();
        }
    }
}
