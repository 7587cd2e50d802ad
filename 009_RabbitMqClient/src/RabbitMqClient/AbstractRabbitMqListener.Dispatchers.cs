/*
 * Two interchangeable strategies turn a RabbitMQ delivery into a call of the owning listener's
 * ProcessMessage, behind one contract for admission, limit changes and draining. The semaphore
 * strategy runs a message inline when the concurrency limit is 1 or less. Above that it waits for
 * a SemaphoreSlim permit, hands the message to a detached task and acks the delivery once the
 * hand-off returns. The bounded strategy acks each delivery as soon as it is written to a bounded
 * in-memory channel, and dedicated worker threads coordinated with Monitor on one lock read and
 * process the items. Both read the connection, first consumer channel, disposal flags and
 * concurrency limit through the owner; a mode switch calls StopAdmission and BeginDrain and polls
 * IsDrained before Dispose, while listener shutdown calls StopAdmission, Drain and Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Logging;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace RabbitMqClient
{
    public abstract partial class AbstractRabbitMqListener
    {
        /// <summary>
        /// Contract shared by both strategies. ReceiveAsync, and the semaphore strategy's Receive,
        /// ack or requeue the delivery they are given. Start runs before deliveries arrive.
        /// StopAdmission stops taking new deliveries, BeginDrain lets queued work finish without
        /// blocking, Drain blocks for a bounded time, and IsDrained reports that no work remains.
        /// </summary>
        private interface IRabbitMqDispatcher : IDisposable
        {
            void Receive(IModel model, BasicDeliverEventArgs delivery);
            Task ReceiveAsync(IModel model, BasicDeliverEventArgs delivery);
            void Start();
            /// <summary>
            /// previousLimit and newLimit are the old and new concurrency limit values, passed on
            /// from the limit's change event.
            /// </summary>
            void UpdateLimit(int previousLimit, int newLimit);
            void StopAdmission();
            void Drain();
            void BeginDrain();
            bool IsDrained { get; }
        }

        /// <summary>
        /// Semaphore strategy: a SemaphoreSlim sized to the concurrency limit caps how many
        /// detached processing tasks run at once, while activeProcessing and the drained event
        /// track when none remain.
        /// </summary>
        private sealed class SemaphoreRabbitMqDispatcher : IRabbitMqDispatcher
        {
            private readonly AbstractRabbitMqListener owner;
            /// <summary>
            /// Count of messages between BeginProcessing and EndProcessing; the drained event
            /// mirrors this count reaching zero.
            /// </summary>
            private int activeProcessing;
            public bool IsDrained => Volatile.Read(ref activeProcessing) == 0;
            /// <summary>
            /// Starts signalled because nothing is processing yet; Drain waits on it.
            /// </summary>
            private readonly ManualResetEventSlim drained = new ManualResetEventSlim(true);
            private readonly SemaphoreSlim concurrencySemaphore;
            /// <summary>
            /// Linked to the listener token, so listener shutdown also cancels semaphore waits,
            /// while StopAdmission cancels only this dispatcher.
            /// </summary>
            private readonly CancellationTokenSource admissionCancellation;
            /// <summary>
            /// 0 or 1; set by Dispose so that a second Dispose does nothing.
            /// </summary>
            private int dispatcherDisposed;
            /// <summary>
            /// Messages currently blocked on the semaphore, reported in the slow-wait warning.
            /// </summary>
            private int semaphoreWaiters;

            /// <summary>
            /// These members read the owner's state on each access, so a connection or channel
            /// replaced by a reconnect is seen at once.
            /// </summary>
            private SharedSettings<int> concurrencyLimit => owner.concurrencyLimit;
            private string QueueNameListener => owner.QueueNameListener;
            private ILog Log => owner.Log;
            private RabbitMqConnection connection => owner.connection;
            private RabbitMqChannel channel => owner.channel;
            private bool disposing => owner.disposing;
            private bool disposed => owner.disposed;
            private CancellationToken listenerCancellationToken => owner.listenerCancellationToken;

            private void ProcessMessage(RabbitMqChannel responseChannel, IBasicProperties properties, byte[] body, string xUniqueId, Guid correlationId) =>
                owner.ProcessMessage(responseChannel, properties, body, xUniqueId, correlationId);

            public SemaphoreRabbitMqDispatcher(AbstractRabbitMqListener owner)
            {
                this.owner = owner;
                // The initial permit count equals the limit at construction; later changes go
                // through UpdateLimit.
                concurrencySemaphore = new SemaphoreSlim(owner.concurrencyLimit.Value);
                admissionCancellation = CancellationTokenSource.CreateLinkedTokenSource(
                    owner.listenerCancellationToken);
            }

            /// <summary>
            /// Acks in finally unless admission was stopped. An OperationCanceledException for this
            /// dispatcher's admission token or the listener token, raised after admission was
            /// cancelled, becomes a requeueing nack instead. Any other exception leaves acknowledge
            /// true, so the delivery is still acked and the exception propagates to the consumer.
            /// </summary>
            public async Task ReceiveAsync(IModel model, BasicDeliverEventArgs e)
            {
                var acknowledge = true;
                try
                {
                    // Admission is linked to this token, so a delivery arriving after listener
                    // cancellation throws here and takes the requeue path instead of being
                    // processed.
                    var cancellationToken = listenerCancellationToken;
                    cancellationToken.ThrowIfCancellationRequested();
                    await OnRabbitMqMessageAsync(
                        e.BasicProperties,
                        e.Body.ToArray()).ConfigureAwait(false);
                }
                catch (OperationCanceledException exception) when ((exception.CancellationToken == admissionCancellation.Token
                        || exception.CancellationToken == listenerCancellationToken)
                    && admissionCancellation.IsCancellationRequested)
                {
                    acknowledge = false;
                    // While the owner is disposing the nack is skipped, so the delivery is neither
                    // acked nor nacked here.
                    if (!disposing)
                    {
                        model.BasicNack(e.DeliveryTag, multiple: false, requeue: true);
                    }
                }
                finally
                {
                    if (acknowledge)
                    {
                        model.BasicAck(e.DeliveryTag, multiple: false);
                    }
                }
            }

            /// <summary>
            /// Synchronous counterpart used with EventingBasicConsumer. Only a cancellation that
            /// carries the admission token, after admission was stopped, is requeued. That covers a
            /// semaphore wait interrupted by StopAdmission or by listener shutdown through the
            /// linked source.
            /// </summary>
            public void Receive(IModel model, BasicDeliverEventArgs e)
            {
                var acknowledge = true;
                try
                {
                    OnRabbitMqMessage(e.BasicProperties, e.Body.ToArray());
                }
                catch (OperationCanceledException exception)
                    when (exception.CancellationToken == admissionCancellation.Token
                        && admissionCancellation.IsCancellationRequested)
                {
                    acknowledge = false;
                    if (!disposing)
                    {
                        model.BasicNack(e.DeliveryTag, multiple: false, requeue: true);
                    }
                }
                finally
                {
                    if (acknowledge)
                    {
                        model.BasicAck(e.DeliveryTag, multiple: false);
                    }
                }
            }

            /// <summary>
            /// Nothing to start: the semaphore exists from construction.
            /// </summary>
            public void Start()
            {
            }

            /// <summary>
            /// Cancelling the admission token wakes threads blocked in the semaphore wait with an
            /// OperationCanceledException; tasks that have already started keep running.
            /// </summary>
            public void StopAdmission() => admissionCancellation.Cancel();

            /// <summary>
            /// There is no queue to close. SwitchDispatchMode then polls IsDrained, which turns
            /// true when the last detached task calls EndProcessing.
            /// </summary>
            public void BeginDrain()
            {
            }

            /// <summary>
            /// Waits for activeProcessing to reach zero for at most ReceiveMessageTimeout (30 s) in
            /// total. Each pass waits only for the time left until the fixed deadline, and the
            /// pattern ends the loop once no ticks remain. Returns early if the event was disposed
            /// in the meantime.
            /// </summary>
            public void Drain()
            {
                var deadline = DateTime.UtcNow + ReceiveMessageTimeout;
                while (!IsDrained && (deadline - DateTime.UtcNow) is { Ticks: > 0 } remaining)
                {
                    try
                    {
                        drained.Wait(remaining);
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                }
            }

            /// <summary>
            /// Cancels admission first, so blocked semaphore waiters are woken by cancellation
            /// before the semaphore and the event are disposed.
            /// </summary>
            public void Dispose()
            {
                if (Interlocked.Exchange(ref dispatcherDisposed, 1) != 0)
                {
                    return;
                }

                admissionCancellation.Cancel();
                concurrencySemaphore.Dispose();
                admissionCancellation.Dispose();
                drained.Dispose();
            }

            /// <summary>
            /// Only the 0-to-1 transition resets the event, and only 1-to-0 in EndProcessing sets
            /// it. For example, three overlapping messages move the count 1, 2, 3, 2, 1, 0,
            /// touching the event only at the first and the last step.
            /// </summary>
            private void BeginProcessing()
            {
                if (Interlocked.Increment(ref activeProcessing) == 1)
                {
                    SetDrainedSignal(false);
                }
            }

            private void EndProcessing()
            {
                if (Interlocked.Decrement(ref activeProcessing) == 0)
                {
                    SetDrainedSignal(true);
                }
            }

            /// <summary>
            /// Ignores ObjectDisposedException because a detached task can finish after Dispose has
            /// disposed the event.
            /// </summary>
            private void SetDrainedSignal(bool signalled)
            {
                try
                {
                    if (signalled)
                    {
                        drained.Set();
                    }
                    else
                    {
                        drained.Reset();
                    }
                }
                catch (ObjectDisposedException)
                {
                }
            }

            /// <summary>
            /// Adjusts the available permits to a new limit. Growth releases the difference at
            /// once: 2 to 5 releases 3 permits. Shrinking from 5 to 2 starts 3 long-running tasks
            /// that each take one permit and keep it, so the lower cap takes effect as running
            /// messages return their permits. Nothing changes once the owner is disposing or
            /// admission has stopped.
            /// </summary>
            public void UpdateLimit(int previousLimit, int newLimit)
            {
                if (disposing || disposed || admissionCancellation.IsCancellationRequested)
                {
                    return;
                }

                if (previousLimit < newLimit)
                {
                    concurrencySemaphore.Release(newLimit - previousLimit);
                }
                else if (previousLimit > newLimit)
                {
                    for (var i = 0; i < previousLimit - newLimit; i++)
                    {
                        Task.Factory.StartLong(Log, taskLog =>
                        {
                            try
                            {
                                // Blocks until a permit frees up. Stopping admission cancels this
                                // wait, and that failure is only logged.
                                concurrencySemaphore.Wait(admissionCancellation.Token);
                            }
                            catch (Exception waitException)
                            {
                                taskLog.Error("concurrencyLimit change waiting failed.", waitException);
                            }
                        });
                    }
                }
            }

            /// <summary>
            /// Synchronous entry point. It sets the ambient correlation and unique ids, then either
            /// waits for a permit and hands off (limit above 1) or processes inline on the owner's
            /// first consumer channel (limit 1 or less). A correlation id that is missing or not a
            /// GUID is replaced by a fresh GUID, and that fresh value travels on as corId.
            /// </summary>
            public void OnRabbitMqMessage(IBasicProperties properties, byte[] body)
            {
                var correlationIdStr = properties.CorrelationId;
                // A new unique id is made for each delivery, independent of any message header.
                var xUniqueId = Guid.NewGuid().ToString();

                bool correlationIdWasGenerated = false;
                if (!Guid.TryParse(correlationIdStr, out var corId))
                {
                    Log.Debug(LogMessageTemplate, QueueNameListener, $"Can't cast '{correlationIdStr}' to Guid");
                    corId = Guid.NewGuid();
                    correlationIdWasGenerated = true;
                }

                ThroughCorrelationId.CorrelationId = corId;
                ThroughXUniqueId.XUniqueId = xUniqueId;
                using var logger = new RmqSimpleLogger(
                    Log,
                    QueueNameListener,
                    xUniqueId,
                    corId,
                    null,
                    true);
                RabbitMqMessageMetrics.RecordReceived(QueueNameListener);

                if (correlationIdWasGenerated)
                {
                    logger.Debug(LogMessageTemplate, QueueNameListener, "CorrelationId was generated");
                }

                // Above 1 the message runs on a detached task with a channel from the connection.
                // At 1 or less it runs on the caller's thread, so the consumer callback stays
                // blocked until processing ends.
                if (concurrencyLimit > 1)
                {
                    var semaphoreSw = Stopwatch.StartNew();

                    // Counted before the wait and uncounted in finally, so a cancelled wait also
                    // leaves the counter and the metrics balanced.
                    Interlocked.Increment(ref semaphoreWaiters);
                    RabbitMqMessageMetrics.SemaphoreWaitStarted(QueueNameListener, concurrencyLimit.Value);
                    RabbitMqMessageMetrics.SemaphoreWaitingThreadStarted(QueueNameListener);
                    try
                    {
                        // Throws OperationCanceledException on the admission token when admission
                        // stops; the caller turns that into a requeue.
                        concurrencySemaphore.Wait(admissionCancellation.Token);
                    }
                    finally
                    {
                        Interlocked.Decrement(ref semaphoreWaiters);
                        RabbitMqMessageMetrics.SemaphoreWaitFinished(QueueNameListener, concurrencyLimit.Value);
                        RabbitMqMessageMetrics.SemaphoreWaitingThreadFinished(QueueNameListener);
                    }

                    semaphoreSw.Stop();
                    var semaphoreWaitMs = (int)semaphoreSw.ElapsedMilliseconds;
                    var totalSw = Stopwatch.StartNew();

                    // A wait longer than RetryDelayMs (5000 ms) logs the number of waiters and a
                    // thread pool snapshot. Busy counts are max minus available: a maximum of
                    // 32767 with 32700 available gives 67 busy workers.
                    if (semaphoreWaitMs > RetryDelayMs)
                    {
                        logger.Warn(LogMessageTemplateWithCorrelationId, QueueNameListener, correlationIdStr,
                            $"Concurrency semaphore wait took {semaphoreWaitMs}ms. All {concurrencyLimit.Value} processing slots are busy. "
                            + $"Messages currently waiting for a slot: {Volatile.Read(ref semaphoreWaiters)}.");

                        ThreadPool.GetAvailableThreads(out var worker, out var io);
                        ThreadPool.GetMaxThreads(out var maxWorker, out var maxIo);
                        var busyWorker = maxWorker - worker;
                        using var proc = Process.GetCurrentProcess();
                        var processThreads = proc.Threads.Count;
                        logger.Warn(LogMessageTemplateWithCorrelationId, QueueNameListener, correlationIdStr,
                            $"ThreadPool snapshot: worker threads busy={busyWorker}/{maxWorker}, "
                            + $"IOCP busy={maxIo - io}/{maxIo}, process threads={processThreads}, "
                            + $"semaphore slots busy={concurrencyLimit.Value}.");
                    }

                    // The token returned by ProcessingStarted is handed to the task, which closes
                    // it in its own finally.
                    var processingToken = new RabbitMqMessageMetrics.ProcessingToken();
                    processingToken = RabbitMqMessageMetrics.ProcessingStarted(
                        QueueNameListener,
                        concurrencyLimit.Value);
                    // Counted before the task starts, so Drain cannot see zero while a message is
                    // being handed off.
                    BeginProcessing();
                    StartProcessingTask(
                        connection,
                        properties,
                        body,
                        totalSw,
                        semaphoreWaitMs,
                        xUniqueId,
                        corId,
                        processingToken);
                }
                else
                {
                    // Inline processing replies on the first consumer channel, which is null until
                    // Connect has created it.
                    if (channel == null)
                    {
                        throw new InvalidOperationException("Channel is not initialized");
                    }

                    var processingToken = new RabbitMqMessageMetrics.ProcessingToken();
                    processingToken = RabbitMqMessageMetrics.ProcessingStarted(
                        QueueNameListener,
                        concurrencyLimit.Value);
                    // EndProcessing and ProcessingFinished run in finally, so failed messages also
                    // balance the counters. The exception is logged and rethrown, and Receive or
                    // ReceiveAsync still ack the delivery afterwards.
                    try
                    {
                        BeginProcessing();
                        ProcessMessage(channel, properties, body, xUniqueId, corId);
                    }
                    catch (Exception exc)
                    {
                        logger.Error(exc, LogMessageTemplate, QueueNameListener, "OnRabbitMqMessage failed in single-threaded mode.");
                        throw;
                    }
                    finally
                    {
                        EndProcessing();
                        RabbitMqMessageMetrics.ProcessingFinished(processingToken);
                    }
                }
            }

            /// <summary>
            /// Asynchronous counterpart of OnRabbitMqMessage with the same correlation handling.
            /// The semaphore wait is awaited instead of blocking. Inline mode awaits
            /// ProcessMessageAsync when the owner uses async responses, and otherwise runs
            /// ProcessMessage on the thread pool.
            /// </summary>
            public async Task OnRabbitMqMessageAsync(IBasicProperties properties, byte[] body)
            {
                var correlationIdStr = properties.CorrelationId;
                var xUniqueId = Guid.NewGuid().ToString();

                bool correlationIdWasGenerated = false;
                if (!Guid.TryParse(correlationIdStr, out var corId))
                {
                    Log.Debug(LogMessageTemplate, QueueNameListener, $"Can't cast '{correlationIdStr}' to Guid");
                    corId = Guid.NewGuid();
                    correlationIdWasGenerated = true;
                }

                ThroughCorrelationId.CorrelationId = corId;
                ThroughXUniqueId.XUniqueId = xUniqueId;
                using var logger = new RmqSimpleLogger(
                    Log,
                    QueueNameListener,
                    xUniqueId,
                    corId,
                    null,
                    true);
                RabbitMqMessageMetrics.RecordReceived(QueueNameListener);

                if (correlationIdWasGenerated)
                {
                    logger.Debug(LogMessageTemplate, QueueNameListener, "CorrelationId was generated");
                }

                // b) processing with concurrency limit
                if (concurrencyLimit > 1)
                {
                    var semaphoreSw = Stopwatch.StartNew();

                    Interlocked.Increment(ref semaphoreWaiters);
                    RabbitMqMessageMetrics.SemaphoreWaitStarted(QueueNameListener, concurrencyLimit.Value);
                    try
                    {
                        // Awaiting keeps the consumer dispatch thread free while the message waits
                        // for a slot.
                        await concurrencySemaphore.WaitAsync(admissionCancellation.Token).ConfigureAwait(false);
                    }
                    finally
                    {
                        Interlocked.Decrement(ref semaphoreWaiters);
                        RabbitMqMessageMetrics.SemaphoreWaitFinished(QueueNameListener, concurrencyLimit.Value);
                    }

                    semaphoreSw.Stop();
                    var semaphoreWaitMs = (int)semaphoreSw.ElapsedMilliseconds;
                    var totalSw = Stopwatch.StartNew();

                    if (semaphoreWaitMs > RetryDelayMs)
                    {
                        logger.Warn(LogMessageTemplateWithCorrelationId, QueueNameListener, correlationIdStr,
                            $"Concurrency semaphore wait took {semaphoreWaitMs}ms. All {concurrencyLimit.Value} processing slots are busy. "
                            + $"Messages currently waiting for a slot: {Volatile.Read(ref semaphoreWaiters)}.");

                        ThreadPool.GetAvailableThreads(out var worker, out var io);
                        ThreadPool.GetMaxThreads(out var maxWorker, out var maxIo);
                        var busyWorker = maxWorker - worker;
                        using var proc = Process.GetCurrentProcess();
                        var processThreads = proc.Threads.Count;
                        logger.Warn(LogMessageTemplateWithCorrelationId, QueueNameListener, correlationIdStr,
                            $"ThreadPool snapshot: worker threads busy={busyWorker}/{maxWorker}, "
                            + $"IOCP busy={maxIo - io}/{maxIo}, process threads={processThreads}, "
                            + $"semaphore slots busy={concurrencyLimit.Value}.");
                    }

                    var processingToken = new RabbitMqMessageMetrics.ProcessingToken();
                    processingToken = RabbitMqMessageMetrics.ProcessingStarted(
                        QueueNameListener,
                        concurrencyLimit.Value);
                    BeginProcessing();
                    StartProcessingTask(
                        connection,
                        properties,
                        body,
                        totalSw,
                        semaphoreWaitMs,
                        xUniqueId,
                        corId,
                        processingToken);
                }
                else
                {
                    using var taskLogger = new RmqSimpleLogger(
                        Log,
                        QueueNameListener,
                        xUniqueId,
                        corId,
                        null,
                        true);
                    if (channel == null)
                    {
                        throw new InvalidOperationException("Channel is not initialized");
                    }
                    var processingToken = RabbitMqMessageMetrics.ProcessingStarted(
                        QueueNameListener,
                        concurrencyLimit.Value);
                    try
                    {
                        BeginProcessing();
                        if (owner.UseAsyncResponse)
                        {
                            await owner.ProcessMessageAsync(
                                    channel,
                                    properties,
                                    body,
                                    xUniqueId,
                                    corId)
                                .ConfigureAwait(false);
                        }
                        else
                        {
                            // Task.Run moves the blocking ProcessMessage off the consumer callback
                            // while the callback still awaits it, so the ack follows the end of
                            // processing.
                            await Task.Run(() => ProcessMessage(
                                    channel,
                                    properties,
                                    body,
                                    xUniqueId,
                                    corId))
                                .ConfigureAwait(false);
                        }
                    }
                    catch (Exception exc)
                    {
                        taskLogger.Error(exc, LogMessageTemplate, QueueNameListener, "OnRabbitMqMessage failed in single-threaded mode.");
                        throw;
                    }
                    finally
                    {
                        EndProcessing();
                        RabbitMqMessageMetrics.ProcessingFinished(processingToken);
                    }
                }
            }

            /// <summary>
            /// Starts the detached processing task and hands it ownership of the permit, the
            /// processing count and the metrics token; the task returns all three in its finally.
            /// If starting the task itself throws, the catch returns them here and rethrows.
            /// </summary>
            private void StartProcessingTask(
                RabbitMqConnection connection,
                IBasicProperties properties,
                byte[] body,
                Stopwatch totalSw,
                int semaphoreWaitMs,
                string xUniqueId,
                Guid corId,
                RabbitMqMessageMetrics.ProcessingToken processingToken)
            {
                try
                {
                    // The arguments travel as a tuple state object, and the lambda reads only the
                    // tuple's fields for per-message data.
                    Task.Factory.StartDetached(
                        (connection, properties, body, totalSw, semaphoreWaitMs, xUniqueId, corId, processingToken),
                        tuple =>
                    {
                        using var taskLogger = new RmqSimpleLogger(
                            Log,
                            QueueNameListener,
                            tuple.xUniqueId,
                            tuple.corId,
                            null,
                            true);
                        try
                        {
                            if (tuple.connection == null)
                            {
                                taskLogger.Error("OnRabbitMqMessage connection is not initialized. ");
                                return;
                            }

                            // The connection supplies the channel and may retry the call on a new
                            // one; replies go out on that channel, not on a consumer channel.
                            tuple.connection.ExecuteAndRetryWithNewChannel(ch =>
                            {
                                ProcessMessage(
                                    ch ?? throw new ArgumentNullException(nameof(ch)),
                                    tuple.properties,
                                    tuple.body,
                                    tuple.xUniqueId,
                                    tuple.corId);
                            });
                        }
                        catch (Exception exc)
                        {
                            // Failures are logged and not rethrown, because the delivery has
                            // already been acked and the permit still has to be returned below.
                            taskLogger.Error("OnRabbitMqMessage task failed. ", exc);
                        }
                        finally
                        {
                            // totalSw was started after the semaphore wait, so processingMs
                            // excludes the wait and totalHandlingMs adds it back. For example,
                            // 12000 ms of processing plus a 300 ms wait logs the slow-processing
                            // warning (over 10000 ms), while 31000 ms of processing logs the
                            // total-handling warning instead.
                            tuple.totalSw.Stop();
                            var processingMs = tuple.totalSw.ElapsedMilliseconds;
                            var totalHandlingMs = processingMs + tuple.semaphoreWaitMs;
                            if (processingMs > 30_000)
                            {
                                var correlationId = tuple.properties.CorrelationId ?? "<null>";
                                taskLogger.Warn(LogMessageTemplateWithCorrelationId, QueueNameListener, correlationId,
                                    $"Total message handling (semaphore wait + processing) took {totalHandlingMs}ms. "
                                    + $"Processing={processingMs}ms, semaphoreWait={tuple.semaphoreWaitMs}ms.");
                            }
                            else if (processingMs > 10_000)
                            {
                                var correlationId = tuple.properties.CorrelationId ?? "<null>";
                                taskLogger.Warn(LogMessageTemplateWithCorrelationId, QueueNameListener, correlationId,
                                    $"Slow message processing took {processingMs}ms "
                                    + $"(semaphore wait was {tuple.semaphoreWaitMs}ms).");
                            }

                            // The permit is released before EndProcessing, so by the time
                            // IsDrained turns true the permits taken for messages have been
                            // returned.
                            concurrencySemaphore.Release();
                            RabbitMqMessageMetrics.ProcessingFinished(tuple.processingToken);
                            try
                            {
                                RabbitMqMessageMetrics.Observe(QueueNameListener, totalHandlingMs, processingMs);
                            }
                            catch (Exception exception)
                            {
                                Log.Warn(
                                    "Failed to record message metrics for queue '" + QueueNameListener + "'.",
                                    exception);
                            }
                            EndProcessing();
                        }
                    });
                }
                catch
                {
                    // Reached when StartDetached throws. This undoes BeginProcessing, the permit
                    // and the metrics token that the task would otherwise have released.
                    EndProcessing();
                    concurrencySemaphore.Release();
                    RabbitMqMessageMetrics.ProcessingFinished(processingToken);
                    throw;
                }
            }
        }

        /// <summary>
        /// Bounded strategy: deliveries are acked once they are written to a bounded in-memory
        /// channel, and dedicated worker threads read and process them. The worker count, the
        /// in-flight count and channel writes are guarded by dispatchLock. Changes that may let a
        /// waiting worker proceed pulse that lock.
        /// </summary>
        private sealed class BoundedRabbitMqDispatcher : IRabbitMqDispatcher
        {
            private readonly AbstractRabbitMqListener owner;
            /// <summary>
            /// Not linked to the listener token; StopAdmission cancels it to release deliveries
            /// that are waiting for queue space.
            /// </summary>
            private readonly CancellationTokenSource admissionCancellation = new CancellationTokenSource();
            /// <summary>
            /// Checked under dispatchLock right before each write, so no item is written after
            /// StopAdmission has returned.
            /// </summary>
            private volatile bool admissionStopped;
            /// <summary>
            /// Deliveries currently waiting for space in a full queue, counted once per delivery.
            /// </summary>
            private int pendingAdmissions;
            public int PendingAdmissions => Volatile.Read(ref pendingAdmissions);

            private SharedSettings<int> concurrencyLimit => owner.concurrencyLimit;
            private string QueueNameListener => owner.QueueNameListener;
            private ILog Log => owner.Log;
            private RabbitMqConnection connection => owner.connection;
            /// <summary>
            /// Treats stopped admission like disposal, so UpdateLimit and Start do nothing after
            /// StopAdmission.
            /// </summary>
            private bool disposing => owner.disposing || admissionStopped;
            private bool disposed => owner.disposed;
            /// <summary>
            /// Threads currently inside WorkerLoop, and the subset of them that are running a
            /// message.
            /// </summary>
            private int liveDedicatedWorkers;
            private int busyDedicatedWorkers;
            public int LiveDedicatedWorkers => Volatile.Read(ref liveDedicatedWorkers);
            public int BusyDedicatedWorkers => Volatile.Read(ref busyDedicatedWorkers);
            private void ProcessMessage(
                RabbitMqChannel responseChannel,
                IBasicProperties properties,
                byte[] body,
                string xUniqueId,
                Guid correlationId) =>
                owner.ProcessMessage(responseChannel, properties, body, xUniqueId, correlationId);
            /// <summary>
            /// True once no worker is inside its loop and no message is in flight. Workers leave
            /// their loop on cancellation, on a completed and emptied channel, or on a lowered
            /// limit, so after BeginDrain this means the queue has been worked off or the workers
            /// were cancelled.
            /// </summary>
            public bool IsDrained => Volatile.Read(ref workerCount) == 0 && Volatile.Read(ref activeDispatches) == 0 && LiveDedicatedWorkers == 0;

            private void TryAck(IModel model, ulong tag) => owner.TryAck(model, tag);

            private void TryNack(IModel model, ulong tag) => owner.TryNack(model, tag);

            private void OnHandledForTesting(long queueWaitMs, long processingMs, long handlingMs) =>
                owner.OnHandledForTesting(queueWaitMs, processingMs, handlingMs);

            private int MaxQueueDepth => owner.MaxQueueDepth;

            private readonly object dispatchLock = new object();
            /// <summary>
            /// Created by Start and null until then; HandleReceivedAsync throws while it is null.
            /// </summary>
            private Channel<MessageItem> dispatchChannel;
            /// <summary>
            /// Workers started and not yet exited; changed only while dispatchLock is held.
            /// </summary>
            private int workerCount;
            public int WorkerCount => Volatile.Read(ref workerCount);
            /// <summary>
            /// Messages taken from the queue and not yet released, capped at max(1, limit) by the
            /// worker loop.
            /// </summary>
            private int activeDispatches;
            public int InFlight => Volatile.Read(ref activeDispatches);
            /// <summary>
            /// Worker tasks, pruned of completed ones on each resize; Drain waits on a snapshot of
            /// them.
            /// </summary>
            private readonly List<Task> workerTasks = new List<Task>();
            private CancellationTokenSource workerCancellation;
            public int QueueDepth => dispatchChannel?.Reader.Count ?? 0;
            /// <summary>
            /// 0 or 1; makes Start run once per instance.
            /// </summary>
            private int workersStarted;

            public BoundedRabbitMqDispatcher(AbstractRabbitMqListener owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Publishes the new limit and, once Start has created the queue, adds workers up to
            /// it. The pulse wakes idle workers so they recheck the in-flight cap and leave if they
            /// are surplus. Going from 4 to 2 with four idle workers, the first one woken sees 4
            /// &gt; 2 and exits (leaving 3), the next sees 3 &gt; 2 and exits (leaving 2), and the
            /// rest stay.
            /// </summary>
            public void UpdateLimit(int previousLimit, int newLimit)
            {
                lock (dispatchLock)
                {
                    if (disposing || disposed)
                    {
                        return;
                    }

                    RabbitMqMessageMetrics.SetConcurrencyLimit(QueueNameListener, newLimit);
                    if (dispatchChannel != null)
                    {
                        ResizeWorkers();
                    }

                    Monitor.PulseAll(dispatchLock);
                }
            }

            /// <summary>
            /// Sets the flag under the lock so an admission attempt sees it together with its
            /// write, then cancels the token outside the lock to wake deliveries awaiting
            /// WaitToWriteAsync.
            /// </summary>
            public void StopAdmission()
            {
                lock (dispatchLock)
                {
                    admissionStopped = true;
                    Monitor.PulseAll(dispatchLock);
                }

                admissionCancellation.Cancel();
            }

            /// <summary>
            /// Completing the writer lets workers finish what is queued and then exit, because
            /// Reader.Completion completes only once the channel is both completed and empty. New
            /// writes fail from here on.
            /// </summary>
            public void BeginDrain()
            {
                lock (dispatchLock)
                {
                    dispatchChannel?.Writer.TryComplete();
                    Monitor.PulseAll(dispatchLock);
                }
            }

            /// <summary>
            /// Only async consumers can feed this strategy, because admission awaits queue space.
            /// </summary>
            public void Receive(IModel model, BasicDeliverEventArgs delivery) =>
                throw new InvalidOperationException("Bounded dispatch requires an asynchronous consumer.");

            /// <summary>
            /// Acks only after the item is in the queue, so the broker releases the delivery before
            /// it is processed. A failure to enqueue requeues it instead, unless the listener is
            /// disposing or the channel has closed. The queue-depth metric is best effort, and its
            /// failure cannot skip the ack in finally.
            /// </summary>
            public async Task ReceiveAsync(IModel model, BasicDeliverEventArgs delivery)
            {
                try
                {
                    await HandleReceivedAsync(model, delivery).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (admissionCancellation.IsCancellationRequested || !model.IsOpen)
                {
                    // Cancellation from stopped admission or a closed channel: requeue while the
                    // channel is still open and the listener is not being disposed.
                    if (!owner.disposing && model.IsOpen)
                    {
                        TryNack(model, delivery.DeliveryTag);
                    }
                    return;
                }
                catch (Exception ex)
                {
                    // Any other failure is logged and requeued the same way. This includes a
                    // writer already completed by a drain while admission is still open.
                    Log.Error(ex, LogMessageTemplate, QueueNameListener, "Async consumer received handler failed.");
                    if (!owner.disposing && model.IsOpen)
                    {
                        TryNack(model, delivery.DeliveryTag);
                    }
                    return;
                }

                try
                {
                    RabbitMqMessageMetrics.SetQueueDepth(QueueNameListener, dispatchChannel.Reader.Count);
                }
                catch (Exception exception)
                {
                    Log.Warn("Failed to record queue depth for '" + QueueNameListener + "'.", exception);
                }
                finally
                {
                    TryAck(model, delivery.DeliveryTag);
                }
            }

            /// <summary>
            /// Builds a MessageItem with a copied body, a parsed or fresh correlation id, a new
            /// unique id and the enqueue timestamp, then writes it to the queue, waiting for space
            /// when the queue is full. The wait ends on stopped admission, on the consumer
            /// channel's shutdown or on a completed writer, and each of these surfaces as an
            /// OperationCanceledException.
            /// </summary>
            private async Task HandleReceivedAsync(IModel model, BasicDeliverEventArgs e)
            {
                RabbitMqMessageMetrics.RecordReceived(QueueNameListener);
                var properties = e.BasicProperties;
                // The body is copied into an array that the item owns and that outlives this
                // callback.
                var body = e.Body.ToArray();
                var correlationIdStr = properties.CorrelationId;
                // A missing or non-GUID correlation id gets a fresh GUID; the second TryParse
                // below only decides whether to log that.
                var correlationId = Guid.TryParse(correlationIdStr, out var parsedCorrelationId)
                    ? parsedCorrelationId
                    : Guid.NewGuid();
                if (!Guid.TryParse(correlationIdStr, out _)) Log.Debug(LogMessageTemplate, QueueNameListener, $"Can't cast '{correlationIdStr}' to Guid");

                var item = new MessageItem(
                    properties,
                    body,
                    Guid.NewGuid().ToString(),
                    correlationId,
                    Stopwatch.GetTimestamp());
                var writer = dispatchChannel?.Writer
                    ?? throw new InvalidOperationException("Dispatch queue is not initialized.");

                // Linked to admission and also cancelled by the model's shutdown event, so a
                // delivery stuck on a full queue is released when its channel closes.
                using var channelCancellation = CancellationTokenSource.CreateLinkedTokenSource(
                    admissionCancellation.Token);
                // The handler can fire after the using block has disposed the source; that case is
                // ignored.
                EventHandler<ShutdownEventArgs> onChannelClosed = (_, _) =>
                {
                    try
                    {
                        channelCancellation.Cancel();
                    }
                    catch (ObjectDisposedException)
                    {
                        // The operation already finished and released its shutdown observer.
                    }
                };
                model.ModelShutdown += onChannelClosed;

                var waitingOnFullQueue = false;
                try
                {
                    while (true)
                    {
                        var cancellationToken = channelCancellation.Token;
                        cancellationToken.ThrowIfCancellationRequested();
                        // The admission check and the write share the lock with StopAdmission, so
                        // once StopAdmission has taken the lock no later item gets in.
                        lock (dispatchLock)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (admissionStopped)
                            {
                                throw new OperationCanceledException(admissionCancellation.Token);
                            }
                            // A successful write pulses the lock so that a worker waiting in
                            // Monitor.Wait reads the item.
                            if (writer.TryWrite(item))
                            {
                                Monitor.PulseAll(dispatchLock);
                                return;
                            }
                            // The first failed write marks this delivery as waiting and records
                            // one channel-full event, however many retries follow.
                            if (!waitingOnFullQueue)
                            {
                                waitingOnFullQueue = true;
                                Interlocked.Increment(ref pendingAdmissions);
                                RabbitMqMessageMetrics.RecordChannelFull(QueueNameListener);
                            }
                        }

                        // Waits outside the lock so workers can take it, read items and free
                        // space. A false result means BeginDrain or Drain completed the writer.
                        if (!await writer.WaitToWriteAsync(channelCancellation.Token)
                            .ConfigureAwait(false))
                        {
                            throw new OperationCanceledException(admissionCancellation.Token);
                        }
                    }
                }
                finally
                {
                    // Unsubscribes before the linked source is disposed, and removes this delivery
                    // from the waiting count.
                    model.ModelShutdown -= onChannelClosed;
                    if (waitingOnFullQueue)
                    {
                        Interlocked.Decrement(ref pendingAdmissions);
                    }
                }
            }

            /// <summary>
            /// Runs once unless the dispatcher is already stopped. It creates the bounded queue,
            /// sizes the worker pool and records the capacity and limit metrics. Several consumer
            /// callbacks write and several workers read, hence multiple readers and writers.
            /// Continuations of awaiting writers run asynchronously rather than inline on the
            /// thread that freed space.
            /// </summary>
            public void Start()
            {
                lock (dispatchLock)
                {
                    if (disposing || Interlocked.CompareExchange(ref workersStarted, 1, 0) != 0)
                    {
                        return;
                    }

                    var maxQueueDepth = GetEffectiveMaxQueueDepth();
                    dispatchChannel = Channel.CreateBounded<MessageItem>(new BoundedChannelOptions(maxQueueDepth)
                    {
                        SingleReader = false,
                        SingleWriter = false,
                        AllowSynchronousContinuations = false
                    });
                    RabbitMqLifecycleMetrics.SetQueueCapacity(QueueNameListener, maxQueueDepth);

                    workerCancellation = new CancellationTokenSource();
                    RabbitMqMessageMetrics.SetConcurrencyLimit(QueueNameListener, concurrencyLimit.Value);
                    ResizeWorkers();
                }
            }

            /// <summary>
            /// Closes the queue, then waits for the snapshot of workers to finish queued work
            /// within one shared 30 s deadline (ReceiveMessageTimeout). Whatever time remains goes
            /// to a second wait after workerCancellation is cancelled. Each wait uses only the time
            /// left, so Drain returns within about 30 s however many workers there are. Workers
            /// check cancellation only between messages, so a worker busy with a message finishes
            /// it first.
            /// </summary>
            public void Drain()
            {
                Task[] tasks;
                lock (dispatchLock)
                {
                    dispatchChannel?.Writer.TryComplete();
                    Monitor.PulseAll(dispatchLock);
                    tasks = workerTasks.ToArray();
                }

                var deadline = DateTime.UtcNow + ReceiveMessageTimeout;
                foreach (var task in tasks)
                {
                    var remaining = deadline - DateTime.UtcNow;
                    if (remaining <= TimeSpan.Zero)
                    {
                        break;
                    }
                    try
                    {
                        task?.Wait(remaining);
                    }
                    catch (AggregateException)
                    {
                        // Individual worker failures are logged by ProcessMessage.
                    }
                }

                // Cancelling alone does not wake a worker parked in Monitor.Wait, so the lock is
                // pulsed to make it recheck the token.
                workerCancellation?.Cancel();
                lock (dispatchLock)
                {
                    Monitor.PulseAll(dispatchLock);
                }

                foreach (var task in tasks)
                {
                    var remaining = deadline - DateTime.UtcNow;
                    if (remaining <= TimeSpan.Zero)
                    {
                        break;
                    }
                    try
                    {
                        task?.Wait(remaining);
                    }
                    catch (AggregateException)
                    {
                        // Workers have already been asked to stop after dispatchChannel completion.
                    }
                }

                workerCancellation?.Dispose();
                workerCancellation = null;
            }

            /// <summary>
            /// Disposes only the token sources; stopping and draining the workers is left to
            /// StopAdmission, BeginDrain and Drain.
            /// </summary>
            public void Dispose()
            {
                workerCancellation?.Dispose();
                workerCancellation = null;
                admissionCancellation.Dispose();
            }

            /// <summary>
            /// Called after each processed message; the pulse lets a worker that was held back by
            /// the in-flight cap take the next item.
            /// </summary>
            private void ReleaseDispatchSlot()
            {
                lock (dispatchLock)
                {
                    activeDispatches--;
                    RabbitMqMessageMetrics.SetInFlight(QueueNameListener, activeDispatches);
                    Monitor.PulseAll(dispatchLock);
                }
            }

            /// <summary>
            /// Caller must hold dispatchLock. Prunes finished worker tasks and starts dedicated
            /// threads until workerCount reaches max(1, limit), so a limit of 0 still keeps one
            /// worker. This only grows the pool; surplus workers leave on their own in the worker
            /// loop. workerCount is raised before each start and restored if the start throws.
            /// </summary>
            private void ResizeWorkers()
            {
                workerTasks.RemoveAll(task => task.IsCompleted);
                // All workers of this instance share one token, which Drain cancels.
                var token = workerCancellation.Token;

                while (workerCount < Math.Max(1, concurrencyLimit.Value))
                {
                    workerCount++;
                    try
                    {
                        workerTasks.Add(Task.Factory.StartLongSeparateThread(() => WorkerLoop(token), CancellationToken.None, TaskScheduler.Default));
                    }
                    catch
                    {
                        workerCount--;
                        throw;
                    }
                }
            }

            /// <summary>
            /// A positive configured depth wins. Otherwise the depth is twice the limit with a
            /// floor of 2: limit 4 gives 8, and limit 0 gives 2.
            /// </summary>
            private int GetEffectiveMaxQueueDepth()
            {
                var configured = MaxQueueDepth;
                return configured > 0 ? configured : Math.Max(2, concurrencyLimit.Value * 2);
            }

            /// <summary>
            /// Counts the thread as live for IsDrained and the diagnostics snapshot for the whole
            /// loop, including when an exception escapes it.
            /// </summary>
            private void WorkerLoop(CancellationToken token)
            {
                Interlocked.Increment(ref liveDedicatedWorkers);
                try
                {
                    WorkerLoopCore(token);
                }
                finally
                {
                    Interlocked.Decrement(ref liveDedicatedWorkers);
                }
            }

            /// <summary>
            /// Takes items under the lock and processes them outside it. The exit checks run before
            /// each read: a worker leaves when cancelled, when the queue is completed and empty, or
            /// when there are more workers than max(1, limit), and it decrements workerCount
            /// itself. An item is read only while fewer than max(1, limit) messages are in flight;
            /// otherwise the worker waits for a pulse.
            /// </summary>
            private void WorkerLoopCore(CancellationToken token)
            {
                while (true)
                {
                    MessageItem item;
                    lock (dispatchLock)
                    {
                        while (true)
                        {
                            if (token.IsCancellationRequested
                                || dispatchChannel.Reader.Completion.IsCompleted
                                || workerCount > Math.Max(1, concurrencyLimit.Value))
                            {
                                workerCount--;
                                return;
                            }

                            if (activeDispatches < Math.Max(1, concurrencyLimit.Value)
                                && dispatchChannel.Reader.TryRead(out item))
                            {
                                activeDispatches++;
                                RabbitMqMessageMetrics.SetInFlight(QueueNameListener, activeDispatches);
                                break;
                            }

                            Monitor.Wait(dispatchLock);
                        }
                    }

                    try
                    {
                        // busyDedicatedWorkers feeds diagnostics; the in-flight slot is released
                        // in finally even if processing throws.
                        Interlocked.Increment(ref busyDedicatedWorkers);
                        ProcessMessageItem(item);
                    }
                    finally
                    {
                        Interlocked.Decrement(ref busyDedicatedWorkers);
                        ReleaseDispatchSlot();
                    }
                }
            }

            /// <summary>
            /// Processes one item on a worker thread and reports timings. Queue wait is the gap
            /// between the enqueue timestamp and now, in Stopwatch ticks: with a frequency of
            /// 10,000,000, a gap of 25,000,000 ticks is 2500 ms, and with 400 ms of processing the
            /// handling time is 2900 ms. Failures are logged, not rethrown, so one failing message
            /// does not end the worker.
            /// </summary>
            private void ProcessMessageItem(MessageItem item)
            {
                var stopwatchFrequency = Stopwatch.Frequency;
                var processingEnqueueTicks = Stopwatch.GetTimestamp();
                var originalCulture = Thread.CurrentThread.CurrentCulture;
                var originalUiCulture = Thread.CurrentThread.CurrentUICulture;
                var totalSw = Stopwatch.StartNew();
                var processingToken = RabbitMqMessageMetrics.ProcessingStarted(
                    QueueNameListener,
                    concurrencyLimit.Value);
                using var logger = new RmqSimpleLogger(
                    Log,
                    QueueNameListener,
                    item.XUniqueId,
                    item.CorrelationId,
                    null,
                    true);

                try
                {
                    RabbitMqMessageMetrics.SetQueueDepth(QueueNameListener, dispatchChannel.Reader.Count);
                    ThroughCorrelationId.CorrelationId = item.CorrelationId;
                    ThroughXUniqueId.XUniqueId = item.XUniqueId;
                    // Cleared before use, so an organization id left by another message on this
                    // reused thread does not carry over.
                    ThroughOrganizationId.Reset();

                    // Read once into a local, so a reconnect that replaces the connection mid-call
                    // does not change the instance used here.
                    var safeConnection = connection;
                    if (safeConnection == null)
                    {
                        logger.Error("OnRabbitMqMessage connection is not initialized. ");
                        return;
                    }

                    safeConnection.ExecuteAndRetryWithNewChannel(ch =>
                    {
                        ProcessMessage(
                            ch ?? throw new ArgumentNullException(nameof(ch)),
                            item.Properties,
                            item.Body,
                            item.XUniqueId,
                            item.CorrelationId);
                    });
                }
                catch (Exception exc)
                {
                    logger.Error("OnRabbitMqMessage task failed. ", exc);
                }
                finally
                {
                    totalSw.Stop();
                    RabbitMqMessageMetrics.ProcessingFinished(processingToken);
                    var processingMs = totalSw.ElapsedMilliseconds;
                    var totalHandlingMs = (processingEnqueueTicks - item.EnqueueTimestamp) * 1000 / stopwatchFrequency + processingMs;
                    try
                    {
                        RabbitMqMessageMetrics.Observe(QueueNameListener, totalHandlingMs, processingMs);
                    }
                    catch (Exception exception)
                    {
                        Log.Warn(
                            "Failed to record message metrics for queue '" + QueueNameListener + "'.",
                            exception);
                    }
                    try
                    {
                        OnHandledForTesting(
                            (processingEnqueueTicks - item.EnqueueTimestamp) * 1000 / stopwatchFrequency,
                            processingMs,
                            totalHandlingMs);
                    }
                    catch (Exception exception)
                    {
                        Log.Warn(
                            "OnHandledForTesting seam failed for queue '" + QueueNameListener + "'.",
                            exception);
                    }

                    // Resets the ambient ids and restores the thread's cultures, because the same
                    // dedicated thread processes many messages.
                    ThroughCorrelationId.Reset();
                    ThroughXUniqueId.Reset();
                    ThroughOrganizationId.Reset();
                    Thread.CurrentThread.CurrentCulture = originalCulture;
                    Thread.CurrentThread.CurrentUICulture = originalUiCulture;
                }
            }
        }
    }
}
