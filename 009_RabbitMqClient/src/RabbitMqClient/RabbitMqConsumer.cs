/*
 * Declares a named queue on a channel of its own and subscribes to it with automatic
 * acknowledgement. Every delivery is copied into an in-memory buffer, and TryReadMessage takes
 * from that buffer with a timeout. The connection decides whether an async or a sync consumer is
 * attached, and both feed the same handler. Through IReturnedRequestAwaiter, FailWith stores the
 * exception for a returned request and cancels the wait, so a blocked reader throws it. Dispose
 * cancels the subscription and releases the channel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using daldeZa.RabbitMqClient;
using jalneLio.Common.Logging;
using JetBrains.Annotations;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace RabbitMqClient
{
    public class RabbitMqConsumer : IDisposable, IReturnedRequestAwaiter
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(RabbitMqConsts.LoggerName, RabbitMqConsts.LoggerArea);

        private readonly RabbitMqConnection connection;

        private readonly string queueName;

        /// <summary>
        /// The collection has no capacity limit, so Add never blocks the broker's delivery thread.
        /// </summary>
        private readonly BlockingCollection<ConsumerMessage> responses = new BlockingCollection<ConsumerMessage>();

        /// <summary>
        /// A CancellationTokenSource cannot be reset. After one FailWith, the consumer stays in the
        /// returned state.
        /// </summary>
        private readonly CancellationTokenSource requestReturned = new CancellationTokenSource();

        private readonly RabbitMqChannel channel;

        private readonly string consumerTag;

        /// <summary>
        /// The field is volatile so that a write made on the thread calling FailWith is seen by the
        /// reader thread.
        /// </summary>
        private volatile RabbitMqMessageReturnedException returnedRequest;

        public RabbitMqConsumer(
            RabbitMqConnection connection,
            string queueName,
            [CanBeNull] IDictionary<string, object> queueArgs = null,
            bool queueDurable = false)
        {
            this.connection = connection;
            this.queueName = queueName;
            this.channel = connection.CreateChannel(recoverOnShutdownIfNecessary: false);
            try
            {
                // The queue is neither exclusive nor auto-deleted, and the caller chooses
                // durability. queueArgs may be null.
                channel.QueueDeclare(queueName, queueDurable, exclusive: false, autoDelete: false, queueArgs);

                if (connection.UseAsyncDispatch)
                {
                    var consumer = new AsyncEventingBasicConsumer(channel.Model);
                    consumer.Received += (_, args) =>
                    {
                        EventingBasicConsumer_Received(_, args);
                        return System.Threading.Tasks.Task.CompletedTask;
                    };

                    // With autoAck the broker counts a message as delivered once it is sent.
                    // Anything still in the buffer when the consumer is disposed is lost.
                    this.consumerTag = channel.BasicConsume(consumer, queueName, autoAck: true, "", noLocal: false, exclusive: false, null);
                }
                else
                {
                    var consumer = new EventingBasicConsumer(channel.Model);
                    consumer.Received += EventingBasicConsumer_Received;

                    this.consumerTag = channel.BasicConsume(consumer, queueName, autoAck: true, "", noLocal: false, exclusive: false, null);
                }

                Log.Debug($"RabbitMQ: initialized listener for queue {queueName}");
            }
            catch
            {
                // A channel that is not released here leaks inside the connection; fewer channels remain available every time.
                try
                {
                    channel.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Warn($"Failed to release consumer channel during initialization for queue '{queueName}'.", ex);
                }

                // The original exception is rethrown unchanged once the channel has been released.
                throw;
            }
        }

        private void EventingBasicConsumer_Received(object sender, BasicDeliverEventArgs e)
        {
            // The body is copied to an array so the stored message does not depend on the delivery
            // buffer after the handler returns.
            responses.Add(new ConsumerMessage(e.Body.ToArray(), e.BasicProperties.CorrelationId, e.BasicProperties.ReplyTo, e.BasicProperties.Headers));
        }

        [CanBeNull]
        public ConsumerMessage TryReadMessage(TimeSpan millisecondsTimeout)
        {
            Log.Debug("RabbitMQ: waiting message from the queue " + queueName + ".");

            try
            {
                // Infinite maps to -1, which waits forever. Zero or negative maps to 0, a single
                // poll. Otherwise the value is truncated to whole milliseconds and capped at
                // int.MaxValue, so 250.7 ms becomes 250.
                var timeoutMs = millisecondsTimeout == Timeout.InfiniteTimeSpan
                                    ? -1
                                    : millisecondsTimeout <= TimeSpan.Zero
                                        ? 0
                                        : (int)Math.Min(int.MaxValue, millisecondsTimeout.TotalMilliseconds);

                if (responses.TryTake(out ConsumerMessage message, timeoutMs, requestReturned.Token))
                {
                    return message;
                }
            }
            catch (OperationCanceledException)
            {
                // The broker returned the request; the memorised exception is rethrown below.
            }

            // The field is checked after both a timeout and a cancellation. A FailWith that races
            // with a timeout still surfaces the returned request instead of a null.
            var returned = returnedRequest;
            if (returned != null)
            {
                throw returned;
            }

            return null;
        }

        void IReturnedRequestAwaiter.FailWith(RabbitMqMessageReturnedException exception)
        {
            // The exception is stored before Cancel so that the woken reader finds it set.
            returnedRequest = exception;
            try
            {
                requestReturned.Cancel();
            }
            catch (ObjectDisposedException)
            {
                // The waiting side has been disposed already; nobody is waiting any more.
            }
        }

        public void Dispose()
        {
            try
            {
                // BasicCancelNoWait does not wait for the broker to confirm. A failure is only
                // logged, so the channel below is still disposed.
                if (!string.IsNullOrEmpty(consumerTag))
                {
                    channel?.Model.BasicCancelNoWait(consumerTag);
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"Failed to cancel consumer '{consumerTag}' during dispose for queue '{queueName}'.", ex);
            }

            channel?.Dispose();
            requestReturned.Dispose();

            Log.Debug("RabbitMQ: disposed consumer for queue " + queueName);
        }
    }
}
