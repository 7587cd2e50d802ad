/*
 * Publishes commands to RabbitMQ, either one way or as request/reply calls that block or await an
 * answer matched by correlation id. The typed request methods serialize the command to JSON,
 * optionally gzip the text, and hand UTF-8 bytes to the raw methods. The raw methods declare a
 * response queue, register a consumer, publish through a writer, then read from the consumer until
 * a matching reply arrives or the request's RequestBudget runs out. One budget is created per
 * request/reply call, and its Remaining getter doubles as a checkpoint that throws a timeout once
 * the deadline has passed, so every stage of that call runs against one clock. Broker failures are
 * mapped to classified exceptions, and in the request methods a 404 clears the cached existence
 * check of the request queue so the next request checks it again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using daldeZa.RabbitMqClient;
using jalneLio.Common;
using jalneLio.Common.Cache;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using RabbitMqClient.Interfaces;
using RabbitMQ.Client.Exceptions;

namespace RabbitMqClient
{
    /// <summary>
    /// Holds a connection container and a cache of request-queue existence checks that all calls on
    /// this instance share; apart from these and the static settings, each request keeps its state
    /// in locals.
    /// </summary>
    public class RabbitMqSender : IRabbitMqSender
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(
            RabbitMqConsts.LoggerName, RabbitMqConsts.LoggerArea);

        /// <summary>
        /// Used when the caller passes null or TimeSpan.Zero as the request timeout; see
        /// GetRequestTimeout.
        /// </summary>
        private static readonly TimeSpan DefaultRequestTimeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// The async response poll first waits up to this long, then alternates sleeps of
        /// CheckResponseSleepTimeout with reads of FastCheckResponseTimeout, each clipped to the
        /// time the request has left.
        /// </summary>
        private static readonly TimeSpan FirstResponseWaitTimeout = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan FastCheckResponseTimeout = TimeSpan.FromMilliseconds(100);
        private static readonly TimeSpan CheckResponseSleepTimeout = TimeSpan.FromSeconds(2);
        private readonly RabbitMqConnectionContainer connectionContainer;
        /// <summary>
        /// Minutes during which a request queue checked once is published to without checking it
        /// again; zero or less turns the caching off, so every request that asks for the check
        /// performs it.
        /// </summary>
        private readonly SharedSettings<int> cacheQueueExistenceCheckPeriod;
        /// <summary>
        /// Maps a request queue name to the time its existence was last checked. It may be null, in
        /// which case the guarded calls are skipped and ShouldCheckRequestQueue asks for a check
        /// whenever one is requested.
        /// </summary>
        private readonly IMemoryCacheWrapper<DateTime?> queueExistenceCheckCache;

        public RabbitMqSender(
            RabbitMqConnectionContainer connectionContainer,
            IMemoryCacheWrapper<DateTime?> cache,
            SharedSettings<int> cacheQueueExistenceCheckPeriod)
        {
            this.connectionContainer = connectionContainer;
            this.cacheQueueExistenceCheckPeriod = cacheQueueExistenceCheckPeriod;
            queueExistenceCheckCache = cache;
        }

        /// <summary>
        /// Synchronous typed request: the command's JSON, gzipped and encoded when compressMessage
        /// is set, goes as UTF-8 bytes through the named-queue raw path, and the reply bytes are
        /// passed to DecompressAndDeserialize to become TResult.
        /// </summary>
        public TResult RequestCommandAndReceiveResult<TCommand, TResult>(
            string queueName, TCommand command, TimeSpan? requestTimeout, long? timeToLive,
            long? responseMessageTimeToLive, string responseQueueName,
            IDictionary<string, object> responseQueueArgs, IRmqLogger logger,
            bool queueDurable = false, bool forceCreateQueue = false,
            bool compressMessage = false, RmqExchangeBinding responseQueueBinding = null)
        {
            var jsonSerializedCommand = compressMessage
                ? command.ToJson().GZipCompressAndEncode()
                : command.ToJson();
            var data = Encoding.UTF8.GetBytes(jsonSerializedCommand);

            return RequestCommandAndReceiveResultRaw(queueName, data, requestTimeout, timeToLive,
                    responseMessageTimeToLive, responseQueueName, responseQueueArgs, logger, queueDurable,
                    forceCreateQueue, compressMessage, responseQueueBinding: responseQueueBinding)
                .DecompressAndDeserialize<TResult>();
        }

        /// <summary>
        /// Async twin of the typed request. It decodes the reply text itself and gunzips it only
        /// when IsCompressedByGZip says so, so the form of the reply decides the decoding while
        /// compressMessage shapes only the request.
        /// </summary>
        public async Task<TResult> RequestCommandAndReceiveResultAsync<TCommand, TResult>(
            string queueName, TCommand command, TimeSpan? requestTimeout, long? timeToLive,
            long? responseMessageTimeToLive, string responseQueueName,
            IDictionary<string, object> responseQueueArgs, IRmqLogger logger,
            bool queueDurable = false, bool forceCreateQueue = false,
            bool compressMessage = false, RmqExchangeBinding responseQueueBinding = null)
        {
            var jsonSerializedCommand = compressMessage
                ? command.ToJson().GZipCompressAndEncode()
                : command.ToJson();
            var data = Encoding.UTF8.GetBytes(jsonSerializedCommand);

            var responseBytes = await RequestCommandAndReceiveResultRawAsync(
                queueName, data, requestTimeout, timeToLive, responseMessageTimeToLive,
                responseQueueName, responseQueueArgs, logger, queueDurable, forceCreateQueue,
                compressMessage, responseQueueBinding: responseQueueBinding);

            var jsonString = Encoding.UTF8.GetString(responseBytes);

            if (jsonString.IsCompressedByGZip())
            {
                jsonString = await jsonString.DecodeAndDecompressJsonByGzipAsync();
            }

            return jsonString.FromJson<TResult>();
        }

        /// <summary>
        /// Synchronous raw request over a named response queue with the request-queue existence
        /// check enabled; the response headers are discarded.
        /// </summary>
        public byte[] RequestCommandAndReceiveResultRaw(
            string queueName, byte[] command, TimeSpan? requestTimeout, long? timeToLive,
            long? responseMessageTimeToLive, string responseQueueName,
            IDictionary<string, object> responseQueueArgs, IRmqLogger logger,
            bool queueDurable = false, bool forceCreateQueue = false,
            bool compressMessage = false, IDictionary<string, object> messageHeaders = null,
            RmqExchangeBinding responseQueueBinding = null, string requestExchangeName = null,
            string legacyResponseCorrelationId = null)
        {
            return RequestCommandAndReceiveResultRawWithHeaders(
                queueName, command, requestTimeout, timeToLive,
                responseMessageTimeToLive, responseQueueName, responseQueueArgs, logger,
                queueDurable, forceCreateQueue, compressMessage, messageHeaders,
                responseQueueBinding, requestExchangeName, checkRequestQueueExistence: true,
                out _, legacyResponseCorrelationId, RmqReplyMode.NamedQueue);
        }

        /// <summary>
        /// Core synchronous request. In DirectReplyTo mode it first tries the connection's direct
        /// reply-to channels and returns that answer; if direct reply-to is unavailable it
        /// continues on the named response queue. An exception thrown inside a catch clause is not
        /// handled by the clauses after it, so the classified exceptions built below leave the
        /// method unchanged.
        /// </summary>
        public byte[] RequestCommandAndReceiveResultRawWithHeaders(
            string queueName, byte[] command, TimeSpan? requestTimeout, long? timeToLive,
            long? responseMessageTimeToLive, string responseQueueName,
            IDictionary<string, object> responseQueueArgs, IRmqLogger logger,
            bool queueDurable, bool forceCreateQueue, bool compressMessage,
            IDictionary<string, object> messageHeaders, RmqExchangeBinding responseQueueBinding,
            string requestExchangeName, bool checkRequestQueueExistence,
            out IDictionary<string, object> responseHeaders, string legacyResponseCorrelationId = null,
            RmqReplyMode replyMode = RmqReplyMode.NamedQueue)
        {
            responseHeaders = null;
            // Starts the clock now, so time spent acquiring the connection counts against the
            // request; a negative timeout other than Timeout.InfiniteTimeSpan makes the
            // constructor throw here, before anything is sent.
            var budget = new RequestBudget(GetRequestTimeout(requestTimeout));
            // Declared outside the try so the finally clause can dispose whatever the last channel
            // attempt created, whether the request succeeds, times out or fails.
            RabbitMqConsumer consumer = null;
            IDisposable awaitingReturn = null;
            try
            {
                var connection = GetConnection(budget);
                // The logger's correlation id tags the request and is the id a reply must carry to
                // be accepted.
                var correlationId = logger.CorrelationIdString;
                var xUniqueId = logger.XUniqueId;

                // A direct reply returns without declaring any response queue. A false result
                // falls through to the named-queue path with the same budget, so the fallback only
                // gets the time that is left.
                if (replyMode == RmqReplyMode.DirectReplyTo
                    && TryRequestWithDirectReply(connection, queueName, command, budget, timeToLive, logger,
                        queueDurable, messageHeaders, requestExchangeName, checkRequestQueueExistence,
                        correlationId, xUniqueId, out var directReplyResponse))
                {
                    RabbitMqLifecycleMetrics.RecordRpcSuccess();
                    responseHeaders = directReplyResponse.Headers;
                    logger.RabbitMQConsumedSizeInBytes = directReplyResponse.Body.Length;
                    return directReplyResponse.Body;
                }

                // Idle direct reply-to channels are released only in NamedQueue mode; a
                // DirectReplyTo request that fell back leaves them alone.
                if (replyMode == RmqReplyMode.NamedQueue)
                {
                    connection.ReleaseIdleDirectReplyChannels();
                }

                // If the delegate runs again on a new channel, the consumer and return
                // registration left by the earlier attempt are disposed first, so at most one of
                // each is alive for this request.
                connection.ExecuteAndRetryWithNewChannel(channel =>
                {
                    var previousConsumer = consumer;
                    consumer = null;
                    awaitingReturn?.Dispose();
                    awaitingReturn = null;
                    previousConsumer?.Dispose();

                    // Reading Remaining throws RabbitMqTimeoutException once the budget is spent,
                    // so an attempt stops before declaring when no time is left.
                    _ = budget.Remaining;

                    logger.RabbitMQPublishSizeInBytes = command.Length;
                    logger.QueueName = queueName;

                    Log.Debug("RabbitMQ: Declare queue "
                              + responseQueueName + " for response");
                    // The response queue is declared non-durable, non-exclusive and not
                    // auto-deleted with the caller's arguments; redeclaring an existing queue with
                    // other properties fails with PRECONDITION_FAILED, which a catch below reports
                    // as a configuration fault.
                    channel.QueueDeclare(responseQueueName, durable: false,
                        exclusive: false, autoDelete: false, arguments: responseQueueArgs,
                        binding: responseQueueBinding);

                    // The consumer and its registration under the correlation id are set up before
                    // publishing, so they are in place before the request can be answered.
                    consumer = new RabbitMqConsumer(connection, responseQueueName, responseQueueArgs);
                    awaitingReturn =
                        RabbitMqReturnedRequests.Await(correlationId, consumer);

                    // Checks the budget again after the declaration, so a slow declare does not
                    // lead to publishing a request that can no longer be waited for.
                    _ = budget.Remaining;

                    // The response queue name is passed as replyTo, so the responder knows where
                    // to send its answer.
                    PublishRequest(channel, queueName, command, timeToLive, queueDurable,
                        requestExchangeName, checkRequestQueueExistence, xUniqueId, correlationId,
                        responseQueueName, messageHeaders, budget);
                });
                // Runs once after the retry wrapper has returned, not once per attempt.
                logger.OnMessagePublished();

                // Blocks on the consumer of the last attempt until a message with the expected
                // correlation id, or with the legacy id when one is given, arrives or the budget
                // runs out.
                var message = GetResponse(responseQueueName, budget, correlationId, consumer,
                    legacyResponseCorrelationId);
                RabbitMqLifecycleMetrics.RecordRpcSuccess();
                responseHeaders = message.Headers;

                logger.RabbitMQConsumedSizeInBytes = message.Body.Length;
                return message.Body;
            }
            // A channel closed with ACCESS_REFUSED: discard this connection so that the next request
            // opens a new one.
            catch (AlreadyClosedException ex) when (RabbitMqConnectionException.IsAccessRefused(ex.ShutdownReason))
            {
                Log.Warn("RabbitMq channel was closed with ACCESS_REFUSED: " + ex.Message + ".");
                ResetConnection();
                throw RabbitMqConnectionException.ClassifyBrokerRefusal(ex, ex.ShutdownReason);
            }
            catch (AlreadyClosedException ex)
            {
                // A closed connection without ACCESS_REFUSED is reset as well, but the original
                // exception is rethrown unclassified.
                Log.Debug("RabbitMq connection is already closed, so resetting: " + ex.Message + ".");
                ResetConnection();
                throw;
            }
            // Surface the protocol classification before the generic operation mapping.
            catch (OperationInterruptedException ex) when (RabbitMqConnectionException.IsAccessRefused(ex.ShutdownReason))
            {
                // Unlike the AlreadyClosedException case above, the connection is kept; only the
                // error is classified.
                Log.Warn("RabbitMq operation was interrupted with ACCESS_REFUSED: " + ex.Message + ".");
                throw RabbitMqConnectionException.ClassifyBrokerRefusal(ex, ex.ShutdownReason);
            }
            // The broker has already refused the declaration parameters. Surface the permanent
            // topology-configuration fault before the generic operation-interrupted mapping so callers do not
            // mistake it for a broker outage or a missing queue.
            catch (OperationInterruptedException ex) when (RabbitMqConnectionException.IsPreconditionFailed(ex.ShutdownReason))
            {
                Log.Error("RabbitMq refused a declaration: the object exists with other properties. "
                    + ex.ShutdownReason.ReplyText);
                throw RabbitMqConnectionException.ClassifyPreconditionFailed(ex, ex.ShutdownReason);
            }
            // Wrap a general DotNetRabbitMQ exception in one of the classes derived
            // from RabbitMqConnectionException. This conversion helps noting
            // outside the client the proper kind of problem.
            catch (OperationInterruptedException ex)
            {
                // Reply code 404 is the AMQP not-found code; the cached check for the request
                // queue is dropped so the next request verifies the queue instead of trusting the
                // stale entry.
                if (ex.ShutdownReason.ReplyCode == 404)
                {
                    queueExistenceCheckCache?.Remove(queueName);
                    throw new RabbitMqQueueNotFoundException(ex);
                }

                // Any other reply code rethrows the original interruption unchanged.
                throw;
            }
            catch (RabbitMqConnectionException e)
            {
                // Classified connection errors raised inside the try are logged and rethrown as
                // they are.
                Log.ErrorFormat("RabbitMq command failed: {0}.", e.Message);
                throw;
            }
            finally
            {
                // Runs on every exit; the return registration is released before its consumer is
                // disposed.
                awaitingReturn?.Dispose();
                consumer?.Dispose();
            }
        }

        /// <summary>
        /// Async counterpart of the named-queue raw request. It has no direct reply-to mode and no
        /// legacy correlation id, and it always asks for the request-queue check, subject to the
        /// cache. Connection setup and publishing run synchronously before the first await, so only
        /// the wait for the reply is asynchronous.
        /// </summary>
        public async Task<byte[]> RequestCommandAndReceiveResultRawAsync(
            string queueName, byte[] command, TimeSpan? requestTimeout, long? timeToLive,
            long? responseMessageTimeToLive, string responseQueueName,
            IDictionary<string, object> responseQueueArgs, IRmqLogger logger,
            bool queueDurable = false, bool forceCreateQueue = false,
            bool compressMessage = false, IDictionary<string, object> messageHeaders = null,
            RmqExchangeBinding responseQueueBinding = null, string requestExchangeName = null)
        {
            var budget = new RequestBudget(GetRequestTimeout(requestTimeout));
            RabbitMqConsumer consumer = null;
            IDisposable awaitingReturn = null;
            try
            {
                var connection = GetConnection(budget);
                var correlationId = logger.CorrelationIdString;
                var xUniqueId = logger.XUniqueId;

                connection.ExecuteAndRetryWithNewChannel(channel =>
                {
                    var previousConsumer = consumer;
                    consumer = null;
                    awaitingReturn?.Dispose();
                    awaitingReturn = null;
                    previousConsumer?.Dispose();

                    _ = budget.Remaining;

                    logger.RabbitMQPublishSizeInBytes = command.Length;
                    logger.QueueName = queueName;

                    Log.Debug("RabbitMQ: Declare queue "
                              + responseQueueName + " for response");
                    channel.QueueDeclare(responseQueueName, durable: false,
                        exclusive: false, autoDelete: false, arguments: responseQueueArgs,
                        binding: responseQueueBinding);

                    consumer = new RabbitMqConsumer(connection, responseQueueName, responseQueueArgs);
                    awaitingReturn =
                        RabbitMqReturnedRequests.Await(correlationId, consumer);

                    _ = budget.Remaining;

                    PublishRequest(channel, queueName, command, timeToLive, queueDurable,
                        requestExchangeName, true, xUniqueId, correlationId,
                        responseQueueName, messageHeaders, budget);
                });
                logger.OnMessagePublished();

                // Returns only when a matching reply arrives; otherwise a budget check inside
                // GetResponseAsync throws the timeout.
                var message = await GetResponseAsync(responseQueueName, budget, correlationId, consumer);
                RabbitMqLifecycleMetrics.RecordRpcSuccess();
                logger.RabbitMQConsumedSizeInBytes = message.Length;
                return message;
            }
            // See RabbitMqSender.RequestCommandAndReceiveResultRawWithHeaders above.
            catch (AlreadyClosedException ex) when (RabbitMqConnectionException.IsAccessRefused(ex.ShutdownReason))
            {
                Log.Warn("RabbitMq channel was closed with ACCESS_REFUSED: " + ex.Message + ".");
                ResetConnection();
                throw RabbitMqConnectionException.ClassifyBrokerRefusal(ex, ex.ShutdownReason);
            }
            catch (AlreadyClosedException ex)
            {
                Log.Debug("RabbitMq connection is already closed, so resetting: " + ex.Message + ".");
                ResetConnection();
                throw;
            }
            // See RabbitMqSender.RequestCommandAndReceiveResultRawWithHeaders above.
            catch (OperationInterruptedException ex) when (RabbitMqConnectionException.IsAccessRefused(ex.ShutdownReason))
            {
                Log.Warn("RabbitMq operation was interrupted with ACCESS_REFUSED: " + ex.Message + ".");
                throw RabbitMqConnectionException.ClassifyBrokerRefusal(ex, ex.ShutdownReason);
            }
            // See RabbitMqSender.RequestCommandAndReceiveResultRawWithHeaders above.
            catch (OperationInterruptedException ex) when (RabbitMqConnectionException.IsPreconditionFailed(ex.ShutdownReason))
            {
                Log.Error("RabbitMq refused a declaration: the object exists with other properties. "
                    + ex.ShutdownReason.ReplyText);
                throw RabbitMqConnectionException.ClassifyPreconditionFailed(ex, ex.ShutdownReason);
            }
            // Wrap a general DotNetRabbitMQ exception in one of the classes derived
            // from RabbitMqConnectionException. This conversion helps noting
            // outside the client the proper kind of problem.
            catch (OperationInterruptedException ex)
            {
                if (ex.ShutdownReason.ReplyCode == 404)
                {
                    queueExistenceCheckCache?.Remove(queueName);
                    throw new RabbitMqQueueNotFoundException(ex);
                }

                throw;
            }
            catch (RabbitMqConnectionException e)
            {
                Log.ErrorFormat("RabbitMq command failed: {0}.", e.Message);
                throw;
            }
            finally
            {
                awaitingReturn?.Dispose();
                consumer?.Dispose();
            }
        }

        /// <summary>
        /// One-way publish of a JSON command. Without exchangeName the writer forces queue creation
        /// and checks existence; with it, CreateWriter builds an exchange writer. A 404 becomes an
        /// ApiException with HTTP 500 and code "701" rather than a queue-not-found exception.
        /// </summary>
        public void Send<TCommand>(string queueName, TCommand command, long? timeToLive,
            IRmqLogger logger, bool queueDurable = false, bool compressMessage = false,
            string exchangeName = null)
        {
            try
            {
                var jsonSerializedCommand = command.ToJson();
                var body = Encoding.UTF8.GetBytes(compressMessage
                    ? jsonSerializedCommand.GZipCompressAndEncode()
                    : jsonSerializedCommand);
                logger.RabbitMQPublishSizeInBytes = body.Length;
                logger.QueueName = queueName;

                var xUniqueId = logger.XUniqueId;
                // Uses the current connection without a budget, so a one-way send has no deadline
                // of its own.
                GetConnection().ExecuteAndRetryWithNewChannel(channel =>
                {
                    using (var writer = CreateWriter(channel, queueName, queueDurable, timeToLive,
                        forceCreateQueue: true,
                        checkRequestQueueExistence: true,
                        exchangeName))
                    {
                        writer.Publish(body, xUniqueId, logger.CorrelationIdString);
                    }

                    // Inside the delegate, so it runs for each attempt that reaches this point.
                    logger.OnMessagePublished();
                });
            }
            // The broker has already refused the declaration parameters.
            catch (OperationInterruptedException ex) when (RabbitMqConnectionException.IsPreconditionFailed(ex.ShutdownReason))
            {
                Log.Error("RabbitMq refused a declaration: the object exists with other properties. "
                    + ex.ShutdownReason.ReplyText);
                throw RabbitMqConnectionException.ClassifyPreconditionFailed(ex, ex.ShutdownReason);
            }
            catch (OperationInterruptedException ex)
            {
                // Unlike the request methods, the existence cache is not cleared here and the 404
                // is turned into a generic ApiException.
                if (ex.ShutdownReason.ReplyCode == 404)
                {
                    Log.ErrorFormat("RabbitMq command interrupted: {0}.", ex.Message);
                    throw new ApiException("RabbitMq queue is not found",
                        HttpStatusCode.InternalServerError, "701", ErrorCodes.ServerError);
                }

                throw;
            }
            catch (RabbitMqConnectionException e)
            {
                Log.ErrorFormat("RabbitMq command failed: {0}.", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Publishes raw bytes to the default exchange with the queue name as routing key. It uses
        /// no writer, declaration or existence check, and any interruption is logged and rethrown
        /// unchanged.
        /// </summary>
        public void SendToQueueOnly(string queueName, byte[] data, long? timeToLive)
        {
            try
            {
                GetConnection().ExecuteAndRetryWithNewChannel(channel =>
                {
                    var properties = channel.Model.CreateBasicProperties();
                    if (timeToLive.HasValue)
                    {
                        // RabbitMQ reads the expiration property as a per-message TTL in
                        // milliseconds written as a decimal string; 60000 becomes "60000". Without
                        // a value the message carries no expiration.
                        properties.Expiration = timeToLive.ToString();
                    }
                    channel.BasicPublish(RabbitMqConsts.DefaultExchange,
                        routingKey: queueName, properties, data);
                });
            }
            // The broker has already refused the declaration parameters.
            catch (OperationInterruptedException ex) when (RabbitMqConnectionException.IsPreconditionFailed(ex.ShutdownReason))
            {
                Log.Error("RabbitMq refused a declaration: the object exists with other properties. "
                    + ex.ShutdownReason.ReplyText);
                throw RabbitMqConnectionException.ClassifyPreconditionFailed(ex, ex.ShutdownReason);
            }
            catch (OperationInterruptedException ex)
            {
                if (ex.ShutdownReason.ReplyCode == 404)
                {
                    // Only logged; the same interruption is rethrown below.
                    Log.Error("RabbitMq queue '" + queueName + "' is not found", ex);
                }
                else
                {
                    Log.Error("RabbitMq command failed", ex);
                }

                throw;
            }
            catch (RabbitMqConnectionException ex)
            {
                Log.Error("RabbitMq connection failed.", ex);
                throw;
            }
        }

        /// <summary>
        /// Sends message to namedExchange exchange with the lifetime of the request, after which
        /// it is destroyed.
        /// </summary>
        /// <param name="exchangeName">Exchange of the solution, where will send request</param>
        /// <param name="command">Request for server side</param>
        /// <param name="timeToLive">Request lifetime</param>
        /// <param name="logger">For logging</param>
        /// <param name="compressionMode">Compression mode</param>
        /// <param name="headers">Headers in the message, the values should be string</param>
        public void SendToExchange<TCommand>(string exchangeName, TCommand command, long? timeToLive,
            IRmqLogger logger, CompressionMode compressionMode, IDictionary<string, object> headers = null)
        {
            try
            {
                // Gzip goes through GZipCompressAndEncode, ZStandard through Compress, and any
                // other mode sends the JSON as is.
                var serializedCommand = command.ToJson();

                if (compressionMode == CompressionMode.Gzip)
                {
                    serializedCommand = serializedCommand.GZipCompressAndEncode();
                }
                else if (compressionMode == CompressionMode.ZStandard)
                {
                    serializedCommand = serializedCommand.Compress();
                }

                // The published size is measured on the string after compression.
                logger.RabbitMQPublishSizeInBytes = serializedCommand.GetByteCount();
                logger.QueueName = exchangeName;

                var xUniqueId = logger.XUniqueId;
                GetConnection().ExecuteAndRetryWithNewChannel(channel =>
                {
                    // The exchange name is given where the writer takes its target, with
                    // cacheExistenceCheck set; the headers travel on the message.
                    using (var writer = new RabbitMqWriter(channel, exchangeName, queueDurable: false, timeToLive,
                               cacheTime: null, cacheExistenceCheck: true))
                    {
                        writer.Publish(Encoding.UTF8.GetBytes(serializedCommand), xUniqueId, logger.CorrelationIdString,
                            messageHeaders: headers);
                    }

                    logger.OnMessagePublished();
                });
            }
            // The broker has already refused the declaration parameters.
            catch (OperationInterruptedException ex) when (RabbitMqConnectionException.IsPreconditionFailed(ex.ShutdownReason))
            {
                Log.Error("RabbitMq refused a declaration: the object exists with other properties. "
                    + ex.ShutdownReason.ReplyText);
                throw RabbitMqConnectionException.ClassifyPreconditionFailed(ex, ex.ShutdownReason);
            }
            catch (OperationInterruptedException ex)
            {
                if (ex.ShutdownReason.ReplyCode == 404)
                {
                    Log.ErrorFormat("RabbitMq command interrupted: {0}.", ex.Message);
                    throw new ApiException("RabbitMq queue is not found",
                        HttpStatusCode.InternalServerError, "701", ErrorCodes.ServerError);
                }

                throw;
            }
            catch (RabbitMqConnectionException e)
            {
                Log.ErrorFormat("RabbitMq command failed: {0}.", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Reads until a message with the request's correlation id, or with a non-blank legacy id,
        /// arrives. Any other message, including one with no correlation id, is logged and dropped,
        /// and the loop reads again with whatever time remains. A null read is taken as a timeout.
        /// </summary>
        private static ConsumerMessage GetResponse(string responseQueueName, RequestBudget budget, string correlationId, RabbitMqConsumer consumer, string legacyResponseCorrelationId = null)
        {
            while (true)
            {
                // Remaining itself throws once the deadline has passed, so the loop also ends
                // between reads of mismatched messages.
                var body = consumer.TryReadMessage(budget.Remaining);
                if (body == null)
                {
                    RabbitMqLifecycleMetrics.RecordRpcTimeout();
                    throw new RabbitMqTimeoutException(
                        $"RabbitMQ: response with Id [{correlationId}] hasn't been received for timeout {budget.Timeout.TotalMilliseconds} ms.");
                }

                var messageCorrelationId = body.CorrelationId;
                // && binds tighter than ||, so the legacy id is compared only when it is
                // non-blank, while the request's own id is always compared.
                if (messageCorrelationId != null
                    && (messageCorrelationId.Equals(correlationId)
                        || !string.IsNullOrWhiteSpace(legacyResponseCorrelationId)
                        && messageCorrelationId.Equals(legacyResponseCorrelationId)))
                {
                    Log.DebugFormat(
                        "RabbitMQ: received message with correlationId [{0}] from the queue {1}.",
                        messageCorrelationId, responseQueueName);

                    return body;
                }

                Log.WarnFormat(
                    "RabbitMQ: received message with correlationId [{0}] from the queue {1}, while expected {2}.",
                    messageCorrelationId, responseQueueName, correlationId);
            }
        }

        /// <summary>
        /// Polls instead of blocking for the whole budget: one read of up to 1 s, then pairs of a
        /// delay of up to 2 s and a read of up to 100 ms. The loop has no timeout exit of its own;
        /// it ends when a Limit call finds the budget spent and throws. With an infinite budget it
        /// waits until a matching reply comes.
        /// </summary>
        private static async Task<byte[]> GetResponseAsync(string responseQueueName, RequestBudget budget, string correlationId, RabbitMqConsumer consumer)
        {
            while (true)
            {
                var result = consumer.TryReadMessage(budget.Limit(FirstResponseWaitTimeout));
                while (result == null)
                {
                    // Wait a while before checking the response queue again.
                    await Task.Delay(budget.Limit(CheckResponseSleepTimeout)).ConfigureAwait(false);
                    result = consumer.TryReadMessage(budget.Limit(FastCheckResponseTimeout));
                }

                var messageCorrelationId = result.CorrelationId;
                if (messageCorrelationId != null && messageCorrelationId.Equals(correlationId))
                {
                    Log.DebugFormat(
                        "RabbitMQ: received message with correlationId [{0}] from the queue {1}.",
                        correlationId, responseQueueName);
                    // ToArray hands the caller a new array.
                    return result.Body.ToArray();
                }

                Log.WarnFormat(
                    "RabbitMQ: received message with correlationId [{0}] from the queue {1}, while expected {2}.",
                    messageCorrelationId, responseQueueName, correlationId);
            }
        }

        /// <summary>
        /// Null or zero selects the 30-second default; any other value, Timeout.InfiniteTimeSpan
        /// included, passes through for RequestBudget to validate. TimeSpan.Zero gives 30 s, while
        /// 5 s stays 5 s.
        /// </summary>
        private static TimeSpan GetRequestTimeout(TimeSpan? requestTimeout) =>
            requestTimeout is not null && requestTimeout.Value != TimeSpan.Zero
                ? requestTimeout.Value
                : DefaultRequestTimeout;

        private RabbitMqConnection GetConnection()
        {
            return connectionContainer.Connection;
        }

        /// <summary>
        /// Bounds connection acquisition by the remaining budget. A plain TimeoutException from the
        /// container is recorded as an RPC timeout and rethrown as RabbitMqTimeoutException; the
        /// filter keeps a RabbitMqTimeoutException from being wrapped or recorded here again.
        /// </summary>
        private RabbitMqConnection GetConnection(RequestBudget budget)
        {
            try
            {
                return connectionContainer.GetConnection(budget.Remaining);
            }
            catch (TimeoutException ex) when (ex is not RabbitMqTimeoutException)
            {
                RabbitMqLifecycleMetrics.RecordRpcTimeout();
                throw new RabbitMqTimeoutException(
                    $"RabbitMQ: connection acquisition exceeded request timeout {budget.Timeout.TotalMilliseconds} ms.");
            }
        }

        /// <summary>
        /// With an exchange name, the writer publishes to that exchange with queueName passed
        /// along, non-durable and without the existence check, so forceCreateQueue, queueDurable
        /// and checkRequestQueueExistence do not apply. Otherwise it targets the queue directly
        /// with all three flags.
        /// </summary>
        private static RabbitMqWriter CreateWriter(RabbitMqChannel channel, string queueName, bool queueDurable, long? timeToLive,
            bool forceCreateQueue, bool checkRequestQueueExistence, string exchangeName)
        {
            return exchangeName != null
                ? new RabbitMqWriter(channel, exchangeName, queueDurable: false, timeToLive,
                    cacheTime: null, cacheExistenceCheck: false, queueName: queueName)
                : new RabbitMqWriter(channel, queueName, durable: queueDurable,
                    timeToLive: timeToLive, cacheTime: null,
                    forceCreateQueue: forceCreateQueue,
                    cacheExistenceCheck: checkRequestQueueExistence);
        }

        /// <summary>
        /// The container drops the failed connection, so the next request opens a new one.
        /// </summary>
        private void ResetConnection()
        {
            connectionContainer.ResetConnectionAfterFailure();
        }

        /// <summary>
        /// Publishes the request message. A request goes to the default exchange unless
        /// <paramref name="requestExchangeName"/> routes it through a named exchange.
        ///
        /// <para>The request-queue existence check is cached: a request to a queue that was checked
        /// within the cache period publishes without checking the queue again.
        /// </para>
        /// </summary>
        private void PublishRequest(RabbitMqChannel channel, string queueName, byte[] command,
            long? timeToLive, bool queueDurable, string requestExchangeName,
            bool checkRequestQueueExistence, string xUniqueId, string correlationId, string replyTo,
            IDictionary<string, object> messageHeaders, RequestBudget budget)
        {
            // Decided before publishing and recorded after it. The timestamp is stored only when
            // the writer was asked to check and Publish returned without throwing, so a failed
            // publish leaves the queue due for checking.
            var cacheExistenceCheck = ShouldCheckRequestQueue(queueName, checkRequestQueueExistence);
            using (var writer = CreateWriter(channel, queueName, queueDurable, timeToLive,
                forceCreateQueue: false,
                checkRequestQueueExistence: cacheExistenceCheck,
                requestExchangeName))
            {
                // Last budget check before the message leaves, so a request that is already out of
                // time is not published from here.
                _ = budget.Remaining;
                writer.Publish(command, xUniqueId, correlationId, replyTo, messageHeaders: messageHeaders);
            }

            if (cacheExistenceCheck)
            {
                queueExistenceCheckCache?.Set(queueName, SystemTime.Now);
            }
        }

        /// <summary>
        /// With a period of 5 minutes, a queue last checked at 10:00 is not checked at 10:04,
        /// because 10:00 is not earlier than 09:59, but it is checked at 10:06. A queue with no
        /// cache entry counts as checked at DateTime.MinValue and is always checked.
        /// </summary>
        private bool ShouldCheckRequestQueue(string queueName, bool checkRequestQueueExistence)
        {
            if (!checkRequestQueueExistence)
            {
                return false;
            }

            if (cacheQueueExistenceCheckPeriod <= 0)
                return true;

            DateTime lastCheck = queueExistenceCheckCache?.Get(queueName) ?? DateTime.MinValue;
            return lastCheck < SystemTime.Now.AddMinutes(-cacheQueueExistenceCheckPeriod);
        }

        /// <summary>
        /// Sends the request through the direct reply-to channels of the connection. Returns true with
        /// the answer when it arrived that way, and false when direct reply-to is unavailable on the
        /// connection, so that the request awaits its answer on a queue of its own.
        /// </summary>
        private bool TryRequestWithDirectReply(
            RabbitMqConnection connection, string queueName, byte[] command, RequestBudget budget,
            long? timeToLive, IRmqLogger logger, bool queueDurable,
            IDictionary<string, object> messageHeaders, string requestExchangeName,
            bool checkRequestQueueExistence, string correlationId, string xUniqueId,
            out ConsumerMessage response)
        {
            response = null;
            // The flag is set through MarkDirectReplyUnavailable below, so after such a failure
            // later requests on this connection go straight to the named queue without trying
            // direct reply-to.
            if (connection.IsDirectReplyUnavailable)
            {
                return false;
            }

            logger.RabbitMQPublishSizeInBytes = command.Length;
            logger.QueueName = queueName;

            try
            {
                // Request receives the correlation id, a callback that publishes with
                // RabbitMqConsts.DirectReplyTo as replyTo, and a function returning the remaining
                // budget, which throws the timeout once the budget is spent.
                response = connection.DirectReplyChannels.Request(correlationId, channel =>
                {
                    PublishRequest(channel, queueName, command, timeToLive, queueDurable,
                        requestExchangeName, checkRequestQueueExistence,
                        xUniqueId, correlationId, RabbitMqConsts.DirectReplyTo, messageHeaders, budget);
                    logger.OnMessagePublished();
                }, () => budget.Remaining);
            }
            catch (RabbitMqDirectReplyUnavailableException ex)
            {
                // This is not a failure of the request itself, so the request goes again on
                // a queue of its own.
                connection.MarkDirectReplyUnavailable();
                Log.Warn(ex.Message + " Requests on this connection await their answers in queues of their own.");
                return false;
            }
            // Reconnect so that the next command can use a fresh connection.
            catch (RabbitMqConnectionException ex) when (ex.IsAuthenticationFailure)
            {
                Log.Warn("RabbitMq channel was closed with ACCESS_REFUSED: " + ex.Message + ".");
                // Unlike the unavailable case, an authentication failure aborts the request
                // instead of falling back to a named queue.
                ResetConnection();
                throw;
            }

            // A null response without an exception is treated as the answer not arriving in time.
            if (response == null)
            {
                RabbitMqLifecycleMetrics.RecordRpcTimeout();
                throw new RabbitMqTimeoutException(
                    $"RabbitMQ: response with Id [{correlationId}] hasn't been received for timeout {budget.Timeout.TotalMilliseconds} ms.");
            }

            return true;
        }

        /// <summary>
        /// Tracks one request's deadline from the moment it is created. Remaining and Limit both
        /// throw RabbitMqTimeoutException once the deadline has passed, so checks spread over the
        /// request all stop at the same moment.
        /// </summary>
        private sealed class RequestBudget
        {
            private readonly Stopwatch stopwatch = Stopwatch.StartNew();

            /// <summary>
            /// Timeout.InfiniteTimeSpan is -1 ms, so it is exempted from the non-positive check. 30
            /// s is accepted, while -5 s is rejected, and so is 25 days, since its 2,160,000,000 ms
            /// exceed Int32.MaxValue of 2,147,483,647.
            /// </summary>
            public RequestBudget(TimeSpan timeout)
            {
                // Infinite is allowed. A negative value or one beyond Int32.MaxValue milliseconds
                // cannot be used for a bounded wait.
                if ((timeout <= TimeSpan.Zero && timeout != System.Threading.Timeout.InfiniteTimeSpan)
                    || timeout.TotalMilliseconds > int.MaxValue)
                {
                    throw new ArgumentOutOfRangeException(nameof(timeout),
                        "Request timeout must be positive and fit a bounded wait.");
                }

                Timeout = timeout;
            }

            public TimeSpan Timeout { get; }

            public TimeSpan Remaining
            {
                get
                {
                    if (Timeout == System.Threading.Timeout.InfiniteTimeSpan)
                    {
                        return Timeout;
                    }

                    // With a 30 s timeout and 12 s elapsed, 18 s remain; from 30 s on, every read
                    // records the metric and throws.
                    var remaining = Timeout - stopwatch.Elapsed;
                    if (remaining <= TimeSpan.Zero)
                    {
                        RabbitMqLifecycleMetrics.RecordRpcTimeout();
                        throw new RabbitMqTimeoutException(
                            $"RabbitMQ: request exceeded timeout {Timeout.TotalMilliseconds} ms.");
                    }

                    return remaining;
                }
            }

            /// <summary>
            /// Clips a polling interval to the time left. With 5 s left, Limit(2 s) gives 2 s; with
            /// 0.5 s left it gives 0.5 s; with an infinite budget it gives the interval unchanged.
            /// A spent budget throws from Remaining first.
            /// </summary>
            public TimeSpan Limit(TimeSpan interval)
            {
                var remaining = Remaining;
                return remaining == System.Threading.Timeout.InfiniteTimeSpan || remaining > interval
                    ? interval
                    : remaining;
            }
        }
    }
}
