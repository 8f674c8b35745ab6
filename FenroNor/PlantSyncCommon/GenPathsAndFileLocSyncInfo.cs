/*
 * Holds the two choices of whether to sync the reports path and the related files path. Each
 * setter raises Changed only when the value actually differs. Synchronize is true while at least
 * one choice is set.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class GenPathsAndFileLocSyncInfo : ISyncInfo
    {
        #region private members
        private bool m_reportsPath;
        private bool m_relatedFilesPath;
        #endregion

        #region public members

        public GenPathsAndFileLocSyncInfo(){}

        public bool ReportsPath {
            get { return m_reportsPath; }
            set {
                if (m_reportsPath != value) {
                    m_reportsPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool RelatedFilesPath {
            get { return m_relatedFilesPath; }
            set {
                if (m_relatedFilesPath != value) {
                    m_relatedFilesPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }
        #endregion

        #region ISyncInfo Members

        public event EventHandler Changed;

        public bool Synchronize {
            get {
                return m_reportsPath || m_relatedFilesPath;
            }
        }

        #endregion

        /// <summary>
        /// Does nothing when no handler is attached; otherwise the handlers get this instance and
        /// EventArgs.Empty.
        /// </summary>
        void RaiseValueChangedEvent() {
            if(Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
