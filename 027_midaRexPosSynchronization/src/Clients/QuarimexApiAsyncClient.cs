/*
 * Sends synchronization, single-guest and server-command requests to the main server and turns the
 * replies into typed results. Each public request method stores the correlation id, works out
 * timeouts and calls RequestCommandAndReceiveResult. When UseHttpSync is on, that method posts
 * MessagePack over HTTP. Certain transport failures, or a reply marked NginxBadGw, trigger one
 * retry over RabbitMQ under a new correlation id. Otherwise it sends over RabbitMQ directly. Every
 * reply goes through CheckResponseAndGetResult, which turns error and maintenance statuses into
 * exceptions and decodes the body from JSON or MessagePack. posSettings can be replaced by
 * OnPosSettingsChanged and is read again for each new request envelope. posServerState records
 * RabbitMQ availability and the maintenance flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts;
using Quarimex.Server.Contracts.Data;
using Quarimex.Server.Contracts.Data.Consts;
using Quarimex.Server.Contracts.Data.Synchronize;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Versioning;
using midaRex.Pos.Synchronization.Helpers;
using midaRex.Utils;
using jalneLio.Common;
using jalneLio.Common.Cache;
using jalneLio.Common.Http;
using jalneLio.Common.Logging;
using jalneLio.Common.TimeSyncer;
using Newtonsoft.Json;
using RabbitMqClient;
using RabbitMqClient.Interfaces;
using TimeoutException = System.TimeoutException;

namespace midaRex.Pos.Synchronization.Clients
{
    /// <summary>
    /// Клиент для общения с основным сервером.
    /// </summary>
    public class QuarimexApiAsyncClient : IQuarimexApiClient
    {
        /// <summary>
        /// Представляет тип содержимого запроса возвращения произвольного тела в ответе
        /// </summary>
        internal const string MessagePackContentType = "application/rawbytes";

        /// <summary>
        /// Maps a method type to the action name that syncUrlProvider turns into the HTTP URI; only
        /// these three method types can be sent over HTTP, and any other fails on the lookup inside
        /// DataSyncHttp.
        /// </summary>
        private static readonly Dictionary<MethodType, string> SyncMethodActionNames = new Dictionary<MethodType, string>
        {
            [MethodType.SynchronizeUniform] = "synchronizeRaw",
            [MethodType.SynchronizeServerCommands] = "synchronizeServerCommandsRaw",
            [MethodType.SynchronizeSingleGuest] = "getSingleGuestRaw"
        };

        private readonly PosServerState posServerState;
        private readonly BaseTimeSynchronizer timeSynchronizer;
        private readonly ISyncUriProvider syncUrlProvider;
        private readonly PosSettingsManager posSettingsManager;
        /// <summary>
        /// Not readonly because OnPosSettingsChanged swaps it; CreateAsyncRequest reads login and
        /// password from whichever instance is current when a request is built.
        /// </summary>
        private PosSettings posSettings;
        private readonly IRabbitMqSender sender;
        private readonly IHttpClient httpClient;
        private readonly ITimeResynchronizer timeResynchronizer;

        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(QuarimexApiAsyncClient));

        /// <summary>
        /// Builds a RabbitMqSender from the connection container and hands everything else
        /// unchanged to the main constructor.
        /// </summary>
        public QuarimexApiAsyncClient(IHttpClient httpClient,
            PosSettings posSettings, RabbitMqConnectionContainer rabbitMqConnectionContainer,
            PosServerState posServerState,
            BaseTimeSynchronizer timeSynchronizer,
            ISyncUriProvider syncUrlProvider,
            PosSettingsManager posSettingsManager,
            ITimeResynchronizer timeResynchronizer)
            : this(
                httpClient, posSettings, new RabbitMqSender(rabbitMqConnectionContainer, null, new SharedSettings<int>(-1)),
                posServerState,
                timeSynchronizer,
                syncUrlProvider,
                posSettingsManager,
                timeResynchronizer
            )
        {
        }

        public QuarimexApiAsyncClient(
            IHttpClient httpClient,
            PosSettings posSettings, IRabbitMqSender sender,
            PosServerState posServerState,
            BaseTimeSynchronizer timeSynchronizer,
            ISyncUriProvider syncUrlProvider,
            PosSettingsManager posSettingsManager,
            ITimeResynchronizer timeResynchronizer)
        {
            this.httpClient = httpClient;
            this.posSettings = posSettings;
            this.posServerState = posServerState;
            this.timeSynchronizer = timeSynchronizer;
            this.syncUrlProvider = syncUrlProvider;
            this.posSettingsManager = posSettingsManager;
            this.timeResynchronizer = timeResynchronizer;
            this.sender = sender;
            Log.Debug($"PosSettingsManager.SynchronizeTimeout: { posSettingsManager.SynchronizeTimeout}." +
                      $"PosSettingsManager.SingleGuestSynchronizeTimeout: {posSettingsManager.SingleGuestSynchronizeTimeout}");
        }

        /// <summary>
        /// Синхронизация одного гостя
        /// </summary>
        /// <param name="request">Запрос синхронизации</param>
        /// <returns>Ответ сервера</returns>
        /// <exception cref="ArgumentNullException"><paramref name="request"/> равен <see langword="null"/></exception>
        public BatchedSynchronizeResponse SynchronizeSingleGuest(AuthData request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            ThroughCorrelationId.CorrelationId = request.CorrelationId;
            var callTimeout = System.TimeSpan.FromMilliseconds(posSettingsManager.SingleGuestSynchronizeTimeout);
            // The deadline is fixed once from server time; the RabbitMQ timeout lambda below
            // returns what is left of it. For example, with SingleGuestSynchronizeTimeout 20000
            // ms, HTTP gets 10 s, and a fallback started after those 10 s gets roughly the
            // remaining 10 s.
            var overallDeadline = GetResponseValidTill(callTimeout);
            // HTTP gets half the call budget but never less than 5 s: 20000 ms gives 10 s, while
            // 6000 ms gives max(3, 5) = 5 s.
            var httpTimeout = System.TimeSpan.FromSeconds(Math.Max(callTimeout.TotalSeconds / 2, 5));

            return RequestCommandAndReceiveResult<SyncGuestRequest, BatchedSynchronizeResponse>(
                new SyncGuestRequest(request, posServerState.PosId),
                MethodType.SynchronizeSingleGuest,
                RabbitMq.SingleGuestSynchronizeQueueName,
                posSettingsManager.SingleGuestSynchronizeTtl,
                RabbitMq.SynchronizeQueueDurable,
                RabbitMqUtils.ResponseQueueArgs(RabbitMq.DefaultSynchronizeResponseQueueExpires),
                httpTimeout,
                () => overallDeadline - GetCardServerUtcNow()
            );
        }

        /// <summary>
        /// Синхронизация
        /// </summary>
        /// <param name="request">Запрос синхронизации</param>
        /// <returns>Ответ сервера</returns>
        /// <exception cref="ArgumentNullException"><paramref name="request"/> равен <see langword="null"/></exception>
        public UniformSynchronizeResponse Synchronize(UniformSynchronizeRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            ThroughCorrelationId.CorrelationId = request.CorrelationId;
            // Both transports use the same fixed timeout, so a RabbitMQ fallback after a slow HTTP
            // failure gets the full timeout again instead of what remains.
            var timeout = System.TimeSpan.FromMilliseconds(posSettingsManager.SynchronizeTimeout);

            return RequestCommandAndReceiveResult<UniformSynchronizeRequest, UniformSynchronizeResponse>(
                request,
                MethodType.SynchronizeUniform,
                RabbitMq.UniformSynchronizeQueueName,
                posSettingsManager.SynchronizeTtl,
                RabbitMq.SynchronizeQueueDurable,
                RabbitMqUtils.ResponseQueueArgs(RabbitMq.DefaultSynchronizeResponseQueueExpires),
                timeout,
                () => timeout
            );
        }

        /// <summary>
        /// Получение команд с сервера.
        /// </summary>
        /// <param name="request">Запрос команд.</param>
        /// <returns>Ответ с командами.</returns>
        public ServerCommandsResponse GetServerCommands(ServerCommandsRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            ThroughCorrelationId.CorrelationId = request.CorrelationId;
            // A GetCommandsTimeout of zero or below falls back to
            // RabbitMq.DefaultGetCommandsTimeout; for example, 0 gives the default and 15000 gives
            // 15 s.
            var timeout = System.TimeSpan.FromMilliseconds((posSettingsManager.GetCommandsTimeout > 0
                ? posSettingsManager.GetCommandsTimeout
                : RabbitMq.DefaultGetCommandsTimeout));

            return RequestCommandAndReceiveResult<ServerCommandsRequest, ServerCommandsResponse>(
                request,
                MethodType.SynchronizeServerCommands,
                RabbitMq.GetCommandsQueueName,
                RabbitMq.DefaultGetCommandsTtl,
                RabbitMq.GetCommandsQueueDurable,
                RabbitMqUtils.ResponseQueueArgs(RabbitMq.DefaultGetCommandsResponseQueueExpires),
                timeout,
                () => timeout
            );
        }

        public void SendCommandsResponse(CommandsResponse response, string queueName, string xUniqueId,
            Guid correlationId)
        {
            // Always goes over RabbitMQ with the default commands TTL, whatever UseHttpSync says.
            SendMessage(response, queueName, RabbitMq.DefaultGetCommandsTtl, xUniqueId, correlationId);
        }

        public string Password { get; set; }


        public void OnPosSettingsChanged(Quarimex.Pos.Domain.BO.PosSettings newPosSettings)
        {
            this.posSettings = newPosSettings;
            // The new resync interval is passed on only if a time resynchronizer was supplied.
            timeResynchronizer?.TryApplyIntervalChange(this.posSettings.ResyncIntervalInSeconds);
        }

        /// <summary>
        /// Posts already-serialized MessagePack bytes, cancels after requestTimeout, reads the body
        /// back as raw bytes through RawRequestBodyFormatter and decodes it as ServerToPOSResponse.
        /// Every failure is logged and rethrown, so the task faults and the caller's .Result sees
        /// an AggregateException.
        /// </summary>
        private async Task<ServerToPOSResponse> DataSyncHttp(byte[] requestContent, string correlationId,
            MethodType syncType, PosToServerRequest request, System.TimeSpan requestTimeout)
        {
            var content = new ByteArrayContent(requestContent);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(MessagePackContentType);
            // The contract version header carries the envelope's version, which CreateAsyncRequest
            // sets to the last GlobalContractsVersion value.
            content.Headers.Add(Quarimex.Server.Contracts.Data.Consts.Http.HeaderKeyPosContractsVersion, request.Version.ToString());

            try
            {
                // The action name comes from SyncMethodActionNames; the query string holds the
                // correlation id, login, URL-encoded password, POS id and response deadline.
                var uri = this.syncUrlProvider.GetUri(SyncMethodActionNames[syncType],
                    GetUriParameters(correlationId, request));
                HttpResponseMessage response;

                // The token source is disposed once PostAsync has returned, so the timeout covers
                // only sending and receiving headers, not reading the body below.
                using (var cancellationTokenSource = new CancellationTokenSource(requestTimeout))
                {
                    response = await this.httpClient.PostAsync(uri, content, cancellationTokenSource.Token);
                }

                // The status is checked before the body is read, so a non-success response throws
                // from EnsureSuccessStatusCode without its body being parsed.
                response.EnsureSuccessStatusCode();
                var responseData = await response.Content.ReadAsAsync<byte[]>(new[] {new RawRequestBodyFormatter()});
                return responseData.FromMessagePackData<ServerToPOSResponse>();
            }
            catch (OperationCanceledException e)
            {
                // A cancellation whose token reports it was requested becomes
                // System.TimeoutException, which RequestCommandAndReceiveResult accepts as a
                // reason to retry over RabbitMQ. Any other cancellation is rethrown as it is.
                if (e.CancellationToken.IsCancellationRequested)
                {
                    throw new System.TimeoutException(
                        $"Async http request failed (correlationId: {correlationId}): Timeout {this.httpClient.Timeout} has expired.");
                }

                Log.Error($"Async http request failed (correlationId: {correlationId}): " + e.Message + ".", e);
                throw;
            }
            catch (Exception e)
            {
                Log.Error($"Async http request failed (correlationId: {correlationId}): " + e.Message + ".", e);
                throw;
            }
        }

        /// <summary>
        /// A null PosServerId or ResponseValidTill gives a null parameter value; the deadline is
        /// converted to UTC and written with literal T and Z characters.
        /// </summary>
        private static NameValueCollection GetUriParameters(string correlationId, PosToServerRequest request) =>
            new NameValueCollection
            {
                {SyncUrlProvider.CorrelationIdParam, correlationId},
                {SyncUrlProvider.LoginParam, request.LoginInfo.Login},
                {SyncUrlProvider.PasswordParam, WebUtility.UrlEncode(request.LoginInfo.Password)},
                {SyncUrlProvider.PosIdParam, request.PosServerId?.ToString()},
                {SyncUrlProvider.ResponseValidTillParam,
                    request.ResponseValidTill?.UtcDateTime.ToString("yyy-MM-ddTHH:mm:ss.fffZ")}
            };

        /// <summary>
        /// Рассчитывает UTC-дедлайн ответа на запрос по времени сервера с учетом указанного предельного ожидания.
        /// </summary>
        private DateTimeOffset GetResponseValidTill(System.TimeSpan requestTimeout)
        {
            // Adds the timeout to the server's current UTC time; a 30 s timeout gives a deadline
            // 30 s after the server's now.
            return GetCardServerUtcNow() + requestTimeout;
        }

        /// <summary>
        /// Возвращает UTC-дату и время сервера. В случае недоступности возвращает системное.
        /// </summary>
        private DateTimeOffset GetCardServerUtcNow()
        {
            // Uses local system time whenever the synchronizer has no remote time (null).
            return this.timeSynchronizer.GetRemoteHostUtcNow() ?? SystemTime.NowOffset;
        }

        /// <summary>
        /// Chooses the transport, runs the request and hands the raw reply to
        /// CheckResponseAndGetResult. httpTimeout is used only for HTTP. calculateRmqTimeout is
        /// called at the moment a RabbitMQ send starts, so callers can make it shrink over time.
        /// </summary>
        private TResult RequestCommandAndReceiveResult<TRequest, TResult>(
            TRequest request,
            MethodType command,
            string uploadQueueName,
            long? timeToLive,
            bool uploadQueueDurable,
            IDictionary<string, object> responseQueueArgs,
            System.TimeSpan httpTimeout,
            Func<System.TimeSpan> calculateRmqTimeout)
            where TRequest : ICorrelationId
        {
            Log.Debug($"Pos request creating (correlationId: {request.CorrelationId}) at cardServerUtcNow: {this.timeSynchronizer.GetRemoteHostUtcNow()?.ToString("O")}");

            ServerToPOSResponse result;

            if (posSettingsManager.UseHttpSync)
            {
                // Marks that RabbitMQ has already been tried, so the NginxBadGw check below cannot
                // send a second retry.
                var amqpFallbackUsed = false;
                try
                {
                    // The envelope's ResponseValidTill is server now plus httpTimeout, even if the
                    // request later falls back to RabbitMQ with its own envelope.
                    var asyncRequest = CreateAsyncRequest(command, httpTimeout);
                    result = HttpRequestCommandAndReceiveResult(request, command, asyncRequest,
                        request.ToMessagePackData(),
                        httpTimeout);
                }
                catch (AggregateException e)
                {
                    Log.Error($"Http request ({request.CorrelationId}) failed with aggregated exception: {e.InnerException}");
                    // Only HTTP, cancellation and timeout failures (which .Result wraps in
                    // AggregateException) fall back to RabbitMQ; any other inner exception is
                    // rethrown with no retry.
                    if (e.InnerException is HttpRequestException ||
                        e.InnerException is TaskCanceledException ||
                        e.InnerException is TimeoutException)
                    {
                        // The socket error is only looked for among the direct inner exceptions,
                        // and only logged; it does not change the fallback decision.
                        var socketEx =
                            e.InnerExceptions.FirstOrDefault(innerEx => innerEx is SocketException) as SocketException;
                        if (socketEx != null)
                        {
                            Log.Warn($"Aggregated exception contains SocketException - ErrorCode: {socketEx.ErrorCode}");
                        }

                        try
                        {
                            amqpFallbackUsed = true;
                            result = RetryWithRmq(request, command, uploadQueueName, timeToLive, uploadQueueDurable,
                                responseQueueArgs,
                                calculateRmqTimeout);
                        }
                        catch (Exception ax)
                        {
                            Log.Error("RabbitMQ request failed (after http request): " + ax.Message + ".", ax);
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (SocketException e)
                {
                    Log.Warn($"Http request ({request.CorrelationId}) failed with SocketException - ErrorCode: {e.ErrorCode}");
                    throw;
                }
                catch (Exception e)
                {
                    Log.Warn($"Http request ({request.CorrelationId}) failed with exception: {e}");
                    throw;
                }

                // A reply marked NginxBadGw counts as a failed HTTP attempt and is retried once
                // over RabbitMQ, unless the fallback above has already run.
                if (result.ErrorDetails == ErrorDetails.NginxBadGw && !amqpFallbackUsed)
                {
                    result = RetryWithRmq(request, command, uploadQueueName, timeToLive, uploadQueueDurable,
                        responseQueueArgs,
                        calculateRmqTimeout);
                }
            }
            else
            {
                try
                {
                    // On the RabbitMQ-only path the timeout comes from the caller's lambda: a
                    // fixed value for Synchronize, or the time left before the deadline for
                    // SynchronizeSingleGuest.
                    var timeout = calculateRmqTimeout();
                    var asyncRequest = CreateAsyncRequest(command, timeout);
                    result = AmqpRequestCommandAndReceiveResult(request, command, uploadQueueName, timeout,
                        timeToLive,
                        uploadQueueDurable,
                        responseQueueArgs, asyncRequest, request.ToMessagePackData());
                    // Availability is set to true only after a successful RabbitMQ round trip; a
                    // failure here is logged and rethrown without changing the flag.
                    posServerState.IsRabbitMqAvailable = true;
                }
                catch (Exception ex)
                {
                    Log.Error($"Amqp request ({request.CorrelationId}) failed with exception: {ex}");
                    throw;
                }
            }

            // The maintenance flag is updated before the check below can throw, so it reflects the
            // latest reply; a null reply clears it.
            posServerState.MaintenanceOnMain = result != null && result.Status == ResponseStatus.Maintenance;
            return CheckResponseAndGetResult<TResult>(result);
        }

        /// <summary>
        /// Gives the request a new correlation id before resending, so the retry is not confused
        /// with the failed HTTP attempt. It also builds a fresh envelope whose deadline comes from
        /// the timeout computed now.
        /// </summary>
        private ServerToPOSResponse RetryWithRmq<TRequest>(
            TRequest request,
            MethodType command,
            string uploadQueueName,
            long? timeToLive,
            bool uploadQueueDurable,
            IDictionary<string, object> responseQueueArgs,
            Func<System.TimeSpan> calculateRmqTimeout) where TRequest : ICorrelationId
        {
            var oldCorrId = request.CorrelationId;
            request.ResetCorrelationId();
            Log.Info(
                $"CorrelationId {oldCorrId} was changed to {request.CorrelationId} for request retry via AMQP.");
            var timeout = calculateRmqTimeout();
            var asyncRequest = CreateAsyncRequest(command, timeout);
            Log.Warn($"Retry request ({request.CorrelationId}) via AMQP");
            return AmqpRequestCommandAndReceiveResult(request, command, uploadQueueName,
                timeout,
                timeToLive,
                uploadQueueDurable,
                responseQueueArgs, asyncRequest, request.ToMessagePackData());
        }

        /// <summary>
        /// Builds the routing envelope sent with each request: current credentials, method type,
        /// latest contract version, POS id, and a response deadline of server time plus the given
        /// timeout.
        /// </summary>
        private PosToServerRequest CreateAsyncRequest(MethodType command, System.TimeSpan timeout)
        {
            return new PosToServerRequest(
                posSettings.Login,
                posSettings.Password,
                command,
                EnumUtils.GetLast<GlobalContractsVersion>(),
                posServerState.PosId,
                GetResponseValidTill(timeout)
            );
        }

        /// <summary>
        /// Checks run in order: a null reply, then Error status, then Maintenance status, each
        /// ending in an exception. After that the body is decoded from JSON, or from BodyRaw as
        /// MessagePack when Body is null.
        /// </summary>
        public static TResult CheckResponseAndGetResult<TResult>(ServerToPOSResponse response)
        {
            if (response == null)
            {
                var ex = new ProcessRequestOnMainException("result is null");
                Log.Error($"Async request failed with the following message: result is null.", ex);
                throw ex;
            }

            if (response.Status == ResponseStatus.Error)
            {
                var ex = new ProcessRequestOnMainException(response.ErrorText);
                Log.Error($"Async request failed with the following message: {response.ErrorText}.", ex);
                throw ex;
            }

            if (response.Status == ResponseStatus.Maintenance)
            {
                throw new MaintenanceOnServerException();
            }

            if (response.Body == null)
            {
                // A reply with neither body is an InvalidOperationException that is not wrapped in
                // ObtainSyncResponseBodyException.
                return (response.BodyRaw ?? throw new InvalidOperationException("Both result.Body and result.BodyRaw is null")).FromMessagePackData<TResult>();
            }

            try
            {
                // Only JSON decoding failures, including decompression, are wrapped in
                // ObtainSyncResponseBodyException.
                return(response.Body.UncompressJsonIfNeeded()).FromJson<TResult>();
            }
            catch (Exception ex)
            {
                throw new ObtainSyncResponseBodyException(ex);
            }
        }

        /// <summary>
        /// Sends the MessagePack bytes to the upload queue with routing headers and waits for the
        /// reply on a reply queue made for this call, then decodes it as ServerToPOSResponse.
        /// </summary>
        private ServerToPOSResponse AmqpRequestCommandAndReceiveResult<TRequest>(TRequest request,
            MethodType command, string uploadQueueName, System.TimeSpan requestTimeout, long? timeToLive,
            bool uploadQueueDurable, IDictionary<string, object> responseQueueArgs, PosToServerRequest asyncRequest,
            byte[] data)
            where TRequest : ICorrelationId
        {
            Log.DebugFormat($"{command} executed via AMQP (correlationId: {request.CorrelationId})");

            // Each call gets its own reply queue, named after the upload queue followed by a dot
            // and a new GUID.
            var responseQueueName = $"{uploadQueueName}.{Guid.NewGuid()}";
            byte[] resultBuffer;
            // PosServerId.Value and ResponseValidTill.Value need both to be set;
            // CreateAsyncRequest always sets the deadline. The deadline keeps its own offset here
            // and uses a different text format from the HTTP query.
            Dictionary<string, object> headers = new Dictionary<string, object>
            {
                {RabbitMqConsts.HeaderKeyPosContractsVersion, (int)asyncRequest.Version},
                {RabbitMqConsts.HeaderKeyPosId, asyncRequest.PosServerId.Value.ToString()},
                {RabbitMqConsts.HeaderKeyPosLogin, asyncRequest.LoginInfo.Login},
                {RabbitMqConsts.HeaderKeyPosPassword, asyncRequest.LoginInfo.Password},
                {RabbitMqConsts.HeaderKeyPosMethodType, (int)asyncRequest.Type},
                {
                    RabbitMqConsts.HeaderKeyPosResponseValidTill,
                    asyncRequest.ResponseValidTill.Value.ToString("dd.MM.yyyy HH:mm:ss zzz")
                }
            };

            // Returns the raw reply bytes for the given queues, timeout, TTL and headers; the
            // logger carries the command name, XUniqueId and correlation id.
            resultBuffer = sender.RequestCommandAndReceiveResultRaw(
                uploadQueueName,
                data,
                requestTimeout,
                timeToLive,
                null,
                responseQueueName,
                responseQueueArgs,
                new RmqSimpleLogger(Log, command.ToString(), ThroughXUniqueId.XUniqueId, request.CorrelationId),
                uploadQueueDurable,
                true,
                false,
                headers);

            var result = resultBuffer.FromMessagePackData<ServerToPOSResponse>();
            return result;
        }


        private ServerToPOSResponse HttpRequestCommandAndReceiveResult<TRequest>(TRequest request,
            MethodType command,
            PosToServerRequest asyncRequest, byte[] data,
            System.TimeSpan requestTimeout)
            where TRequest : ICorrelationId
        {
            Log.DebugFormat($"{command} executed via http (correlationId: {request.CorrelationId})");
            // .Result blocks until the HTTP task finishes and wraps any failure in
            // AggregateException, which is why RequestCommandAndReceiveResult catches that type.
            return DataSyncHttp(data, request.CorrelationId.ToString(), command, asyncRequest, requestTimeout).Result;
        }

        /// <summary>
        /// Publishes one message over RabbitMQ with no reply. A connection failure marks RabbitMQ
        /// unavailable before rethrowing, success marks it available, and any other exception
        /// leaves the flag unchanged.
        /// </summary>
        private void SendMessage<TRequest>(
            TRequest request,
            string uploadQueueName,
            long? timeToLive,
            string xUniqueId,
            Guid correlationId)
        {
            try
            {
                sender.Send(uploadQueueName, request, timeToLive,
                    new RmqSimpleLogger(Log, "SendMessage." + typeof(TRequest).Name, xUniqueId, correlationId), false);
            }
            catch (RabbitMqConnectionException)
            {
                posServerState.IsRabbitMqAvailable = false;
                throw;
            }

            posServerState.IsRabbitMqAvailable = true;
        }

        #region Методы для WorkStation

        /// <summary>
        /// Posts data as UTF-8 JSON to the given controller method. The shared client's own timeout
        /// applies because no token is passed. A non-success status throws from
        /// EnsureSuccessStatusCode and is logged and rethrown.
        /// </summary>
        public void SendData<T>(T data, string controllerMethodName)
        {
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            try
            {
                // No query parameters are added, so no credentials or correlation id go with this
                // call.
                var uri = this.syncUrlProvider.GetUri(controllerMethodName, null);
                this.httpClient.PostAsync(uri, content).Result.EnsureSuccessStatusCode();
            }
            catch (TimeoutException)
            {
                Log.Error("Async http request failed: TimeoutException.");
                throw;
            }
            catch (Exception e)
            {
                Log.Error("Async http request failed: " + e.Message + ".", e);
                throw;
            }
        }

        #endregion
    }
}
