/*
 * Result types for a plant sync, plus its exception type. Before a sync, PresyncResultItem nodes
 * form a tree per target project, held by ProjectPresyncResult. A node tied to a SyncCategoryBase
 * reports that category's state. A node without one acts as a group and sums up its children
 * recursively. After a sync, ProjectSyncResult collects one CategorySyncResult per category and
 * raises its overall ResultType as results are added.
 */
using System;
using System.Collections.Generic;

namespace FenroNor.PlantSyncCommon
{
    [Serializable]
    public class PlantSyncException : Exception
    {
        public PlantSyncException() : base() { }

        public PlantSyncException(string message) : base(message) { }

        public PlantSyncException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Serialization constructor, which a [Serializable] exception needs so it can be rebuilt
        /// when deserialized.
        /// </summary>
        protected PlantSyncException(System.Runtime.Serialization.SerializationInfo info,
              System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

    }

    /// <summary>
    /// Tree node for presync results: with a category it is a leaf, and without one it is a group
    /// over its children.
    /// </summary>
    public class PresyncResultItem
    {
        private SyncCategoryBase m_syncCategoryBase;
        /// <summary>
        /// AddChild only appends here, with no null or duplicate check, and Children hands out a
        /// read-only view.
        /// </summary>
        private List<PresyncResultItem> m_children = new List<PresyncResultItem>();
        private readonly string m_displayName;

        public PresyncResultItem(string displayName, SyncCategoryBase syncCategoryBase = null)
        {
            m_displayName = displayName;
            m_syncCategoryBase = syncCategoryBase;
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<PresyncResultItem> Children
        {
            get
            {
                return m_children.AsReadOnly();
            }
        }

        public string DisplayName
        {
            get { return m_displayName; }
        }

        public SyncCategoryBase SyncCategoryBase
        {
            get { return m_syncCategoryBase; }
        }

        public bool HasChanges
        {
            get
            {
                // A set category wins, so any children are ignored; a group with no children gives
                // false.
                if (m_syncCategoryBase != null)
                {
                    return m_syncCategoryBase.HasChanges;
                }
               
                foreach (PresyncResultItem presyncResultChild in m_children)
                {
                    if (presyncResultChild.HasChanges)
                        return true;
                }
                return false;
            }
        }

        public bool HasWarnings
        {
            get
            {
                if (m_syncCategoryBase != null)
                    return m_syncCategoryBase.HasWarnings;

                foreach (PresyncResultItem prsyncItem in m_children)
                {
                    if (prsyncItem.HasWarnings)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only a node with a category can be in error; a group reports false even when a child is
        /// in error.
        /// </summary>
        public bool IsErrorState { get { return (m_syncCategoryBase != null && m_syncCategoryBase.IsException);} }

        public string ErrorDescription
        {
            get
            {
                if (m_syncCategoryBase != null)
                    return m_syncCategoryBase.ExceptionMessage;

                return string.Empty;
            }
        }

        public void AddChild(PresyncResultItem child)
        {
            m_children.Add(child);
        }
    }
    
    /// <summary>
    /// Built either from a list of results or from an error text; the error constructor leaves the
    /// list null.
    /// </summary>
    public class ProjectPresyncResult
    {
        private readonly string m_errorDescription;
        private readonly string m_tgtProjectName;
        private List<PresyncResultItem> m_presyncResultItems;

        public ProjectPresyncResult(string tgtProjectName, List<PresyncResultItem> results)
        {
            m_tgtProjectName = tgtProjectName;
            m_presyncResultItems = results;
        }

        public ProjectPresyncResult(string tgtProjectName, string errorDescription)
        {
            m_tgtProjectName = tgtProjectName;
            m_errorDescription = errorDescription;
        }

        public string TargetProjectName
        {
            get { return m_tgtProjectName; }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<PresyncResultItem> PresyncResultItems
        {
            get
            {
                // A null list gives an empty collection, so callers can loop over it without a
                // null check.
                if (m_presyncResultItems != null)
                    return m_presyncResultItems.AsReadOnly();

                return new System.Collections.ObjectModel.ReadOnlyCollection<PresyncResultItem>(new List<PresyncResultItem>());
            }
        }

        public bool IsErrorState
        {
            get
            {
                // Error state depends only on the text; passing null or "" to the error
                // constructor gives a result that is not in error.
                return !String.IsNullOrEmpty(m_errorDescription);
            }
        }

        public bool HasChanges
        {
            get
            {
                // In error state the list is null, so both this and HasWarnings return false.
                if (m_presyncResultItems != null)
                {
                    foreach (PresyncResultItem prsyncItem in m_presyncResultItems)
                    {
                        if (prsyncItem.HasChanges)
                            return true;
                    }
                }
                return false;
            }
        }

        public bool HasWarnings
        {
            get
            {
                if (m_presyncResultItems != null)
                {
                    foreach (PresyncResultItem prsyncItem in m_presyncResultItems)
                    {
                        if (prsyncItem.HasWarnings)
                            return true;
                    }
                }
                return false;
            }
        }

        public string ErrorDescription
        {
            get { return m_errorDescription; }
        }
    }

    public class ProjectSyncResult
    {
        private readonly string m_tgtProjectName = String.Empty;
        private SyncResultType m_resultType;
        private List<CategorySyncResult> m_categoriesResults = new List<CategorySyncResult>();
        private Exception m_error;

        public ProjectSyncResult(string targetProjectName)
        {
            // Overwrites the empty default, so a null argument gives a null name.
            m_tgtProjectName = targetProjectName;
        }

        public string TargetProjectName
        {
            get
            {
                return m_tgtProjectName;
            }
        }

        public SyncResultType ResultType
        {
            get
            {
                return m_resultType;
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<CategorySyncResult> CategoriesResults
        {
            get
            {
                return m_categoriesResults.AsReadOnly();
            }
        }

        public Exception Exception
        {
            get { return m_error; }
        }

        /// <summary>
        /// Escalation: Error always wins and sticks, and Success only replaces NoSync. Example:
        /// starting from NoSync, adding Success, Error, Success gives Success, then Error, then
        /// still Error. A result that is neither Error nor Success leaves the type unchanged.
        /// </summary>
        public void AddCategorySyncResult(CategorySyncResult categoryResult)
        {
            m_categoriesResults.Add(categoryResult);

            if (categoryResult.ResultType == SyncResultType.Error)
            {
                m_resultType = SyncResultType.Error;
            }
            else if (categoryResult.ResultType == SyncResultType.Success && m_resultType == SyncResultType.NoSync)
            {
                m_resultType = SyncResultType.Success;
            }
        }

        /// <summary>
        /// Forces Error. A later AddCategorySyncResult can't clear it, because Success only
        /// replaces NoSync.
        /// </summary>
        public void SetErrorState(Exception error)
        {
            m_error = error;
            m_resultType = SyncResultType.Error;
        }
    }
}
