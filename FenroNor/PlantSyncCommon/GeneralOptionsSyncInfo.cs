/*
 * Extends the base sync options with LayerAndColor and CurrentSchemes flags. Each flag raises
 * Changed only when its value actually changes. Both are included in Synchronize, Equals and
 * SynchronizeAll.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public class GeneralOptionsSyncInfo : OptionsSyncInfo
    {
        private bool m_SyncLayerandColor;
        private bool m_SyncCurrentSchemes;
        
        [XmlIgnore]
        public override bool Synchronize
        {
            get
            {
                // Any one of the two extra flags or the three base flags makes this true.
                return LayerAndColor || CurrentSchemes || base.Synchronize;
            }
        }
        
        
        public bool LayerAndColor
        {
            get
            {
                return m_SyncLayerandColor;
            }
            set
            {
                if (m_SyncLayerandColor != value)
                {
                    m_SyncLayerandColor = value;
                    RaiseChangedEvent();
                }
            }
        }

        public bool CurrentSchemes
        {
            get
            {
                return m_SyncCurrentSchemes;
            }
            set
            {
                if (m_SyncCurrentSchemes != value)
                {
                    m_SyncCurrentSchemes = value;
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

            GeneralOptionsSyncInfo gosinfo = (GeneralOptionsSyncInfo)obj;

            // Equal only when both objects share the exact runtime type and all five flags match.
            return (base.Equals(obj)) &&
                    (LayerAndColor == gosinfo.LayerAndColor) &&
                    (CurrentSchemes == gosinfo.CurrentSchemes);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// The base raises at most one Changed for its three flags; each of the two setters below
        /// can add one more, so up to three events per call.
        /// </summary>
        public override void SynchronizeAll()
        {
            base.SynchronizeAll();
            LayerAndColor = true;
            CurrentSchemes = true;
        }
    }
}
