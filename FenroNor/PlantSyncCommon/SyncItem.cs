/*
 * Models the preview tree for synchronization. A SyncItem carries named fields with actual and new
 * values and can hold child items, while each SyncItemField can hold sub-fields. Status is stored
 * per node but read as a derived value: a node whose own status is NotModified reports Modified
 * when any field, sub-field or child below it reports otherwise. HasWarnings likewise looks
 * through the whole subtree. Fields are created only through the AddField family on SyncItem and
 * AddSubField on a field, which set the status either from the values or from the method chosen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace FenroNor.PlantSyncCommon
{
    #region SyncItemField class
    public class SyncItemField
    {
        private string m_name;
        private string m_actualValue;
        private string m_newValue;
        private SyncStatus m_status;
        private bool m_checked;
        private object m_tag;
        private bool m_disabledFromPresnc;
        private bool m_hasCheckBox=true;

        List<SyncItemField> m_subFields = new List<SyncItemField>();

        private string m_warning;
        private string m_remark;

        /// <summary>
        /// The constructor is internal, so code outside this assembly creates fields only through
        /// SyncItem and AddSubField. New fields start checked.
        /// </summary>
        internal SyncItemField(string name, string actualValue, string newValue, SyncStatus status)
        {
            m_name = name;
            m_actualValue = actualValue;
            m_newValue = newValue;
            m_status = status;
            m_checked = true;
        }

        #region Public methods

        public ReadOnlyCollection<SyncItemField> SubFields
        {
            get { return m_subFields.AsReadOnly();}
        }

        public string Name 
        { 
            get { return m_name; } 
            set { m_name = value; } 
        }

        public string ActualValue 
        { 
            get { return m_actualValue; } 
            set { m_actualValue = value; } 
        }

        public string NewValue 
        { 
            get { return m_newValue; } 
            set { m_newValue = value; } 
        }

        public SyncStatus Status
        {
            get
            {
                // The field's own status wins unless it is NotModified. In that case any changed
                // sub-field turns the result into Modified, at any depth, since sub-fields apply
                // the same rule. Example: a NotModified field with one New sub-field reads
                // Modified, not New.
                if (m_status == SyncStatus.NotModified)
                {
                    foreach (SyncItemField item in m_subFields)
                        if (item.Status != SyncStatus.NotModified)
                            return SyncStatus.Modified;
                }
                    return m_status;
            }
            set { m_status = value; } 
        }

        public bool Checked 
        { 
            get { return m_checked; } 
            set { m_checked = value; } 
        }

        public bool DisabledFromPresnc
        {
            get { return m_disabledFromPresnc; }
            set { m_disabledFromPresnc = value; }
        }

        public bool HasCheckBox
        {
            get { return m_hasCheckBox; }
            set { m_hasCheckBox = value; }
        }

        public bool HasWarnings
        {
            get
            {
                // A non-empty warning on this field or on any sub-field at any depth counts; an
                // empty string counts as none.
                if(!string.IsNullOrEmpty(m_warning))
                    return true;

                foreach(SyncItemField sif in m_subFields)
                {
                    if(sif.HasWarnings)
                        return true;
                }
                return false;
            }
        }

        public object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public string Warning
        {
            get { return m_warning; }
            set { m_warning = value; }
        }

        public string Remark
        {
            get { return m_remark; }
            set { m_remark = value; }
        }

        #region methods

        /// <summary>
        /// Returns the new sub-field so callers can attach further sub-fields to it or set a
        /// warning on it.
        /// </summary>
        public SyncItemField AddSubField(string name, string actualValue, string newValue, SyncStatus status)
        {
            SyncItemField fieldItem = new SyncItemField(name, actualValue, newValue, status);
            m_subFields.Add(fieldItem);
            return fieldItem;
        }

        public SyncItemField AddSubField(string name, string actualValue, string newValue, SyncStatus status, object tag)
        {
            SyncItemField fieldItem = new SyncItemField(name, actualValue, newValue, status) {Tag = tag};
            m_subFields.Add(fieldItem);
            return fieldItem;
        }

        #endregion

        #endregion
    }
    #endregion

    #region SyncItem class
    /// <summary>
    /// This class describes an item for certain category i.e Plant Line properties
    /// </summary>
    public class SyncItem
    {
        #region ** fields **

        object m_tag;
        /// <summary>
        /// Children and the parent link form the tree; AddChild sets both sides.
        /// </summary>
        protected List<SyncItem> m_children = new List<SyncItem>();
        SyncItem m_parentItem;
        protected SyncStatus m_status;
        private bool m_disabledFromPresnc;
        private bool m_hasCheckBox=true;

        /// <summary>
        /// List of items fields
        /// </summary>
        protected List<SyncItemField> m_fields = new List<SyncItemField>();
        private string m_name;
        private string m_warning;
        private string m_remark;
        protected SyncItemType m_type;

        #endregion

        #region ** Constructors **

        /// <summary>
        /// Constructors without these arguments default to NotModified status, Generic type and a
        /// null tag.
        /// </summary>
        public SyncItem(string name)
            : this(SyncStatus.NotModified, name, SyncItemType.Generic, null)
        {
        }
        public SyncItem(SyncStatus status, string name)
            : this(status, name, SyncItemType.Generic, null)
        {
        }
        
        public SyncItem(string name, SyncItemType type)
            : this(SyncStatus.NotModified, name, type, null)
        {
        }
        
        public SyncItem(SyncStatus status, string name, SyncItemType type)
            : this(status, name, type, null)
        {
        }

        public SyncItem(SyncStatus status, string name, SyncItemType type, object tag)
        {
            m_status = status;
            m_name = name;
            m_type = type;
            m_tag = tag;
        }
        #endregion
        
        #region ** public methods **
        public System.Collections.ObjectModel.ReadOnlyCollection<SyncItem> Items
        {
            get { 
                return m_children.AsReadOnly();
            }
        }

        public void AddChild(SyncItem item)
        {
            item.ParentItem = this;
            m_children.Add(item);
        }

        /// <summary>
        /// Recursive method to count the items to be changed (or children too)
        /// </summary>
        public int GetChangesCount()
        {
            // Counts every descendant, whatever its status. Example: two children, one of which
            // has three children, give 2 + 3 = 5.
            int cnt = m_children.Count;
            foreach (SyncItem item in m_children)
            {
                cnt += item.GetChangesCount();
            }
            return cnt;
        }

        public object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public SyncItem ParentItem
        {
            get { return m_parentItem; }
            set 
            {
                m_parentItem = value; 
            }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public SyncItemType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// Computed on every read by walking the fields and then the children recursively, so the
        /// cost grows with the subtree. Example: a NotModified item whose child was created with
        /// status New reads Modified.
        /// </summary>
        public SyncStatus Status
        {
            get 
            {
                // if item was not modified directly
                if (m_status == SyncStatus.NotModified)
                {
                    // ... maybe fields changed status
                    foreach (SyncItemField item in Fields)
                    {
                        if (item.Status != SyncStatus.NotModified)
                            return SyncStatus.Modified;
                    }

                    // ... maybe children changed status
                    foreach (SyncItem item in Items)
                    {
                        if (item.Status != SyncStatus.NotModified)
                            return SyncStatus.Modified;
                    }
                }
                return m_status;
            }
            // The setter changes only the item's own status. An item set to NotModified still
            // reads Modified while a field or child is changed.
            set 
            { 
                m_status = value; 
            }
        }

        public bool DisabledFromPresnc 
        {
            get { return m_disabledFromPresnc; }
            set { m_disabledFromPresnc = value; }
        }

        public bool HasCheckBox
        {
            get { return m_hasCheckBox; }
            set { m_hasCheckBox = value; }
        }

        public bool HasWarnings
        {
            get
            {
                // Checks this item's warning first, then each field including its sub-fields, then
                // each child recursively.
                if(!string.IsNullOrEmpty(m_warning))
                    return true;

                foreach(SyncItemField sif in Fields)
                {
                    if(sif.HasWarnings)
                        return true;
                }

                foreach(SyncItem si in Items)
                {
                    if(si.HasWarnings)
                        return true;
                }
                return false;
            }
        }
        
        public System.Collections.ObjectModel.ReadOnlyCollection<SyncItemField> Fields
        {
            get {
                return m_fields.AsReadOnly();
            }
        }

        public string Warning
        {
            get { return m_warning; }
            set { m_warning = value; }
        }

        /// <summary>
        /// Check if some field has defined status
        /// </summary>
        /// <param name="status">Field status to be checked</param>
        /// <returns>True if there are any field with defined status</returns>
        public bool HasFieldsWithStatus(SyncStatus status)
        {
            // Only direct fields are checked, not children. Each field's Status is derived, so a
            // field with a changed sub-field matches Modified.
            foreach (SyncItemField item in m_fields)
            {
                if (item.Status == status)
                    return true;
            }
            return false;
        }

        public bool HasChanges 
        { 
            get
            {
                // Uses the derived status, so a change anywhere in the fields or children makes
                // the item count as changed; SyncCategoryBase.HasChanges relies on this.
                return (Status != SyncStatus.NotModified);
            }
        }

        public string Remark
        {
            get { return m_remark; }
            set { m_remark = value; }
        }

        public SyncItemField AddField(string attributeName, string actualValue, string newValue)
        {
            // This is a plain string comparison: equal strings or two nulls give NotModified,
            // while null against an empty string gives Modified.
            SyncStatus status = 
                actualValue != newValue ? 
                    SyncStatus.Modified : 
                    SyncStatus.NotModified;

            return AddFieldInternal(attributeName, actualValue, newValue, status, null);
        }

        public SyncItemField AddField(string attributeName, string actualValue, string newValue, SyncStatus status)
        {
            return AddFieldInternal(attributeName, actualValue, newValue, status, null);
        }

        public SyncItemField AddField(string attributeName, string actualValue, string newValue, SyncStatus status, object tag)
        {
            return AddFieldInternal(attributeName, actualValue, newValue, status, tag);
        }

        public SyncItemField AddNotModifiedField(string attributeName, string actualValue)
        {
            // The new value mirrors the actual one, so both values are equal.
            return AddFieldInternal(attributeName, actualValue, actualValue, SyncStatus.NotModified, null);
        }

        public SyncItemField AddNotModifiedField(string attributeName, string actualValue, object tag)
        {
            return AddFieldInternal(attributeName, actualValue, actualValue, SyncStatus.NotModified, tag);
        }

        public SyncItemField AddNotModifiedWarningField(string attributeName, string actualValue, object tag, string remark)
        {
            // The text goes into Warning, not Remark, so a non-empty value makes HasWarnings true
            // on the field and its item while the status stays NotModified.
            SyncItemField field = AddFieldInternal(attributeName, actualValue, actualValue, SyncStatus.NotModified, tag);
            field.Warning = remark;

            return field;
        }

        public SyncItemField AddModifiedField(string attributeName, string actualValue, string newValue)
        {
            return AddFieldInternal(attributeName, actualValue, newValue, SyncStatus.Modified, null);
        }

        public SyncItemField AddModifiedField(string attributeName, string actualValue, string newValue, object tag)
        {
            return AddFieldInternal(attributeName, actualValue, newValue, SyncStatus.Modified, tag);
        }

        public SyncItemField AddDeletedField(string attributeName, string actualValue)
        {
            // Deleted fields get a null new value; new fields, further below, get a null actual
            // value.
            return AddFieldInternal(attributeName, actualValue, null, SyncStatus.Deleted, null);
        }

        public SyncItemField AddDeletedField(string attributeName, string actualValue, object tag)
        {
            return AddFieldInternal(attributeName, actualValue, null, SyncStatus.Deleted, tag);
        }

        public SyncItemField AddNewField(string attributeName, string newValue)
        {
            return AddFieldInternal(attributeName, null, newValue, SyncStatus.New, null);
        }

        public SyncItemField AddNewField(string attributeName, string newValue, object tag)
        {
            return AddFieldInternal(attributeName, null, newValue, SyncStatus.New, tag);
        }

        public override string ToString()
        {
            // Returns the name, which may be null.
            return m_name;
        }
        #endregion

        #region ** private methods **

        private SyncItemField AddFieldInternal(string attributeName, string actualValue, string newValue, SyncStatus status, object tag)
        {
            // Fields keep the order in which they were added.
            SyncItemField field = new SyncItemField(attributeName, actualValue, newValue, status) {Tag = tag};
            m_fields.Add(field);

            return field;
        }
        #endregion

        /// <summary>
        /// Checks direct fields only and ignores children.
        /// </summary>
        private bool AreFieldsChanged()
        {
            foreach (SyncItemField item in m_fields)
            {
                if (item.Status != SyncStatus.NotModified)
                    return true;
            }
            return false;
        }

        private void OnItem_StatusChanged(object sender, EventArgs e)
        {
            // Senders that are not SyncItem objects are ignored.
            SyncItem item = sender as SyncItem;

            if(item != null)
                UpdateStatus(item.Status);
        }

        /// <summary>
        /// Reads the derived Status first, so an item already changed directly or through its
        /// fields or children is left as it is. Example: a NotModified item with unchanged fields
        /// and children, called with New, gets its own status set to Modified; called with
        /// NotModified, it stays unchanged.
        /// </summary>
        public void UpdateStatus(SyncStatus fieldChildStatus)
        {
            // if the status was already set, no need to go ahead
            SyncStatus status = Status;
            if(status != SyncStatus.NotModified)
                return;

            // propagate sub field status to parent
            if(fieldChildStatus != SyncStatus.NotModified)
                Status = SyncStatus.Modified;
        }
    }
    #endregion
}
