/*
 * Runs one synchronization pass with the server under a process-wide lock and hands its outcome to
 * hooks that subclasses supply. Synchronize checks that synchronization is enabled, waits for the
 * shared semaphore and runs SynchronizeInternal. It then calls OnSynchronizationSuccess, or logs
 * the failure, records it through SaveFailToDB and calls OnSynchronizationError.
 * AfterSynchronization runs after every pass that got the lock, whatever its outcome. It either
 * recreates the database and flags a restart, or ends the process when encryption settings
 * changed.
 */
using System;
using System.Threading;
using Quarimex.Pos.Domain;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using midaRex.Pos.Common;
using midaRex.Pos.Synchronization.Clients;
using midaRex.Pos.Synchronization.Processor;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using NHibernate;
using SessionExtensions = jalneLio.Common.Hibernate.SessionExtensions;

namespace midaRex.Pos.Synchronization
{
	public abstract class AbstractSynchronizeService: ISynchronizeService
	{
	    private readonly IDatabaseCleaner databaseCleaner;
        /// <summary>
        /// Static, so every subclass shares this one semaphore. With a count of one, at most one
        /// synchronization of any kind runs in the process at a time, and a second caller blocks in
        /// Synchronize until the first releases it.
        /// </summary>
        private static readonly SemaphoreSlim LockSemaphore = new SemaphoreSlim(1, 1);
		public static readonly int LastModifiedHashMain = 1;
		protected static readonly int LastModifiedHashPos = ReadWriteEntitiesInterceptor.LastModifiedHash;

	    protected AbstractSynchronizeService(ISessionManager sessionManager,
            IImportProcessor importProcessor,
			ISyncClientContainer syncClientContainer,
            PosServerState posServerState, 
            IVendorSpecificFactory vendorSpecificFactory, 
	        IDatabaseCleaner databaseCleaner)
	    {
	        this.databaseCleaner = databaseCleaner;
	        ImportProcessor = importProcessor;
		    SessionManager = sessionManager;
		    SyncClientContainer = syncClientContainer;
		    PosServerState = posServerState;
            VendorSpecificFactory = vendorSpecificFactory;
	    }

	    protected abstract ILog Log { get; }
	    protected abstract void SynchronizeInternal(bool needRecreateDb, CancellationToken cancellationToken);
		protected abstract string GetSyncDescription();

	    protected abstract void OnSynchronizationError(Exception exception);
	    protected abstract void OnSynchronizationSuccess();
	    protected abstract void SaveFailToDB(ISession session, Exception exception);

        protected PosServerState PosServerState { get;}
        protected IVendorSpecificFactory VendorSpecificFactory { get; }
	    protected IImportProcessor ImportProcessor { get; set; }

		/// <summary>
		/// Cleared at the start of each locked pass. SynchronizeInternal can set it so that
		/// AfterSynchronization recreates the database even when the caller passed needRecreateDb
		/// as false.
		/// </summary>
		protected bool DatabaseRecreationRequested { get; set; }

        public static bool IsBusy => LockSemaphore.CurrentCount == 0;

	    protected ISessionManager SessionManager { get; set; }
		protected ISyncClientContainer SyncClientContainer { get; }
		
