/*
 * Asks the main server for commands, passes them to the commands processor, and copies the
 * response's sync settings into the in-memory POS state and the saved PosSettings singleton.
 * Broker credential sets come back from the processor through a callback wired in the constructor.
 * Each set is saved, the RabbitMQ connection is reset and probed, and a report of the outcome is
 * queued and attached to the next commands request. When HTTP sync is forced, the report is
 * deferred until the connection of a recorded generation is open, and a pending update response
 * kept in a file is sent on a background task. Two locks guard the credential path:
 * credentialApplyLock serializes applying and resetting, and credentialStateLock guards the
 * deferred set and the queued report.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using static Quarimex.Pos.Domain.Repositories;
using midaRex.Pos.Synchronization.Clients;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.MainToPos;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Versioning;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using NHibernate;
using RabbitMqClient;

namespace midaRex.Pos.Synchronization.Services
{
    public sealed class ServerCommandsService : IServerCommandsService, IDisposable
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ServerCommandsService));

        private readonly ISessionManager sessionManager;
        private readonly CommandsProcessor commandsProcessor;
        private readonly ISyncClientContainer syncClientContainer;
        private readonly PosServerState posServerState;
        private readonly RabbitMqConnectionContainer rabbitMqConnectionContainer;
        /// <summary>
        /// Serializes ApplyIssuedCredentialsCore and ResetCredentialsOnPosIdChangeCore, so applying
        /// a set and dropping credentials never interleave.
        /// </summary>
        private readonly object credentialApplyLock = new object();
        /// <summary>
        /// Guards the deferred set and the queued report. Both cores take it inside
        /// credentialApplyLock, while TakePendingCredentialReport takes only this lock.
        /// </summary>
        private readonly object credentialStateLock = new object();
        /// <summary>
        /// Report on the last applied set. It is taken once, sent with the next commands request,
        /// and then cleared.
        /// </summary>
        private RabbitMqCredentialReport pendingCredentialReport;
        /// <summary>
        /// Stays true from a change of saved connection values until a reconnect succeeds. For
        /// example, if a new login fails to connect, the flag stays true, so a second delivery of
        /// the same unchanged set still forces a reconnect.
        /// </summary>
        private bool credentialReconnectPending;
        /// <summary>
        /// Used only when HTTP sync is forced. The set is reported Active later, once the POS id is
        /// unchanged and the connection of the recorded generation is open.
        /// </summary>
        private RabbitMqCredentialSet deferredCredentialSet;
        private Guid deferredCredentialPosId;
        private long deferredCredentialGeneration;
        private readonly object updateResponseLock = new object();
        /// <summary>
        /// The last background send of the update response. A new one starts only after this one
        /// has completed.
        /// </summary>
        private Task updateResponseTask;
        private bool disposed;
        /// <summary>
        /// Returns the path of the update response file. It defaults to PosLocalDataHelper's path
        /// when none is injected.
        /// </summary>
        private readonly Func<string> updateResponsePath;
        private readonly SemaphoreSlim processingLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// True while a ProcessServerCommands run holds the single slot of processingLock.
        /// </summary>
        public bool IsBusy => processingLock.CurrentCount == 0;

        public ServerCommandsService(
            ISyncClientContainer syncClientContainer,
            PosServerState posServerState,
            ISessionManager sessionManager,
            CommandsProcessor commandsProcessor,
            RabbitMqConnectionContainer rabbitMqConnectionContainer,
            Func<string> updateResponsePath = null)
        {
            this.sessionManager = sessionManager;
            this.commandsProcessor = commandsProcessor;
            this.syncClientContainer = syncClientContainer;
            this.posServerState = posServerState;
            this.rabbitMqConnectionContainer = rabbitMqConnectionContainer;
            this.updateResponsePath = updateResponsePath ?? PosLocalDataHelper.GetUpdateVersionResponseTextFilePath;

            this.commandsProcessor = commandsProcessor;
            // Credential sets delivered by the processor flow into ApplyIssuedCredentials, which
            // runs them under credentialApplyLock.
            commandsProcessor.IssuedCredentialsReceived = ApplyIssuedCredentials;
        }

        public void ProcessServerCommands(CancellationToken cancellationToken = default(CancellationToken))
        {
            // Run one processing at a time and skip the request when
            // the previous one is still being processed.
            if (!processingLock.Wait(0, cancellationToken))
            {
                Log.Warn("GetServerCommands is being processed, skipping.");
                return;
            }
            try
            {
                // Cancellation is checked only after the slot is taken, so the finally block still
                // releases it. Cancellation is logged without recording an error exchange, unlike
                // other failures.
                cancellationToken.ThrowIfCancellationRequested();
                var posApi = syncClientContainer.GetApiAsyncClient();
                if (posApi == null)
                {
                    Log.Error("Can't request commands from Main, because POS settings are not specified.");
                    return;
                }

                Log.Debug($"Current session (assigned at startup) id = {posServerState.SessionId}");

                // HasCloudCredentials in the request reflects the credentials source saved in
                // PosSettings at the moment of this call.
                var syncRequest = CreateSyncRequest(
                    posServerState,
                    credentialsSource: GetCredentialsSource()
                );
                // Taking the report clears it, so each report goes out with exactly one request,
                // whether or not that request succeeds.
                syncRequest.RabbitMqCredentialReport = TakePendingCredentialReport();
                if (syncClientContainer.ForceHttpSync)
                {
                    // In forced HTTP mode, the update response is also sent from here. It runs on
                    // a background task, so it does not delay the commands request.
                    SendUpdateResponseIfNeeded();
                }

                // Captured before the request, so a POS id change made while the response is
                // handled can be detected below.
                var posId = posServerState.PosId;
                var syncResponse = posApi.GetServerCommands(syncRequest);
                commandsProcessor.ProcessServerCommands(syncResponse.Commands, posServerState, cancellationToken);

                // Reached only if the request and command processing did not throw. Otherwise the
                // catch below records an error exchange instead.
                posServerState.GetCommandsExchangeInfo.ApplySuccessExchange(SystemTime.Now);
                posServerState.IsLastVersion = syncResponse.IsLastVersion;
                posServerState.LastConfirmedSessionId = syncRequest.SessionId;
                posServerState.IsHttpSyncPermitted = syncResponse.IsHttpSyncPermitted;
                posServerState.BizDomainToSync = syncResponse.BizDomainToSync;
                posServerState.BizPortToSync = syncResponse.BizPortToSync;
                // When the offered interval is rejected, the response field is overwritten with
                // the interval in effect. UpdatePosSettings then saves that value, not the
                // rejected one.
                if (!posServerState.TryUpdateResyncInterval(syncResponse.ResyncIntervalInSeconds))
                {
                    syncResponse.ResyncIntervalInSeconds = posServerState.ResyncIntervalInSeconds;
                }

                UpdatePosSettings(syncRequest, syncResponse);
                if (posServerState.PosId != posId)
                {
                    // The posId was changed: the previously issued broker
                    // credentials belong to the old POS and must be thrown away.
                    ResetCredentialsOnPosIdChange();
                }
            }
            catch (OperationCanceledException)
            {
                Log.Warn("GetServerCommands was cancelled by the execution time limit.");
            }
            catch (Exception ex)
            {
                posServerState.GetCommandsExchangeInfo.ApplyErrorExchange(SystemTime.Now, SyncUtils.GetErrorMessage(ex));
                Log.Error("Can't get commands from Main.", ex);
            }
            finally
            {
                processingLock.Release();
            }
        }

        /// <summary>
        /// Writes PosSettings only when at least one of the five values differs. The request's
        /// session id becomes the last confirmed one.
        /// </summary>
        private void UpdatePosSettings(ServerCommandsRequest request, ServerCommandsResponse response)
        {
            sessionManager.RunTransacted(session =>
            {
                var posSettings = session.GetSingleton<PosSettings>();
                if (posSettings.LastConfirmedSessionId == request.SessionId &&
                    posSettings.BizDomainToSync == response.BizDomainToSync &&
                    posSettings.BizPortToSync == response.BizPortToSync &&
                    posSettings.IsHttpSyncPermitted == response.IsHttpSyncPermitted &&
                    posSettings.ResyncIntervalInSeconds == response.ResyncIntervalInSeconds)
                    return;

                posSettings.LastConfirmedSessionId = request.SessionId;
                posSettings.BizDomainToSync = response.BizDomainToSync;
                posSettings.BizPortToSync = response.BizPortToSync;
                posSettings.IsHttpSyncPermitted = response.IsHttpSyncPermitted;
                posSettings.ResyncIntervalInSeconds = response.ResyncIntervalInSeconds;
                Repositories.PosSettings.Update(session, posSettings);
            });
        }

        private void ResetCredentialsOnPosIdChange()
        {
            lock (credentialApplyLock)
            {
                ResetCredentialsOnPosIdChangeCore();
            }
        }

        /// <summary>
        /// Clears every saved broker connection field, sets the source to None, and discards any
        /// deferred set and queued report. Then it notifies the client container and resets the
        /// connection.
        /// </summary>
        private void ResetCredentialsOnPosIdChangeCore()
        {
            var newPosId = posServerState.PosId;

            sessionManager.RunTransacted(session =>
            {
                var posSettings = session.GetSingleton<PosSettings>();
                posSettings.MqProtocol = null;
                posSettings.MqHost = null;
                posSettings.MqPort = null;
                posSettings.MqLogin = null;
                posSettings.MqPassword = null;
                posSettings.MqCredentialsSource = MqCredentialsSource.None;
                Repositories.PosSettings.Update(session, posSettings);
            });

            lock (credentialStateLock)
            {
                deferredCredentialSet = null;
                pendingCredentialReport = null;
            }

            // The flag is true only for the duration of the reset and ends false, because a reset
            // has just been made.
            credentialReconnectPending = true;
            syncClientContainer.OnPosSettingsUpdated();
            rabbitMqConnectionContainer.ResetConnection();
            credentialReconnectPending = false;
            Log.Warn(
                "The posId was changed: the saved broker credentials are dropped. " +
                $"The credentials of the new posId {newPosId} will be obtained over http.");
        }

        private void ApplyIssuedCredentials(RabbitMqCredentialSet credentialSet)
        {
            lock (credentialApplyLock)
            {
                ApplyIssuedCredentialsCore(credentialSet);
            }
        }

        /// <summary>
        /// The generation is read before anything changes. If no reconnect happens below, the
        /// deferred set is tied to the current connection.
        /// </summary>
        private void ApplyIssuedCredentialsCore(RabbitMqCredentialSet credentialSet)
        {
            var generationBeforeReconnect = rabbitMqConnectionContainer.Generation;
            // Dropping the earlier deferred set and report keeps a result for a previous set from
            // being sent for this one.
            lock (credentialStateLock)
            {
                deferredCredentialSet = null;
                pendingCredentialReport = null;
            }
            // A change of saved values is ORed into the pending flag. A reconnect still owed from
            // an earlier failed set therefore survives an unchanged set.
            sessionManager.CallTransacted(session =>
            {
                var changed = ApplyCredentialSet(session, credentialSet);
                credentialReconnectPending |= changed;
                return changed;
            });

            // The container is notified only after the new settings are saved.
            syncClientContainer.OnPosSettingsUpdated();

            // In forced HTTP mode the connection is reset but not probed. The set is recorded with
            // the generation returned by the reset, and TakePendingCredentialReport reports it
            // Active once that generation's connection is open.
            if (syncClientContainer.ForceHttpSync)
            {
                if (credentialReconnectPending)
                {
                    generationBeforeReconnect = rabbitMqConnectionContainer.ResetConnectionAndGetGeneration(true);
                    credentialReconnectPending = false;
                }

                lock (credentialStateLock)
                {
                    deferredCredentialSet = credentialSet;
                    deferredCredentialPosId = posServerState.PosId;
                    deferredCredentialGeneration = generationBeforeReconnect;
                }

                return;
            }

            // Otherwise the connection is probed now, and the report is decided at once: Active if
            // it is open, Rejected with a message if not. The pending flag stays true after a
            // failure.
            var connectionReady = TryReconnect(credentialReconnectPending);
            if (connectionReady)
            {
                credentialReconnectPending = false;
            }
            pendingCredentialReport = new RabbitMqCredentialReport(
                credentialSet.CredentialId,
                SystemTime.NowOffset,
                connectionReady ? RabbitMqCredentialReportState.Active : RabbitMqCredentialReportState.Rejected,
                connectionReady ? null : "Failed to establish the connection with the issued credentials.");
            Log.Info(
                $"Broker credentials {credentialSet.CredentialId} of generation {credentialSet.Generation} were " +
                (connectionReady ? "applied" : "rejected") + " by the POS.");
        }

        /// <summary>
        /// Locally saved protocol, host and port take precedence over issued ones when present,
        /// while login and password always come from the set. For example, a saved host "a" with no
        /// saved port, plus a set with host "b" and port 5671, gives host "a" and port 5671.
        /// Returns true only when a connection value changed. An unchanged set is still written
        /// once to mark the source as Cloud.
        /// </summary>
        private static bool ApplyCredentialSet(ISession session, RabbitMqCredentialSet credentialSet)
        {
            var posSettings = session.GetSingleton<PosSettings>();

            var protocol = posSettings.MqProtocol.IsNullOrWhiteSpace() ? credentialSet.Protocol : posSettings.MqProtocol;
            var host = posSettings.MqHost.IsNullOrWhiteSpace() ? credentialSet.Host : posSettings.MqHost;
            var port = posSettings.MqPort ?? credentialSet.Port;
            var connectionChanged =
                posSettings.MqProtocol != protocol ||
                posSettings.MqHost != host ||
                posSettings.MqPort != port ||
                posSettings.MqLogin != credentialSet.Login ||
                posSettings.MqPassword != credentialSet.Password;
            if (!connectionChanged && posSettings.MqCredentialsSource == MqCredentialsSource.Cloud)
                return false;

            posSettings.MqProtocol = protocol;
            posSettings.MqHost = host;
            posSettings.MqPort = port;
            posSettings.MqLogin = credentialSet.Login;
            posSettings.MqPassword = credentialSet.Password;
            posSettings.MqCredentialsSource = MqCredentialsSource.Cloud;
            Repositories.PosSettings.Update(session, posSettings);
            return connectionChanged;
        }

        /// <summary>
        /// Resets the connection only when asked, then reads the connection and requires it to be
        /// open. Any exception, including the one thrown for a closed connection, marks RabbitMQ
        /// unavailable and returns false.
        /// </summary>
        private bool TryReconnect(bool reconnectRequired)
        {
            try
            {
                if (reconnectRequired)
                {
                    rabbitMqConnectionContainer.ResetConnection(true);
                }

                var rabbitConnection = rabbitMqConnectionContainer.Connection;
                if (!rabbitConnection.Connection.IsOpen)
                {
                    throw new InvalidOperationException("The RabbitMQ connection is not open.");
                }

                posServerState.IsRabbitMqAvailable = true;
                Log.Debug($"RabbitMQ connection is available, server version {rabbitConnection.GetVersion()}.");
                return true;
            }
            catch (Exception ex)
            {
                posServerState.IsRabbitMqAvailable = false;
                Log.Warn($"Failed to re-establish the RabbitMQ connection with the issued credentials: {ex.Message}");
                return false;
            }
        }

        private RabbitMqCredentialReport TakePendingCredentialReport()
        {
            lock (credentialStateLock)
            {
                // Promotes the deferred set to an Active report only if the POS id still matches
                // and the recorded generation's connection is open. Otherwise the set stays
                // deferred for a later poll.
                if (deferredCredentialSet != null &&
                    deferredCredentialPosId == posServerState.PosId &&
                    rabbitMqConnectionContainer.HasOpenConnection(deferredCredentialGeneration))
                {
                    pendingCredentialReport = new RabbitMqCredentialReport(
                        deferredCredentialSet.CredentialId,
                        SystemTime.NowOffset,
                        RabbitMqCredentialReportState.Active,
                        null);
                    deferredCredentialSet = null;
                }

                // Returns the queued report, or null, and clears the field in one step.
                return Interlocked.Exchange(ref pendingCredentialReport, null);
            }
        }

        /// <summary>
        /// Without forced HTTP sync, the send runs synchronously on the caller's thread. With it, a
        /// background send starts only when not disposed, no earlier send is still running, and the
        /// file exists.
        /// </summary>
        public void SendUpdateResponseIfNeeded()
        {
            if (!syncClientContainer.ForceHttpSync)
            {
                SendUpdateResponseCore(false);
                return;
            }

            lock (updateResponseLock)
            {
                if (disposed || (updateResponseTask != null && !updateResponseTask.IsCompleted) || !File.Exists(updateResponsePath()))
                {
                    return;
                }

                updateResponseTask = Task.Run(() => SendUpdateResponseCore(true));
            }
        }

        /// <summary>
        /// The disposal check applies only to background sends.
        /// </summary>
        private void SendUpdateResponseCore(bool background)
        {
            lock (updateResponseLock)
            {
                if (background && disposed)
                {
                    return;
                }
            }

            try
            {
                if (!File.Exists(updateResponsePath()))
                {
                    return;
                }

                var posApi = syncClientContainer.GetApiAsyncClient();
                if (posApi == null)
                {
                    Log.Error("Can't request commands from Main, because POS settings are not specified.");
                    return;
                }

                var updateResponsePathValue = updateResponsePath();
                var responseText = File.ReadAllText(updateResponsePathValue);
                // The file text is split on spaces. The first part is passed as text and the
                // second is parsed as a Guid. A missing or malformed part throws, is logged, and
                // leaves the file in place for a later attempt.
                var splitResponses = responseText.Split(' ');
                posApi.SendCommandsResponse(
                    CommandsResponse.Create(),
                    splitResponses[0],
                    ThroughXUniqueId.XUniqueId,
                    Guid.Parse(splitResponses[1]));
                lock (updateResponseLock)
                {
                    if (background && disposed)
                    {
                        return;
                    }
                    // The file is deleted only if its text still equals what was sent, so a
                    // response written in the meantime is kept.
                    if (File.Exists(updateResponsePathValue) && File.ReadAllText(updateResponsePathValue) == responseText)
                    {
                        File.Delete(updateResponsePathValue);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Can't get notify Main about successful update.", ex);
            }
        }

        /// <summary>
        /// Only sets the flag. It blocks new background sends and makes a running one skip the
        /// delete, but it does not wait for that task.
        /// </summary>
        public void Dispose()
        {
            lock (updateResponseLock)
            {
                disposed = true;
            }
        }

        /// <summary>
        /// The contracts version defaults to the last GlobalContractsVersion value.
        /// HasCloudCredentials is null when the source is unknown, and otherwise true only for
        /// Cloud.
        /// </summary>
        public static ServerCommandsRequest CreateSyncRequest(
            PosServerState posState,
            GlobalContractsVersion? contractsVersion = null, MqCredentialsSource? credentialsSource = null)
        {
            return new ServerCommandsRequest(
                contractsVersion ?? EnumUtils.GetLast<GlobalContractsVersion>(),
                posState.PosId,
                posState.LastConfirmedSessionId,
                posState.SessionId,
                posState.MachineName,
                posState.AssemblyVersion,
                ConvertExchangeInfoToDto(posState.SyncExchangeInfo),
                ConvertExchangeInfoToDto(posState.GetCommandsExchangeInfo),
                posState.KnownCommandsRevision)
            {
                HasCloudCredentials = credentialsSource.HasValue
                    ? (bool?) (credentialsSource.Value == MqCredentialsSource.Cloud)
                    : null,
                HasPosExchange = posState.PosExchangeExists,
            };
        }

        private MqCredentialsSource? GetCredentialsSource()
        {
            // TryGetSingleton yields null when no PosSettings row exists, which leaves
            // HasCloudCredentials null in the request.
            return sessionManager.CallTransacted(session => session.TryGetSingleton<PosSettings>()?.MqCredentialsSource);
        }

        private static PosExchangeInfo ConvertExchangeInfoToDto(ExchangeWithMainInfo exchangeWithMainInfo)
        {
            return new PosExchangeInfo(
                exchangeWithMainInfo.LastExchangeTime,
                exchangeWithMainInfo.LastSuccessExchangeTime,
                exchangeWithMainInfo.LastErrorExchangeTime,
                exchangeWithMainInfo.LastErrorExchangeMessage
            );
        }
    }
}
