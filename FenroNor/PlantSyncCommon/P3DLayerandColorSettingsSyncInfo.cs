/*
 * Holds which layer-and-color settings are synchronized: a general option object and a schemes
 * option object, each created on first read. Both are attached through SetNewSyncInfo, which moves
 * this object's forwarding handler from the old instance to the new one. A change in either child
 * therefore surfaces as this object's Changed event. The nested LayerAndColorSettingsSyncInfo
 * repeats the structure and can switch everything on from its constructor. It can also copy
 * settings from another instance, raising a single Changed notification.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class P3dLayerandColorSettingsSyncInfo : ISyncInfo
    {
        private GeneralOptionsSyncInfo m_General;
        private OptionsSyncInfo m_Schemes;

        public P3dLayerandColorSettingsSyncInfo()
        {
        }

        public event EventHandler Changed;

        /// <summary>
        /// Not serialized to XML because it is derived from the two children. Schemes is checked
        /// first, so if it synchronizes, General is not read and its field may remain null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return Schemes.Synchronize || General.Synchronize;
            }
        }

        /// <summary>
        /// Never returns null: a missing field is filled with a new default that is also subscribed
        /// for change forwarding. Schemes below works the same way.
        /// </summary>
        public GeneralOptionsSyncInfo General
        {
            get
            {
                if (m_General == null)
                {
                    SetNewSyncInfo(ref m_General, new GeneralOptionsSyncInfo());
                }

                return m_General;
            }
            set
            {
                SetNewSyncInfo(ref m_General, value);
            }
        }


        public OptionsSyncInfo Schemes
        {
            get
            {
                if (m_Schemes == null)
                {
                    SetNewSyncInfo(ref m_Schemes, new OptionsSyncInfo());
                }

                return m_Schemes;
            }
            set
            {
                SetNewSyncInfo(ref m_Schemes, value);
            }
        }

        /// <summary>
        /// Only notifies listeners; neither child option object is reset.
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
        /// Unsubscribes from the old child before replacing it, so its later changes stop reaching
        /// this object, then subscribes to the new one. A null value leaves the field empty until
        /// the next getter call creates a default.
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
        /// Separate overload because a ref argument must match GeneralOptionsSyncInfo exactly.
        /// </summary>
        private void SetNewSyncInfo(ref GeneralOptionsSyncInfo prevItem, GeneralOptionsSyncInfo newValue)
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
        private void OnSyncInfo_ValueChanged(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        public class LayerAndColorSettingsSyncInfo : ISyncInfo
        {
            private OptionsSyncInfo m_Schemes;
            private GeneralOptionsSyncInfo m_General;

            public LayerAndColorSettingsSyncInfo()
            {
            }

            /// <summary>
            /// Calls SynchronizeAll on both children, creating them through the getters. No outside
            /// listener can be attached yet, so no event escapes.
            /// </summary>
            public LayerAndColorSettingsSyncInfo(bool syncEverything)
            {
                if (syncEverything)
                {
                    Schemes.SynchronizeAll();
                    General.SynchronizeAll();

                }
            }
            public event EventHandler Changed;

            /// <summary>
            /// Here General is tested before Schemes, the reverse of the outer class. With ||, only
            /// the children up to the first true one are read.
            /// </summary>
            public virtual bool Synchronize
            {
                get
                {
                    return General.Synchronize || Schemes.Synchronize;
                }
            }

            public OptionsSyncInfo Schemes
            {
                get
                {
                    if (m_Schemes == null)
                    {
                        SetNewSyncInfo(ref m_Schemes, new OptionsSyncInfo());
                    }

                    return m_Schemes;
                }

                set
                {
                    SetNewSyncInfo(ref m_Schemes, value);
                }
            }
            public GeneralOptionsSyncInfo General
            {
                get
                {
                    if (m_General == null)
                    {
                        SetNewSyncInfo(ref m_General, new GeneralOptionsSyncInfo());
                    }

                    return m_General;
                }
                set
                {
                    SetNewSyncInfo(ref m_General, value);
                }
            }

            /// <summary>
            /// Copies the other instance's settings into this one's own children, leaving the
            /// subscribed objects in place. A null argument is ignored.
            /// </summary>
            public void CopyValuesFrom(P3dLayerandColorSettingsSyncInfo.LayerAndColorSettingsSyncInfo clsInfo)
            {
                if (clsInfo != null)
                {
                    bool isChanged = false;


                    if (Schemes != clsInfo.Schemes)
                    {
                        Schemes.AddMissingItems = clsInfo.Schemes.AddMissingItems;
                        Schemes.RemoveItemsNotInSource = clsInfo.Schemes.RemoveItemsNotInSource;
                        Schemes.OverwriteExistingItems = clsInfo.Schemes.OverwriteExistingItems;
                        isChanged = true;
                    }

                    if (General != clsInfo.General)
                    {
                        // For General, only CurrentSchemes and LayerAndColor are copied. isChanged
                        // becomes true whenever the comparison above reports a difference, even if
                        // both values already match.
                        General.CurrentSchemes = clsInfo.General.CurrentSchemes;
                        General.LayerAndColor = clsInfo.General.LayerAndColor;
                        isChanged = true;
                    }

                    // Raised once after both sections, and never when neither comparison found a
                    // difference.
                    if (isChanged && Changed != null)
                    {
                        Changed(this, EventArgs.Empty);
                    }
                }
            }

            /// <summary>
            /// Handler swap for this nested instance, routing child changes to its own Changed
            /// rather than the container's.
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
            private void SetNewSyncInfo(ref GeneralOptionsSyncInfo prevItem, GeneralOptionsSyncInfo newValue)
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
            /// Re-raises child changes with this nested instance as sender.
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
