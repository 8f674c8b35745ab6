/*
 * Declares the contract for one synchronization: a source project described by name, version,
 * description and path, a settable collection of target projects, and a sync configuration chosen
 * by path. A presync step has per-project presync results, a synchronize step takes a backup file
 * name format and an archive flag and returns per-project results, and Clear resets the manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using FenroNor.PlantSyncCommon;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Source project, target projects and sync configuration of a synchronization, with its
    /// presync and synchronize steps.
    /// </summary>
    public interface ISyncManager
    {
        event EventHandler<StatusEventArgs> StatusEvent;

        bool HasAllData { get; }

        string SourceProjectName { get; }

        string SourceProjectVersion { get; }

        string SourceProjectDescription { get; }

        string SourceProjectPath { get; set; }

        StringCollection TargetProjects { get; set; }

        bool SourceProjectValid { get; }

        string SyncConfigurationName { get; }

        List<ProjectSyncResult> Synchronize(string backupFileNameFormat, bool archiveBackupFile);

        void Presync();

        void SetSyncConfiguration(string syncConfigPath);

        List<ProjectPresyncResult> GetPresyncResult();

        string GetCurrentAcadProject();

        void Clear();
    }
}
