using System;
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
                // Shutdown waits at most 3 seconds for deletions and then carries on. The worker
                // may keep running in the background.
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
        /// Registers a queue for shutdown deletion. Returns false when listener shutdown has already
        /// started, so Connect cannot publish a new queue after cleanup has captured its snapshot.
        /// </summary>
        private bool RecordQueueForShutdown(string queueName, RabbitMqConnection queueConnection)
        {
            // Checked under startDisposeLock, which Dispose also takes before setting disposing,
            // so registration and shutdown are strictly ordered.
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
                        // A later declaration of the same name replaces the earlier connection, so
                        // each queue is deleted once.
                        shutdownQueues[queueName] = queueConnection;
                    }
                }
                return true;
            }
        }
    }
}
