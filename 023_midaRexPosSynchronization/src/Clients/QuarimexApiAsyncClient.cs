/*
 * Sends POS requests to the main server and returns the decoded results, choosing AMQP through a
 * RabbitMQ sender or HTTP for each call. The three public request methods set
 * ThroughCorrelationId, work out their timeouts and go through RequestCommandAndReceiveResult.
 * That method picks the transport, falls back between them and hands the raw ServerToPOSResponse
 * to CheckResponseAndGetResult. The HTTP path blocks on DataSyncHttp, which posts a MessagePack
 * envelope through PostCommand to each resolved address in turn. The AMQP path sends the
 * serialized request with header credentials and checks the reply's signature. PosServerState
 * supplies the POS id and exchange state and records RabbitMQ availability and maintenance on
 * main.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Quarimex.Server.Contracts;
using Quarimex.Server.Contracts.Data;
using Quarimex.Server.Contracts.Data.Consts;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Versioning;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;
using jalneLio.Common.Cache;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Http;
using jalneLio.Common.Logging;
using jalneLio.Common.TimeSyncer;
using midaRex.Pos.Synchronization.Helpers;
using Newtonsoft.Json;
using RabbitMqClient;
using RabbitMqClient.Interfaces;

namespace midaRex.Pos.Synchronization.Clients
{
    public partial class QuarimexApiAsyncClient : IQuarimexApiClient, IDisposable
    {
        /// <summary>
        /// Content type of every HTTP envelope, whose body is MessagePack bytes.
        /// </summary>
        internal const string MessagePackContentType = "application/rawbytes";

        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(QuarimexApiAsyncClient));

        private readonly PosServerState posServerState;
        private readonly BaseTimeSynchronizer timeSynchronizer;
        private readonly ISyncUriProvider syncUrlProvider;
        private readonly PosSettingsManager posSettingsManager;

        /// <summary>
        /// When true, every request starts over HTTP whatever UseHttpSync says, and AMQP is used
        /// only as a fallback.
        /// </summary>
        private readonly bool forceHttpSync;

        /// <summary>
        /// Not readonly: OnPosSettingsChanged replaces it, and each request reads credentials,
        /// MainServerHost and MqCredentialsSource from the current instance.
        /// </summary>
        private PosSettings posSettings;
        private readonly IRabbitMqSender sender;
        private readonly PosResponseSignatureVerifier signatureVerifier;
        private readonly IHttpClient httpClient;
        private readonly ITimeResynchronizer timeResynchronizer;

        /// <summary>
        /// Builds a RabbitMqSender over the connection container and forwards to the constructor
        /// that takes a sender; the null and SharedSettings(-1) arguments are passed through as
        /// they stand.
        /// </summary>
        public QuarimexApiAsyncClient(
            IHttpClient httpClient,
            PosSettings posSettings,
            RabbitMqConnectionContainer rabbitMqConnectionContainer,
            PosServerState posServerState,
            BaseTimeSynchronizer timeSynchronizer,
            ISyncUriProvider syncUrlProvider,
            PosSettingsManager posSettingsManager,
            ITimeResynchronizer timeResynchronizer,
            PosResponseSignatureVerifier signatureVerifier,
            bool forceHttpSync = false)
            : this(httpClient, posSettings, new RabbitMqSender(rabbitMqConnectionContainer, null,
                new SharedSettings<int>(-1)), posServerState,
                timeSynchronizer, syncUrlProvider, posSettingsManager, timeResynchronizer, signatureVerifier,
                forceHttpSync)
        {
        }

        public QuarimexApiAsyncClient(
            IHttpClient httpClient,
            PosSettings posSettings,
            IRabbitMqSender sender,
            PosServerState posServerState,
            BaseTimeSynchronizer timeSynchronizer,
            ISyncUriProvider syncUrlProvider,
            PosSettingsManager posSettingsManager,
            ITimeResynchronizer timeResynchronizer,
            PosResponseSignatureVerifier signatureVerifier,
            bool forceHttpSync = false)
        {
            this.httpClient = httpClient;

            this.posSettings = posSettings;
            this.posServerState = posServerState;

            this.timeSynchronizer = timeSynchronizer;

            this.syncUrlProvider = syncUrlProvider;
            this.posSettingsManager = posSettingsManager;

            this.timeResynchronizer = timeResynchronizer;

            this.sender = sender;
            this.signatureVerifier = signatureVerifier;

            this.forceHttpSync = forceHttpSync;

            Log.Debug($"PosSettingsManager.SynchronizeTimeout: {this.posSettingsManager.SynchronizeTimeout}." +
                      $"PosSettingsManager.SingleGuestSynchronizeTimeout: {this.posSettingsManager.SingleGuestSynchronizeTimeout}");
        }

        /// <summary>
        /// Single guest synchronization, where every attempt draws on one overall deadline measured
        /// on the remote host clock instead of getting a full timeout of its own.
        /// </summary>
        public BatchedSynchronizeResponse SynchronizeSingleGuest(AuthData request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            ThroughCorrelationId.CorrelationId = request.CorrelationId;

            var singleGuestSynchronizeTimeout = TimeSpan.FromMilliseconds(this.posSettingsManager.SingleGuestSynchronizeTimeout);
            // Computed once, so the HTTP try and any AMQP retry share this deadline.
            var overallDeadline = GetResponseValidTill(singleGuestSynchronizeTimeout);
            // Floor for each attempt: a 30000 ms setting gives max(15, 5) = 15 s and a 6000 ms
            // setting gives max(3, 5) = 5 s. An attempt gets at least this much even when the
            // deadline has nearly passed.
            var minCommandExpirationTime = TimeSpan.FromSeconds(Math.Max(singleGuestSynchronizeTimeout.TotalSeconds / 2, 5));
            return RequestCommandAndReceiveResult<SyncGuestRequest, BatchedSynchronizeResponse>(
                new SyncGuestRequest(request, this.posServerState.PosId),
                MethodType.GetUpdatesSingleGuest,
                RabbitMq.SingleGuestSynchronizeQueueName,
                this.posSettingsManager.SingleGuestSynchronizeTtl,
                RabbitMq.SynchronizeQueueDurable,
                RabbitMqUtils.ResponseQueueArgs(RabbitMq.DefaultSynchronizeResponseQueueExpires),
                minCommandExpirationTime,
                () => overallDeadline - this.GetCardServerUtcNow(),
                true);
        }

        /// <summary>
        /// Every attempt gets the full SynchronizeTimeout, because the timeout function always
        /// returns the same value.
        /// </summary>
        public UniformSynchronizeResponse Synchronize(UniformSynchronizeRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            ThroughCorrelationId.CorrelationId = request.CorrelationId;

            var timeout = TimeSpan.FromMilliseconds(this.posSettingsManager.SynchronizeTimeout);
            return RequestCommandAndReceiveResult<UniformSynchronizeRequest, UniformSynchronizeResponse>(
                request,
                MethodType.GetUpdates,
                RabbitMq.UniformSynchronizeQueueName,
                this.posSettingsManager.SynchronizeTtl,
                RabbitMq.SynchronizeQueueDurable,
                RabbitMqUtils.ResponseQueueArgs(RabbitMq.DefaultSynchronizeResponseQueueExpires),
                timeout,
                () => timeout,
                false);
        }

        public ServerCommandsResponse GetServerCommands(ServerCommandsRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            ThroughCorrelationId.CorrelationId = request.CorrelationId;

            // A GetCommandsTimeout of zero or less falls back to
            // RabbitMq.DefaultGetCommandsTimeout; both are milliseconds.
            var timeout = TimeSpan.FromMilliseconds(posSettingsManager.GetCommandsTimeout > 0
                ? posSettingsManager.GetCommandsTimeout
                : RabbitMq.DefaultGetCommandsTimeout);

            return RequestCommandAndReceiveResult<ServerCommandsRequest, ServerCommandsResponse>(
                request,
                MethodType.GetCommands,
                RabbitMq.GetCommandsQueueName,
                RabbitMq.DefaultGetCommandsTtl,
                RabbitMq.GetCommandsQueueDurable,
                RabbitMqUtils.ResponseQueueArgs(RabbitMq.DefaultGetCommandsResponseQueueExpires),
                timeout,
                () => timeout,
                false);
        }

        /// <summary>
        /// Publishes the reply to server commands to the caller's queue through the POS exchange;
        /// nothing is awaited in return.
        /// </summary>
        public void SendCommandsResponse(CommandsResponse response, string queueName, string xUniqueId, Guid correlationId)
        {
            this.SendMessage(
                response,
                queueName,
                RabbitMq.DefaultGetCommandsTtl,
                xUniqueId,
                correlationId);
        }

        public string Password { get; set; }

        /// <summary>
        /// Later requests use the new settings; the resync interval is passed on only when a time
        /// resynchronizer was supplied.
        /// </summary>
        public void OnPosSettingsChanged(PosSettings newPosSettings)
        {
            posSettings = newPosSettings;

            timeResynchronizer?.TryApplyIntervalChange(posSettings.ResyncIntervalInSeconds);
        }

        /// <summary>
        /// One timer covers both the POST and the body read. The status code is checked only after
        /// the whole body has been read, and a successful body is decoded as MessagePack.
        /// </summary>
        private async Task<ServerToPOSResponse> DataSyncHttp(
            byte[] requestContent,
            string correlationId,
            MethodType syncType,
            PosToServerRequest request,
            TimeSpan requestTimeout)
        {
            try
            {
                using (var cancellationTokenSource = new CancellationTokenSource(requestTimeout))
                {
                    using (var response = await PostCommand(requestContent, correlationId, syncType, request, cancellationTokenSource.Token))
                    {
                        var readTask = response.Content.ReadAsByteArrayAsync();
                        // The delay shares the token, whose timer started before the POST and so
                        // fires first; ThrowIfCancellationRequested then turns the lost race into
                        // an OperationCanceledException.
                        if (await Task.WhenAny(readTask, Task.Delay(requestTimeout, cancellationTokenSource.Token)) != readTask) {
                            cancellationTokenSource.Token.ThrowIfCancellationRequested();
                        }

                        var streamResult = await readTask;
                        // A non-success status throws HttpRequestException, which the caller's
                        // catch filter matches directly or inside an AggregateException.
                        response.EnsureSuccessStatusCode();
                        return streamResult.FromMessagePackData<ServerToPOSResponse>();
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // The exception's own token decides the outcome. If it was cancelled, by
                // requestTimeout or by the client's timeout, a CommonTimeoutException is thrown;
                // otherwise the exception is logged and rethrown.
                if (ex.CancellationToken.IsCancellationRequested)
                {
                    throw new CommonTimeoutException(
                        $"Async http request failed (correlationId: {correlationId}): " +
                        $"Http Timeout {httpClient.Timeout} or request timeout {requestTimeout} has expired.");
                }

                Log.Warn($"Async http request failed (correlationId: {correlationId}): " + ex.Message + ".", ex);
                throw;
            }
            catch (Exception ex)
            {
                Log.Error($"Async http request failed (correlationId: {correlationId}): " + ex.Message + ".", ex);
                throw;
            }
        }

        /// <summary>
        /// Wraps credentials, version, POS id and deadline around the already serialized body,
        /// serializes the envelope once and posts it to each candidate address in turn until one
        /// answers.
        /// </summary>
        private async Task<HttpResponseMessage> PostCommand(
            byte[] requestContent,
            string correlationId,
            MethodType syncType,
            PosToServerRequest request,
            CancellationToken token)
        {
            var addresses = ResolveCommandAddresses(syncType, correlationId);
            var envelope = new PosToServerSyncDataHttpRequest
            {
                Login = request.LoginInfo.Login,
                Password = request.LoginInfo.Password,
                Version = request.Version,
                PosId = request.PosServerId ?? Guid.Empty,
                ResponseValidTill = request.ResponseValidTill,
                Body = requestContent
            };

            var envelopeContent = envelope.ToMessagePackData();

            for (var attempt = 0; ; attempt++)
            {
                // Built anew for each attempt over the same serialized bytes.
                var byteContent = new ByteArrayContent(envelopeContent);
                byteContent.Headers.ContentType = MediaTypeHeaderValue.Parse(MessagePackContentType);

                try
                {
                    return await httpClient.PostAsync(addresses[attempt].Uri, byteContent, token);
                }
                catch (Exception ex) when (IsConnectionFailure(ex) && attempt < addresses.Count - 1)
                {
                    Log.Warn($"Http request ({correlationId}) to {addresses[attempt].LogAddress} failed: {ex.Message}. " +
                             $"Retrying with {addresses[attempt + 1].LogAddress}.");
                }
            }
        }

        /// <summary>
        /// Ordinary calls use the provider's single URI. GetCommands, when credentials do not come
        /// from Cloud, uses each bootstrap base URI resolved from MainServerHost, in order, and
        /// uses the single URI if none resolve.
        /// </summary>
        private IReadOnlyList<CommandAddress> ResolveCommandAddresses(MethodType syncType, string correlationId)
        {
            var parameters = GetUriParameters(correlationId);
            var posServerUri = syncUrlProvider.BaseUri;

            if (!ShouldObtainCredentialsOverHttp(syncType))
                return new[] { new CommandAddress(posServerUri, syncUrlProvider.GetUri(syncType, parameters)) };

            var credentialsBootstrapUris = SyncUrlProvider.ResolveCredentialsBootstrapBaseUris(posSettings.MainServerHost);
            return credentialsBootstrapUris.Count == 0
                ? new[] { new CommandAddress(posServerUri, syncUrlProvider.GetUri(syncType, parameters)) }
                : credentialsBootstrapUris.Select(baseUri => new CommandAddress(baseUri, syncUrlProvider.GetUri(baseUri, syncType, parameters))).ToArray();
        }

        /// <summary>
        /// Tested on the exception itself or a subtype, not its inner exceptions; a bad status from
        /// EnsureSuccessStatusCode counts too.
        /// </summary>
        private static bool IsConnectionFailure(Exception exception)
        {
            return exception is HttpRequestException ||
                   exception is SocketException;
        }

        /// <summary>
        /// Pairs a request URI with its base URI's authority, host and port, for retry log lines.
        /// </summary>
        private readonly struct CommandAddress
        {
            public CommandAddress(Uri baseUri, Uri uri)
            {
                Uri = uri;
                LogAddress = baseUri.Authority;
            }

            public Uri Uri { get; }

            public string LogAddress { get; }
        }

        /// <summary>
        /// The correlation id is the only query parameter given to the URI provider.
        /// </summary>
        private static NameValueCollection GetUriParameters(string correlationId)
        {
            return new NameValueCollection
            {
                { SyncUrlProvider.CorrelationIdParam, correlationId }
            };
        }

        /// <summary>
        /// For example, a remote time of 12:00:00 plus 15 s gives 12:00:15.
        /// </summary>
        private DateTimeOffset GetResponseValidTill(TimeSpan requestTimeout)
        {
            return GetCardServerUtcNow() + requestTimeout;
        }

        /// <summary>
        /// Uses the remote host time when the synchronizer has one, and local SystemTime otherwise.
        /// </summary>
        private DateTimeOffset GetCardServerUtcNow()
        {
            return timeSynchronizer.GetRemoteHostUtcNow() ?? SystemTime.NowOffset;
        }

        private bool ShouldObtainCredentialsOverHttp(MethodType command)
        {
            return command == MethodType.GetCommands &&
                   posSettings.MqCredentialsSource != MqCredentialsSource.Cloud;
        }

        /// <summary>
        /// A missing POS exchange forces GetCommands onto HTTP and also blocks its AMQP fallback.
        /// </summary>
        private bool IsPosExchangeMissing(MethodType command)
        {
            return command == MethodType.GetCommands && posServerState.PosExchangeExists == false;
        }

        /// <summary>
        /// Only a RabbitMqConnectionException marked as an authentication failure on GetCommands
        /// gives true.
        /// </summary>
        private static bool AreCredentialsRefused(MethodType command, Exception exception)
        {
            return command == MethodType.GetCommands &&
                   (exception as RabbitMqConnectionException)?.IsAuthenticationFailure == true;
        }

        /// <summary>
        /// Sends the request over HTTP when the POS syncs over HTTP, or when GetCommands has no POS
        /// exchange yet; otherwise over AMQP, falling back to HTTP when the broker refuses the
        /// GetCommands credentials. A failed or bad-gateway HTTP call is repeated once over AMQP.
        /// With useRemainingTime the time of every attempt is what is left of the caller's
        /// deadline, but no less than timeout.
        /// </summary>
        private TResult RequestCommandAndReceiveResult<TRequest, TResult>(
            TRequest request,
            MethodType command,
            string uploadQueueName,
            long? timeToLive,
            bool uploadQueueDurable,
            IDictionary<string, object> responseQueueArgs,
            TimeSpan timeout,
            Func<TimeSpan> calculateRmqTimeout,
            bool useRemainingTime)
            where TRequest : ICorrelationId
        {
            Log.Debug($"Pos request creating (correlationId: {request.CorrelationId}) at cardServerUtcNow: {this.timeSynchronizer.GetRemoteHostUtcNow()?.ToString("O")}");

            // Re-read on every call. With 2 s left and a 5 s floor, an attempt gets 5 s.
            Func<TimeSpan> attemptTimeout = useRemainingTime
                ? () => TimeSpan.FromTicks(Math.Max(calculateRmqTimeout().Ticks, timeout.Ticks))
                : calculateRmqTimeout;

            ServerToPOSResponse result;
            // UseHttpSync is read on each call, so a settings change switches the transport for
            // the next request.
            if (forceHttpSync || posSettingsManager.UseHttpSync || IsPosExchangeMissing(command))
            {
                // Stops a second AMQP retry when the bad-gateway check below sees a result that
                // already came from the fallback.
                var amqpFallbackUsed = false;
                try
                {
                    // Without useRemainingTime, HTTP gets the set timeout, which for Synchronize
                    // and GetCommands equals what the timeout function returns.
                    var httpTimeout = useRemainingTime ? attemptTimeout() : timeout;
                    result = HttpRequestCommandAndReceiveResult(request, command, CreateAsyncRequest(command, httpTimeout),
                        request.ToMessagePackData(), httpTimeout);
                }
                catch (Exception e) when (IsConnectionFailure(e) || e is CommonTimeoutException
                                          || e is AggregateException ae && (ae.InnerException is HttpRequestException || ae.InnerException is TaskCanceledException))
                {
                    Log.Error($"Http request ({request.CorrelationId}) failed: {e.Message}");
                    // With no POS exchange AMQP cannot be tried, so the HTTP failure is rethrown.
                    if (IsPosExchangeMissing(command))
                        throw;
                    amqpFallbackUsed = true;
                    result = RetryWithRmq(request, command, uploadQueueName, timeToLive, uploadQueueDurable, responseQueueArgs, attemptTimeout);
                }

                // A bad gateway means the request never reached main, so it is repeated once over AMQP.
                if (result != null && result.ErrorDetails == ErrorDetails.NginxBadGw && !amqpFallbackUsed && !IsPosExchangeMissing(command))
                    result = RetryWithRmq(request, command, uploadQueueName, timeToLive, uploadQueueDurable, responseQueueArgs, attemptTimeout);
            }
            else
            {
                try
                {
                    // Read once and reused for both the deadline header and the receive wait, so
                    // the two agree.
                    var rmqTimeout = attemptTimeout();
                    var asyncRequest = CreateAsyncRequest(command, rmqTimeout);
                    result = AmqpRequestCommandAndReceiveResult(request, command, uploadQueueName, rmqTimeout, timeToLive,
                        uploadQueueDurable, responseQueueArgs, asyncRequest, request.ToMessagePackData());
                    // Set only after a full AMQP round trip succeeded.
                    posServerState.IsRabbitMqAvailable = true;
                }
                catch (Exception ex) when (AreCredentialsRefused(command, ex))
                {
                    Log.Warn($"Broker refused the credentials for {command} ({request.CorrelationId}); asking main over http.");
                    // A refused login counts as RabbitMQ being unavailable. The same request, with
                    // the same correlation id, then goes over HTTP, and an HTTP failure here is
                    // not retried.
                    posServerState.IsRabbitMqAvailable = false;
                    var httpTimeout = useRemainingTime ? attemptTimeout() : timeout;
                    result = HttpRequestCommandAndReceiveResult(request, command, CreateAsyncRequest(command, httpTimeout),
                        request.ToMessagePackData(), httpTimeout);
                }
                catch (Exception ex)
                {
                    // Other AMQP failures, including signature errors, are rethrown without trying
                    // HTTP.
                    Log.Error($"Amqp request ({request.CorrelationId}) failed with exception: {ex}");
                    throw;
                }
            }

            // Maintenance state is refreshed on every completed call.
            posServerState.MaintenanceOnMain = result != null && result.Status == ResponseStatus.Maintenance;
            // The maintenance flag is already stored above, so it stays set even though this
            // throws MaintenanceOnServerException.
            return CheckResponseAndGetResult<TResult>(result);
        }

        /// <summary>
        /// The correlation id is reset before the request is serialized and before the logger reads
        /// it. The timeout function is called only now, so with useRemainingTime the retry gets the
        /// time left after the HTTP attempt.
        /// </summary>
        private ServerToPOSResponse RetryWithRmq<TRequest>(
            TRequest request,
            MethodType command,
            string uploadQueueName,
            long? timeToLive,
            bool uploadQueueDurable,
            IDictionary<string, object> responseQueueArgs,
            Func<TimeSpan> calculateRmqTimeout)
            where TRequest : ICorrelationId
        {
            var originalCorrelationId = request.CorrelationId;
            request.ResetCorrelationId();
            Log.Info($"CorrelationId {originalCorrelationId} was changed to {request.CorrelationId} for request retry via AMQP.");

            var rmqTimeout = calculateRmqTimeout.Invoke();
            var asyncRequest = CreateAsyncRequest(command, rmqTimeout);

            var data = request.ToMessagePackData();
            Log.Warn($"Retry request ({request.CorrelationId}) via AMQP");
            return AmqpRequestCommandAndReceiveResult(request, command, uploadQueueName, rmqTimeout, timeToLive, uploadQueueDurable, responseQueueArgs, asyncRequest, data);
        }

        /// <summary>
        /// Credentials come from the current posSettings, and the version is the last
        /// GlobalContractsVersion value. The deadline is timeout from now on the remote clock.
        /// </summary>
        private PosToServerRequest CreateAsyncRequest(MethodType command, TimeSpan timeout)
        {
            return new PosToServerRequest(
                posSettings.Login,
                posSettings.Password,
                command,
                EnumUtils.GetLast<GlobalContractsVersion>(),
                posServerState.PosId,
                GetResponseValidTill(timeout));
        }

        /// <summary>
        /// Checks in order: a null response, then Error status, then Maintenance status. A non-null
        /// Body is decompressed if needed and decoded as JSON; otherwise BodyRaw is decoded as
        /// MessagePack. Only JSON failures are wrapped in ObtainSyncResponseBodyException.
        /// </summary>
        public static TResult CheckResponseAndGetResult<TResult>(ServerToPOSResponse response)
        {
            if (response == null)
            {
                var ex = new ProcessRequestOnMainException("result is null");
                Log.Error("Async request failed with the following message: result is null.", ex);
                throw ex;
            }
            if (response.Status == ResponseStatus.Error)
            {
                var ex = new ProcessRequestOnMainException(response.ErrorText);
                Log.Error("Async request failed with the following message: " + response.ErrorText + ".", ex);
                throw ex;
            }

            if (response.Status == ResponseStatus.Maintenance)
            {
                throw new MaintenanceOnServerException();
            }

            if (response.Body == null)
            {
                return (response.BodyRaw ?? throw new InvalidOperationException("Both result.Body and result.BodyRaw is null"))
                    .FromMessagePackData<TResult>();
            }

            try
            {
                return response.Body.UncompressJsonIfNeeded().FromJson<TResult>();
            }
            catch (Exception ex)
            {
                throw new ObtainSyncResponseBodyException(ex);
            }
        }

        /// <summary>
        /// Publishes through the POS exchange with credentials, version, POS id, method and
        /// deadline as headers. It then waits up to requestTimeout for the reply, verifies the
        /// signature against the response headers and decodes the reply.
        /// </summary>
        private ServerToPOSResponse AmqpRequestCommandAndReceiveResult<TRequest>(
            TRequest request,
            MethodType command,
            string uploadQueueName,
            TimeSpan requestTimeout,
            long? timeToLive,
            bool uploadQueueDurable,
            IDictionary<string, object> responseQueueArgs,
            PosToServerRequest asyncRequest,
            byte[] data)
            where TRequest : ICorrelationId
        {
            Log.DebugFormat($"{command} executed via AMQP (correlationId: {request.CorrelationId})");
            var replyQueuePrefix = uploadQueueName + "." + RabbitMq.BuildPosQueueNameSuffix(posServerState.PosId);

            // The deadline header uses an invariant dd.MM.yyyy HH:mm:ss zzz pattern, so it carries
            // whole seconds only. Value throws if PosServerId or ResponseValidTill is null, and
            // the reply mode follows UseDirectReplyTo at call time.
            byte[] receivedMessage = sender.RequestCommandAndReceiveResultRawWithHeaders(
                uploadQueueName,
                data,
                requestTimeout,
                timeToLive,
                null,
                replyQueuePrefix,
                responseQueueArgs,
                new RmqSimpleLogger(
                    Log,
                    command.ToString(),
                    ThroughXUniqueId.XUniqueId,
                    request.CorrelationId),
                uploadQueueDurable,
                forceCreateQueue: false,
                compressMessage: false,
                new Dictionary<string, object>
                {
                    { RabbitMqConsts.HeaderKeyPosContractsVersion, (int)asyncRequest.Version },
                    { RabbitMqConsts.HeaderKeyPosId, asyncRequest.PosServerId.Value.ToString() },
                    { RabbitMqConsts.HeaderKeyPosLogin, asyncRequest.LoginInfo.Login },
                    { RabbitMqConsts.HeaderKeyPosPassword, asyncRequest.LoginInfo.Password },
                    { RabbitMqConsts.HeaderKeyPosMethodType, (int)asyncRequest.Type },
                    { RabbitMqConsts.HeaderKeyPosResponseValidTill, asyncRequest.ResponseValidTill.Value.ToString("dd.MM.yyyy HH:mm:ss zzz", CultureInfo.InvariantCulture) }
                },
                null,
                PosExchangeName,
                checkRequestQueueExistence: false,
                responseHeaders: out var responseProperties,
                legacyResponseCorrelationId: null,
                replyMode: posServerState.UseDirectReplyTo ? RmqReplyMode.DirectReplyTo : RmqReplyMode.NamedQueue);

            // A non-null result is the verifier's error text, and the reply is rejected before any
            // decoding.
            var signatureError = signatureVerifier.CheckSignature(receivedMessage, responseProperties);
            if (signatureError != null)
            {
                Log.Error($"Response signature verification failed for {command} (correlationId: {request.CorrelationId}): {signatureError}.");
                throw new InvalidOperationException($"Response signature verification failed for {command}: {signatureError}");
            }

            return receivedMessage.FromMessagePackData<ServerToPOSResponse>();
        }

        /// <summary>
        /// Blocks the calling thread until DataSyncHttp finishes.
        /// </summary>
        private ServerToPOSResponse HttpRequestCommandAndReceiveResult<TRequest>(
            TRequest request,
            MethodType command,
            PosToServerRequest asyncRequest,
            byte[] data,
            TimeSpan requestTimeout)
            where TRequest : ICorrelationId
        {
            Log.DebugFormat($"{command} executed via http (correlationId: {request.CorrelationId})");

            return AsyncHelper.RunSync(() =>
                DataSyncHttp(data, request.CorrelationId.ToString(), command, asyncRequest, requestTimeout));
        }

        /// <summary>
        /// The availability flag follows the outcome: false on a RabbitMqConnectionException, which
        /// is rethrown, and true after a successful send. Other exceptions leave it unchanged.
        /// </summary>
        private void SendMessage<TRequest>(TRequest request, string uploadQueueName, long? timeToLive, string xUniqueId, Guid correlationId)
        {
            try
            {
                sender.Send(
                    uploadQueueName,
                    request,
                    timeToLive,
                    new RmqSimpleLogger(
                        Log,
                        "SendMessage." + typeof(TRequest).Name,
                        xUniqueId,
                        correlationId),
                    false,
                    false,
                    PosExchangeName);
            }
            catch (RabbitMqConnectionException)
            {
                this.posServerState.IsRabbitMqAvailable = false;
                throw;
            }
            this.posServerState.IsRabbitMqAvailable = true;
        }

        /// <summary>
        /// Derived from the POS id and used by both requests and command replies.
        /// </summary>
        private string PosExchangeName => RabbitMq.BuildPosExchangeName(this.posServerState.PosId);
        
        /// <summary>
        /// Posts data as UTF-8 JSON to the provider's URI for controllerMethodName, with no
        /// parameters, and blocks until done; a non-success status throws.
        /// </summary>
        public void SendData<T>(T data, string controllerMethodName)
        {
            var jsonContent = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            try
            {
                var uri = this.syncUrlProvider.GetUri(controllerMethodName, null);
                using (var response = AsyncHelper.RunSync(() => httpClient.PostAsync(uri, jsonContent)))
                {
                    response.EnsureSuccessStatusCode();
                }
            }
            catch (TimeoutException)
            {
                Log.Error("Async http request failed: TimeoutException.");
                throw;
            }
            catch (Exception ex)
            {
                Log.Error("Async http request failed: " + ex.Message + ".", ex);
                throw;
            }
        }

        /// <summary>
        /// Disposes only the time synchronizer; the HTTP client and sender passed in are left
        /// alone.
        /// </summary>
        public void Dispose()
        {
            timeSynchronizer.Dispose();
        }
    }
}
