/*
 * Holds which class-level settings are synchronized: classes, properties, annotations and tags,
 * each kept as its own option object that is created on first read. Every option object is
 * attached through SetNewSyncInfo, which moves this object's handler from the old instance to the
 * new one. A change inside any option therefore surfaces as one Changed event raised with this
 * object as sender. The nested ClassSyncInfo applies the same scheme to a single class and adds a
 * plain ClassAttributes flag. It can also copy all its settings from another instance, raising one
 * Changed notification at the end.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class P3DClassesSyncInfo : ISyncInfo
    {
        private OptionsSyncInfo m_classes;
        private OptionsSyncInfo m_properties;
        private BlockOptionsSyncInfo m_annotations;
        private OptionsSyncInfo m_tags;

        public P3DClassesSyncInfo()
        {
        }

        public event EventHandler Changed;

        /// <summary>
        /// Excluded from XML serialization because it is derived from the four option objects. The
        /// || chain stops at the first true value, so when Classes already synchronizes, the later
        /// getters are not run and their fields may stay null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Synchronize
        {
            get
            {
                return Classes.Synchronize || Properties.Synchronize || Annotations.Synchronize || Tags.Synchronize;
            }
        }

        /// <summary>
        /// The getter creates and subscribes a default OptionsSyncInfo when the field is null, so
        /// callers never see null. Assigning null through the setter only defers creation to the
        /// next read. Properties, Annotations and Tags below follow the same pattern.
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
        /// Raises Changed for listeners but leaves every option object as it is.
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
        /// Swaps the option held in a field. It first detaches OnSyncInfo_ValueChanged from the
        /// previous object, so that object no longer forwards its changes here or keeps a reference
        /// to this instance, then attaches the handler to the new one. Assigning the instance
        /// already held unsubscribes and resubscribes it, leaving exactly one subscription. The
        /// swap itself raises no Changed event.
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
        /// Same swap for the block-option type, which needs its own overload because a ref argument
        /// must match the field's type exactly.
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
        /// Re-raises a child's change as this object's Changed, with this object replacing the
        /// child as sender, so listeners see the container.
        /// </summary>
        private void OnSyncInfo_ValueChanged(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Per-class form of the same settings. Unlike the outer type, it keeps ClassAttributes as
        /// a plain bool with its own change check instead of a Classes option object.
        /// </summary>
        public class ClassSyncInfo : ISyncInfo
        {
            private bool m_classAttributes;
            private OptionsSyncInfo m_properties;
            private BlockOptionsSyncInfo m_annotations;
            private OptionsSyncInfo m_tags;

            public ClassSyncInfo()
            {
            }

            /// <summary>
            /// With syncEverything, turns on ClassAttributes and calls SynchronizeAll on each
            /// option object, which the getters create on demand. No Changed escapes here, because
            /// no outside handler can be attached before the constructor returns.
            /// </summary>
            public ClassSyncInfo(bool syncEverything)
            {
                if (syncEverything)
                {
                    ClassAttributes = true;
                    Properties.SynchronizeAll();
                    Annotations.SynchronizeAll();
                    Tags.SynchronizeAll();
                }
            }
            public event EventHandler Changed;

            /// <summary>
            /// Virtual, so derived types can change the test. ClassAttributes is checked first and
            /// short-circuits the rest, leaving later children unread when it is true.
            /// </summary>
            public virtual bool Synchronize
            {
                get
                {
                    return ClassAttributes || Properties.Synchronize ||
                        Annotations.Synchronize || Tags.Synchronize;
                }
            }

            public bool ClassAttributes
            {
                get
                {
                    return m_classAttributes;
                }

                // Raises Changed only when the value actually flips, so setting true twice
                // notifies once.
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
            /// Copies another instance's settings into this one's existing option objects rather
            /// than taking over its instances, so the subscriptions made by SetNewSyncInfo stay in
            /// place. A null argument does nothing. Each section that compares as different marks
            /// the copy as changed, and a single Changed is raised at the end.
            /// </summary>
            public void CopyValuesFrom(P3DClassesSyncInfo.ClassSyncInfo clsInfo)
            {
                if (clsInfo != null)
                {
                    bool isChanged = false;
                    if (ClassAttributes != clsInfo.ClassAttributes)
                    {
                        // Written to the field, bypassing the setter, so the flag change does not
                        // raise its own event before the single one below.
                        m_classAttributes = clsInfo.ClassAttributes;
                        isChanged = true;
                    }

                    // The add, remove and overwrite flags are all copied for properties here.
                    if (Properties != clsInfo.Properties)
                    {
                        // isChanged is set whenever the comparison above reports a difference,
                        // whether or not any copied flag actually differs.
                        Properties.AddMissingItems = clsInfo.Properties.AddMissingItems;
                        Properties.RemoveItemsNotInSource = clsInfo.Properties.RemoveItemsNotInSource;
                        Properties.OverwriteExistingItems = clsInfo.Properties.OverwriteExistingItems;
                        isChanged = true;
                    }


                    if (Annotations != clsInfo.Annotations)
                    {
                        Annotations.AddMissingItems = clsInfo.Annotations.AddMissingItems;
                        Annotations.RemoveItemsNotInSource = clsInfo.Annotations.RemoveItemsNotInSource;
                        Annotations.OverwriteExistingItems = clsInfo.Annotations.OverwriteExistingItems;
                        // Annotations also copy OverwriteBlocks, which the plain option sections
                        // here do not.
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

                    // One notification for the whole copy, and none when every comparison found no
                    // difference.
                    if (isChanged && Changed != null)
                    {
                        Changed(this, EventArgs.Empty);
                    }
                }
            }
            /// <summary>
            /// Same handler swap as the outer class, but wired to this nested instance's own
            /// handler, so child changes reach its Changed event rather than the container's.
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
