/*
 * Deletes the queues this listener declared when it shuts down, if the subclass asks for that.
 * Connect records each declared queue with its connection through RecordQueueForShutdown, which
 * refuses once shutdown has begun. Dispose later calls CleanupQueuesOnShutdown, which snapshots
 * and clears that record and deletes each queue on a fresh channel. The whole cleanup is bounded
 * by ShutdownQueueCleanupTimeout (3 s), and failures are only logged, so shutdown continues.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Logging;
using JetBrains.Annotations;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;

namespace RabbitMqClient
{
    public abstract partial class AbstractRabbitMqListener
    {
        /// <summary>
        /// Runs the deletions on a LongRunning task and waits for it for at most 3 s. The stopwatch
        /// starts before the task, so the worker's own time check and this wait draw on the same
        /// budget. Returns at once when deletion is off or nothing was recorded.
        /// </summary>
        private void CleanupQueuesOnShutdown()
        {
            if (!DeleteQueueOnDispose)
            {
                return;
            }

            lock (consumerChannelsLock)
            {
                if (shutdownQueues.Count == 0)
                {
                    return;
                }
            }

            var elapsed = Stopwatch.StartNew();
            var worker = Task.Factory.StartNew(
                () => CleanupQueuesOnShutdownCore(elapsed),
                CancellationToken.None,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Default);

            try
            {
                if (!worker.Wait(ShutdownQueueCleanupTimeout))
                {
                    Log.Warn(LogMessageTemplate, QueueNameListener, "Session queue cleanup timed out; continuing listener shutdown.");
                }
            }
            catch (AggregateException aggregateException)
            {
                Log.Warn(LogMessageTemplate, QueueNameListener,
                    "Session queue cleanup failed; continuing listener shutdown: " +
                    aggregateException.GetBaseException().Message);
            }
        }

        /// <summary>
        /// Deletes the queues recorded for shutdown, each on a short-lived channel of the
        /// connection that declared it; stops when the cleanup time is spent.
        /// </summary>
        private void CleanupQueuesOnShutdownCore(Stopwatch elapsed)
        {
            // The snapshot and the clear happen under one lock, so each recorded queue is
            // attempted at most once.
            KeyValuePair<string, RabbitMqConnection>[] queues;
            lock (consumerChannelsLock)
            {
                queues = new List<KeyValuePair<string, RabbitMqConnection>>(shutdownQueues).ToArray();
                shutdownQueues.Clear();
            }

            foreach (var queue in queues)
            {
                // Checked before each queue: if the first deletion ends at 3.2 s, the remaining
                // queues are skipped with a warning.
                if (elapsed.Elapsed >= ShutdownQueueCleanupTimeout)
                {
                    Log.Warn(LogMessageTemplate, QueueNameListener, $"Session queue cleanup ran out of time before the queue '{queue.Key}'.");
                    return;
                }

                try
                {
                    // A channel with getFromPool: false and a 1 s RPC timeout stops one
                    // unresponsive broker call from using the whole budget, and the using block
                    // closes the channel after each queue.
                    using (var cleanupChannel = queue.Value.CreateChannel(getFromPool: false))
                    {
                        cleanupChannel.Model.ContinuationTimeout = ShutdownQueueRpcTimeout;
                        cleanupChannel.QueueDelete(queue.Key);
                    }
                }
                catch (Exception exception) when (exception is AlreadyClosedException || exception is InvalidOperationException)
                {
                    // The connection is gone or going; the broker drops the auto-delete queue itself.
                    Log.Debug(LogMessageTemplate, QueueNameListener, $"Session queue '{queue.Key}' was not deleted: {exception.Message}");
                }
                catch (Exception exception)
                {
                    Log.Warn(LogMessageTemplate, QueueNameListener, $"Session queue '{queue.Key}' was not deleted: {exception.Message}");
                }
            }
        }

        /// <summary>
        /// Registers a queue for shutdown deletion. Returns false when listener shutdown has already
        /// started, so Connect cannot publish a new queue after cleanup has captured its snapshot.
        /// </summary>
        private bool RecordQueueForShutdown(string queueName, RabbitMqConnection queueConnection)
        {
            lock (startDisposeLock)
            {
                if (disposing || disposed || listenerCancellationToken.IsCancellationRequested)
                {
                    return false;
                }
                if (DeleteQueueOnDispose)
                {
                    lock (consumerChannelsLock)
                    {
                        // Keyed by queue name, so redeclaring the same queue on a reconnect
                        // replaces its connection instead of adding a second entry. The method
                        // returns true even when deletion is off, because only shutdown should
                        // stop Connect.
                        shutdownQueues[queueName] = queueConnection;
                    }
                }
                return true;
            }
        }
    }
}
