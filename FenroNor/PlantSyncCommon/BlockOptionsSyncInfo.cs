/*
 * Adds an OverwriteBlocks flag to the base add, remove and overwrite options, and counts it in
 * Synchronize, equality and SynchronizeAll.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
   public class BlockOptionsSyncInfo : OptionsSyncInfo
    {
        private bool m_overwriteBlocks;

        [XmlIgnore]
        public override bool Synchronize
        {
            get
            {
                // True when blocks are to be overwritten, even if every base flag is off.
                return OverwriteBlocks || base.Synchronize;
            }
        }

        public bool OverwriteBlocks
        {
            get
            {
                return m_overwriteBlocks;
            }
            set
            {
                if (m_overwriteBlocks != value)
                {
                    m_overwriteBlocks = value;
                    RaiseChangedEvent();
                }
            }
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null || !(GetType().Equals(obj.GetType())))
            {
                return false;
            }

            BlockOptionsSyncInfo bosinfo = (BlockOptionsSyncInfo)obj;

            // base.Equals repeats the exact-type check and compares the three base flags.
            return (base.Equals(obj)) && (OverwriteBlocks == bosinfo.OverwriteBlocks);                    
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void SynchronizeAll()
        {
            base.SynchronizeAll();
            // Set through the property, so a change raises Changed again after the single event
            // from the base; one call can raise up to two events.
            OverwriteBlocks = true;
        }
    }
}
