/*
 * Holds five flags choosing which path settings are synchronized: reports, import/export, symbol
 * style, drawing directory and drawing template. A setter raises Changed only when the stored
 * value actually changes. Synchronize reports whether at least one flag is set.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class PathsSyncInfo : ISyncInfo
    {
        #region private members
        private bool m_importExportPath;
        private bool m_prjSymbolStylePath;
        private bool m_reportsPath;
        private bool m_dwgDirectory;
        private bool m_dwtPath;
        #endregion

        #region public members

        /// <summary>
        /// Every flag defaults to false, so a fresh instance selects nothing.
        /// </summary>
        public PathsSyncInfo() { }

        public bool ReportsPath {
            get { return m_reportsPath; }
            set {
                if (m_reportsPath != value) {
                    m_reportsPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool ImportExportPath {
            get { return m_importExportPath; }
            set {
                if (m_importExportPath != value) {
                    m_importExportPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool PrjSymbolStylePath {
            get { return m_prjSymbolStylePath; }
            set {
                if (m_prjSymbolStylePath != value) {
                    m_prjSymbolStylePath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool DwgDirectory {
            get { return m_dwgDirectory; }
            set {
                if (m_dwgDirectory != value) {
                    m_dwgDirectory = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool DwtPath {
            get { return m_dwtPath; }
            set { 
                if (m_dwtPath != value) {
                    m_dwtPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }
        #endregion

        #region ISyncInfo Members

        public event EventHandler Changed;

        public bool Synchronize {
            get {
                // Any single true flag is enough; all five false means nothing is selected.
                return m_reportsPath || m_importExportPath || m_prjSymbolStylePath || m_dwgDirectory || m_dwtPath;
            }
        }

        #endregion

        /// <summary>
        /// Skipped when Changed has no subscribers; otherwise it passes this instance with
        /// EventArgs.Empty.
        /// </summary>
        void RaiseValueChangedEvent() {
            if(Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
