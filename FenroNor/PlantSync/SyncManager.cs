/*
 * Coordinates synchronizing one source plant project into a set of target project paths under a
 * sync configuration loaded from an XML file. Callers set the source path, the target paths and
 * the configuration first. Presync then builds one ProjectSynchronizer per target and runs its
 * presync step, GetPresyncResult gathers their results, and Synchronize runs them and then closes
 * and discards them. Because that synchronizer list is shared between these calls, Synchronize
 * returns an empty list unless Presync has filled it. Status messages from each synchronizer are
 * re-raised through this manager's own StatusEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using FenroNor.PlantSyncCommon;

using FenroNor.PlantToolsCommon;

using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
    public class SyncManager : ISyncManager
    {
        ///
        /// The log
        ///
        private static ILog Log => LogHelper.Log();

        //
        // members
        //
        private SyncPlantProject m_srcProject;
        private StringCollection m_tgtProjectPaths;
        private SyncConfiguration m_syncConfiguration;

        /// <summary>
        /// True when the source is the project returned by GetAcadCurrentProject; such a project is
        /// never closed or reloaded here, only dropped.
        /// </summary>
        private bool m_srcProjectIsCurrentPrj;


        /// <summary>
        /// Synchronizers owned by this manager, one per target path in target order; filled by
        /// Presync and emptied, with each closed, by ClearProjectSyncerList.
        /// </summary>
        private readonly List<ProjectSynchronizer> m_prjSyncerList = new List<ProjectSynchronizer>();

        #region ISyncManager Members

        public event EventHandler<StatusEventArgs> StatusEvent;

        /// <summary>
        /// Presync does nothing while this is false, so at least one target path and a
        /// configuration passing ValidateData are required.
        /// </summary>
        public bool HasAllData
        {
            get
            {
                return (m_srcProject != null &&
                   m_tgtProjectPaths != null && m_tgtProjectPaths.Count > 0 &&
                   m_syncConfiguration != null && m_syncConfiguration.ValidateData());
            }
        }

        public string SourceProjectName
        {
            get
            {
                if (m_srcProject != null)
                {
                    return m_srcProject.Name;
                }
                return string.Empty;
            }
        }

        public string SourceProjectVersion
        {
            get
            {
                if (m_srcProject != null)
                {
                    return m_srcProject.Version;
                }
                return string.Empty;
            }
        }

        public string SourceProjectDescription
        {
            get
            {
                if (m_srcProject != null)
                {
                    return m_srcProject.Description;
                }
                return string.Empty;
            }
        }

        public string SourceProjectPath
        {
            get
            {
                if (m_srcProject != null)
                {
                    return m_srcProject.FilePath;
                }
                return string.Empty;
            }

            // The old source is closed unless it is the shared current project, then replaced; a
            // null or empty value leaves no source. A path that PathHelper.ArePathsEqual matches
            // to the current project's path reuses that project instead of opening a new one.
            set
            {
                if (m_srcProject != null)
                {
                    if (!m_srcProjectIsCurrentPrj)
                    {
                        m_srcProject.Close();
                    }
                    m_srcProject = null;
                }
                if (!string.IsNullOrEmpty(value))
                {
                    var curProj = SyncPlantProject.GetAcadCurrentProject();
                    if (curProj != null && PathHelper.ArePathsEqual(value, curProj.FilePath))
                    {
                        m_srcProjectIsCurrentPrj = true;
                        m_srcProject = curProj;
                    }
                    else
                    {
                        m_srcProjectIsCurrentPrj = false;
                        m_srcProject = new SyncPlantProject(value);
                    }
                }
            }
        }

        public StringCollection TargetProjects
        {
            get { return m_tgtProjectPaths; }
            set { m_tgtProjectPaths = value; }
        }

        public bool SourceProjectValid
        {
            get
            {
                return m_srcProject != null;
            }
        }

        public string SyncConfigurationName
        {
            get
            {
                if (m_syncConfiguration != null)
                {
                    return m_syncConfiguration.Name;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Results come back in the order synchronizers were created, one per target; the list is
        /// cleared afterwards, so a second call without a new Presync returns an empty list.
        /// </summary>
        public List<ProjectSyncResult> Synchronize(string backupFileNameFormat, bool archiveBackupFile)
        {
            List<ProjectSyncResult> result = new List<ProjectSyncResult>();
            foreach (ProjectSynchronizer prjSyncer in m_prjSyncerList)
            {
                ProjectSyncResult prjResult = prjSyncer.Synchronize(backupFileNameFormat, archiveBackupFile);
                result.Add(prjResult);
            }
            ClearProjectSyncerList();
            return result;
        }

        public void Presync()
        {
            if (!HasAllData)
            {
                return;
            }
            // Drops synchronizers from any earlier presync before building new ones.
            ClearProjectSyncerList();

            RaiseStatusEvent(string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.LoadingProject, m_srcProject.FilePath), false);
            // Reopens a source project opened by this manager before the synchronizers are built
            // on it; the current project is kept as is.
            ReloadSourceProject();
            foreach (string tgtPrj in m_tgtProjectPaths)
            {
                RaiseStatusEvent(string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.LoadingProject, tgtPrj),false);
                // create and configure project synchronizer
                ProjectSynchronizer prjSyncer = new ProjectSynchronizer(m_srcProject, tgtPrj, m_syncConfiguration);
                // This handler is detached again in ClearProjectSyncerList before the synchronizer
                // is closed.
                prjSyncer.StatusEvent += OnPrjSyncer_StatusEvent;
                m_prjSyncerList.Add(prjSyncer);
            }
            // execute presync
            foreach (ProjectSynchronizer prjSyncer in m_prjSyncerList)
            {
                // The static cancel flag is checked before each target, so presync stops between
                // targets; synchronizers already built stay in the list.
                if (SyncCategoryBase.PresyncCacel)
                    return;
                prjSyncer.Presync();
            }

        }

        
        /// <summary>
        /// A null or empty path leaves no configuration, which makes HasAllData false.
        /// </summary>
        public void SetSyncConfiguration(string syncConfigPath)
        {
            m_syncConfiguration = null;
            if (!string.IsNullOrEmpty(syncConfigPath))
            {
                m_syncConfiguration = SyncConfiguration.FromXmlFile(syncConfigPath);
            }
        }

        public List<ProjectPresyncResult> GetPresyncResult()
        {
            List<ProjectPresyncResult> result = new List<ProjectPresyncResult>();
            foreach (ProjectSynchronizer prjSyncer in m_prjSyncerList)
            {
                result.Add(prjSyncer.GetPresyncResult());
            }
            return result;
        }

        /// <summary>
        /// Returns null when GetAcadCurrentProject gives no project.
        /// </summary>
        public string GetCurrentAcadProject()
        {
            SyncPlantProject prj = SyncPlantProject.GetAcadCurrentProject();
            return (prj != null) ? (prj.FilePath) : null;
        }

        public void Clear()
        {
            m_tgtProjectPaths = null;
            m_syncConfiguration = null;
            if (m_srcProject != null)
            {
                // Any exception from closing is swallowed so the source reference is still
                // released and the synchronizers are still cleared.
                try
                {
                    if (!m_srcProjectIsCurrentPrj)
                    {
                        m_srcProject.Close();
                    }
                }
                catch (Exception) { }
                m_srcProject = null;
            }
            ClearProjectSyncerList();
        }

        #endregion

        internal SyncPlantProject SourceProject => m_srcProject;

        /// <summary>
        /// Passes isDetailStatus as given; the manager's own loading messages use false.
        /// </summary>
        private void RaiseStatusEvent(string status, bool isDetailStatus)
        {
            if (StatusEvent != null)
            {
                StatusEventArgs args = new StatusEventArgs(status, isDetailStatus);
                StatusEvent.Invoke(this, args);
            }
        }

        /// <summary>
        /// Re-raises a synchronizer's status unchanged except that this manager becomes the sender.
        /// </summary>
        private void OnPrjSyncer_StatusEvent(object sender, StatusEventArgs e)
        {
            if (StatusEvent != null)
            {
                StatusEvent.Invoke(this, e);
            }
        }

        private void ClearProjectSyncerList()
        {
            foreach (ProjectSynchronizer prjSyncer in m_prjSyncerList)
            {
                // Unsubscribing first keeps status events raised during Close from reaching this
                // manager.
                prjSyncer.StatusEvent -= OnPrjSyncer_StatusEvent;
                prjSyncer.Close();
            }
            m_prjSyncerList.Clear();
        }

        private void ReloadSourceProject()
        {
            // Nothing to reload without a source, and the current project is not closed by this
            // class.
            if (m_srcProject == null || m_srcProjectIsCurrentPrj) return; // not possible
            Log.Debug($"[ReloadSourceProject] - reloading source project");
            m_srcProject.Close();
            // The path is read from the instance just closed and used to open a fresh one.
            m_srcProject = new SyncPlantProject(m_srcProject.FilePath);
        }
    }
}
