/*
 * Defines the common run of a synchronization category. Presync calls the derived PresyncInternal
 * once, announces the category name through StatusEvent, and stores any exception instead of
 * throwing it. Synchronize then calls SynchronizeInternal only when some item in m_items reports
 * changes. It returns a CategorySyncResult typed Success, NothingToSync or Error, or null once
 * presync has failed. Categories are kept in a collection keyed by their runtime type, and a
 * presync cancel arrives as PreSyncCacelException, which Presync records like any other failure.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using Autodesk.AutoCAD.DatabaseServices;
using log4net;

namespace FenroNor.PlantSyncCommon
{
    #region StatusEventArgs class
    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(string status, bool isDetailMessage)
        {
            CurrentStatus = status;
            IsDetailStatus = isDetailMessage;
        }

        #region ** properties **

        public string CurrentStatus
        {
            get; private set;
        }

        public bool IsDetailStatus
        {
            get; private set;
        }

        #endregion
    }
    #endregion

    #region CategoriesCollection
    public class CategoriesCollection : System.Collections.ObjectModel.KeyedCollection<System.Type, SyncCategoryBase>
    {
        /// <summary>
        /// Keying by runtime type allows only one category per concrete class; adding a second
        /// instance of the same class throws ArgumentException.
        /// </summary>
        protected override System.Type GetKeyForItem(SyncCategoryBase item) { return item.GetType(); }
    }
    #endregion

    #region PreSyncCacelException class
    public class PreSyncCacelException : Exception
    {
        public PreSyncCacelException()
        {
        }

        public PreSyncCacelException(string message) : base(message)
        {
        }

        public PreSyncCacelException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
    #endregion

    public abstract class SyncCategoryBase
    {
        #region fields

        private bool m_presyncDone;
        private static bool m_presyncCacel;
        /// <summary>
        /// HasChanges, HasWarnings and SyncItems read this list. This class never adds to it; it is
        /// protected so derived classes can.
        /// </summary>
        protected List<SyncItem> m_items = new List<SyncItem>();
        protected ISyncInfo m_syncInfo;

        /// <summary>
        /// The exception caught during Presync. Once it is set, nothing here clears it, and every
        /// later Synchronize call returns null.
        /// </summary>
        private Exception m_exception;
        #endregion

        #region properties
        public abstract string DisplayName { get; }
        public abstract bool IsHierarchical { get; }

        protected abstract void SynchronizeInternal();
        protected abstract void PresyncInternal();
        #endregion

        #region Constructor
        protected SyncCategoryBase(ISyncInfo syncInfo)
        {
            m_syncInfo = syncInfo;
        }
        #endregion

        #region Public events
        public event EventHandler<StatusEventArgs> StatusEvent;
        #endregion

        #region Public methods

        /// <summary>
        /// Returns null instead of a result when presync failed, so callers must check
        /// for null.
        /// </summary>
        public CategorySyncResult Synchronize()
        {
            if (IsException)
                return null;
            CategorySyncResult syncResult = new CategorySyncResult() {CategoryName = DisplayName};

            // Execute Presync method
            if (!PresyncDone)
                Presync();
            // Presync swallows its exceptions into m_exception, so a failure only shows up here,
            // and callers get null rather than an Error result.
            if (IsException)
                return null;

            // Success is set up front and stays unless SynchronizeInternal throws. In that case a
            // catch below replaces it with Error, the message and the exception.
            syncResult.ResultType = SyncResultType.Success;

            // When no item has changes, for instance when m_items is empty, SynchronizeInternal is
            // skipped and the result is NothingToSync.
            if (!HasChanges)
            {
                syncResult.ResultType = SyncResultType.NothingToSync;
                return syncResult;
            }

            try
            {
                // Execute synchronization
                SynchronizeInternal();
            }
            catch (PlantSyncException plantSyncEx)
            {
                Log.Error("[DoSynchronize]: ", plantSyncEx);
                syncResult.ResultType = SyncResultType.Error;
                syncResult.ResultDescription = plantSyncEx.Message;
                syncResult.Exception = plantSyncEx;
            }
            catch (Exception ex)
            {
                Log.Error("[DoSynchronize]: ", ex);
                syncResult.ResultType = SyncResultType.Error;
                syncResult.ResultDescription = ex.Message;
                syncResult.Exception = ex;
            }
            return syncResult;
        }

        public void Presync()
        {
            if (PresyncDone) return;

            try
            {
                string displayName = DisplayName;
                RaiseStatusEvent(this, displayName, false);
                PresyncInternal();
            }
            catch(PreSyncCacelException cancelEx)
            {
                Log.Error("[Presync] - exception", cancelEx);
                m_exception = cancelEx;
            }
            catch (Exception ex)
            {
                Log.Error("[Presync] - exception", ex);
                m_exception = ex;
            }
            finally
            {
                // The flag is set even after a failure, so a failing PresyncInternal is not
                // retried on the next call.
                PresyncDone = true;
            }
        }

        #endregion

        #region public properties
        /// <summary>
        /// Returns true as soon as one item's derived status differs from NotModified; an empty
        /// list gives false.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                foreach (SyncItem item in m_items)
                    if (item.HasChanges)
                        return true;
                return false;
            }
        }

        public bool HasWarnings
        {
            get
            {
                foreach (SyncItem item in m_items)
                    if (item.HasWarnings)
                        return true;
                return false;
            }
        }

        public ISyncInfo SyncInfo { get { return m_syncInfo; } }

        public bool IsException { get { return m_exception != null; }}

        public string ExceptionMessage
        {
            get
            {
                if (m_exception != null)
                {
                    return m_exception.Message;
                }
                return string.Empty;
            }
        }

        public virtual System.Collections.ObjectModel.ReadOnlyCollection<SyncItem> SyncItems
        {
            get
            {
                // The first read runs presync before the list is handed out. The returned wrapper
                // is read-only but reflects later changes to m_items.
                if (!PresyncDone)
                    Presync();

                return m_items.AsReadOnly();
            }
        }

        public bool PresyncDone
        {
            get { return m_presyncDone; }
            // Setting this back to false lets the next Presync call run PresyncInternal again.
            set { m_presyncDone = value; }
        }

        /// <summary>
        /// This is static, so one value is shared by every category instance.
        /// </summary>
        public static bool PresyncCacel
        {
            get { return m_presyncCacel; }
            set { m_presyncCacel = value; }
        }
        #endregion
        #region private methods

        protected void RaiseStatusEvent(object sender, string status, bool isDetailStatus)
        {
            // No arguments are built when nobody listens. The sender is passed through as given,
            // so a derived class may report on behalf of another object.
            if (StatusEvent != null)
            {
                StatusEventArgs args = new StatusEventArgs(status, isDetailStatus);
                StatusEvent(sender, args);
            }
        }

        #endregion

        #region logger
        private static ILog Log { get { return LogHelper.Log(); } }
        #endregion
    }
}