		public void Synchronize(bool needRecreateDb = false, CancellationToken cancellationToken = default(CancellationToken))
		{
		    // A disabled state is reported through the error hook without taking the lock, so
		    // neither SynchronizeInternal nor AfterSynchronization runs.
		    if (!IsSynchronizationEnabled())
		    {
		        var msg = $"{GetSyncDescription()} synchronization with biz server is disabled for pos";
		        Log.Warn(msg);
                OnSynchronizationError(new SyncDisabledException(msg));
				return;
		    }

            Log.Debug($"Trying to acquire lock token for {GetSyncDescription()} synchronization...");
		    try
		    {
		        // If the token is cancelled while waiting, the semaphore was never acquired, so
		        // the method returns before the finally block that would release it.
		        LockSemaphore.Wait(cancellationToken);
		    }
		    catch (OperationCanceledException)
		    {
		        Log.Warn($"{GetSyncDescription()} synchronization was cancelled while waiting for the lock token.");
                return;
            }

		    try
		    {
                Log.Debug($"Got lock token for {GetSyncDescription()} synchronization.");

                DatabaseRecreationRequested = false;
                try
                {
                    SynchronizeInternal(needRecreateDb, cancellationToken);
                    OnSynchronizationSuccess();
                }
                catch (OperationCanceledException)
                {
                    // A cancelled pass calls neither the success hook nor the error hook, but
                    // still goes on to AfterSynchronization.
                    Log.Warn($"{GetSyncDescription()} synchronization was cancelled by the execution time limit.");
                }
                catch (Exception e)
                {
                    // A maintenance window on the server is logged at info level and is not stored
                    // as a failure, but the error hook is still called.
                    if (e is MaintenanceOnServerException)
                    {
                        Log.Info("Maintenance window on Main server: postpone offline period...");
                    }
                    else
                    {
                        Log.Error($"{GetSyncDescription()} synchronization failed.", e);
                        SessionManager.RunTransacted(session => SaveFailToDB(session, e));
                    }
                    OnSynchronizationError(e);
                }
                // Kept in its own try so that a failure while recreating the database or checking
                // encryption goes to the error hook instead of escaping before the lock is
                // released.
                try
                {
                    AfterSynchronization(needRecreateDb || DatabaseRecreationRequested);
                }
                catch (Exception e)
                {
                    OnSynchronizationError(e);
                }

		    }
            finally
		    {
		        // Released in finally so that an exception thrown by a hook does not leave the
		        // semaphore held and block every later pass.
		        LockSemaphore.Release();
		        Log.Debug($"Released lock token for {GetSyncDescription()} synchronization.");
		    }
		}

	    protected virtual bool IsSynchronizationEnabled()
	    {
	        return PosServerState.IsSynchronizationEnabled;
	    }

	    /// <summary>
	    /// On recreation the optional cleaner wipes the database with full backup mode, cached
	    /// singletons are reset and the order repository is initialized again. NeedRestart is then
	    /// set, and the method returns before the encryption check.
	    /// </summary>
	    protected virtual void AfterSynchronization(bool needRecreateDb = false)
        {
            if (needRecreateDb)
            {
                Log.Warn("Database recreation was requested, performing");
                databaseCleaner?.CleanDb(VendorSpecificFactory.GetDbInitializer(), DatabaseBackupMode.Full);

                SessionExtensions.ResetSingletons();

                Repositories.Order.Initialize();

                PosServerState.NeedRestart = true;
                Log.Warn("The POS has to be restarted to take the new posId of the recreated database.");
                return;
            }

            if (PosServerState.DatabaseEncryptionChanged)
            {
                // With a PostgreSQL dialect the change is only logged and the process keeps
                // running. With any other dialect the process exits with code zero.
                if(SessionManager.Dialect is NHibernate.Dialect.PostgreSQL83Dialect)
                {
                    Log.Warn("Encryption is not supported for PostgreSQL.");
                    return;
                }
                Log.Warn("Encryption settings changed.");
                Environment.Exit(0);
            }
        }

	    /// <summary>
	    /// True for ProcessRequestOnMainException or any type derived from it.
	    /// </summary>
	    protected bool IsProblemProcessingRequest(Exception exception)
	    {
            return exception is ProcessRequestOnMainException;
        }

        private class SyncDisabledException : ApplicationException
        {
            public SyncDisabledException(string message) : base(message)
            {
            }
        }
	}

    public static class SyncUtils
    {
        public static string GetErrorMessage(Exception e)
        {
            // For an exception whose message is timeout this yields Error:timeout; StackTrace:...;
            // and an exception that was never thrown has a null StackTrace, which the
            // concatenation renders as empty text.
            return "Error:" + e.Message + "; StackTrace:" + e.StackTrace + ";";
        }
    }
}
