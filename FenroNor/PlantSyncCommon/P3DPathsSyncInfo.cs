/*
 * Holds five flags choosing which P3D path settings take part in synchronization. Each setter
 * stores the value and raises Changed only when it differs, so assigning a flag its current value
 * fires nothing. Synchronize is the ISyncInfo answer to whether any flag is set.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class P3DPathsSyncInfo : ISyncInfo
    {
        #region private members
        private bool m_p3DimportExportPath;
        private bool m_p3DSpecSheetDirectory;
        private bool m_p3dEquipmentTemplateDirectory;
        private bool m_p3DdwgDirectory;
        private bool m_p3DdwtPath;

        /// <summary>
        /// All flags start false, so Synchronize starts false and no Changed event fires during
        /// construction.
        /// </summary>
        public P3DPathsSyncInfo() { }

        public bool P3DEquipmentTemplateDirectory
        {
            get
            {
                return m_p3dEquipmentTemplateDirectory;
            }
            set
            {
                if (m_p3dEquipmentTemplateDirectory != value)
                {
                    m_p3dEquipmentTemplateDirectory = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool P3DImportExportPath {
            get { return m_p3DimportExportPath; }
            set {
                if (m_p3DimportExportPath != value) {
                    m_p3DimportExportPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool P3DSpecSheetDirectory {
            get { return m_p3DSpecSheetDirectory; }
            set {
                if (m_p3DSpecSheetDirectory != value) {
                    m_p3DSpecSheetDirectory = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool P3DDwgDirectory {
            get { return m_p3DdwgDirectory; }
            set {
                if (m_p3DdwgDirectory != value) {
                    m_p3DdwgDirectory = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool P3DDwtPath {
            get { return m_p3DdwtPath; }
            set {
                if (m_p3DdwtPath != value) {
                    m_p3DdwtPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }
        #endregion

        #region ISyncInfo Members

        public event EventHandler Changed;

        public bool Synchronize
        {
            get
            { 
                // True if any of the five flags is set. With all five false this info selects
                // nothing to synchronize.
                return m_p3dEquipmentTemplateDirectory || m_p3DimportExportPath || m_p3DSpecSheetDirectory || m_p3DdwgDirectory || m_p3DdwtPath;
            }
        }

        #endregion

        /// <summary>
        /// With no subscribers nothing happens; otherwise every handler receives this instance and
        /// EventArgs.Empty.
        /// </summary>
        void RaiseValueChangedEvent() {
            if(Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
