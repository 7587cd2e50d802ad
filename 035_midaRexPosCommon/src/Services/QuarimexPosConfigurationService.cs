/*
 * Accepts POS connection settings pushed from a terminal, keeps them as a single stored
 * PosSettings record, and reports connection health. UpdateSettings checks the client protocol,
 * copies the sync fields from PosServerState, fills in RabbitMQ defaults, and then, under a static
 * lock, runs UpdateSettingsInternal in a transaction. UpdateSettingsInternal compares the incoming
 * DTO with the stored entity and returns a set of status flags. The caller acts on each flag: it
 * notifies the sync client container, cleans orders, wipes the database, logs MQ changes, raises
 * PosRestartRequested, or starts a server-command fetch followed by a synchronization.
 * CheckLoginPassword checks credentials against the stored settings, and Ping combines the offline
 * status with the server state.
 */
using System;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading.Tasks;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.ExchangeState;
using Quarimex.Pos.Host;
using midaRex.Pos.Synchronization.Clients;
using midaRex.Pos.Synchronization.Services;
using LoyaltyProgramEngine.Actions.Payment;
using Microsoft.Practices.ServiceLocation;
using NHibernate;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Common.Services
{
    /// <summary>
    /// Service front for POS configuration; the base class supplies the session manager, the sync
    /// service used by ForceSynchronize, and TerminalIdForLog.
    /// </summary>
    public class QuarimexPosConfigurationService : BaseQuarimexPosService
    {
        private readonly PosServerState posServerState;
        private readonly IOfflineStatusChecker offlineStatusChecker;
        private readonly IVendorSpecificFactory vendorSpecificFactory;
        private readonly SyncClientContainer syncClientContainer;
        private readonly string rabbitMqDefaultProtocol;
        private readonly int rabbitMqDefaultPort;
        private readonly ServerCommandsService serverCommandsService;
        /// <summary>
        /// Static, so concurrent UpdateSettings calls are serialized across every instance of the
        /// service, not just within one.
        /// </summary>
        private static readonly object SyncObject = new object();

        /// <summary>
        /// Raised by OnPosRestartRequested while the update lock is still held; subscribers are
        /// expected to stop or restart the service.
        /// </summary>
        public event EventHandler PosRestartRequested;

        /// <summary>
        /// The RabbitMQ default protocol and port are kept only so that ApplyDefaultsIfNeed can
        /// fill gaps in incoming DTOs.
        /// </summary>
        public QuarimexPosConfigurationService(PosServerState posServerState, HibernateSessionManager sessionManager,
         IOfflineStatusChecker offlineStatusChecker, IVendorSpecificFactory vendorSpecificFactory,
         SyncClientContainer syncClientContainer, string rabbitMqDefaultProtocol, int rabbitMqDefaultPort, ServerCommandsService serverCommandsService, UniformSynchronizeService syncService) : base(sessionManager, syncService)
        {
            this.posServerState = posServerState;
            this.offlineStatusChecker = offlineStatusChecker;
            this.vendorSpecificFactory = vendorSpecificFactory;
            this.syncClientContainer = syncClientContainer;
            this.rabbitMqDefaultProtocol = rabbitMqDefaultProtocol;
            this.rabbitMqDefaultPort = rabbitMqDefaultPort;
            this.serverCommandsService = serverCommandsService;
        }

        /// <summary>
        /// Applies settings sent by a terminal. Validation failures come back as ApiException with
        /// HTTP 409, and other failures inside the try come back as a WCF FaultException.
        /// </summary>
        public void UpdateSettings(QuarimexPosSettings settings)
        {
            Log.Debug($"Update settings requested{TerminalIdForLog}.");
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // Runs before the try block, so its InvalidOperationException (and the
            // ArgumentNullException above) reaches the caller unwrapped rather than as a
            // FaultException.
            CheckClientProtocol(settings);
            // The three sync fields always come from PosServerState and never from the caller, so
            // a change in server state alone can make MqSettingsChanged true and force a restart.
            settings.BizDomainToSync = posServerState.BizDomainToSync;
            settings.BizPortToSync = posServerState.BizPortToSync;
            settings.IsHttpSyncPermitted = posServerState.IsHttpSyncPermitted;

            try
            {
                // The defaults, the transaction and every flag reaction run inside the same lock,
                // so two updates cannot interleave their compare-and-save steps.
                lock (SyncObject)
                {
                    // Defaults must be applied before the comparison; otherwise a DTO with no port
                    // would always differ from a stored record that already holds the default
                    // port.
                    ApplyDefaultsIfNeed(settings, this.rabbitMqDefaultProtocol, this.rabbitMqDefaultPort);

                    // Returns a combination of UpdateSettingsStatus bits. For example, changing
                    // only the MQ port on existing settings yields MqSettingsChanged | NeedRestart
                    // | UpdateSucceeded = 16 | 32 | 2 = 50.
                    var result = this.GetSessionManager().CallTransacted(session => UpdateSettingsInternal(session, settings));
                    if (result.HasFlag(UpdateSettingsStatus.UpdateSucceeded))
                    {
                        // Handling settings update here can help us to notify services, which need POS settings on startup
                        this.syncClientContainer.OnPosSettingsUpdated();
                    }

                    // Set only when no PosSettings record existed before this call, so orders from
                    // any earlier configuration are cleared on the first setup.
                    if (result.HasFlag(UpdateSettingsStatus.NewPosSettings))
                    {
                        Repositories.Order.Clean();
                    }

                    // When this flag is set, UpdateSettingsInternal returned early without saving
                    // anything, so the new settings are not stored in this call.
                    if (result.HasFlag(UpdateSettingsStatus.ResetDatabase))
                    {
                        var message = "Login or hostname was changed (new hostname: " + settings.MainServerHost + ", new login: " + settings.Login +
                            "). Recreating database requested from Front. Service restart will be needed to reinitialize database.";
                        Log.Warn(message);
                        // Cleans the database through the vendor-specific initializer; NeedRestart
                        // is always set together with ResetDatabase, so the restart event below
                        // follows.
                        DbCleaner.CleanDb(this.vendorSpecificFactory.GetDbInitializer());
                    }

                    // The MQ password is masked with Util.Mask before it is logged; the other MQ
                    // fields are logged as they are.
                    if (result.HasFlag(UpdateSettingsStatus.MqSettingsChanged))
                    {
                        Log.WarnFormat("MQ settings were changed (new mqProtocol:{0}, new mqHost: {1}, new mqPort:{2}, new mqLogin: {3}, new mqPassword: {4}). " +
                                                   "Service restart will be needed to reinitialize RabbitMQ connection.",
                                       settings.MqProtocol, settings.MqHost, settings.MqPort, settings.MqLogin, Util.Mask(settings.MqPassword));
                    }

                    // Set together with ResetDatabase or MqSettingsChanged.
                    if (result.HasFlag(UpdateSettingsStatus.NeedRestart))
                    {
                        Log.Warn("POS settings were changed so that restart is needed. Stopping service...");
                        this.OnPosRestartRequested();
                    }

                    // Not set when the result is SettingsAreActual or ResetDatabase, so an
                    // unchanged or rejected update does not trigger command fetching or
                    // synchronization.
                    if (result.HasFlag(UpdateSettingsStatus.UpdateSucceeded))
                    {
                        // ContinueWith runs the synchronization after command processing finishes,
                        // whether that task succeeded or faulted; neither task is awaited, so
                        // UpdateSettings returns and releases the lock without waiting for them.
                        this.ForceGetCommands()
                            .ContinueWith(t =>
                            {
                                this.ForceSynchronize();
                            });
                    }
                }
            }
            catch (WrongPosSettingsException ex)
            {
                Log.Error("Update POS settings failed.", ex);
                // Thrown by ValidateSettings when the login differs; it is reported to the
                // terminal as a conflict carrying the localized message.
                throw new ApiException(ex.Message, HttpStatusCode.Conflict);
            }
            catch (Exception ex)
            {
                // Covers any other failure from the transaction, the database clean or the event
                // handlers.
                Log.Error("Update POS settings failed.", ex);
                throw new FaultException<Exception>(ex, new FaultReason(ex.Message), new FaultCode("UpdateSettings"), "UpdateSettings");
            }
        }

        /// <summary>
        /// Immutable result of CheckLoginPassword; Message is null on a normal success and holds
        /// the reason text on a failure or a skipped check.
        /// </summary>
        public sealed class LoginPasswordCheckResult
        {
            public LoginPasswordCheckResult(bool success, string message)
            {
                this.Success = success;
                this.Message = message;
            }

            public bool Success { get; private set; }
            public string Message { get; private set; }
        }

        /// <summary>
        /// Reads the offline status inside a transaction and combines it with the in-memory
        /// RabbitMQ availability, version flag and last sync error from PosServerState.
        /// </summary>
        public PingResult Ping()
        {
            return this.GetSessionManager().CallTransacted(session =>
            {
                var offlineStatus = this.offlineStatusChecker.GetOfflineStatus(session);
                return new PingResult(
                    offlineStatus.IsOffline,
                    offlineStatus.LastExchangeDate,
                    offlineStatus.IsOfflineNotSupported,
                    offlineStatus.NoExchangePeriod,
                    offlineStatus.IsProblemProcessingRequest,
                    this.posServerState.IsRabbitMqAvailable,
                    this.posServerState.IsLastVersion,
                    offlineStatus.IsPosSettingsAbsent,
                    posServerState.SyncExchangeInfo.LastErrorExchangeMessage);
            });
        }

        /// <summary>
        /// Returns the task so that UpdateSettings can chain a synchronization after the server
        /// commands have been processed.
        /// </summary>
        public Task ForceGetCommands()
        {
            return Task.Factory.StartLong(
                () =>
                {
                    Log.Debug($"Force get server commands requested{TerminalIdForLog}.");
                    this.serverCommandsService.ProcessServerCommands();
                });
        }

        /// <summary>
        /// Starts synchronization in the background and returns immediately, without giving the
        /// caller a task to wait on.
        /// </summary>
        public void ForceSynchronize()
        {
            Task.Factory.StartLong(() =>
            {
                Log.Debug($"Force synchronize requested{TerminalIdForLog}.");
                // Passes false for forceMode, as the inline comment marks.
                this.syncService.Synchronize(false /* forceMode */);
            });
        }

        /// <summary>
        /// True when either the login or the server host has changed, compared with the stored
        /// settings.
        /// </summary>
        private static bool NeedResetDatabase(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            return LoginChanged(settings, existingSettings) || HostChanged(settings, existingSettings);
        }

        /// <summary>
        /// Returns false for a first configuration, where no host is stored yet, so setting a host
        /// the first time never wipes the database.
        /// </summary>
        private static bool HostChanged(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            if (string.IsNullOrEmpty(existingSettings.MainServerHost))
            {
                return false;
            }

            try
            {
                var oldHostUri = new Uri(existingSettings.MainServerHost);
                var newHostUri = new Uri(settings.MainServerHost);
                return !string.Equals(oldHostUri.Host, newHostUri.Host);
            }
            catch (Exception)
            {
                // Reached when either value cannot be parsed as a Uri (including a null new host);
                // it falls back to a whole-string, case-insensitive comparison.
                return !string.Equals(existingSettings.MainServerHost, settings.MainServerHost, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// An empty stored login counts as unchanged; otherwise the logins are compared ignoring
        /// case.
        /// </summary>
        private static bool LoginChanged(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            return !string.IsNullOrEmpty(existingSettings.Login) &&
                   !string.Equals(existingSettings.Login, settings.Login, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Protocol, host and login are compared ignoring case, but the password and the sync
        /// fields must match exactly. Because UpdatePosSettings uses ordinal inequality, a host
        /// change in case only is saved without raising MqSettingsChanged or a restart.
        /// </summary>
        private static bool MqSettingsChanged(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            var isChanged = !string.Equals(existingSettings.MqProtocol, settings.MqProtocol, StringComparison.InvariantCultureIgnoreCase) ||
                            !string.Equals(existingSettings.MqHost, settings.MqHost, StringComparison.InvariantCultureIgnoreCase) ||
                            existingSettings.MqPort != settings.MqPort ||
                            !string.Equals(existingSettings.MqLogin, settings.MqLogin, StringComparison.InvariantCultureIgnoreCase) ||
                            !string.Equals(existingSettings.MqPassword, settings.MqPassword) ||
                            existingSettings.IsHttpSyncPermitted != settings.IsHttpSyncPermitted ||
                            !string.Equals(settings.BizDomainToSync, existingSettings.BizDomainToSync) ||
                            settings.BizPortToSync != existingSettings.BizPortToSync;

            return isChanged;
        }

        /// <summary>
        /// A null settings record is treated as success, so requests are accepted while the POS is
        /// not configured.
        /// </summary>
        public LoginPasswordCheckResult CheckLoginPassword(PosSettings posSettings, string login, string password)
        {
            if (posSettings == null)
            {
                Log.Warn("PosSettings singleton is not initialized, skipping authentication.");
                return new LoginPasswordCheckResult(true, "PosSettings singleton is not initialized, skipping authentication.");
            }

            // The login is compared ignoring case; the failure message includes both the supplied
            // login and the stored one.
            if (!string.Equals(posSettings.Login, login, StringComparison.OrdinalIgnoreCase))
            {
                var message = "Incorrect login '" + login + "'. Actual login " + posSettings.Login + ".";
                Log.Warn(message);
                return new LoginPasswordCheckResult(false, message);
            }
            // Accepts either the plain stored password or its hash from
            // PasswordHelper.GetPasswordHash, so a client may send either form.
            if (!string.Equals(posSettings.Password, password) && !string.Equals(PasswordHelper.GetPasswordHash(posSettings.Password), password))
            {
                var message = "Wrong password " + Util.Mask(password) + ".";
                Log.Warn(message);
                return new LoginPasswordCheckResult(false, message);
            }

            return new LoginPasswordCheckResult(true, null);
        }

        /// <summary>
        /// Decides whether the incoming DTO matches the stored record well enough to skip the
        /// update entirely.
        /// </summary>
        private static bool AreSettingsEqual(PosSettings settings, QuarimexPosSettings settingsDto)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            if (settingsDto == null)
            {
                throw new ArgumentNullException(nameof(settingsDto));
            }

            // Only MqProtocol is compared ignoring case; every other string must match exactly,
            // and ClientProtocol is converted to the BO enum before the comparison.
            return string.Equals(settings.Login, settingsDto.Login) &&
                   string.Equals(settings.Password, settingsDto.Password) &&
                   string.Equals(settings.MainServerHost, settingsDto.MainServerHost) &&
                   string.Equals(settings.BizDomainToSync, settingsDto.BizDomainToSync) &&
                   settings.IsHttpSyncPermitted == settingsDto.IsHttpSyncPermitted &&
                   settings.BizPortToSync == settingsDto.BizPortToSync &&
                   string.Equals(settings.MqProtocol, settingsDto.MqProtocol, StringComparison.InvariantCultureIgnoreCase) &&
                   string.Equals(settings.MqHost, settingsDto.MqHost) &&
                   settings.MqPort == settingsDto.MqPort &&
                   string.Equals(settings.MqLogin, settingsDto.MqLogin) &&
                   string.Equals(settings.MqPassword, settingsDto.MqPassword) &&
                   settings.ClientProtocol == ClientProtocolConverter.ToBo(settingsDto.ClientProtocol) &&
                   settings.ClientTimeoutInSeconds.Equals(settingsDto.ClientTimeoutInSeconds) &&
                   string.Equals(settings.Locale, settingsDto.Locale);
        }

        /// <summary>
        /// Must run inside a transaction: it reads, changes and flushes the stored settings through
        /// the given session.
        /// </summary>
        private static UpdateSettingsStatus UpdateSettingsInternal(ISession session, QuarimexPosSettings settings)
        {
            // Settings are stored as a single record; null means the POS has never been
            // configured.
            var existingSettings = session.TryGetSingleton<PosSettings>();

            var newSettings = existingSettings == null;
            var updateResult = UpdateSettingsStatus.None;
            if (newSettings)
            {
                existingSettings = new PosSettings();
                updateResult |= UpdateSettingsStatus.NewPosSettings;
            }
            else
            {
                // Runs before the reset check. It throws for any login that differs in exact
                // comparison, so only a matching login reaches NeedResetDatabase.
                ValidateSettings(settings, existingSettings);

                // Returns before anything is written, so the stored record keeps its old values
                // and the caller cleans the database.
                if (NeedResetDatabase(settings, existingSettings))
                {
                    return UpdateSettingsStatus.ResetDatabase | UpdateSettingsStatus.NeedRestart;
                }

                // Returns SettingsAreActual alone, so the caller neither notifies, synchronizes
                // nor restarts.
                if (AreSettingsEqual(existingSettings, settings))
                {
                    return UpdateSettingsStatus.SettingsAreActual;
                }
            }

            // Checked before UpdatePosSettings copies the new values, because the comparison would
            // be meaningless afterwards.
            if (existingSettings.Password != settings.Password)
            {
                updateResult |= UpdateSettingsStatus.RestaurateurPasswordUpdated;
            }

            // Also evaluated for a new record, where every stored field is empty, so a first setup
            // that includes MQ or sync values also requests a restart.
            if (MqSettingsChanged(settings, existingSettings))
            {
                updateResult |= UpdateSettingsStatus.MqSettingsChanged | UpdateSettingsStatus.NeedRestart;
            }

            // Copies every differing field onto the entity; the flag is set only when at least one
            // field actually changed.
            if (UpdatePosSettings(settings, existingSettings))
            {
                updateResult |= UpdateSettingsStatus.UpdateSucceeded;
            }

            if (newSettings)
            {
                Repositories.PosSettings.Add(session, existingSettings);
            }
            else
            {
                Repositories.PosSettings.Update(session, existingSettings);
            }

            // Flushes inside the transaction so that write errors surface here and reach the catch
            // in UpdateSettings.
            session.Flush();

            return updateResult;
        }

        /// <summary>
        /// Compares logins exactly, including case. Any difference throws
        /// WrongPosSettingsException, which the caller turns into HTTP 409.
        /// </summary>
        private static void ValidateSettings(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            if (settings.Login != existingSettings.Login)
            {
                Log.Warn("Recieved new login (" + settings.Login + ") that differs from existing (" + existingSettings.Login + ").");
                throw new WrongPosSettingsException(Resources.LoginDiffersFromExisting);
            }
        }

        /// <summary>
        /// Rejects a terminal whose protocol enum value is greater than
        /// CommonConstants.CurrentClientProtocol; equal or lower values pass.
        /// </summary>
        private static void CheckClientProtocol(QuarimexPosSettings settings)
        {
            if (settings.ClientProtocol > CommonConstants.CurrentClientProtocol)
            {
                Log.Warn($"Client protocol version on terminal ({(int)settings.ClientProtocol}) is higher then on POS ({(int)CommonConstants.CurrentClientProtocol}).");

                throw new InvalidOperationException(Resources.PosClientProtocolVersionCantBeLower);
            }
        }

        /// <summary>
        /// Copies the DTO onto the entity field by field, logging each change at debug level, and
        /// reports whether anything differed.
        /// </summary>
        private static bool UpdatePosSettings(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            var isChanged = false;

            if (existingSettings.Login != settings.Login)
            {
                isChanged = true;
                Log.Debug("existingSettings.Login is changed");
                existingSettings.Login = settings.Login;
            }

            if (existingSettings.Password != settings.Password)
            {
                isChanged = true;
                Log.Debug("existingSettings.Password is changed");
                existingSettings.Password = settings.Password;
            }

            if (existingSettings.MainServerHost != settings.MainServerHost)
            {
                isChanged = true;
                Log.Debug("existingSettings.MainServerHost is changed");
                existingSettings.MainServerHost = settings.MainServerHost;
            }

            // The DTO protocol is converted to the BO enum both for the comparison and for the
            // assignment.
            if (existingSettings.ClientProtocol != ClientProtocolConverter.ToBo(settings.ClientProtocol))
            {
                isChanged = true;
                Log.Debug("existingSettings.ClientProtocol is changed");
                existingSettings.ClientProtocol = ClientProtocolConverter.ToBo(settings.ClientProtocol);
            }

            if (existingSettings.ClientTimeoutInSeconds != settings.ClientTimeoutInSeconds)
            {
                isChanged = true;
                Log.Debug("existingSettings.ClientTimeoutInSeconds is changed");
                existingSettings.ClientTimeoutInSeconds = settings.ClientTimeoutInSeconds;
            }

            if (existingSettings.Locale != settings.Locale)
            {
                isChanged = true;
                Log.Debug("existingSettings.Locale is changed");
                existingSettings.Locale = settings.Locale;
            }

            if (existingSettings.MqProtocol != settings.MqProtocol)
            {
                isChanged = true;
                Log.Debug("existingSettings.MqProtocol is changed");
                existingSettings.MqProtocol = settings.MqProtocol;
            }

            if (existingSettings.MqHost != settings.MqHost)
            {
                isChanged = true;
                Log.Debug("existingSettings.MqHost is changed");
                existingSettings.MqHost = settings.MqHost;
            }

            if (existingSettings.MqPort != settings.MqPort)
            {
                isChanged = true;
                Log.Debug("existingSettings.MqPort is changed");
                existingSettings.MqPort = settings.MqPort;
            }

            if (existingSettings.MqLogin != settings.MqLogin)
            {
                isChanged = true;
                Log.Debug("existingSettings.MqLogin is changed");
                existingSettings.MqLogin = settings.MqLogin;
            }

            if (existingSettings.MqPassword != settings.MqPassword)
            {
                isChanged = true;
                Log.Debug("existingSettings.MqPassword is changed");
                existingSettings.MqPassword = settings.MqPassword;
            }

            if (existingSettings.BizDomainToSync != settings.BizDomainToSync)
            {
                isChanged = true;
                Log.Debug("existingSettings.BizDomainToSync is changed");
                existingSettings.BizDomainToSync = settings.BizDomainToSync;
            }

            if (existingSettings.BizPortToSync != settings.BizPortToSync)
            {
                isChanged = true;
                Log.Debug("existingSettings.BizPortToSync is changed");
                existingSettings.BizPortToSync = settings.BizPortToSync;
            }

            if (existingSettings.IsHttpSyncPermitted != settings.IsHttpSyncPermitted)
            {
                isChanged = true;
                Log.Debug("existingSettings.IsHttpSyncPermitted is changed");
                existingSettings.IsHttpSyncPermitted = settings.IsHttpSyncPermitted;
            }

            // This debug line logs the whole entity through its string form, while only the change
            // flag is added.
            Log.DebugFormat("Updated pos settings: {0}, isChanged = {1}", existingSettings, isChanged);
            return isChanged;
        }

        /// <summary>
        /// Fills the MQ defaults only when an MQ host is given. For example, a host with a null
        /// port and a blank protocol receives rabbitMqDefaultPort and rabbitMqDefaultProtocol,
        /// while a blank host leaves the DTO untouched.
        /// </summary>
        private static void ApplyDefaultsIfNeed(QuarimexPosSettings posSettingsDto, string rabbitMqDefaultProtocol,
           int rabbitMqDefaultPort)
        {
            if (string.IsNullOrWhiteSpace(posSettingsDto.MqHost))
            {
                return;
            }

            // MqPort is nullable on the DTO; an explicit port, including zero, is kept as given.
            if (!posSettingsDto.MqPort.HasValue)
            {
                posSettingsDto.MqPort = rabbitMqDefaultPort;
            }

            if (string.IsNullOrWhiteSpace(posSettingsDto.MqProtocol))
            {
                posSettingsDto.MqProtocol = rabbitMqDefaultProtocol;
            }
        }

        /// <summary>
        /// Each value is a distinct bit, so UpdateSettingsInternal can combine them with | and
        /// UpdateSettings can test each one separately with HasFlag.
        /// </summary>
        [Flags]
        private enum UpdateSettingsStatus
        {
            None = 0,
            SettingsAreActual = 1 << 0,                // Полученные от сервера настройки совпадают с уже установленными
            UpdateSucceeded = 1 << 1,
            ResetDatabase = 1 << 2,                    // Получены настройки с изменившимся логином и/или URL
            RestaurateurPasswordUpdated = 1 << 3,
            MqSettingsChanged = 1 << 4,
            NeedRestart = 1 << 5,
            NewPosSettings = 1 << 6,
        }

        /// <summary>
        /// Private, so only the UpdateSettings catch block can tell it apart from other failures
        /// and map it to HTTP 409.
        /// </summary>
        private sealed class WrongPosSettingsException : Exception
        {
            public WrongPosSettingsException(string message)
                : base(message)
            { }
        }

        /// <summary>
        /// Virtual so that a derived class can change how the restart request is raised; the
        /// null-conditional call does nothing when there are no subscribers.
        /// </summary>
        protected virtual void OnPosRestartRequested()
        {
            this.PosRestartRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
