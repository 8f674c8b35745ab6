/*
 * Single on/off sync flag that raises Changed only when the assigned value differs from the stored
 * one.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class SimpleSyncInfo : ISyncInfo
    {
        bool m_synchronise;
        public event EventHandler Changed;

        public bool Synchronize
        {
            get { return m_synchronise; }
            set
            {
                if (m_synchronise != value)
                {
                    m_synchronise = value;
                    if (Changed != null)
                    {
                        Changed(this, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
