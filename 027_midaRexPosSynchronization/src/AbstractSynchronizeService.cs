/*
 * Base for the POS synchronization services. Synchronize checks that sync is enabled, then runs
 * the derived class's SynchronizeInternal under a lock, reports success or failure through the
 * abstract callbacks, and finally runs AfterSynchronization. Derived classes supply the work, the
 * description, the logger and how failures are saved; the constructor only stores the shared
 * collaborators. The lock object is static, so only one synchronization of any derived service
 * runs at a time in the process. AfterSynchronization may end the process after a requested
 * database cleanup or an encryption change.
 */
using System;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Host;
using midaRex.Pos.Synchronization.Clients;
using midaRex.Pos.Synchronization.Processor;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using NHibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization
{
    public abstract class AbstractSynchronizeService
    {
        #region Synchronized methods

        public void Synchronize(bool needRecreateDb = false)
        {
            // When sync is disabled, the failure callback still gets a SyncDisabledException, and
            // the method returns before taking the lock.
            if (!IsSynchronizationEnabled())
            {
                var message = GetSyncDescription() + " synchronization with biz server is disabled for pos";

                Log.Warn(message);
                OnSynchronizationError(new SyncDisabledException(message));

                return;
            }

            Log.Debug("Trying to acquire lock token for " + GetSyncDescription() + " synchronization...");

            // The lock is static, so a waiting call blocks until any other service's run finishes,
            // including that run's AfterSynchronization.
            lock (lockObj)
            {
                Log.Debug("Got lock token for " + GetSyncDescription() + " synchronization.");

                try
                {
                    SynchronizeInternal(needRecreateDb);
                    OnSynchronizationSuccess();
                }
                catch (Exception exception)
                {
                    // Maintenance on the server is logged at Info only and is not saved as a
                    // failure. Every other exception is logged as an error and saved through
                    // SaveFailToDB in its own transaction. In both cases OnSynchronizationError is
                    // called. An exception thrown inside this catch leaves Synchronize and skips
                    // AfterSynchronization.
                    if (exception is MaintenanceOnServerException)
                        Log.Info("Maintenance window on Main server: postpone offline period...");
                    else
                    {
                        Log.Error(GetSyncDescription() + " synchronization failed.", exception);

                        SessionManager.RunTransacted(session => SaveFailToDB(session, exception));
                    }

                    OnSynchronizationError(exception);
                }
                // Runs whether the synchronization succeeded or failed, while still holding the
                // lock; its errors go to the same error callback.
                try
                {
                    AfterSynchronization(needRecreateDb);
                }
                catch (Exception exception)
                {
                    OnSynchronizationError(exception);
                }      
            }

            Log.Debug("Released lock token for " + GetSyncDescription() + " synchronization.");
        }

        protected virtual bool IsSynchronizationEnabled()
        {
            bool isEnabled = PosServerState.IsSynchronizationEnabled;

            return isEnabled;
        }

        private static readonly object lockObj = new object();

        #endregion

        #region Construction and fields

        protected abstract ILog Log { get; }

        protected AbstractSynchronizeService(
            ISessionManager sessionManager, IImportProcessor importProcessor, ISyncClientContainer syncClientContainer, PosServerState posServerState, IVendorSpecificFactory vendorSpecificFactory)
        {
            ImportProcessor = importProcessor;
            SessionManager = sessionManager;
            SyncClientContainer = syncClientContainer;
            PosServerState = posServerState;
            VendorSpecificFactory = vendorSpecificFactory;
        }

        protected PosServerState PosServerState { get; }

        protected IVendorSpecificFactory VendorSpecificFactory { get; }

        protected ISessionManager SessionManager { get; set; }

        protected IImportProcessor ImportProcessor { get; set; }

        protected ISyncClientContainer SyncClientContainer { get; }

        public static readonly int LastModifiedHashMain = 1;
        protected static readonly int LastModifiedHashPos = ReadWriteEntitiesInterceptor.LastModifiedHash;

        #endregion

        #region Protected methods

        protected abstract void SynchronizeInternal(bool needRecreateDb = false);

        protected abstract string GetSyncDescription();

        protected abstract void OnSynchronizationError(Exception exception);

        protected abstract void OnSynchronizationSuccess();

        protected abstract void SaveFailToDB(ISession session, Exception exception);

        /// <summary>
        /// With needRecreateDb, the database is cleaned through the vendor's initializer and the
        /// process exits with code 0. Otherwise a changed encryption setting alone also exits the
        /// process. Both checks run after the outcome of SynchronizeInternal was already reported.
        /// </summary>
        protected virtual void AfterSynchronization(bool needRecreateDb = false)
        {
            if (needRecreateDb)
            {
                Log.Warn("Database recreation was requested, performing");
                DbCleaner.CleanDb(VendorSpecificFactory.GetDbInitializer());
                Environment.Exit(0);
            }
            else if (PosServerState.DatabaseEncryptionChanged)
            {
                Log.Warn("Encryption settings changed.");
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// True only for ProcessRequestOnMainException; derived error handlers can use it to tell
        /// that failure apart from others.
        /// </summary>
        protected bool IsProblemProcessingRequest(Exception exception)
        {
            return exception is ProcessRequestOnMainException;
        }
        #endregion

        #region Error handling

        private class SyncDisabledException : ApplicationException
        {
            public SyncDisabledException(string message) : base(message)
            {
            }
        }

        #endregion
    }
}
