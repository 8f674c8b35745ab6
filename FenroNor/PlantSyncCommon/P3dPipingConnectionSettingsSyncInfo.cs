/*
 * Holds which piping connection settings are synchronized: joints as an option object, and pipe
 * segments, weld gaps, weld dots and wafer bolts as simple on/off options. Each child is created
 * on first read and attached through SetNewSyncInfo, so a change in any of them is re-raised as
 * this object's Changed.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class P3dPipingConnectionSettingsSyncInfo : ISyncInfo
    {
        private OptionsSyncInfo m_Joints;
        private SimpleSyncInfo m_PipeSegments;//Pipe Segments in P3ds
        private SimpleSyncInfo m_WeldGaps;//WeldGaps in P3D
        private SimpleSyncInfo m_WeldDots;
        private SimpleSyncInfo m_WaferBolts;

        public P3dPipingConnectionSettingsSyncInfo()
        {
        }

        public event EventHandler Changed;

        /// <summary>
        /// Not serialized to XML. It is true if any child synchronizes, and evaluation stops at the
        /// first true child, so later getters may not run.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return Joints.Synchronize || PipeSegments.Synchronize ||
                    WeldGaps.Synchronize || WeldDots.Synchronize || WaferBolts.Synchronize;
            }
        }

        /// <summary>
        /// The getter fills a null field with a new, subscribed default. The four SimpleSyncInfo
        /// properties below follow the same pattern, so none of them returns null.
        /// </summary>
        public OptionsSyncInfo Joints
        {
            get
            {
                if (m_Joints == null)
                {
                    SetNewSyncInfo(ref m_Joints, new OptionsSyncInfo());
                }

                return m_Joints;
            }
            set
            {
                SetNewSyncInfo(ref m_Joints, value);
            }
        }
        public SimpleSyncInfo PipeSegments
        {
            get
            {
                if (m_PipeSegments == null)
                {
                    SetNewSyncInfo(ref m_PipeSegments, new SimpleSyncInfo());
                }

                return m_PipeSegments;
            }
            set
            {
                SetNewSyncInfo(ref m_PipeSegments, value);
            }
        }
        public SimpleSyncInfo WeldGaps
        {
            get
            {
                if (m_WeldGaps == null)
                {
                    SetNewSyncInfo(ref m_WeldGaps, new SimpleSyncInfo());
                }

                return m_WeldGaps;
            }
            set
            {
                SetNewSyncInfo(ref m_WeldGaps, value);
            }
        }
        public SimpleSyncInfo WeldDots
        {
            get
            {
                if (m_WeldDots == null)
                {
                    SetNewSyncInfo(ref m_WeldDots, new SimpleSyncInfo());
                }

                return m_WeldDots;
            }
            set
            {
                SetNewSyncInfo(ref m_WeldDots, value);
            }
        }
        public SimpleSyncInfo WaferBolts
        {
            get
            {
                if (m_WaferBolts == null)
                {
                    SetNewSyncInfo(ref m_WaferBolts, new SimpleSyncInfo());
                }

                return m_WaferBolts;
            }
            set
            {
                SetNewSyncInfo(ref m_WaferBolts, value);
            }
        }

        /// <summary>
        /// Only raises Changed; no child is reset.
        /// </summary>
        public void Clear()
        {
            RaiseChangedEvent();
        }

        private void RaiseChangedEvent()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        private void OnClassInfo_Changed(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Moves the forwarding handler from the outgoing child to the incoming one. A null value
        /// clears the field until the next getter call recreates it. Re-assigning the held instance
        /// ends with one subscription.
        /// </summary>
        private void SetNewSyncInfo(ref OptionsSyncInfo prevItem, OptionsSyncInfo newValue)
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
        /// Overload for the four SimpleSyncInfo fields, since a ref argument must match the field
        /// type exactly.
        /// </summary>
        private void SetNewSyncInfo(ref SimpleSyncInfo prevItem, SimpleSyncInfo newValue)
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
        /// Re-raises any child's change with this object as sender.
        /// </summary>
        private void OnSyncInfo_ValueChanged(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
