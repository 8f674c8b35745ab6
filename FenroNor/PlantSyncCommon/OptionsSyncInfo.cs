/*
 * Holds three flags for syncing items (add missing, remove those absent from the source, overwrite
 * existing) and raises Changed whenever one of them changes. Derived option classes add their own
 * flags and fold them into Synchronize and Equals. They also extend SynchronizeAll after calling
 * the base. Synchronize is computed from the flags.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantSyncCommon
{
    public class OptionsSyncInfo : ISyncInfo
    {
        private bool m_addMissingItems;
        private bool m_removeItemsNotInSource;
        private bool m_overwriteExistingItems;

        public OptionsSyncInfo()
        {
        }

        public virtual event EventHandler Changed;

        /// <summary>
        /// Read-only and derived from the flags, so it is kept out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public virtual bool Synchronize
        {
            get
            {
                return m_addMissingItems || m_removeItemsNotInSource || m_overwriteExistingItems;
            }
        }

        public bool AddMissingItems
        {
            get
            {
                return m_addMissingItems;
            }
            set
            {
                // The event fires only on an actual change; assigning the current value raises
                // nothing.
                if (m_addMissingItems != value)
                {
                    m_addMissingItems = value;
                    RaiseChangedEvent();
                }
            }
        }

        public bool RemoveItemsNotInSource
        {
            get
            {
                return m_removeItemsNotInSource;
            }
            set
            {
                if (m_removeItemsNotInSource != value)
                {
                    m_removeItemsNotInSource = value;
                    RaiseChangedEvent();
                }
            }
        }

        public bool OverwriteExistingItems
        {
            get
            {
                return m_overwriteExistingItems;
            }
            set
            {
                if (m_overwriteExistingItems != value)
                {
                    m_overwriteExistingItems = value;
                    RaiseChangedEvent();
                }
            }
        }

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so a base instance never equals a derived one
            // with the same three flags.
            if (obj == null || !(GetType().Equals(obj.GetType())))
            {
                return false;
            }

            OptionsSyncInfo osinfo = (OptionsSyncInfo)obj;

            return (osinfo.AddMissingItems == AddMissingItems) &&
                    (osinfo.RemoveItemsNotInSource == RemoveItemsNotInSource) &&
                    (osinfo.OverwriteExistingItems == OverwriteExistingItems);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Writes the fields directly rather than through the setters so that turning on several
        /// flags raises Changed once, e.g. all three off gives one event and all three already on
        /// gives none.
        /// </summary>
        public virtual void SynchronizeAll()
        {
            bool valueChanged = false;
            if(!m_addMissingItems)
            {
                m_addMissingItems = true;
                valueChanged = true;
            }

            if (!m_removeItemsNotInSource)
            {
                m_removeItemsNotInSource = true;
                valueChanged = true;
            }

            if (!m_overwriteExistingItems)
            {
                m_overwriteExistingItems = true;
                valueChanged = true;
            }

            if (valueChanged && Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Field-like events can only be invoked in the declaring class, so derived setters raise
        /// Changed through this method.
        /// </summary>
        protected void RaiseChangedEvent()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
