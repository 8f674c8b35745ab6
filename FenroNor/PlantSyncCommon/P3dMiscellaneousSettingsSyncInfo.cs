/*
 * Holds which miscellaneous settings are synchronized: a pipe bend default that is a simple on/off
 * option, and a spec sheets option object. Both children are created lazily by their getters and
 * attached through SetNewSyncInfo, so any change inside either is re-raised as this object's
 * Changed. The nested MiscellaneousSettingsSyncInfo mirrors that layout and can turn everything on
 * from its constructor. It can also copy another instance's settings, raising Changed once.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class P3DMiscellaneousSettingsSyncInfo : ISyncInfo
    {
        private SimpleSyncInfo m_PipeBendDefault;
        private OptionsSyncInfo m_SpecSheets;

        public P3DMiscellaneousSettingsSyncInfo()
        {
        }

        public event EventHandler Changed;

        /// <summary>
        /// Kept out of XML because it is computed from the children. Because of ||, SpecSheets is
        /// not read when PipeBendDefault already synchronizes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return PipeBendDefault.Synchronize || SpecSheets.Synchronize;
            }
        }

        /// <summary>
        /// Reading never yields null: a fresh SimpleSyncInfo is created and subscribed when the
        /// field is empty. SpecSheets below does the same with an OptionsSyncInfo.
        /// </summary>
        public SimpleSyncInfo PipeBendDefault
        {
            get
            {
                if (m_PipeBendDefault == null)
                {
                    SetNewSyncInfo(ref m_PipeBendDefault, new SimpleSyncInfo());
                }

                return m_PipeBendDefault;
            }
            set
            {
                SetNewSyncInfo(ref m_PipeBendDefault, value);
            }
        }

        public OptionsSyncInfo SpecSheets
        {
            get
            {
                if (m_SpecSheets == null)
                {
                    SetNewSyncInfo(ref m_SpecSheets, new OptionsSyncInfo());
                }

                return m_SpecSheets;
            }
            set
            {
                SetNewSyncInfo(ref m_SpecSheets, value);
            }
        }

        /// <summary>
        /// Raises Changed without touching either child.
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
        /// Detaches the forwarding handler from the replaced child, then stores the new one and
        /// attaches to it. Without the detach, a replaced object would keep firing this object's
        /// Changed.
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
        /// SimpleSyncInfo overload, needed because a ref argument must match the field's type
        /// exactly.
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
        /// Re-raises a child's change with this container as sender.
        /// </summary>
        private void OnSyncInfo_ValueChanged(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        public class MiscellaneousSettingsSyncInfo : ISyncInfo
        {
            private OptionsSyncInfo m_SpecSheets;
            private SimpleSyncInfo m_PipeBendDefault;

            public MiscellaneousSettingsSyncInfo()
            {
            }

            /// <summary>
            /// SpecSheets is switched on through SynchronizeAll, while PipeBendDefault only has its
            /// Synchronize flag set. Both getters create the objects first, and no outside handler
            /// exists yet to hear the change.
            /// </summary>
            public MiscellaneousSettingsSyncInfo(bool syncEverything)
            {
                if (syncEverything)
                {
                    SpecSheets.SynchronizeAll();
                    PipeBendDefault.Synchronize = true;

                }
            }
            public event EventHandler Changed;

            /// <summary>
            /// Virtual. PipeBendDefault is tested first and short-circuits SpecSheets.
            /// </summary>
            public virtual bool Synchronize
            {
                get
                {
                    return PipeBendDefault.Synchronize || SpecSheets.Synchronize;
                }
            }

            public OptionsSyncInfo SpecSheets
            {
                get
                {
                    if (m_SpecSheets == null)
                    {
                        SetNewSyncInfo(ref m_SpecSheets, new OptionsSyncInfo());
                    }

                    return m_SpecSheets;
                }

                set
                {
                    SetNewSyncInfo(ref m_SpecSheets, value);
                }
            }
            public SimpleSyncInfo PipeBendDefault
            {
                get
                {
                    if (m_PipeBendDefault == null)
                    {
                        SetNewSyncInfo(ref m_PipeBendDefault, new SimpleSyncInfo());
                    }

                    return m_PipeBendDefault;
                }
                set
                {
                    SetNewSyncInfo(ref m_PipeBendDefault, value);
                }
            }

            /// <summary>
            /// Copies flags into this instance's existing children instead of adopting the other's
            /// objects, so subscriptions stay intact. A null argument is ignored.
            /// </summary>
            public void CopyValuesFrom(P3DMiscellaneousSettingsSyncInfo.MiscellaneousSettingsSyncInfo clsInfo)
            {
                if (clsInfo != null)
                {
                    bool isChanged = false;
                    if (SpecSheets != clsInfo.SpecSheets)
                    {
                        SpecSheets.AddMissingItems = clsInfo.SpecSheets.AddMissingItems;
                        SpecSheets.RemoveItemsNotInSource = clsInfo.SpecSheets.RemoveItemsNotInSource;
                        SpecSheets.OverwriteExistingItems = clsInfo.SpecSheets.OverwriteExistingItems;
                        isChanged = true;
                    }
                    if (PipeBendDefault != clsInfo.PipeBendDefault)
                    {
                        // A simple option is copied through its single Synchronize flag.
                        PipeBendDefault.Synchronize = clsInfo.PipeBendDefault.Synchronize;
                        isChanged = true;
                    }
                    // One notification per copy. isChanged is set whenever a comparison reports a
                    // difference, even if the copied values were already equal.
                    if (isChanged && Changed != null)
                    {
                        Changed(this, EventArgs.Empty);
                    }
                }
            }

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
            /// Same swap for the SimpleSyncInfo field of the nested instance, attaching its own
            /// handler.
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
            /// Forwards child changes with this nested instance as sender.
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
}
