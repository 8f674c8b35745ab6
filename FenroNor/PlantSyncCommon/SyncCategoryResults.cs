using System;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// NothingToSync means no preview item reported a change, so the synchronization itself was not
    /// run. NoSync is the start state of a project result before any category reported.
    /// </summary>
    public enum SyncResultType
    {
        NoSync,
        Success,
        NothingToSync,
        Error
    }

    /// <summary>
    /// SyncCategoryBase.Synchronize sets Exception and ResultDescription only for Error results;
    /// they stay null otherwise.
    /// </summary>
    public class CategorySyncResult
    {
        #region Properties

        private SyncResultType m_resultType;
        private string m_resultDescription;
        private Exception m_exception;
        private string m_categoryName;

        #region Public methods

        public string ResultDescription
        {
            get { return m_resultDescription;}
            set { m_resultDescription = value;}
        }

        public SyncResultType ResultType
        {
            get { return m_resultType; }
            set { m_resultType = value; }
        }

        public Exception Exception
        {
            get { return m_exception; }
            set { m_exception = value; }
        }

        public string CategoryName
        {
            get { return m_categoryName; }
            set { m_categoryName = value; }
        }
        #endregion
        #endregion
    }
}
