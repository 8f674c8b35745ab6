/*
 * Holds which class settings are synchronized: classes, properties, symbols and lines, annotations
 * and tags. Symbols and lines and annotations use the block-option type. Each child is created on
 * first read and attached through SetNewSyncInfo, which moves this object's forwarding handler
 * from the old instance to the new one, so any change below surfaces as this object's Changed. The
 * nested ClassSyncInfo keeps a per-class form, with a plain ClassAttributes flag in place of a
 * classes option, and can turn everything on from its constructor. It also copies another
 * instance's settings, raising one Changed at the end.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class PidClassesSyncInfo : ISyncInfo
    {
        private OptionsSyncInfo m_classes;
        private OptionsSyncInfo m_properties;
        private BlockOptionsSyncInfo m_symbolsAndLines;
        private BlockOptionsSyncInfo m_annotations;
        private OptionsSyncInfo m_tags;

        public PidClassesSyncInfo()
        {
        }

        public event EventHandler Changed;

        /// <summary>
        /// Excluded from XML because it is derived from the five children in order. Evaluation
        /// stops at the first child that synchronizes, so getters after it do not run and their
        /// fields can remain null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return Classes.Synchronize || Properties.Synchronize ||
                    SymbolsAndLines.Synchronize || Annotations.Synchronize || Tags.Synchronize;
            }
        }

        /// <summary>
        /// Lazy getter: a null field gets a new default, subscribed through SetNewSyncInfo, so a
        /// setter given null only defers creation to the next read. The other four properties
        /// follow the same pattern.
        /// </summary>
        public OptionsSyncInfo Classes
        {
            get
            {
                if (m_classes == null)
                {
                    SetNewSyncInfo(ref m_classes, new OptionsSyncInfo());
                }

                return m_classes;
            }
            set
            {
                SetNewSyncInfo(ref m_classes, value);
            }
        }

        public OptionsSyncInfo Properties
        {
            get
            {
                if (m_properties == null)
                {
                    SetNewSyncInfo(ref m_properties, new OptionsSyncInfo());
                }

                return m_properties;
            }
            set
            {
                SetNewSyncInfo(ref m_properties, value);
            }
        }

        public BlockOptionsSyncInfo Annotations
        {
            get
            {
                if (m_annotations == null)
                {
                    SetNewSyncInfo(ref m_annotations, new BlockOptionsSyncInfo());
                }

                return m_annotations;
            }
            set
            {
                SetNewSyncInfo(ref m_annotations, value);
            }
        }

        /// <summary>
        /// Backed by m_symbolsAndLines. The nested ClassSyncInfo exposes the same kind of setting
        /// under the name SymbolsLines, so the two types do not share a property name for it.
        /// </summary>
        public BlockOptionsSyncInfo SymbolsAndLines
        {
            get
            {
                if (m_symbolsAndLines == null)
                {
                    SetNewSyncInfo(ref m_symbolsAndLines, new BlockOptionsSyncInfo());
                }

                return m_symbolsAndLines;
            }
            set
            {
                SetNewSyncInfo(ref m_symbolsAndLines, value);
            }
        }

        public OptionsSyncInfo Tags
        {
            get
            {
                if (m_tags == null)
                {
                    SetNewSyncInfo(ref m_tags, new OptionsSyncInfo());
                }

                return m_tags;
            }
            set
            {
                SetNewSyncInfo(ref m_tags, value);
            }
        }

        /// <summary>
        /// Only raises Changed; every child keeps its current settings.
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
        /// Unsubscribes the forwarding handler from the outgoing child before storing and
        /// subscribing the new one, so replaced objects stop raising this object's Changed.
        /// Re-assigning the same instance ends with one subscription, and the swap itself raises no
        /// event.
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
        /// Block-option overload, required because a ref argument must match the field's type
        /// exactly.
        /// </summary>
        private void SetNewSyncInfo(ref BlockOptionsSyncInfo prevItem, BlockOptionsSyncInfo newValue)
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

        /// <summary>
        /// Per-class settings. ClassAttributes is a plain bool with its own change check, and
        /// symbols and lines are exposed as SymbolsLines.
        /// </summary>
        public class ClassSyncInfo : ISyncInfo
        {
            private bool m_classAttributes;
            private OptionsSyncInfo m_properties;
            private BlockOptionsSyncInfo m_symbolsAndLines;
            private BlockOptionsSyncInfo m_annotations;
            private OptionsSyncInfo m_tags;

            public ClassSyncInfo()
            {
            }

            /// <summary>
            /// With syncEverything, sets ClassAttributes and calls SynchronizeAll on the four
            /// children, each created by its getter. No event leaves the object, since no handler
            /// can be attached before construction ends.
            /// </summary>
            public ClassSyncInfo(bool syncEverything)
            {
                if (syncEverything)
                {
                    ClassAttributes = true;
                    Properties.SynchronizeAll();
                    SymbolsLines.SynchronizeAll();
                    Annotations.SynchronizeAll();
                    Tags.SynchronizeAll();
                }
            }
            public event EventHandler Changed;

            /// <summary>
            /// Virtual. Tests ClassAttributes first, then the children in order, stopping at the
            /// first true one.
            /// </summary>
            public virtual bool Synchronize
            {
                get
                {
                    return ClassAttributes || Properties.Synchronize ||
                        SymbolsLines.Synchronize || Annotations.Synchronize ||
                        Tags.Synchronize;
                }
            }

            public bool ClassAttributes
            {
                get
                {
                    return m_classAttributes;
                }

                // Changed fires only on an actual flip; assigning the current value is silent.
                set
                {
                    if (m_classAttributes != value)
                    {
                        m_classAttributes = value;
                        if (Changed != null)
                        {
                            Changed(this, EventArgs.Empty);
                        }
                    }
                }
            }

            /// <summary>
            /// Lazy creation as in the outer class. Annotations, SymbolsLines and Tags below do the
            /// same for their own fields.
            /// </summary>
            public OptionsSyncInfo Properties
            {
                get
                {
                    if (m_properties == null)
                    {
                        SetNewSyncInfo(ref m_properties, new OptionsSyncInfo());
                    }

                    return m_properties;
                }
                set
                {
                    SetNewSyncInfo(ref m_properties, value);
                }
            }

            public BlockOptionsSyncInfo Annotations
            {
                get
                {
                    if (m_annotations == null)
                    {
                        SetNewSyncInfo(ref m_annotations, new BlockOptionsSyncInfo());
                    }

                    return m_annotations;
                }

                set
                {
                    SetNewSyncInfo(ref m_annotations, value);
                }
            }

            public BlockOptionsSyncInfo SymbolsLines
            {
                get
                {
                    if (m_symbolsAndLines == null)
                    {
                        SetNewSyncInfo(ref m_symbolsAndLines, new BlockOptionsSyncInfo());
                    }

                    return m_symbolsAndLines;
                }
                set
                {
                    SetNewSyncInfo(ref m_symbolsAndLines, value);
                }
            }

            public OptionsSyncInfo Tags
            {
                get
                {
                    if (m_tags == null)
                    {
                        SetNewSyncInfo(ref m_tags, new OptionsSyncInfo());
                    }

                    return m_tags;
                }

                set
                {
                    SetNewSyncInfo(ref m_tags, value);
                }
            }

            /// <summary>
            /// Copies another instance's settings into this one's existing children, keeping the
            /// subscriptions made by SetNewSyncInfo. A null argument does nothing.
            /// </summary>
            public void CopyValuesFrom(PidClassesSyncInfo.ClassSyncInfo clsInfo)
            {
                if (clsInfo != null)
                {
                    bool isChanged = false;
                    if (ClassAttributes != clsInfo.ClassAttributes)
                    {
                        // Set on the field directly, so the setter's own Changed does not fire
                        // ahead of the single notification at the end.
                        m_classAttributes = clsInfo.ClassAttributes;
                        isChanged = true;
                    }

                    // isChanged is set whenever this comparison reports the two objects as
                    // different, whether or not any copied flag actually differs.
                    if (Properties != clsInfo.Properties)
                    {
                        Properties.AddMissingItems = clsInfo.Properties.AddMissingItems;
                        Properties.RemoveItemsNotInSource = clsInfo.Properties.RemoveItemsNotInSource;
                        Properties.OverwriteExistingItems = clsInfo.Properties.OverwriteExistingItems;
                        isChanged = true;
                    }

                    if (SymbolsLines != clsInfo.SymbolsLines)
                    {
                        SymbolsLines.AddMissingItems = clsInfo.SymbolsLines.AddMissingItems;
                        SymbolsLines.RemoveItemsNotInSource = clsInfo.SymbolsLines.RemoveItemsNotInSource;
                        SymbolsLines.OverwriteExistingItems = clsInfo.SymbolsLines.OverwriteExistingItems;
                        // Both block-option sections also copy OverwriteBlocks, while the plain
                        // option sections copy only the three item flags.
                        SymbolsLines.OverwriteBlocks = clsInfo.SymbolsLines.OverwriteBlocks;
                        isChanged = true;
                    }

                    if (Annotations != clsInfo.Annotations)
                    {
                        Annotations.AddMissingItems = clsInfo.Annotations.AddMissingItems;
                        Annotations.RemoveItemsNotInSource = clsInfo.Annotations.RemoveItemsNotInSource;
                        Annotations.OverwriteExistingItems = clsInfo.Annotations.OverwriteExistingItems;
                        Annotations.OverwriteBlocks = clsInfo.Annotations.OverwriteBlocks;
                        isChanged = true;
                    }

                    if (Tags != clsInfo.Tags)
                    {
                        Tags.AddMissingItems = clsInfo.Tags.AddMissingItems;
                        Tags.RemoveItemsNotInSource = clsInfo.Tags.RemoveItemsNotInSource;
                        Tags.OverwriteExistingItems = clsInfo.Tags.OverwriteExistingItems;
                        isChanged = true;
                    }

                    // One Changed per copy, and none when every comparison found no difference.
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
            /// <summary>
            /// Block-option overload of the same swap, for the SymbolsLines and Annotations fields.
            /// </summary>
            private void SetNewSyncInfo(ref BlockOptionsSyncInfo prevItem, BlockOptionsSyncInfo newValue)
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
            /// Forwards child changes with this ClassSyncInfo as sender.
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
