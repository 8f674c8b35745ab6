/*
 * Holds three flags that pick which line settings take part in a sync, and raises Changed only
 * when one of them really changes value; Synchronize reports whether any of them is set.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class LineSettingsSyncInfo : ISyncInfo
    {
        private bool m_lineCrossingStyle;
        private bool m_manualGapSymbol;
        private bool m_standoffDistance;

        public LineSettingsSyncInfo()
        {
        }

        public event EventHandler Changed;

        /// <summary>
        /// True as soon as any one flag is set; with all three false it is false, so no line
        /// settings are synchronized.
        /// </summary>
        public bool Synchronize
        {
            get 
            {
                return m_lineCrossingStyle || m_manualGapSymbol || m_standoffDistance;                
            }
        }

        public bool LineCrossingStyle
        {
            get { return m_lineCrossingStyle; }
            set
            {
                // Guard so that assigning the current value raises no event; only a real change
                // notifies listeners.
                if (m_lineCrossingStyle != value)
                {
                    m_lineCrossingStyle = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool ManualGapSymbol
        {
            get { return m_manualGapSymbol; }
            set
            {
                if (m_manualGapSymbol != value)
                {
                    m_manualGapSymbol = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        public bool StandoffDistance
        {
            get { return m_standoffDistance; }
            set
            {
                if (m_standoffDistance != value)
                {
                    m_standoffDistance = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        /// <summary>
        /// Shared by all three setters so they notify the same way, with this object as sender and
        /// no extra data.
        /// </summary>
        private void RaiseValueChangedEvent()
        {
            // Changed is null while nobody has subscribed, so the check avoids calling a null
            // delegate.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

     
}
