/*
 * Applies settings pushed by a front client to a POS server, checks login credentials, answers
 * health pings and runs command and synchronization exchanges on demand. UpdateSettings lets only
 * one caller in at a time and applies the settings under a static lock. It remembers runtime flags
 * between calls and reacts to them. After releasing that lock it may recreate the database under
 * the cleaner's shared lock, with a cooldown and escalating backup modes. A successful database
 * reset or a master domain change feeds ForceSynchronize and RequestCommands, which merge repeated
 * requests into one long-running worker loop each, guarded by backgroundExchangeLock. Each worker
 * publishes an idle task that WaitForBackgroundExchangeAsync awaits.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using midaRex.Pos.Dal.Hibernate;
using midaRex.Pos.Synchronization.Clients;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions.Payment;
using Loyalty.Brand.Resources;
using NHibernate;
using RabbitMqClient;
using CommonConstants = Quarimex.Pos.Contracts.CommonConstants;

namespace midaRex.Pos.Common.Services
{
    public class QuarimexPosConfigurationService : BaseQuarimexPosService
    {
		/// <summary>
		/// Holds 0 or 1 and is set by CompareExchange in UpdateSettings; being static, it admits
		/// one settings update per process across all instances.
		/// </summary>
		private static int settingsUpdateRunning;
		/// <summary>
		/// Runtime flags from earlier updates, merged into later statuses and reset to None only
		/// when UpdateSettingsCore reaches its end without throwing; e.g. if a call returns
		/// MqConnectionChanged and then throws during the database clean, the next call re-applies
		/// the MQ reset even if its own status is None.
		/// </summary>
		private UpdateSettingsStatus pendingRuntimeSettingsUpdate;
		/// <summary>
		/// Serializes posSettingsService.UpdateSettings with the reactions to the status it
		/// returns.
		/// </summary>
		private static readonly object SyncObject = new object();
		/// <summary>
		/// After a failed database reset, UpdateSettingsCore refuses further resets with Conflict
		/// until this interval has passed.
		/// </summary>
		private static readonly TimeSpan ResetCooldown = TimeSpan.FromMinutes( 2 );
		/// <summary>
		/// Time of the last failed reset, or null after a success or a disk-space failure;
		/// ResetDatabase also sets it when it fails.
		/// </summary>
		private static DateTime? lastResetFailedAt;
		/// <summary>
		/// Failed resets in a row within UpdateSettingsCore; counts 0–2 use BackupOnly, 3 and above
		/// use CopyOnly, and once a failure pushes it above 3 the skip-backup path is tried.
		/// </summary>
		private static int consecutiveBackupFailures;

		private const int MaxBackupFailuresBeforeManualIntervention = 3;

		/// <summary>
		/// Guards every commands/synchronization flag and task source below.
		/// </summary>
		private readonly object backgroundExchangeLock = new object();
		private readonly PosServerState posServerState;
		private readonly IOfflineStatusChecker offlineStatusChecker;
		private readonly IVendorSpecificFactory vendorSpecificFactory;
		private readonly ISyncClientContainer syncClientContainer;
		private readonly IPosSettingsService posSettingsService;
		private readonly Func<RabbitMqConnectionContainer> rabbitMqConnectionContainerFactory;
		private readonly IServerCommandsService serverCommandsService;
		private readonly IDatabaseCleaner databaseCleaner;
		/// <summary>
		/// Running means a worker loop is alive, and pending means another pass is wanted; under
		/// backgroundExchangeLock the loop clears pending before each pass and clears running only
		/// when nothing is pending, so a request arriving mid-pass gets one more pass, not a second
		/// worker.
		/// </summary>
		private bool commandsRunning;
		private bool synchronizationRunning;
		private bool commandsPending;
		private bool synchronizationPending;
		private bool synchronizeAfterCommandsPending;
		/// <summary>
		/// Created only when a caller asks to await commands, and completed by the commands pass
		/// that picks it up.
		/// </summary>
		private TaskCompletionSource<bool> pendingCommandsCompletion;
		/// <summary>
		/// The idle sources are recreated when a worker starts and completed when its loop exits.
		/// </summary>
		private TaskCompletionSource<bool> commandsIdle;
		private TaskCompletionSource<bool> synchronizationIdle;

		/// <summary>
		/// Raised from UpdateSettingsCore while SyncObject is still held, so handlers run inside
		/// that lock.
		/// </summary>
		public event EventHandler PosRestartRequested;

        public CounterPeriodsMask PeriodToLogOrderSums { get; }

        /// <summary>
        /// databaseCleaner may be null; both UpdateSettingsCore and ResetDatabase then skip
        /// database cleaning.
        /// </summary>
        public QuarimexPosConfigurationService( PosServerState posServerState, ISessionManager sessionManager,
          IOfflineStatusChecker offlineStatusChecker, IVendorSpecificFactory vendorSpecificFactory,
          ISyncClientContainer syncClientContainer, IPosSettingsService posSettingsService,
			Func<RabbitMqConnectionContainer> rabbitMqConnectionContainerFactory,
			IServerCommandsService serverCommandsService, ISynchronizeService syncService,
			IDatabaseCleaner databaseCleaner, CounterPeriodsMask periodToLogOrderSums )
            : base( sessionManager, syncService, posServerState )
        {
            PeriodToLogOrderSums = periodToLogOrderSums;
            this.posServerState = posServerState;
            this.offlineStatusChecker = offlineStatusChecker;
            this.vendorSpecificFactory = vendorSpecificFactory;
            this.syncClientContainer = syncClientContainer;
            this.posSettingsService = posSettingsService;
			this.rabbitMqConnectionContainerFactory = rabbitMqConnectionContainerFactory;
			this.serverCommandsService = serverCommandsService;
			this.databaseCleaner = databaseCleaner;
        }

        /// <summary>
        /// Overlapping calls fail fast with ServiceUnavailable instead of blocking; the finally
        /// releases the flag, so an update that throws does not lock out later ones.
        /// </summary>
        public void UpdateSettings( QuarimexPosSettings settings )
        {
            Log.Debug( "Update settings requested" + TerminalIdForLog + ClientInfoForLog + "." );
            if ( Interlocked.CompareExchange( ref settingsUpdateRunning, 1, 0 ) != 0 )
            {
				throw new ApiException(
					"POS settings update is already in progress. Please retry later.",
					HttpStatusCode.ServiceUnavailable );
            }

			try
			{
				UpdateSettingsCore( settings );
			}
			finally
            {
                Volatile.Write( ref settingsUpdateRunning, 0 );
            }
        }

        private void UpdateSettingsCore(QuarimexPosSettings settings)
        {
			if ( settings == null )
				throw new ArgumentNullException( nameof( settings ) );

			// These two checks run before the try, so their exceptions reach the caller unwrapped
			// rather than as a fault.
			CheckClientProtocol( settings );

			// Sync endpoint values always come from server state, overriding whatever the client
			// sent.
			settings.BizDomainToSync = posServerState.BizDomainToSync;
			settings.BizPortToSync = posServerState.BizPortToSync;
			settings.IsHttpSyncPermitted = posServerState.IsHttpSyncPermitted;

			try
			{
				bool cleanDatabase;
				bool requestCommands = false;
				bool requestSynchronization = false;
				lock ( SyncObject )
				{
					// Keep this call inside the same lock as the CleanDbNeeded check —
					// another thread might update settings between our call and the flag read.
					var updatedStatus = posSettingsService.UpdateSettings( settings );
					// Only these four flags are remembered; CleanDbNeeded is not, since the
					// database clean is re-checked under the cleaner lock below.
					pendingRuntimeSettingsUpdate |= updatedStatus & (UpdateSettingsStatus.MasterDomain
						| UpdateSettingsStatus.MqConnectionChanged
						| UpdateSettingsStatus.PosRestartRequired
						| UpdateSettingsStatus.CleanOrders);
					// When the new status asks for a database clean, the remembered runtime flags
					// are not merged in for this call.
					if ( !updatedStatus.HasFlag( UpdateSettingsStatus.CleanDbNeeded ) )
						updatedStatus |= pendingRuntimeSettingsUpdate;

					if ( updatedStatus.HasFlag( UpdateSettingsStatus.MasterDomain ) )
					{
						// Commands are only marked here and requested after every lock is
						// released.
						syncClientContainer.OnPosSettingsUpdatedWithBoundedWait();
						requestCommands = true;
					}

					if ( updatedStatus.HasFlag( UpdateSettingsStatus.CleanOrders ) )
						posSettingsService.CleanOrders();

					// Captured inside the lock but acted on after it, so the slow clean does not
					// hold SyncObject.
					cleanDatabase = updatedStatus.HasFlag( UpdateSettingsStatus.CleanDbNeeded );

					// MQ settings changes take effect on the next connection attempt.
					if ( updatedStatus.HasFlag( UpdateSettingsStatus.MqConnectionChanged ) )
					{
						Log.WarnFormat( "MQ settings were changed (new mqProtocol:{0}, new mqHost: {1}, new mqPort:{2}, new mqLogin: {3}, new mqPassword: {4}).",
							settings.MqProtocol, settings.MqHost, settings.MqPort, settings.MqLogin, Util.Mask( settings.MqPassword ) );
						// The factory is called on each change, so the reset applies to whatever
						// container it currently supplies.
						rabbitMqConnectionContainerFactory().ResetConnection();
					}

					if ( updatedStatus.HasFlag( UpdateSettingsStatus.PosRestartRequired ) )
					{
						Log.Warn( "POS settings were changed so that restart is needed. Stopping service..." );
						OnPosRestartRequested();
					}
				}

				// AcquireDatabaseCleanerLock waits at most 3 seconds and then throws
				// TimeoutException, which the handler below reports as ServiceUnavailable.
				if ( cleanDatabase && databaseCleaner != null )
				{
					// Take the database-cleaner lock only after SyncObject is released.
					using ( AcquireDatabaseCleanerLock( databaseCleaner.SharedCleanDbLock ) )
					{
						// Re-check: another thread may have already reset the DB while we were waiting for the lock.
						var recheckStatus = posSettingsService.UpdateSettings( settings );
						if ( !recheckStatus.HasFlag( UpdateSettingsStatus.CleanDbNeeded ) )
						{
							Log.Debug( "Database reset no longer required — already performed by concurrent request." );
						}
						else
						{
							var msg = "Login or hostname was changed (new hostname: " + settings.MainServerHost
								+ ", new login: " + settings.Login + "). Recreating database requested from Front.";
							Log.Warn( msg );

							// Example: a reset failed at 10:00:00 and a request arrives at
							// 10:01:15, giving cooldownEnd 10:02:00 and a wait of 0 min 45 sec, so
							// Conflict is thrown; from 10:02:00 the reset proceeds.
							if ( lastResetFailedAt.HasValue )
							{
								var cooldownEnd = lastResetFailedAt.Value + ResetCooldown;
								if ( DateTime.Now < cooldownEnd )
								{
									var wait = cooldownEnd - DateTime.Now;
									var endUserMsg = string.Format( Resources.DatabaseResetCooldown,
										cooldownEnd.ToString( "HH:mm:ss" ), wait.Minutes, wait.Seconds );
									throw new ApiExceptionWithEndUserMessage(
										string.Format( "Database reset is on cooldown. Previous attempt failed. Retry after {0:HH:mm:ss} (in {1} min {2} sec).",
											cooldownEnd, wait.Minutes, wait.Seconds ),
										HttpStatusCode.Conflict,
										endUserMsg );
								}
							}

							try
							{
								// Switch to file-copy mode after 3 consecutive backup failures.
								var backupMode = consecutiveBackupFailures >= MaxBackupFailuresBeforeManualIntervention
									? DatabaseBackupMode.CopyOnly
									: DatabaseBackupMode.BackupOnly;
								if ( backupMode == DatabaseBackupMode.CopyOnly )
									Log.Warn( $"Backup failed {consecutiveBackupFailures} times in a row. Trying to copy database files instead of BACKUP DATABASE." );
								// On success the cooldown and the failure counter are both
								// cleared.
								databaseCleaner.CleanDb( vendorSpecificFactory.GetDbInitializer(), backupMode );
								lastResetFailedAt = null;
								consecutiveBackupFailures = 0;
							}
							catch ( InsufficientDiskSpaceException )
							{
								// A disk-space failure clears the counters, so neither cooldown
								// nor escalation applies; the outer handler reports it with status
								// 507.
								lastResetFailedAt = null;
								consecutiveBackupFailures = 0;
								throw;
							}
							catch ( Exception )
							{
								// Starts the cooldown and counts the failure; while the count
								// stays at 3 or below, the original exception is rethrown.
								lastResetFailedAt = DateTime.Now;
								consecutiveBackupFailures++;

								// Both backup modes failed. The database is reset without backup only
								// when the last synchronization is recent enough.
								if ( consecutiveBackupFailures > MaxBackupFailuresBeforeManualIntervention )
								{
									// Reached when a failure pushes the count to 4 or more, i.e.
									// after a CopyOnly attempt fails; if this Skip clean also
									// throws, the exception propagates with the counters left set.
									if ( posSettingsService.CanResetWithoutBackup() )
									{
										Log.Warn( $"Backup and file copy both failed {consecutiveBackupFailures} times. " +
											"Last sync is fresh - resetting database without backup." );
										databaseCleaner.CleanDb( vendorSpecificFactory.GetDbInitializer(), DatabaseBackupMode.Skip );
										lastResetFailedAt = null;
										consecutiveBackupFailures = 0;
									}
									else
									{
										// Without a fresh enough sync the reset stops with
										// Conflict and an operator message carrying the failure
										// count.
										var operatorMsg = string.Format( Resources.DatabaseResetManualInterventionRequired,
											consecutiveBackupFailures );
										throw new ApiExceptionWithEndUserMessage(
											$"Database backup failed {consecutiveBackupFailures} times in a row. " +
												"Manual intervention is required. " +
												$"Backup folder: {CommonConstants.GetAppDataLocation( "midaRex" )}.",
											HttpStatusCode.Conflict,
											operatorMsg );
									}
								}
								else
								{
									throw;
								}
							}

							// After any successful clean the sync client is dropped, and
							// synchronization is requested once the cleaner lock is released.
							syncClientContainer.DisposeClient();
							requestSynchronization = true;
						}
					}
				}

				// Force synchronization after the database was recreated.
				if ( requestSynchronization )
				{
					// Returns at once; the pass runs on the background worker.
					ForceSynchronize();
				}

				// The master domain changed: request server commands and synchronize after them.
				if ( requestCommands )
					RequestCommands( true );

				// Reached only when nothing above threw, so remembered flags survive a failed
				// update.
				pendingRuntimeSettingsUpdate = UpdateSettingsStatus.None;
			}
			catch (ApiException)
            {
                // ApiException thrown above passes through unchanged rather than being wrapped as
                // a fault.
                throw;
            }
            catch (Exception exc) when (exc is TimeoutException || IsDatabaseLockTimeout(exc))
            {
				// Covers both the 3-second cleaner-lock wait and database lock errors found
				// anywhere in the inner-exception chain.
				Log.Warn( "Update POS settings could not acquire a database lock. Front can retry after the blocking transaction completes.", exc );
				throw new ApiException(
					"POS settings database is busy. Please retry later.",
					HttpStatusCode.ServiceUnavailable );
            }
            catch (WrongPosSettingsException exc)
            {
                Log.Error( "Update POS settings failed.", exc );
                // Invalid settings are reported as Conflict with the original message.
                throw new ApiException( exc.Message, HttpStatusCode.Conflict );
            }
			catch ( jalneLio.Common.Exceptions.InsufficientDiskSpaceException exc )
			{
				// Required and available sizes are formatted into the end-user message, sent with
				// status code 507.
				Log.Error( "Update POS settings failed: not enough disk space for backup.", exc );
				var endUserMessage = string.Format( Resources.InsufficientDiskSpaceForBackup,
					SizeHelper.FormatBytes( exc.RequiredBytes ),
					SizeHelper.FormatBytes( exc.AvailableBytes ) );
				throw new ApiExceptionWithEndUserMessage( exc.Message, (HttpStatusCode)507, endUserMessage );
			}
			catch ( Exception exc )
            {
                Log.Error( "Update POS settings failed.", exc );
				// Any other failure is wrapped in a WCF FaultException with the fault code
				// "UpdateSettings".
				throw new System.ServiceModel.FaultException<Exception>( exc, new System.ServiceModel.FaultReason( exc.Message ), new System.ServiceModel.FaultCode( "UpdateSettings" ), "UpdateSettings" );
            }
        }

		/// <summary>
		/// Walks the InnerException chain and returns true when any level is a SqlException with
		/// Number 1222 or a PostgresException with SqlState "55P03".
		/// </summary>
		private static bool IsDatabaseLockTimeout( Exception exception )
		{
			for ( Exception current = exception; current != null; current = current.InnerException )
			{
				var sqlException = current as Microsoft.Data.SqlClient.SqlException;
				if ( sqlException != null && sqlException.Number == 1222 )
					return true;

				var postgresException = current as Npgsql.PostgresException;
				if ( postgresException != null && postgresException.SqlState == "55P03" )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns a disposable that exits the monitor, so the caller's using releases it on every
		/// exit path; Monitor requires the release to happen on the entering thread, which the
		/// synchronous using block provides.
		/// </summary>
		private static IDisposable AcquireDatabaseCleanerLock( object syncObject )
		{
			if ( !Monitor.TryEnter( syncObject, TimeSpan.FromMilliseconds( 3000 ) ) )
				throw new TimeoutException( "Timed out waiting for the POS database cleaner." );

			return new DatabaseCleanerLock( syncObject );
		}

		private sealed class DatabaseCleanerLock : IDisposable
		{
			private readonly object syncObject;

			public DatabaseCleanerLock( object syncObject )
			{
				this.syncObject = syncObject;
			}

			public void Dispose()
			{
				Monitor.Exit( syncObject );
			}
		}

        /// <summary>
        /// Reads the offline status inside a transacted session and combines it with flags cached
        /// in server state.
        /// </summary>
        public PingResult Ping()
        {
            return GetSessionManager().CallTransacted( session =>
            {
                var offlineStatus = offlineStatusChecker.GetOfflineStatus( session );

				return new PingResult(
                    offlineStatus.IsOffline,
                    offlineStatus.LastExchangeDate,
                    offlineStatus.IsOfflineNotSupported,
                    offlineStatus.NoExchangePeriod,
                    offlineStatus.IsProblemProcessingRequest,
					posServerState.IsRabbitMqAvailable,
					posServerState.IsLastVersion,
                    offlineStatus.IsPosSettingsAbsent,
					lastSyncError: posServerState.SyncExchangeInfo.LastErrorExchangeMessage,
					isStandaloneMode: posServerState.IsStandaloneMode
				);
            } );
        }

		/// <summary>
		/// A null posSettings yields success with a warning message, skipping authentication; login
		/// matches ignoring case, and the password is accepted either as the stored value or as
		/// PasswordHelper's hash of it.
		/// </summary>
		public LoginPasswordCheckResult CheckLoginPassword( PosSettings posSettings, string login, string password )
        {
			// posSettings stored at the service startup
            if ( posSettings == null )
            {
                var message = "PosSettings singleton is not initialized, skipping authentication.";
                Log.Warn( message );
				return new LoginPasswordCheckResult( true, message );
            }

            if ( !string.Equals( posSettings.Login, login, StringComparison.OrdinalIgnoreCase ) )
            {
                var message = "Incorrect login '" + login + "'.";
                Log.Warn( message );
				return new LoginPasswordCheckResult( false, message );
            }

            if ( !string.Equals( posSettings.Password, password ) && !string.Equals( PasswordHelper.GetPasswordHash( posSettings.Password ), password ) )
            {
                // The password is masked before it is logged.
                var message = "Wrong password " + Util.Mask( password ) + ".";
                Log.Warn( message );
				return new LoginPasswordCheckResult( false, message );
            }

            return new LoginPasswordCheckResult( true, null );
        }

		/// <summary>
		/// A terminal protocol equal to or lower than the POS protocol is accepted; only a higher
		/// one throws.
		/// </summary>
		private static void CheckClientProtocol( QuarimexPosSettings settings )
        {
            if ( settings.ClientProtocol > CommonConstants.CurrentClientProtocol )
            {
				Log.Warn( $"Client protocol version on terminal ({(int)settings.ClientProtocol}) is higher then on POS ({(int)CommonConstants.CurrentClientProtocol})." );
                throw new InvalidOperationException( Resources.PosClientProtocolVersionCantBeLower );
            }
        }

		protected virtual void OnPosRestartRequested()
		{
			// With no subscribers this is a no-op.
			PosRestartRequested?.Invoke( this, EventArgs.Empty );
		}

		/// <summary>
		/// The returned task completes after the next commands pass, or faults with that pass's
		/// exception; no synchronization is requested afterwards.
		/// </summary>
		public Task ForceGetCommands()
		{
			return RequestCommands( false, true );
		}

		public void ForceSynchronize()
		{
			// Coalesce back-to-back requests into a single synchronization pass.
			lock ( backgroundExchangeLock )
			{
				// Pending is set before the running check, so a worker already in its loop picks
				// the request up; three calls during one pass still produce only one extra pass.
				synchronizationPending = true;
				if ( synchronizationRunning )
					return;

				synchronizationRunning = true;
				synchronizationIdle = new TaskCompletionSource<bool>( TaskCreationOptions.RunContinuationsAsynchronously );
				Task.Factory.StartLong( RunSynchronization );
			}
		}

		/// <summary>
		/// synchronizeAfterCommands accumulates by OR across merged requests, so a single pass
		/// honours any caller that asked for it.
		/// </summary>
		private Task RequestCommands( bool synchronizeAfterCommands, bool awaitCommands = false )
		{
			lock ( backgroundExchangeLock )
			{
				commandsPending = true;
				synchronizeAfterCommandsPending |= synchronizeAfterCommands;
				if ( awaitCommands && pendingCommandsCompletion == null )
					pendingCommandsCompletion = new TaskCompletionSource<bool>( TaskCreationOptions.RunContinuationsAsynchronously );

				// Callers that do not await get the shared pending completion if another caller
				// created one, otherwise a completed task.
				var result = pendingCommandsCompletion?.Task ?? Task.CompletedTask;
				if ( commandsRunning )
					return result;

				commandsRunning = true;
				commandsIdle = new TaskCompletionSource<bool>( TaskCreationOptions.RunContinuationsAsynchronously );
				Task.Factory.StartLong( RunCommands );
				return result;
			}
		}

		private void RunCommands()
		{
			while ( true )
			{
				bool synchronizeAfter = false;
				TaskCompletionSource<bool> completion = null;
				TaskCompletionSource<bool> idle = null;
				lock ( backgroundExchangeLock )
				{
					// Choosing to exit and clearing commandsRunning happen in one locked step, so
					// a concurrent RequestCommands either lands in this loop or starts a new
					// worker.
					if ( !commandsPending )
					{
						commandsRunning = false;
						idle = commandsIdle;
					}
					else
					{
						// Snapshot and reset together, so requests arriving during the pass are
						// served by the next iteration.
						synchronizeAfter = synchronizeAfterCommandsPending;
						completion = pendingCommandsCompletion;
						commandsPending = false;
						synchronizeAfterCommandsPending = false;
						pendingCommandsCompletion = null;
					}
				}
				if ( idle != null )
				{
					idle.TrySetResult( true );
					return;
				}

				Exception error = null;
				try
				{
					Log.Debug( "Force get server commands requested" + TerminalIdForLog + "." );
					// Exceptions are caught and logged, so one failing pass does not stop the
					// loop.
					serverCommandsService.ProcessServerCommands();
				}
				catch ( Exception exception )
				{
					error = exception;
					Log.Error( "Force get server commands failed" + TerminalIdForLog + ".", exception );
				}

				// Server-requested synchronization must not be dropped if a manual command exchange
				// starts while background state synchronization is still running.
				if ( synchronizeAfter )
					ForceSynchronize();

				// The awaiting callers captured for this pass get its result or its exception;
				// later callers wait for the next pass.
				if ( error == null )
					completion?.TrySetResult( true );
				else if ( completion != null )
				{
					completion.TrySetException( error );
					_ = completion.Task.Exception; // mark the task exception as observed.
				}
			}
		}

		/// <summary>
		/// Same merge-and-loop pattern as RunCommands, but no caller awaits a pass and failures are
		/// only logged.
		/// </summary>
		private void RunSynchronization()
		{
			while ( true )
			{
				TaskCompletionSource<bool> idle = null;
				lock ( backgroundExchangeLock )
				{
					if ( !synchronizationPending )
					{
						synchronizationRunning = false;
						idle = synchronizationIdle;
					}
					else
						synchronizationPending = false;
				}
				if ( idle != null )
				{
					idle.TrySetResult( true );
					return;
				}

				try
				{
					Log.Debug( "Force synchronize requested" + TerminalIdForLog + "." );
					SyncService.Synchronize();
				}
				catch ( Exception exception )
				{
					Log.Error( "Force synchronize failed" + TerminalIdForLog + ".", exception );
				}
			}
		}

		// Waits for running command and synchronization passes; ConfigureAwait keeps the wait
		// off any external synchronization context.
		internal async Task WaitForBackgroundExchangeAsync()
		{
			// Commands are awaited first because a commands pass may call ForceSynchronize; the
			// synchronization idle task is read afterwards so it covers a worker started that way.
			// If no worker ever ran, both are completed tasks.
			Task commands;
			Task synchronization;
			lock ( backgroundExchangeLock )
				commands = commandsIdle?.Task ?? Task.CompletedTask;
			await commands.ConfigureAwait( false );

			lock ( backgroundExchangeLock )
				synchronization = synchronizationIdle?.Task ?? Task.CompletedTask;
			await synchronization.ConfigureAwait( false );
		}

		/// <summary>
		/// Fire-and-forget: returns before the work runs, waits on SharedCleanDbLock without a
		/// timeout, always uses BackupOnly and synchronizes directly; a failure sets
		/// lastResetFailedAt, starting UpdateSettingsCore's cooldown, but leaves
		/// consecutiveBackupFailures unchanged.
		/// </summary>
		public void ResetDatabase()
		{
			Task.Factory.StartLong( () =>
			{
				try
				{
					Log.Debug( "Force reset database requested " + TerminalIdForLog + "." );
					if ( databaseCleaner != null )
					{
						lock ( databaseCleaner.SharedCleanDbLock )
						{
							databaseCleaner.CleanDb( vendorSpecificFactory.GetDbInitializer(), DatabaseBackupMode.BackupOnly );
							syncClientContainer.DisposeClient();
						}
					}
					SyncService.Synchronize();
				}
				catch ( Exception exception )
				{
					lastResetFailedAt = DateTime.Now;
					Log.Error( "Force reset database failed " + TerminalIdForLog + ".", exception );
				}
			} );
		}

		/// <summary>
		/// Message is null when the credentials are valid and holds the logged reason otherwise.
		/// </summary>
		public sealed class LoginPasswordCheckResult
		{
			public LoginPasswordCheckResult(bool success, string message)
			{
				Success = success;
				Message = message;
			}

			public bool Success { get; }
			public string Message { get; }
		}
	}
}
