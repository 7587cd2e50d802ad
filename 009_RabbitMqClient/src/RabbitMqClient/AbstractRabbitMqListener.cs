/*
 * Base class for a request/response listener on one RabbitMQ queue. StartListening starts a
 * dedicated thread that runs Connect, which retries until it has opened ConsumerCount consumer
 * channels, declared the queue and registered consumers whose deliveries go to the current
 * dispatch strategy. Processing decodes the body, calls the subclass's GetResponse and publishes
 * the reply to ReplyTo. Container resets, broker cancels, channel shutdowns and failed self-checks
 * lead to Reconnect, and connectionLifecycleLock lets only one Connect or ReconnectCore run at a
 * time. With hot dispatch, RequestDispatchMode swaps between the semaphore and bounded strategies
 * at runtime, holding new deliveries while the old strategy drains.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Logging;
using JetBrains.Annotations;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;
using RabbitMqClient.Interfaces;

namespace RabbitMqClient
{
    /// <summary>
    /// Provides base implementation for writing initiator side of the system
    /// Holds connection and single <see cref="IModel"/> on top of which it provides safe writes to rabbit mq
    /// </summary>
    public abstract partial class AbstractRabbitMqListener : IDisposable, IRabbitMqListener
    {
        /// <summary>
        /// TTL in ms of self-check messages, so a check that is never consumed expires from the
        /// queue.
        /// </summary>
        private const int SelfCheckMessageTtl = 10_000;
        private const int SelfCheckMinIntervalMs = 15_000;
        private const string SelfCheckMessageType = "SelfCheck";
        private const bool LogPerMessageSummary = false;
        protected const string LogMessageTemplate = "{queueName}{message}";
        protected const string LogMessageTemplateWithCorrelationId = "{queueName}{correlationId}{message}";
        /// <summary>
        /// Upper bound for each shutdown wait: Drain, the switch task, the listener thread and the
        /// reconnect task each get up to 30 s.
        /// </summary>
        private static readonly TimeSpan ReceiveMessageTimeout = TimeSpan.FromMilliseconds(30_000);
        private static readonly byte[] SelfCheckBody = { 1 };
        private const int ReconnectWarningThreshold = 10;
        /// <summary>
        /// Also the semaphore-wait threshold above which the dispatchers log a slow-wait warning.
        /// </summary>
        private const int RetryDelayMs = 5_000;
        private const int TopologyRetryDelayMs = 30_000;
        private static readonly TimeSpan ReconnectWindowDuration = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan ShutdownQueueCleanupTimeout = TimeSpan.FromSeconds(3);
        /// <summary>
        /// RPC timeout for each queue deletion during shutdown cleanup.
        /// </summary>
        private static readonly TimeSpan ShutdownQueueRpcTimeout = TimeSpan.FromSeconds(1);
        protected readonly ILog Log;
        /// <summary>
        /// Time of the last processed message of any kind; SelfCheck counts a miss when no message
        /// has arrived within one interval of it.
        /// </summary>
        private DateTimeOffset lastSelfCheckTime = SystemTime.NowOffset;
        // Windowed reconnect counter: decouple storm detection from the lifetime of the process.
        // If more than ReconnectWarningThreshold reconnects happen inside ReconnectWindowDuration,
        // it is more likely a real broker/network flap than a one-off recovery at startup.
        private DateTimeOffset reconnectWindowStart = SystemTime.NowOffset;
        /// <summary>
        /// Consumer tags returned by BasicConsume, guarded by consumerChannelsLock and cleared by
        /// each Connect attempt.
        /// </summary>
        private readonly List<string> consumerTags = new List<string>();
        private readonly CancellationToken listenerCancellationToken;
        private readonly RabbitMqConnectionContainer rabbitMqConnectionContainer;
        private readonly SharedSettings<int> concurrencyLimit;
        /// <summary>
        /// Created lazily by the DispatchStrategy getter and replaced only by SwitchDispatchMode.
        /// </summary>
        private IRabbitMqDispatcher dispatchStrategy;
        private Task rabbitMqTask;
        private Task reconnectTask;
        private volatile bool disposed;
        private volatile bool disposing;
        private readonly SharedSettings<int> selfCheckIntervalMs;
        private RabbitMqChannel selfCheckChannel;
        /// <summary>
        /// Set before start by EnableHotDispatch; sends receives through the switch gate and
        /// selects the async connection.
        /// </summary>
        private bool hotDispatchEnabled;
        /// <summary>
        /// 0 requests the semaphore strategy, 1 the bounded one.
        /// </summary>
        private int requestedDispatchMode;
        /// <summary>
        /// 1 while a switch is holding admission; guarded by dispatchStrategyLock.
        /// </summary>
        private int switchingDispatchMode;
        /// <summary>
        /// Receive callbacks currently inside a dispatcher; a switch waits for this to reach 0.
        /// </summary>
        private int dispatchCallbacks;
        /// <summary>
        /// Messages inside ProcessMessage past the skip checks, reported by the diagnostics
        /// snapshot.
        /// </summary>
        private int executingMessages;
        private readonly object dispatchStrategyLock = new object();
        /// <summary>
        /// Completed when a switch finishes or on Dispose, and awaited by paused receives. A new
        /// gate replaces it when a switch begins.
        /// </summary>
        private TaskCompletionSource<bool> dispatchResumed = NewDispatchGate();
        private Task switchTask;
        private IDisposable dispatcherDiagnosticsRegistration;
        /// <summary>
        /// A replacement strategy being started during a switch, visible to the diagnostics
        /// snapshot until it becomes current.
        /// </summary>
        private IRabbitMqDispatcher startingDispatchStrategy;
        /// <summary>
        /// reconnecting marks a running Reconnect, reconnectRequested a reset that still needs a
        /// round, and reconnectWorkerScheduled a queued reconnect task; all are 0/1 flags set with
        /// Interlocked.
        /// </summary>
        private int reconnecting;
        private int reconnectRequested;
        private int reconnectWorkerScheduled;
        private readonly CancellationTokenSource rabbitMqCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set by a connection reset to cut short the retry delay in ConnectCore when
        /// WakeConnectionRetryOnConnectionReset is true.
        /// </summary>
        private readonly AutoResetEvent connectionRetryWake = new AutoResetEvent(false);
        private readonly object connectionLifecycleLock = new object();
        private readonly object startDisposeLock = new object();
        private readonly List<RabbitMqChannel> consumerChannels = new List<RabbitMqChannel>();
        /// <summary>
        /// Queues to delete on Dispose, each with the connection that declared it; keys compare
        /// ordinally.
        /// </summary>
        private readonly Dictionary<string, RabbitMqConnection> shutdownQueues = new Dictionary<string, RabbitMqConnection>(StringComparer.Ordinal);
        private readonly object consumerChannelsLock = new object();
        /// <summary>
        /// Volatile because dispatcher threads read it while Connect replaces it.
        /// </summary>
        private volatile RabbitMqConnection connection;
        /// <summary>
        /// 1 between a successful StartListening and Dispose.
        /// </summary>
        private int started;
        /// <summary>
        /// The semaphore strategy instance. It is kept even while the bounded one is current,
        /// because the IRabbitMqListener message methods call it directly, and SwitchDispatchMode
        /// replaces it when switching back.
        /// </summary>
        private SemaphoreRabbitMqDispatcher semaphoreDispatcher;
        /// <summary>
        /// First consumer channel, used for replies by inline semaphore processing; null while
        /// connecting.
        /// </summary>
        private RabbitMqChannel channel;
        private System.Timers.Timer selfCheckTimer;
        /// <summary>
        /// Reconnects counted in the current 5-minute window.
        /// </summary>
        private int recentReconnectCount;

        protected abstract string QueueNameListener { get; }

        /// <summary>
        /// Builds the initial semaphore dispatcher and subscribes to both settings' change events,
        /// which Dispose unsubscribes. Nothing connects here; StartListening does.
        /// </summary>
        protected AbstractRabbitMqListener([NotNull] RabbitMqConnectionContainer rabbitMqConnectionContainer, [NotNull] SharedSettings<int> concurrencyLimit, [NotNull] SharedSettings<int> selfCheckIntervalMs)
        {
            this.rabbitMqConnectionContainer = rabbitMqConnectionContainer;
            this.concurrencyLimit = concurrencyLimit;
            listenerCancellationToken = rabbitMqCancellationTokenSource.Token;
            semaphoreDispatcher = new SemaphoreRabbitMqDispatcher(this);
            concurrencyLimit.OnValueChanged += OnConcurrencyLimitChanged;
            // Example: a configured 5000 becomes 15000, 0 or -1 leaves self-check disabled, and
            // 20000 stays 20000.
            this.selfCheckIntervalMs = selfCheckIntervalMs;
            if (selfCheckIntervalMs.Value > 0 && selfCheckIntervalMs.Value < SelfCheckMinIntervalMs)
            {
                selfCheckIntervalMs.Value = SelfCheckMinIntervalMs;
            }
            selfCheckIntervalMs.OnValueChanged += OnSelfCheckIntervalChanged;

            IsNeedInitListener = true;
            Log = DaldeZaLogManager.GetLogger(GetType(), LogArea);
        }

        protected virtual string LogArea => "RabbitMQ";

        /// <summary>
        /// When true, the listener subscribes to connection resets of the connection container and
        /// schedules async reconnection so the listener is restored without external intervention.
        /// Default is false.
        /// </summary>
        protected virtual bool ReconnectOnConnectionReset => false;

        /// <summary>
        /// Delay before the next RabbitMQ topology/connection attempt.
        /// Broker availability failures use the fast retry cadence; topology mismatches back off
        /// to avoid repeated passive-declare failures while exchanges remain unavailable.
        /// </summary>
        protected virtual int GetConnectionRetryDelayMilliseconds(bool topologyMismatch)
            => topologyMismatch ? TopologyRetryDelayMs : RetryDelayMs;

        /// <summary>
        /// Called by the base reconnect loop after RabbitMQ topology declarations have
        /// completed successfully. Allows listeners to verify any additional exchange
        /// resources they resolve independently from the connection.
        /// </summary>
        protected virtual void OnConnectionEstablished()
        {
        }

        /// <summary>
        /// When true, a connection reset wakes the current retry wait immediately.
        /// </summary>
        protected virtual bool WakeConnectionRetryOnConnectionReset => false;

        protected virtual void OnConnectionRetryInterrupted()
        {
        }

        /// <summary>
        /// Manages whether RabbitMQ Listener must be initialized or not. At initializing this value is true.
        /// This value must be set to false if nothing must be read from RabbitMQ
        /// For example for services null converters are used. and there is nothing to read response from RabbitMQ
        /// in such scenarios this value must be set to false
        /// </summary>
        public bool IsNeedInitListener { get; protected set; }

        /// <summary>
        /// Increments when self check skipped, resets when received self check message. Just for metrics
        /// </summary>
        public int SelfChecksSkipped
        {
            get;
            private set;
        }

        protected virtual string ExchangeName => null;

        protected virtual RmqExchangeBinding ExchangeBinding
        {
            get
            {
                if (ExchangeName == null)
                {
                    return null;
                }

                return new RmqExchangeBinding(
                    exchangeName: ExchangeName,
                    exchangeType: ExchangeType.Fanout,
                    routingKey: string.Empty,
                    durable: QueueDurable,
                    declareExchange: false);
            }
        }

        protected virtual string ResponseExchangeName => null;

        /// <summary>
        /// Arguments for response queue.
        /// </summary>
        protected virtual IDictionary<string, object> ResponseQueueArgs => null;

        protected virtual bool ResponseQueueAutoDelete => false;

        protected virtual bool ConsumeQueueExclusive => true;
        protected virtual int ConsumerCount => 1;
        protected virtual ushort PrefetchCount => 1;

        protected virtual bool AutoDelete => false;

        protected abstract bool QueueDurable { get; }

        protected virtual long? DefaultResponseMessageTtl => null;

        /// <summary>
        /// The timer runs only for a positive interval; 0 or below disables self-check.
        /// </summary>
        private bool CanTimerBeStarted
        {
            get
            {
                return selfCheckIntervalMs.Value > 0;
            }
        }

        public void StartListening() // We can not init rabbitMqListener within constructor because virtual method QueueNameListener call
        {
            lock (startDisposeLock)
            {
                StartListeningCore();
            }
        }

        /// <summary>
        /// The caller holds startDisposeLock, so this cannot interleave with Dispose. Returns
        /// without effect when the listener is not needed, is disposing or was already started; the
        /// CAS on started makes a second call a no-op. The dispatch strategy is created and started
        /// before the listener thread runs Connect, so bounded workers exist before the first
        /// delivery.
        /// </summary>
        private void StartListeningCore()
        {
            if (!IsNeedInitListener
                || disposed
                || disposing)
            {
                return;
            }

            if (Interlocked.CompareExchange(ref started, 1, 0) != 0)
            {
                return;
            }

            if (ReconnectOnConnectionReset && rabbitMqConnectionContainer != null)
            {
                rabbitMqConnectionContainer.ConnectionResetWithCause += OnContainerConnectionResetWithCause;
            }

            RabbitMqLifecycleMetrics.ListenerStarted();
            DispatchStrategy.Start();
            if (dispatcherDiagnosticsRegistration == null)
            {
                // Registered once per listener; Dispose removes it.
                dispatcherDiagnosticsRegistration = RabbitMqDispatcherDiagnostics.Register(CaptureDispatchSnapshot);
            }
            // Connect runs on its own long-running thread because it blocks in its retry loop
            // until connected or cancelled.
            rabbitMqTask = Task.Factory.StartLongSeparateThread(StartListenRabbitMq, rabbitMqCancellationTokenSource.Token, TaskScheduler.Current);
        }

        private void ClearConsumerTags()
        {
            lock (consumerChannelsLock)
            {
                consumerTags.Clear();
            }
        }

        /// <summary>
        /// Shutdown order matters. The disposing flag is set under startDisposeLock so
        /// StartListening and RecordQueueForShutdown see it. The token is then cancelled to stop
        /// the connect and reconnect loops, the dispatch gate is opened so paused receives return,
        /// and admission stops before the consumer channels close. Queue cleanup runs while
        /// connections are still set, then the strategy drains and the background tasks are awaited
        /// before handles are disposed. A second call returns immediately.
        /// </summary>
        public void Dispose()
        {
            lock (startDisposeLock)
            {
                if (disposing || disposed)
                {
                    return;
                }

                disposing = true;
                var container = rabbitMqConnectionContainer;
                if (container != null)
                {
                    container.ConnectionResetWithCause -= OnContainerConnectionResetWithCause;
                }
            }

            rabbitMqCancellationTokenSource.Cancel();
            lock (dispatchStrategyLock)
            {
                // Opens the gate so deliveries parked in ReceiveWithDispatchSwitch wake, see
                // disposing and return; the pulse wakes a switch that is waiting for callbacks.
                dispatchResumed.TrySetResult(true);
                Monitor.PulseAll(dispatchStrategyLock);
            }
            dispatchStrategy?.StopAdmission();
            concurrencyLimit.OnValueChanged -= OnConcurrencyLimitChanged;
            selfCheckIntervalMs.OnValueChanged -= OnSelfCheckIntervalChanged;
            // The stopped metric is recorded only if the listener was started.
            if (Interlocked.Exchange(ref started, 0) == 1)
            {
                RabbitMqLifecycleMetrics.ListenerStopped();
            }
            selfCheckTimer?.Stop();
            CleanupQueuesOnShutdown();
            ClearConsumerTags();
            RabbitMqChannel[] consumerChannelsToDispose;
            lock (consumerChannelsLock)
            {
                consumerChannelsToDispose = consumerChannels.ToArray();
                consumerChannels.Clear();
            }

            foreach (var consumerChannel in consumerChannelsToDispose)
            {
                consumerChannel.Dispose();
            }
            // Drained after the consumer channels are closed, so no new delivery can enter while
            // it waits.
            dispatchStrategy?.Drain();
            switchTask?.Wait(ReceiveMessageTimeout);
            if (rabbitMqTask?.Wait(ReceiveMessageTimeout) == false)
            {
                Log.Error(LogMessageTemplate, QueueNameListener, "Can not stop worker thread.");
            }
            if (reconnectTask?.Wait(ReceiveMessageTimeout) == false)
            {
                Log.Error(LogMessageTemplate, QueueNameListener, "Can not stop reconnect worker thread.");
            }
            rabbitMqCancellationTokenSource.Dispose();
            connectionRetryWake.Dispose();
            channel = null;
            selfCheckChannel?.Dispose();
            connection = null;
            semaphoreDispatcher.Dispose();
            // The current strategy is disposed here only when it is not the semaphore instance
            // already disposed above.
            if (!ReferenceEquals(dispatchStrategy, semaphoreDispatcher))
            {
                dispatchStrategy?.Dispose();
            }
            selfCheckTimer?.Dispose();
            disposed = true;
            dispatcherDiagnosticsRegistration?.Dispose();
        }

        /// <summary>
        /// Body of the listener thread. Connect returns only when connected or cancelled, so a null
        /// connection here means cancellation came first.
        /// </summary>
        private void StartListenRabbitMq()
        {
            Connect();

            if (connection == null)
            {
                return;
            }

            Log.Info(
                LogMessageTemplate,
                QueueNameListener,
                $"Started RabbitMq ({connection.Connection.Endpoint}) message listening for '{QueueNameListener}'. "
                + $"Durable = {QueueDurable}, {nameof(ConsumeQueueExclusive)} = {ConsumerCount == 1 && ConsumeQueueExclusive}, "
                + $"{nameof(ConsumerCount)} = {ConsumerCount}, {nameof(PrefetchCount)} = {PrefetchCount}, "
                + $"ExchangeName = {ExchangeName}, ConcurrencyLimit = {concurrencyLimit.Value}, "
                + $"UseAsyncDispatch = {DispatchStrategy is BoundedRabbitMqDispatcher}, "
                + $"MaxQueueDepth = {MaxQueueDepth}");
        }

        private void OnContainerConnectionResetWithCause(bool afterFailure)
        {
            if (afterFailure)
            {
                OnContainerConnectionResetAfterFailure();
            }
            else
            {
                OnContainerConnectionReset();
            }
        }

        /// <summary>
        /// Ignored unless the listener is started and not shutting down. When configured, it first
        /// interrupts a retry wait in ConnectCore so it retries at once, then marks a reconnect as
        /// requested and schedules it.
        /// </summary>
        private void OnContainerConnectionReset()
        {
            if (disposing || disposed || Volatile.Read(ref started) == 0)
            {
                return;
            }

            if (WakeConnectionRetryOnConnectionReset)
            {
                OnConnectionRetryInterrupted();
                try
                {
                    connectionRetryWake.Set();
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }

            Interlocked.Exchange(ref reconnectRequested, 1);
            ScheduleReconnect();
        }

        private void OnContainerConnectionResetAfterFailure()
        {
            if (disposing || disposed || Volatile.Read(ref started) == 0)
            {
                return;
            }

            Interlocked.Exchange(ref reconnectRequested, 1);
            ScheduleReconnect();
        }

        /// <summary>
        /// Keeps at most one reconnect task queued. It returns when cancelled, when Reconnect is
        /// already running (that run rechecks reconnectRequested before it ends) or when a task is
        /// already scheduled. The task clears its scheduled flag and reschedules itself if a
        /// request arrived meanwhile, so a reset during the run is not lost.
        /// </summary>
        private void ScheduleReconnect()
        {
            if (listenerCancellationToken.IsCancellationRequested
                || Volatile.Read(ref reconnecting) != 0
                || Interlocked.CompareExchange(ref reconnectWorkerScheduled, 1, 0) != 0)
            {
                return;
            }

            reconnectTask = Task.Run(() =>
            {
                try
                {
                    Reconnect();
                }
                catch (Exception exception)
                {
                    Log.Error("Failed to restore RabbitMQ listener after connection reset.", exception);
                }
                finally
                {
                    Interlocked.Exchange(ref reconnectWorkerScheduled, 0);
                    if (Volatile.Read(ref reconnectRequested) != 0)
                    {
                        ScheduleReconnect();
                    }
                }
            });
        }

        /// <summary>
        /// Runs rounds of ReconnectCore while requests keep arriving. The flag is cleared before
        /// each round, so any number of resets during one round cause exactly one more. The CAS on
        /// reconnecting lets one caller in, and others, such as the broker-cancel or self-check
        /// paths, just return.
        /// </summary>
        private void Reconnect()
        {
            if (listenerCancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (Interlocked.CompareExchange(ref reconnecting, 1, 0) != 0)
            {
                Log.Debug(LogMessageTemplate, QueueNameListener, $"Reconnect already in progress for {QueueNameListener}, skipping.");
                return;
            }

            try
            {
                do
                {
                    Interlocked.Exchange(ref reconnectRequested, 0);
                    if (listenerCancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    ReconnectCore();
                }
                while (Volatile.Read(ref reconnectRequested) != 0);
            }
            finally
            {
                Interlocked.Exchange(ref reconnecting, 0);
                if (Volatile.Read(ref reconnectRequested) != 0)
                {
                    ScheduleReconnect();
                }
            }
        }

        /// <summary>
        /// Counts reconnects in a 5-minute window: once more than 5 minutes have passed since the
        /// window start, the count restarts, and the 11th reconnect inside one window logs the
        /// warning. With a window started at minute 0, a reconnect at minute 6 opens a new window
        /// with count 1. The self-check channel belongs to the old connection, so it is dropped
        /// before Connect.
        /// </summary>
        private void ReconnectCore()
        {
            lock (connectionLifecycleLock)
            {
                if (listenerCancellationToken.IsCancellationRequested)
                {
                    return;
                }

                RabbitMqMessageMetrics.RecordReconnect(QueueNameListener);
                var now = SystemTime.NowOffset;

                if (now - reconnectWindowStart > ReconnectWindowDuration)
                {
                    reconnectWindowStart = now;
                    recentReconnectCount = 0;
                }

                recentReconnectCount++;

                if (recentReconnectCount > ReconnectWarningThreshold)
                {
                    Log.Warn(
                        LogMessageTemplate,
                        QueueNameListener,
                        $"Excessive reconnections: {recentReconnectCount} in the last {ReconnectWindowDuration.TotalMinutes:F0} minutes "
                        + $"for '{QueueNameListener}'. Possible network instability or broker issue.");
                }

                Log.Info(LogMessageTemplate, QueueNameListener, $"Trying to reestablish connection for '{QueueNameListener}' (reconnect #{recentReconnectCount} in current window).");
                selfCheckTimer?.Stop();
                selfCheckChannel?.Dispose();
                selfCheckChannel = null;
                Connect();
                OnReconnectCompletedForTesting();
            }
        }

        private void Connect()
        {
            lock (connectionLifecycleLock)
            {
                ConnectCore();
            }
        }

        /// <summary>
        /// Retries until connected or the listener is cancelled. Each attempt disposes the previous
        /// consumer channels and takes the async connection when UseAsyncListener or hot dispatch
        /// is on. It then creates ConsumerCount channels, each declaring the queue, setting
        /// prefetch and starting a consumer with manual acks. Any exception, including the
        /// configuration checks below, disposes the attempt's channels and waits 5 s, or 30 s for a
        /// topology mismatch, before the next try.
        /// </summary>
        private void ConnectCore()
        {
            while (!rabbitMqCancellationTokenSource.IsCancellationRequested)
            {
                try
                {
                    Log.Debug("Connect start. ExchangeName = " + ExchangeName + ". QueueName = " + QueueNameListener + ". " +
                        $"CanTimerBeStarted = {CanTimerBeStarted}. selfCheckIntervalMs = {selfCheckIntervalMs}");
                    // dispose channel
                    RabbitMqChannel[] consumerChannelsToDispose;
                    lock (consumerChannelsLock)
                    {
                        consumerChannelsToDispose = consumerChannels.ToArray();
                        consumerChannels.Clear();
                        consumerTags.Clear();
                    }

                    foreach (var consumerChannel in consumerChannelsToDispose)
                    {
                        consumerChannel.Dispose();
                    }

                    channel = null;

                    connection = UseAsyncListener || hotDispatchEnabled
                        ? rabbitMqConnectionContainer.AsyncConnection
                        : rabbitMqConnectionContainer.Connection;

                    if (listenerCancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // init channel
                    if (ConsumerCount <= 0)
                    {
                        // Thrown inside the try, so an invalid count is logged and retried like a
                        // broker failure rather than ending the thread.
                        throw new ConfigurationErrorsException($"{nameof(ConsumerCount)} must be positive for {GetType().Name}.");
                    }
                    if (PrefetchCount <= 0)
                    {
                        throw new ConfigurationErrorsException($"{nameof(PrefetchCount)} must be positive for {GetType().Name}.");
                    }

                    // An exclusive consumer is requested only when there is a single consumer,
                    // since exclusive access allows one consumer on the queue.
                    bool singleExclusiveConsumer = ConsumerCount == 1 && ConsumeQueueExclusive;
                    for (int consumerIndex = 0; consumerIndex < ConsumerCount; consumerIndex++)
                    {
                        // Each channel is recorded before use, so the catch below disposes it if
                        // declaring or consuming fails; a channel created after cancellation is
                        // disposed at once.
                        var consumerChannel = connection.CreateChannel(isConsumer: true);
                        lock (consumerChannelsLock)
                        {
                            if (listenerCancellationToken.IsCancellationRequested)
                            {
                                consumerChannel.Dispose();
                                return;
                            }

                            consumerChannels.Add(consumerChannel);
                        }

                        if (listenerCancellationToken.IsCancellationRequested)
                        {
                            return;
                        }

                        string queueName = QueueNameListener;
                        // False means shutdown has begun; the queue is then not declared, so it
                        // cannot slip past the cleanup snapshot.
                        if (!RecordQueueForShutdown(queueName, connection))
                        {
                            return;
                        }

                        consumerChannel.QueueDeclare(
                            queueName,
                            QueueDurable,
                            exclusive: false,
                            autoDelete: AutoDelete,
                            arguments: null,
                            binding: ExchangeBinding);
                        // Per-consumer prefetch: each channel holds at most PrefetchCount unacked
                        // deliveries.
                        consumerChannel.BasicQos(0, PrefetchCount, false);
                        var consumer = CreateConsumer(consumerChannel.Model);
                        // autoAck is false because the dispatchers ack or nack each delivery
                        // themselves.
                        var consumerTag = consumerChannel.BasicConsume(
                            consumer,
                            queue: queueName,
                            autoAck: false,
                            noLocal: false,
                            exclusive: singleExclusiveConsumer);
                        lock (consumerChannelsLock)
                        {
                            consumerTags.Add(consumerTag);
                        }
                    }

                    lock (consumerChannelsLock)
                    {
                        // The first channel is the one that inline semaphore processing replies
                        // on.
                        channel = consumerChannels.Count > 0 ? consumerChannels[0] : null;
                    }

                    if (CanTimerBeStarted && !listenerCancellationToken.IsCancellationRequested)
                    {
                        InitAndStartSelfCheckTimer();
                    }

                    // The subclass hooks run only after all consumers are registered.
                    OnExchangeReady();
                    OnConnectionEstablished();
                    break;
                }
                catch (Exception exc)
                {
                    // A topology mismatch gets a warning and the OnExchangeMissing hook, while
                    // other failures are logged as errors.
                    var isTopologyMismatch = RabbitMqConnectionException.IsTopologyMismatch(exc);
                    var retryDelayMs = GetConnectionRetryDelayMilliseconds(isTopologyMismatch);

                    if (isTopologyMismatch)
                    {
                        Log.Warn(LogMessageTemplate, QueueNameListener, $"{QueueNameListener}: the topology is not in line yet ({exc.Message}). Waiting for it to be brought in line.");
                        OnExchangeMissing(exc);
                    }
                    else
                    {
                        Log.Error(exc, LogMessageTemplate, QueueNameListener, $"{QueueNameListener}:{exc.Message}");
                    }

                    try
                    {
                        // dispose all pooled channels in consumerChannels and set channel to null before reconnecting
                        RabbitMqChannel[] consumerChannelsToDispose;
                        lock (consumerChannelsLock)
                        {
                            consumerChannelsToDispose = consumerChannels.ToArray();
                            consumerChannels.Clear();
                            consumerTags.Clear();
                        }

                        foreach (var consumerChannel in consumerChannelsToDispose)
                        {
                            consumerChannel.Dispose();
                        }

                        channel = null;
                    }
                    catch (Exception disposeException)
                    {
                        Log.Error(exc, LogMessageTemplate, QueueNameListener, $"Failed to cleanup on reconnect. {QueueNameListener}:{disposeException.Message}");
                    }

                    try
                    {
                        if (WakeConnectionRetryOnConnectionReset)
                        {
                            // Waits for the retry delay, for cancellation or for a reset signal,
                            // whichever comes first.
                            WaitHandle.WaitAny(new WaitHandle[]
                                 {
                                     rabbitMqCancellationTokenSource.Token.WaitHandle,
                                     connectionRetryWake
                                 },
                                 retryDelayMs);
                        }
                        else
                        {
                            rabbitMqCancellationTokenSource.Token.WaitHandle.WaitOne(retryDelayMs);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        // Dispose owns the retry wake handle. If shutdown closes it after the
                        // cancellation check above has already run, treat that as shutdown.
                        break;
                    }

                    continue;
                }
            }
        }

        /// <summary>
        /// Forwards the change to whichever strategy is current, creating it if needed.
        /// </summary>
        private void OnConcurrencyLimitChanged(int previousLimit, int newLimit)
        {
            DispatchStrategy.UpdateLimit(previousLimit, newLimit);
        }

        /// <summary>
        /// Stops the timer and, for a positive value, restarts it after raising a value below 15000
        /// ms to 15000; 0 or below leaves self-check stopped.
        /// </summary>
        private void OnSelfCheckIntervalChanged(int previousValue, int newValue)
        {
            selfCheckTimer?.Stop();
            if (newValue <= 0)
            {
                return;
            }

            if (newValue < SelfCheckMinIntervalMs)
            {
                selfCheckIntervalMs.Value = SelfCheckMinIntervalMs;
            }

            InitAndStartSelfCheckTimer();
        }

        /// <summary>
        /// Both IRabbitMqListener entry points use the semaphore strategy whatever the current
        /// dispatch mode is.
        /// </summary>
        void IRabbitMqListener.OnRabbitMqMessage(IBasicProperties properties, byte[] body)
        {
            semaphoreDispatcher.OnRabbitMqMessage(properties, body);
        }

        public Task OnRabbitMqMessageAsync(IBasicProperties properties, byte[] body)
        {
            return semaphoreDispatcher.OnRabbitMqMessageAsync(properties, body);
        }

        /// <summary>
        /// Builds an async consumer when async listening, hot dispatch or the bounded strategy is
        /// in use, and a synchronous EventingBasicConsumer otherwise. The async consumer's
        /// lifecycle events reuse the synchronous handlers, each returning a completed task.
        /// </summary>
        private IBasicConsumer CreateConsumer(IModel model)
        {
            if (UseAsyncListener | (hotDispatchEnabled || DispatchStrategy is BoundedRabbitMqDispatcher))
            {
                var asyncConsumer = new AsyncEventingBasicConsumer(model);
                asyncConsumer.Received += AsyncEventingBasicConsumer_Received;
                asyncConsumer.Registered += (sender, args) =>
                {
                    EventingBasicConsumer_Registered(sender, args);
                    return Task.CompletedTask;
                };
                asyncConsumer.Unregistered += (sender, args) =>
                {
                    EventingBasicConsumer_Unregistered(sender, args);
                    return Task.CompletedTask;
                };
                asyncConsumer.ConsumerCancelled += (sender, args) =>
                {
                    EventingBasicConsumer_ConsumerCancelled(sender, args);
                    return Task.CompletedTask;
                };
                asyncConsumer.Shutdown += (sender, args) =>
                {
                    EventingBasicConsumer_Shutdown(sender, args);
                    return Task.CompletedTask;
                };

                return asyncConsumer;
            }

            var consumer = new EventingBasicConsumer(model);
            consumer.Received += EventingBasicConsumer_Received;
            consumer.Registered += EventingBasicConsumer_Registered;
            consumer.Unregistered += EventingBasicConsumer_Unregistered;
            consumer.ConsumerCancelled += EventingBasicConsumer_ConsumerCancelled;
            consumer.Shutdown += EventingBasicConsumer_Shutdown;

            return consumer;
        }

        /// <summary>
        /// With hot dispatch, deliveries pass through the switch gate; otherwise they go straight
        /// to the current strategy.
        /// </summary>
        private Task AsyncEventingBasicConsumer_Received(object sender, BasicDeliverEventArgs e)
        {
            var asyncSender = (AsyncEventingBasicConsumer)sender;
            return hotDispatchEnabled
                ? ReceiveWithDispatchSwitch(asyncSender.Model, e)
                : DispatchStrategy.ReceiveAsync(asyncSender.Model, e);
        }

        private void EventingBasicConsumer_Received(object sender, BasicDeliverEventArgs e)
        {
            var eventingSender = (EventingBasicConsumer)sender;
            DispatchStrategy.Receive(eventingSender.Model, e);
        }

        /// <summary>
        /// Ack and nack failures, such as on a closed channel, are logged and swallowed so the
        /// dispatcher callback does not fail; the test hooks run only after success.
        /// </summary>
        private void TryAck(IModel model, ulong deliveryTag)
        {
            try
            {
                model.BasicAck(deliveryTag, multiple: false);
                OnAckForTesting(deliveryTag);
            }
            catch (Exception ex)
            {
                Log.Warn(LogMessageTemplate, QueueNameListener, $"BasicAck failed for deliveryTag {deliveryTag}. {ex.Message}");
            }
        }

        private void TryNack(IModel model, ulong deliveryTag)
        {
            try
            {
                model.BasicNack(deliveryTag, multiple: false, requeue: true);
                OnNackForTesting(deliveryTag, requeue: true);
            }
            catch (Exception ex)
            {
                Log.Warn(LogMessageTemplate, QueueNameListener, $"BasicNack failed for deliveryTag {deliveryTag}. {ex.Message}");
            }
        }

        private static string FormatConsumerTags(ConsumerEventArgs e) => string.Join(",", e.ConsumerTags);

        private void EventingBasicConsumer_Registered(object sender, ConsumerEventArgs e)
        {
            Log.Info(LogMessageTemplate, QueueNameListener, $"Eventing consumer registered. Tag={FormatConsumerTags(e)}.");
        }

        private void EventingBasicConsumer_Unregistered(object sender, ConsumerEventArgs e)
        {
            Log.Warn(LogMessageTemplate, QueueNameListener, $"Eventing consumer unregistered. Tag={FormatConsumerTags(e)}.");
        }

        private void EventingBasicConsumer_ConsumerCancelled(object sender, ConsumerEventArgs e)
        {
            Log.Warn(LogMessageTemplate, QueueNameListener, $"Eventing consumer cancelled by broker. Tag={FormatConsumerTags(e)}.");
        }

        private void EventingBasicConsumer_Shutdown(object sender, ShutdownEventArgs e)
        {
            var exception = e.Cause as Exception;
            Log.Warn(LogMessageTemplate, QueueNameListener,
                $"Eventing consumer shutdown. Initiator={e.Initiator}, ReplyCode={e.ReplyCode}, "
                + $"ReplyText={e.ReplyText}, Cause={e.Cause?.GetType().Name}: {exception?.Message}.");
        }

        /// <summary>
        /// Resets the miss counter and starts the timer, creating it on first use with the current
        /// interval.
        /// </summary>
        private void InitAndStartSelfCheckTimer()
        {
            SelfChecksSkipped = 0;

            if (selfCheckTimer == null)
            {
                Log.Debug("New selfCheckTimer creation. ExchangeName = " + ExchangeName + ". QueueName = " + QueueNameListener);
                selfCheckTimer = new System.Timers.Timer(selfCheckIntervalMs.Value);
                selfCheckTimer.Elapsed += SelfCheck;
            }

            selfCheckTimer.Start();
        }


        /// <summary>
        /// A broker cancel means this consumer receives nothing more, so a reconnect runs on a
        /// long-running task unless the listener is disposing. Reconnect's own flag drops the call
        /// if another reconnect is already running.
        /// </summary>
        public void OnBasicCancel()
        {
            Log.Warn(LogMessageTemplate, QueueNameListener, "Possible queue problem. BasicCancel called for " + QueueNameListener + " listener. Consumer was cancelled by broker (queue deleted or exclusive queue taken by another connection).");
            if (!disposing)
            {
                Task.Factory.StartLong(Log, _ => Reconnect());
            }
        }

        public void OnBasicCancelOk()
        {
            Log.Warn(LogMessageTemplate, QueueNameListener, "BasicCancelOk called for " + QueueNameListener + " listener.");
        }

        public void OnBasicConsumeOk()
        {
            Log.Info(LogMessageTemplate, QueueNameListener, "Connection established for " + QueueNameListener + " listener.");
        }

        /// <summary>
        /// Logs the shutdown reason and reconnects the same way as OnBasicCancel.
        /// </summary>
        public void OnModelShutdown(object model, ShutdownEventArgs reason)
        {
            Exception exception = reason.Cause as Exception;
            Log.Warn(LogMessageTemplate, QueueNameListener,
                $"Connection broken for {QueueNameListener} listener. Initiator={reason.Initiator}, "
                + $"ReplyCode={reason.ReplyCode}, ReplyText={reason.ReplyText}, "
                + $"Cause={reason.Cause?.GetType().Name}: {exception?.Message}");
            if (!disposing)
            {
                Task.Factory.StartLong(Log, _ => Reconnect());
            }
        }

        public void OnCancel()
        {
            Log.Warn(LogMessageTemplate, QueueNameListener, "OnCancel called for " + QueueNameListener + " listener.");
        }

        protected virtual bool ShouldSkipMessage(IBasicProperties properties) => false;

        /// <summary>
        /// Shared synchronous processing for both strategies. Any delivery, including self-check
        /// and skipped ones, refreshes lastSelfCheckTime and clears the miss count. Self-check
        /// messages stop there; other messages, unless ShouldSkipMessage says otherwise, are
        /// answered through ProcessMessageInternal with a callback that publishes to ReplyTo on
        /// responseChannel. The finally logs slow processing and lowers the executing-message
        /// counters only when they were raised.
        /// </summary>
        private void ProcessMessage(RabbitMqChannel responseChannel, IBasicProperties properties, byte[] body, string xUniqueId, Guid correlationId)
        {
            var totalSw = Stopwatch.StartNew();
            bool processingThreadStarted = false;
            try
            {
                lastSelfCheckTime = SystemTime.NowOffset;
                SelfChecksSkipped = 0;

                if (properties.Type == SelfCheckMessageType)
                {
                    return;
                }

                if (ShouldSkipMessage(properties))
                {
                    return;
                }

                RabbitMqMessageMetrics.ProcessingThreadStarted(QueueNameListener);
                Interlocked.Increment(ref executingMessages);
                processingThreadStarted = true;

                var responseQueueName = properties.ReplyTo;
                // Force-creating the reply queue is on unless the request carries the
                // ResponseQueueHasBeenCreated header as true; a missing header or missing headers
                // both give true.
                bool forceCreateQueue = !((bool?)properties.Headers?.GetValueOrDefault(RabbitMqConsts.ResponseQueueHasBeenCreatedHeader, false)).GetValueOrDefault();
                // The request's TTL header wins; otherwise DefaultResponseMessageTtl applies,
                // which may be null.
                var responseMessageTtl = GetResponseMessageTtl(properties) ?? DefaultResponseMessageTtl;

                // No per-message logger when the subclass logs exchanges itself; the using below
                // and SendRabbitMqResponse accept the null.
                RmqSimpleLogger logger = RmqExchangeLoggedExplicitly ? null : new(
                    Log,
                    QueueNameListener,
                    xUniqueId,
                    correlationId,
                    null,
                    false)
                {
                    RabbitMQConsumedSizeInBytes = body.Length,
                    QueueName = QueueNameListener
                };
                using (logger)
                {
                    var corId = correlationId.ToString();
                    ProcessMessageInternal(body, corId, logger, (response, responseHeaders) =>
                    {
                        SendRabbitMqResponse(
                            responseChannel,
                            response ?? throw new ArgumentNullException(nameof(response)),
                            responseHeaders, responseQueueName, xUniqueId, corId, responseMessageTtl,
                            forceCreateQueue, logger);
                    }, properties);

                    ThroughCorrelationId.Reset();
                }
            }
            finally
            {
                OnMessageProcessingFinished(properties, xUniqueId, correlationId, totalSw);
                if (processingThreadStarted)
                {
                    RabbitMqMessageMetrics.ProcessingThreadFinished(QueueNameListener);
                    Interlocked.Decrement(ref executingMessages);
                }
            }
        }

        /// <summary>
        /// Async twin of ProcessMessage, used only when UseAsyncResponse is true; otherwise it runs
        /// ProcessMessage synchronously.
        /// </summary>
        private async Task ProcessMessageAsync(RabbitMqChannel responseChannel, IBasicProperties properties, byte[] body, string xUniqueId, Guid correlationId)
        {
            if (!UseAsyncResponse)
            {
                ProcessMessage(responseChannel, properties, body, xUniqueId, correlationId);
                return;
            }

            var sw = Stopwatch.StartNew();
            bool processingThreadStarted = false;
            try
            {
                lastSelfCheckTime = SystemTime.NowOffset;
                SelfChecksSkipped = 0;

                if (properties.Type == SelfCheckMessageType)
                {
                    return;
                }

                if (ShouldSkipMessage(properties))
                {
                    return;
                }

                RabbitMqMessageMetrics.ProcessingThreadStarted(QueueNameListener);
                Interlocked.Increment(ref executingMessages);
                processingThreadStarted = true;

                var responseQueueName = properties.ReplyTo;
                bool forceCreateQueue = !((bool?)properties.Headers?.GetValueOrDefault(RabbitMqConsts.ResponseQueueHasBeenCreatedHeader, false)).GetValueOrDefault();
                var responseMessageTtl = GetResponseMessageTtl(properties) ?? DefaultResponseMessageTtl;

                RmqSimpleLogger logger = RmqExchangeLoggedExplicitly ? null : new(
                    Log,
                    QueueNameListener,
                    xUniqueId,
                    correlationId,
                    null,
                    false)
                {
                    RabbitMQConsumedSizeInBytes = body.Length,
                    QueueName = QueueNameListener
                };
                using (logger)
                {
                    var corId = correlationId.ToString();
                    await ProcessMessageInternalAsync(body, corId, logger, (response, responseHeaders) =>
                    {
                        SendRabbitMqResponse(
                            responseChannel,
                            response ?? throw new ArgumentNullException(nameof(response)),
                            responseHeaders, responseQueueName, xUniqueId, corId, responseMessageTtl,
                            forceCreateQueue, logger);
                    }, properties).ConfigureAwait(false);

                    ThroughCorrelationId.Reset();
                }
            }
            finally
            {
                OnMessageProcessingFinished(properties, xUniqueId, correlationId, sw);
                if (processingThreadStarted)
                {
                    RabbitMqMessageMetrics.ProcessingThreadFinished(QueueNameListener);
                    Interlocked.Decrement(ref executingMessages);
                }
            }
        }

        /// <summary>
        /// Acts only above 10000 ms, logging with the correlation and unique ids pushed as
        /// properties, plus a thread pool snapshot.
        /// </summary>
        private void OnMessageProcessingFinished(IBasicProperties properties, string xUniqueId, Guid correlationId, Stopwatch sw)
        {
            sw.Stop();
            if (sw.ElapsedMilliseconds <= 10_000)
            {
                return;
            }

            using (Log.TryPushProperty("correlationId", correlationId.ToString()))
            using (Log.TryPushProperty("XUniqueID", xUniqueId))
            {
                ThreadPool.GetAvailableThreads(out var worker, out var io);
                ThreadPool.GetMaxThreads(out var maxWorker, out var maxIo);
                var busyWorker = maxWorker - worker;
                using var proc = Process.GetCurrentProcess();
                var processThreads = proc.Threads.Count;
                Log.Warn(LogMessageTemplateWithCorrelationId, QueueNameListener, correlationId,
                    $"ProcessMessage (listener-internal) took {sw.ElapsedMilliseconds}ms. "
                    + $"ThreadPool: busy worker={busyWorker}/{maxWorker}, IOCP busy={maxIo - io}/{maxIo}, "
                    + $"process threads={processThreads}.");
            }
        }

        /// <summary>
        /// Creates the strategy on first read, under dispatchStrategyLock. With hot dispatch,
        /// requested mode 0 gives the semaphore instance and 1 a new bounded one. Without it,
        /// UseAsyncDispatch picks bounded and otherwise semaphore. Once set, only
        /// SwitchDispatchMode replaces it.
        /// </summary>
        private IRabbitMqDispatcher DispatchStrategy
        {
            get
            {
                lock (dispatchStrategyLock)
                {
                    return dispatchStrategy ?? (dispatchStrategy = hotDispatchEnabled
                        ? requestedDispatchMode == 0
                            ? semaphoreDispatcher
                            : new BoundedRabbitMqDispatcher(this)
                        : UseAsyncDispatch
                            ? new BoundedRabbitMqDispatcher(this)
                            : semaphoreDispatcher);
                }
            }
        }

        protected virtual bool UseAsyncDispatch => rabbitMqConnectionContainer?.UseAsyncDispatch ?? false;

        protected virtual bool UseAsyncListener => false;

        protected virtual bool UseAsyncResponse => false;

        /// <summary>
        /// The default wraps the synchronous GetResponse, so subclasses that use async responses
        /// need not override it.
        /// </summary>
        protected virtual Task<ResponsePayload> GetResponseAsync(
            string requestMessage,
            string correlationId,
            IRmqLogger logger,
            bool isHttp = false)
        {
            var body = GetResponse(requestMessage, correlationId, logger, out var responseHeaders, isHttp);
            return Task.FromResult(new ResponsePayload(body, responseHeaders));
        }

        // ReSharper disable once RedundantArgumentDefaultValue
        protected abstract string GetResponse(string requestMessage, string correlationId, IRmqLogger logger, out IDictionary<string, object> responseHeaders, bool isHttp = false);

        protected abstract string GetFaultResponse(string errorText);

        /// <summary>
        /// Decodes the UTF-8 body, unpacks it when it is gzip-compressed, asks GetResponse for the
        /// reply and sends it as UTF-8; a null reply sends nothing. On failure it sends
        /// GetFaultResponse built from the exception message and stack trace, compressed again if
        /// the request was, without headers. A failure while sending that fault is only logged.
        /// </summary>
        protected virtual void ProcessMessageInternal(byte[] body, string correlationId, RmqSimpleLogger logger, SendResponseDelegate sendResponseFunction, IBasicProperties properties)
        {
            var encodedMessage = Encoding.UTF8.GetString(body);
            var isCompressed = encodedMessage.IsCompressedByGZip();
            try
            {
                var requestMessage = isCompressed ? encodedMessage.DecodeAndDecompressJsonByGzip() : encodedMessage;
                var responseMessage = GetResponse(requestMessage, correlationId, logger, out var responseHeaders);
                if (responseMessage == null)
                {
                    Log.Info(LogMessageTemplateWithCorrelationId, QueueNameListener, correlationId, "Response is null, skipping sendResponseAction");
                }
                else
                {
                    sendResponseFunction(Encoding.UTF8.GetBytes(responseMessage), responseHeaders);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, LogMessageTemplateWithCorrelationId, QueueNameListener, correlationId, "Failed to process message.");

                var errorText = e.Message + Environment.NewLine + e.StackTrace;

                try
                {
                    var errorResponse = GetFaultResponse(errorText);
                    if (isCompressed)
                        errorResponse = errorResponse.GZipCompressAndEncode();
                    sendResponseFunction(Encoding.UTF8.GetBytes(errorResponse), null);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, LogMessageTemplateWithCorrelationId, QueueNameListener, correlationId, "Sending fault response failed with exception.");
                }
            }
        }

        protected virtual Task ProcessMessageInternalAsync(byte[] body, string correlationId, RmqSimpleLogger logger, SendResponseDelegate sendResponseFunction, IBasicProperties properties)
        {
            // Runs the synchronous pipeline and returns a completed task unless async responses
            // are on.
            if (!UseAsyncResponse)
            {
                ProcessMessageInternal(body, correlationId, logger, sendResponseFunction, properties);
                return Task.CompletedTask;
            }

            return ProcessMessageInternalWithAsyncResponseAsync(body, correlationId, logger, sendResponseFunction, properties);
        }

        /// <summary>
        /// Same flow as ProcessMessageInternal, with GetResponseAsync supplying the body and
        /// headers.
        /// </summary>
        private async Task ProcessMessageInternalWithAsyncResponseAsync(byte[] body, string correlationId, RmqSimpleLogger logger, SendResponseDelegate sendResponseFunction, IBasicProperties properties)
        {
            var encodedMessage = Encoding.UTF8.GetString(body);
            var isCompressed = encodedMessage.IsCompressedByGZip();
            try
            {
                var requestMessage = isCompressed ? encodedMessage.DecodeAndDecompressJsonByGzip() : encodedMessage;
                var response = await GetResponseAsync(requestMessage, correlationId, logger).ConfigureAwait(false);
                if (response.Body == null)
                {
                    Log.Info(LogMessageTemplateWithCorrelationId, QueueNameListener, correlationId, "Response is null, skipping sendResponseAction");
                    return;
                }
                sendResponseFunction(Encoding.UTF8.GetBytes(response.Body), response.Headers);
            }
            catch (Exception e)
            {
                Log.Error(e, LogMessageTemplateWithCorrelationId, QueueNameListener, correlationId, "Failed to process message.");

                var errorText = e.Message + Environment.NewLine + e.StackTrace;

                try
                {
                    var errorResponse = GetFaultResponse(errorText);
                    if (isCompressed)
                        errorResponse = errorResponse.GZipCompressAndEncode();
                    sendResponseFunction(Encoding.UTF8.GetBytes(errorResponse), null);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, LogMessageTemplateWithCorrelationId, QueueNameListener, correlationId, "Sending fault response failed with exception.");
                }
            }
        }

        protected readonly struct ResponsePayload
        {
            public ResponsePayload(string body, IDictionary<string, object> headers)
            {
                Body = body;
                Headers = headers;
            }

            public string Body { get; }
            public IDictionary<string, object> Headers { get; }
        }

        /// <summary>
        /// Reads the response TTL header through its text form: a value whose ToString is 60000
        /// gives 60000, while a missing, null or non-numeric value gives null.
        /// </summary>
        [CanBeNull]
        private static long? GetResponseMessageTtl([NotNull] IBasicProperties properties)
        {
            if (properties.Headers == null)
            {
                return null;
            }

            if (!properties.Headers.TryGetValue(RabbitMqConsts.HeaderKeyResponseMessageTtl, out var value))
            {
                return null;
            }

            if (value == null)
            {
                return null;
            }

            if (!long.TryParse(value.ToString(), out var result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Skips the publish when ReplyTo is null, because the requester wants no reply. Otherwise
        /// it records the payload size and publishes once through a writer that is disposed after
        /// the call.
        /// </summary>
        private void SendRabbitMqResponse(
            [NotNull] RabbitMqChannel responseChannel,
            byte[] response,
            IDictionary<string, object> responseHeaders,
            [NotNull] string responseQueueName,
            [NotNull] string xUniqueId,
            [NotNull] string correlationId,
            [CanBeNull] long? ttl,
            bool forceCreateQueue,
            [CanBeNull] IRmqLogger logger)
        {
            if (responseQueueName == null)
            {
                return; // In case client doesnt need response
            }

            if (logger != null)
            {
                logger.RabbitMQPublishSizeInBytes = response.Length;
            }

            using var writer = CreateResponseWriter(responseChannel, responseQueueName, ttl, forceCreateQueue);
            writer.Publish(response, xUniqueId, correlationId, null, null, responseHeaders);
        }

        /// <summary>
        /// With ResponseExchangeName set, the reply goes through that exchange using the reply
        /// queue name as routing key. Otherwise it goes straight to the reply queue with its
        /// arguments and the force-create choice.
        /// </summary>
        private RabbitMqWriter CreateResponseWriter(RabbitMqChannel responseChannel, string responseQueueName, long? ttl, bool forceCreateQueue)
        {
            if (ResponseExchangeName != null)
            {
                return new(responseChannel, ResponseExchangeName, durable: false, messageTtl: ttl, routingKey: responseQueueName);
            }

            return new(
                responseChannel,
                responseQueueName,
                durable: false,
                queueArgs: ResponseQueueArgs,
                queueMessageTtl: null,
                messageTtl: ttl,
                forceCreateQueue: forceCreateQueue);
        }

        /// <summary>
        /// Timer callback. It returns early while disposing or when a message arrived within the
        /// last interval; otherwise it counts a miss and publishes a self-check message to the
        /// listener's own queue. On the third consecutive miss it reconnects instead: with a 15000
        /// ms interval and no traffic, ticks at roughly 15 s, 30 s and 45 s give counts 1, 2 and 3,
        /// and the third tick reconnects.
        /// </summary>
        [DebuggerNonUserCode]
        private void SelfCheck([NotNull] object state, [NotNull] System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            Log.Debug(
                $"{SelfCheckMessageType} start. ExchangeName = {ExchangeName}. QueueName = {QueueNameListener}. Disposing = {disposing}. LastSelfCheckTime = {lastSelfCheckTime}. {nameof(SelfChecksSkipped)} = {SelfChecksSkipped}.");
            
            // because the timer reacts multiple times, you need to make sure that the component has not been deleted yet
            if (disposing)
            {
                return;
            }

            if (lastSelfCheckTime.AddMilliseconds(selfCheckIntervalMs.Value) > SystemTime.NowOffset)
            {
                return;
            }

            try
            {
                SelfChecksSkipped++;
                
                if (SelfChecksSkipped > 2) // we are not receiving selfcheck. Reset connection
                {
                    Log.Error(LogMessageTemplate, QueueNameListener, $"Rabbit MQ listener self check on queue {QueueNameListener} failed {SelfChecksSkipped-1} times in a row. Resetting connection.");
                    RabbitMqLifecycleMetrics.RecordSelfCheckFailure();
                    Reconnect();
                    return;
                }

                // The self-check channel is recreated on the current connection when it is
                // missing, broken or closed.
                if (selfCheckChannel == null || selfCheckChannel.IsBroken || selfCheckChannel.IsClosed)
                {
                    selfCheckChannel?.Dispose();
                    if (connection == null)
                    {
                        throw new InvalidOperationException("Connection is not initialized");
                    }

                    selfCheckChannel = connection.CreateChannel(isConsumer: true);
                }

                using var writer = CreateSelfCheckWriter(selfCheckChannel);
                writer.Publish(SelfCheckBody, Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), messageType: SelfCheckMessageType);
            }
            catch (Exception e)
            {
                // If the exception left the timer stopped, it is started again so the checks
                // continue.
                Log.Error(e, LogMessageTemplate, QueueNameListener, "Exception caught while calling listener self test on queue: " + QueueNameListener + ".");
                // It could be simplier to restart Timer forcefully always, but we want to prevent bugs as Timer:TimerCallback in case if something went wrong
                if (CanTimerBeStarted && (selfCheckTimer?.Enabled) != true )
                {
                    InitAndStartSelfCheckTimer();
                }
            }
        }

        /// <summary>
        /// The default binding is fanout, so by default the check is published straight to the
        /// listener's queue; only non-fanout bindings publish through the exchange with its routing
        /// key. Both writers apply SelfCheckMessageTtl.
        /// </summary>
        private RabbitMqWriter CreateSelfCheckWriter(RabbitMqChannel selfCheckChannel)
        {
            var binding = ExchangeBinding;
            if (binding != null && binding.ExchangeType != ExchangeType.Fanout)
            {
                return new(selfCheckChannel, binding.ExchangeName,
                    durable: binding.Durable, messageTtl: SelfCheckMessageTtl,
                    routingKey: binding.RoutingKey);
            }

            return new(
                selfCheckChannel,
                QueueNameListener,
                durable: QueueDurable,
                queueMessageTtl: SelfCheckMessageTtl);
        }

        /// <summary>
        /// Must be called before StartListening; the initial mode decides which strategy the getter
        /// creates first.
        /// </summary>
        public void EnableHotDispatch(bool initialMode)
        {
            lock (dispatchStrategyLock)
            {
                if (Volatile.Read(ref started) != 0)
                {
                    throw new InvalidOperationException("Hot dispatch must be configured before listening starts.");
                }
                hotDispatchEnabled = true;
                requestedDispatchMode = initialMode ? 1 : 0;
            }
        }

        /// <summary>
        /// Records the wanted mode, then starts a switch task when the listener is running, no
        /// switch task is active and the mode differs from the current one. A running switch
        /// rereads requestedDispatchMode, so a request made during it is still honoured.
        /// </summary>
        public void RequestDispatchMode(bool enabled)
        {
            lock (dispatchStrategyLock)
            {
                if (!hotDispatchEnabled || disposing || disposed)
                {
                    return;
                }
                requestedDispatchMode = enabled ? 1 : 0;
                if (started == 0 || switchTask is { IsCompleted: false })
                {
                    return;
                }
                if (switchingDispatchMode == 0 && dispatchStrategy is BoundedRabbitMqDispatcher == enabled)
                {
                    return;
                }

                switchTask = Task.Factory.StartNew(
                    SwitchDispatchMode,
                    CancellationToken.None,
                    TaskCreationOptions.LongRunning,
                    TaskScheduler.Default);
            }
        }

        private static TaskCompletionSource<bool> NewDispatchGate() =>
            new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        /// <summary>
        /// Feeds the diagnostics registry. Worker, busy and queue counts add up the current bounded
        /// strategy and a bounded one still starting, counting it once if both are the same. mode
        /// reports the current strategy, and dispatchMode reports the requested one under hot
        /// dispatch.
        /// </summary>
        private RabbitMqDispatcherSnapshot CaptureDispatchSnapshot()
        {
            var current = Volatile.Read(ref dispatchStrategy) as BoundedRabbitMqDispatcher;
            var retired = Volatile.Read(ref startingDispatchStrategy) as BoundedRabbitMqDispatcher;
            if (ReferenceEquals(retired, current))
            {
                retired = null;
            }
            var mode = current == null ? "semaphore" : "bounded";
            var dispatchMode = hotDispatchEnabled
                ? Volatile.Read(ref requestedDispatchMode) != 0 ? "bounded" : "semaphore"
                : current == null ? "semaphore" : "bounded";
            return new RabbitMqDispatcherSnapshot(
                QueueNameListener,
                mode,
                dispatchMode,
                Volatile.Read(ref switchingDispatchMode) != 0,
                (current?.LiveDedicatedWorkers ?? 0) + (retired?.LiveDedicatedWorkers ?? 0),
                (current?.BusyDedicatedWorkers ?? 0) + (retired?.BusyDedicatedWorkers ?? 0),
                (current?.QueueDepth ?? 0) + (retired?.QueueDepth ?? 0),
                concurrencyLimit.Value,
                Volatile.Read(ref executingMessages),
                hotDispatchEnabled);
        }

        /// <summary>
        /// Hot-dispatch receive path. While a switch runs, the delivery waits for the gate or for
        /// its channel to shut down; on shutdown, or when disposing, it returns without ack or
        /// nack. Otherwise it takes the current strategy under the lock and counts itself in
        /// dispatchCallbacks, which SwitchDispatchMode waits on before draining.
        /// </summary>
        private async Task ReceiveWithDispatchSwitch(IModel model, BasicDeliverEventArgs delivery)
        {
            IRabbitMqDispatcher dispatcher;
            while (true)
            {
                Task resumed;
                lock (dispatchStrategyLock)
                {
                    if (disposing)
                    {
                        return;
                    }
                    if (switchingDispatchMode == 0)
                    {
                        dispatcher = DispatchStrategy;
                        dispatchCallbacks++;
                        break;
                    }
                    resumed = dispatchResumed.Task;
                }

                OnDispatchPausedForTesting();
                var channelClosed = NewDispatchGate();
                EventHandler<ShutdownEventArgs> onChannelClosed = (_, __) => channelClosed.TrySetResult(true);
                model.ModelShutdown += onChannelClosed;
                try
                {
                    await Task.WhenAny(resumed, channelClosed.Task).ConfigureAwait(false);
                    if (channelClosed.Task.IsCompleted || !model.IsOpen)
                    {
                        return;
                    }
                }
                finally
                {
                    model.ModelShutdown -= onChannelClosed;
                }
            }

            try
            {
                // The semaphore strategy is entered through its synchronous Receive unless the
                // listener is async; the bounded one goes through ReceiveAsync.
                if (dispatcher is SemaphoreRabbitMqDispatcher && !UseAsyncListener)
                {
                    dispatcher.Receive(model, delivery);
                    return;
                }

                await dispatcher.ReceiveAsync(model, delivery).ConfigureAwait(false);
            }
            finally
            {
                lock (dispatchStrategyLock)
                {
                    dispatchCallbacks--;
                    Monitor.PulseAll(dispatchStrategyLock);
                }
            }
        }

        /// <summary>
        /// Switch loop, one pass at a time. It marks the switch and replaces the gate so new
        /// deliveries park, stops admission on the current strategy and waits for in-progress
        /// callbacks by polling every 100 ms. It then begins draining and polls IsDrained. Under
        /// the lock it starts a fresh replacement, makes it current, disposes the old one and opens
        /// the gate. The loop repeats until the current strategy matches the requested mode; a
        /// failure to start leaves the switch flag set, so deliveries stay parked.
        /// </summary>
        private void SwitchDispatchMode()
        {
            var faulted = false;
            try
            {
                while (!listenerCancellationToken.IsCancellationRequested)
                {
                    lock (dispatchStrategyLock)
                    {
                        var current = DispatchStrategy;
                        if (switchingDispatchMode == 0
                            && current is BoundedRabbitMqDispatcher == (requestedDispatchMode != 0))
                        {
                            return;
                        }

                        if (switchingDispatchMode == 0)
                        {
                            switchingDispatchMode = 1;
                            dispatchResumed = NewDispatchGate();
                        }
                    }

                    DispatchStrategy.StopAdmission();
                    lock (dispatchStrategyLock)
                    {
                        while (dispatchCallbacks != 0 && !disposing)
                        {
                            Monitor.Wait(dispatchStrategyLock, 100);
                        }
                    }

                    var retired = DispatchStrategy;
                    retired.BeginDrain();
                    while (!retired.IsDrained && !listenerCancellationToken.IsCancellationRequested)
                    {
                        listenerCancellationToken.WaitHandle.WaitOne(100);
                    }
                    if (listenerCancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    lock (dispatchStrategyLock)
                    {
                        if (disposing)
                        {
                            return;
                        }
                        // A new semaphore instance is needed because StopAdmission cancels the old
                        // one's admission token for good; it also replaces the field that the
                        // IRabbitMqListener entry points use.
                        IRabbitMqDispatcher replacement = requestedDispatchMode != 0
                            ? new BoundedRabbitMqDispatcher(this)
                            : semaphoreDispatcher = new SemaphoreRabbitMqDispatcher(this);
                        try
                        {
                            startingDispatchStrategy = replacement;
                            replacement.Start();
                            OnDispatchStrategyStartedForTesting(replacement is BoundedRabbitMqDispatcher);
                        }
                        catch
                        {
                            // A replacement that failed to start is stopped, drained and disposed
                            // before the error is rethrown.
                            replacement.StopAdmission();
                            replacement.BeginDrain();
                            replacement.Drain();
                            replacement.Dispose();
                            startingDispatchStrategy = null;
                            throw;
                        }

                        dispatchStrategy = replacement;
                        startingDispatchStrategy = null;
                        retired.Dispose();
                        switchingDispatchMode = 0;
                        dispatchResumed.TrySetResult(true);
                    }
                }
            }
            catch (Exception exception)
            {
                faulted = true;
                Log.Error(exception, LogMessageTemplate, QueueNameListener, "RabbitMQ dispatch mode change failed; admission remains paused.");
            }
            finally
            {
                // If the mode changed again after the last check, or a switch is half done,
                // another switch task starts, unless this one failed or the listener is disposing.
                lock (dispatchStrategyLock)
                {
                    switchTask = null;
                    if (!faulted && !disposing
                        && (DispatchStrategy is BoundedRabbitMqDispatcher != (requestedDispatchMode != 0)
                            || switchingDispatchMode != 0))
                    {
                        switchTask = Task.Factory.StartNew(
                            SwitchDispatchMode,
                            CancellationToken.None,
                            TaskCreationOptions.LongRunning,
                            TaskScheduler.Default);
                    }
                }
            }
        }

        protected virtual bool DeleteQueueOnDispose => false;

        protected virtual bool RmqExchangeLoggedExplicitly => false;

        protected virtual void OnExchangeMissing(Exception exception)
        {
        }

        /// <summary>
        /// These test accessors read the current strategy and give 0 when it is not the bounded
        /// one.
        /// </summary>
        protected int PendingAdmissionsForTesting => (dispatchStrategy as BoundedRabbitMqDispatcher)?.PendingAdmissions ?? 0;
        protected virtual void OnExchangeReady()
        {
        }

        protected virtual void OnReconnectCompletedForTesting()
        {
        }

        protected virtual void OnDispatchStrategyStartedForTesting(bool bounded)
        {
        }

        protected virtual void OnDispatchPausedForTesting()
        {
        }

        protected virtual void OnAckForTesting(ulong deliveryTag)
        {
        }

        protected virtual void OnNackForTesting(ulong deliveryTag, bool requeue)
        {
        }

        protected int QueueDepthForTesting => (dispatchStrategy as BoundedRabbitMqDispatcher)?.QueueDepth ?? 0;
        protected int InFlightForTesting => (dispatchStrategy as BoundedRabbitMqDispatcher)?.InFlight ?? 0;
        protected int WorkerCountForTesting => (dispatchStrategy as BoundedRabbitMqDispatcher)?.WorkerCount ?? 0;
        /// <summary>
        /// Locked because Connect changes the list on another thread.
        /// </summary>
        protected int ChannelCountForTesting { get { lock (consumerChannelsLock) return consumerChannels.Count; } }
        protected int ReconnectCountForTesting => Volatile.Read(ref recentReconnectCount);

        protected virtual int MaxQueueDepth => rabbitMqConnectionContainer.MaxQueueDepth;

        protected virtual void OnHandledForTesting(long queueWaitMs, long processingMs, long handlingMs)
        {
        }

        protected delegate void SendResponseDelegate(byte[] body, IDictionary<string, object> responseHeaders);

        /// <summary>
        /// Per-channel delivery counters, updated with Interlocked.
        /// </summary>
        private sealed class ConsumerDiagnostics
        {
            private long deliveries;
            private long lastDeliveryTimestamp;

            public ConsumerDiagnostics(int channelNumber)
            {
                ChannelNumber = channelNumber;
            }

            public int ChannelNumber { get; }

            public void RecordDelivery()
            {
                Interlocked.Increment(ref deliveries);
                Interlocked.Exchange(ref lastDeliveryTimestamp, Stopwatch.GetTimestamp());
            }

            public long GetAndResetDeliveries() => Interlocked.Exchange(ref deliveries, 0L);

            /// <summary>
            /// Age of the last delivery in ms computed from Stopwatch ticks, or -1 if none was
            /// recorded. With a frequency of 10,000,000, a gap of 5,000,000 ticks is 500 ms.
            /// </summary>
            public long GetLastDeliveryAgeMs(long nowTimestamp)
            {
                var last = Interlocked.Read(ref lastDeliveryTimestamp);
                return last == 0 ? -1 : (nowTimestamp - last) * 1000 / Stopwatch.Frequency;
            }
        }
    }
}
