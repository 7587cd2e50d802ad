using System;
using System.Threading;
using daldeZa.RabbitMqClient;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;

namespace RabbitMqClient
{
    /// <summary>
    /// Dedicated channel for RabbitMQ Direct Reply-To. It carries one request at a time:
    /// never multiplex two correlationIds on one channel.
    /// </summary>
    internal sealed class RabbitMqDirectReplyChannel : IDisposable
    {
        private static readonly jalneLio.Common.Logging.ILog Log = jalneLio.Common.Logging.DaldeZaLogManager.GetLogger(
            RabbitMqConsts.LoggerName, RabbitMqConsts.LoggerArea);

        private readonly RabbitMqConnection connection;
        private readonly RabbitMqChannel channel;
        private readonly string consumerTag;
        private readonly int channelNumber;

        /// <summary>
        /// Holds the one request this channel carries; null while idle. Swapped with
        /// CompareExchange so two callers cannot share the channel.
        /// </summary>
        private PendingReply current;
        private volatile bool broken;
        private int disposed;

        public RabbitMqDirectReplyChannel(RabbitMqConnection connection)
        {
            this.connection = connection;
            channel = connection.CreateChannel(recoverOnShutdownIfNecessary: false);
            // Captured before anything can close the channel, so log lines still name it
            // afterwards.
            channelNumber = channel.Model.ChannelNumber;
            try
            {
                // Subscribed before consuming so a close during the subscription is already seen
                // as broken.
                channel.Model.ModelShutdown += OnModelShutdown;
                // The broker requires autoAck for the pseudoqueue.
                if (connection.UseAsyncDispatch)
                {
                    var consumer = new AsyncEventingBasicConsumer(channel.Model);
                    consumer.Received += (_, args) =>
                    {
                        OnReceived(args);
                        return System.Threading.Tasks.Task.CompletedTask;
                    };
                    consumerTag = channel.BasicConsume(consumer, RabbitMqConsts.DirectReplyTo, autoAck: true, "", noLocal: false, exclusive: false, null);
                }
                else
                {
                    var consumer = new EventingBasicConsumer(channel.Model);
                    consumer.Received += (_, args) => OnReceived(args);
                    consumerTag = channel.BasicConsume(consumer, RabbitMqConsts.DirectReplyTo, autoAck: true, "", noLocal: false, exclusive: false, null);
                }
                Log.Debug($"RabbitMQ: subscribed channel {channelNumber} to {RabbitMqConsts.DirectReplyTo}.");
            }
            catch (Exception e)
            {
                // The channel must be released here, otherwise it stays open on the shared connection until the connection itself goes away.
                try
                {
                    channel.Model.ModelShutdown -= OnModelShutdown;
                    channel.Dispose();
                }
                catch (Exception releaseException)
                {
                    Log.Warn($"Failed to release the channel after a failed subscription to {RabbitMqConsts.DirectReplyTo}.", releaseException);
                }

                // An access refusal or not-found on the pseudoqueue becomes a distinct exception
                // so callers can tell it apart from a connection failure.
                if (e is OperationInterruptedException interrupted
                    && !(interrupted is AlreadyClosedException)
                    && (RabbitMqConnectionException.IsAccessRefused(interrupted.ShutdownReason) || RabbitMqConnectionException.IsNotFound(interrupted.ShutdownReason)))
                {
                    // Only the pseudoqueue is unreadable; recycling the connection would not change that and would fail every
                    // other in-flight request. A channel already closed is not this.
                    throw new RabbitMqDirectReplyUnavailableException(e);
                }

                throw;
            }
        }

        /// <summary>
        /// Checked before each request and on return to the pool; any one of these flags makes the
        /// channel unusable for good.
        /// </summary>
        public bool IsUsable => !broken && Volatile.Read(ref disposed) == 0 && !channel.IsClosed && !channel.IsBroken;

        public ConsumerMessage Request(string correlationId, Action<RabbitMqChannel> publish, TimeSpan timeout)
        {
            return Request(correlationId, publish, () => timeout);
        }

        /// <summary>
        /// Publishes a request and waits for its answer. <paramref name="remaining"/> is asked for the current remaining time only before the wait: everything which happens before the request is published never spends the budget of the answer.
        /// </summary>
        public ConsumerMessage Request(string correlationId, Action<RabbitMqChannel> publish, Func<TimeSpan> remaining)
        {
            if (!IsUsable)
            {
                throw new InvalidOperationException("The Direct Reply-To channel is closed.");
            }
            var pending = new PendingReply(correlationId);
            if (Interlocked.CompareExchange(ref current, pending, null) != null)
            {
                throw new InvalidOperationException("The Direct Reply-To channel already carries a request.");
            }
            try
            {
                // Registers the pending reply so a broker return of this correlationId fails the
                // wait instead of letting it run to timeout.
                using (RabbitMqReturnedRequests.Await(correlationId, pending))
                {
                    try
                    {
                        publish(channel);
                    }
                    catch
                    {
                        // A broken channel must not be handed to the next request.
                        if (channel.IsClosed || channel.IsBroken)
                        {
                            broken = true;
                        }
                        throw;
                    }
                    // The budget is read only after publishing, so slow publishing never shortens
                    // the wait for the answer.
                    return pending.Wait(remaining());
                }
            }
            finally
            {
                // Cleared in all cases, even after a timeout, so a late answer is dropped by
                // OnReceived rather than matched to the next request.
                Volatile.Write(ref current, null);
            }
        }

        private void OnReceived(BasicDeliverEventArgs args)
        {
            var correlationId = args.BasicProperties?.CorrelationId;
            var pending = Volatile.Read(ref current);
            // An answer is accepted only for the awaited correlationId and only once; a late or
            // foreign one falls through and is logged.
            if (pending != null && correlationId == pending.CorrelationId && pending.Complete(
                    new ConsumerMessage(args.Body.ToArray(), correlationId, args.BasicProperties.ReplyTo, args.BasicProperties.Headers)))
            {
                return;
            }
            // Nobody awaits this answer; it is dropped.
            Log.Debug($"RabbitMQ: dropped an answer with correlationId [{correlationId}] on channel {channelNumber}: no request awaits it.");
        }

        private void OnModelShutdown(object sender, ShutdownEventArgs reason)
        {
            broken = true;
            var pending = Volatile.Read(ref current);
            if (pending == null)
            {
                return;
            }
            Log.Warn($"RabbitMQ: the Direct Reply-To channel {channelNumber} was closed while answer [{pending.CorrelationId}] was awaited: {reason}.");
            var message = $"RabbitMQ: the channel was closed while the answer was awaited: {reason}.";
            // An access refusal gets its own permission exception so callers can tell it from an
            // ordinary channel loss.
            pending.Fail(RabbitMqConnectionException.IsAccessRefused(reason)
                ? RabbitMqConnectionException.CreatePermissionRefusal(message, null)
                : new RabbitMqConnectionException(message, null, false));
        }

        public void Dispose()
        {
            // Release the channel and cancel the consumer at most once.
            if (Interlocked.Exchange(ref disposed, 1) != 0)
            {
                return;
            }

            // Marked broken first so a concurrent Take or Return sees the channel as unusable
            // before it is released.
            broken = true;
            try
            {
                channel.Model.ModelShutdown -= OnModelShutdown;
            }
            catch (Exception e)
            {
                Log.Warn("Failed to unsubscribe from the shutdown of the Direct Reply-To channel.", e);
            }

            // A caller still waiting is failed at once rather than left to its timeout.
            Volatile.Read(ref current)?.Fail(new RabbitMqConnectionException(
                "RabbitMQ: the Direct Reply-To channel was released.", null, false));

            try
            {
                if (!string.IsNullOrEmpty(consumerTag) && !channel.IsClosed)
                {
                    channel.Model.BasicCancelNoWait(consumerTag);
                }
            }
            catch (AlreadyClosedException e)
            {
                // The channel closed between the check and the cancel - the consumer is gone with the channel.
                Log.Debug($"RabbitMQ: the Direct Reply-To consumer '{consumerTag}' was not cancelled, the channel is already closed: {e.Message}");
            }
            catch (Exception e)
            {
                Log.Warn($"Failed to cancel the Direct Reply-To consumer '{consumerTag}'.", e);
            }
            channel.Dispose();
            Log.Debug($"RabbitMQ: released the Direct Reply-To channel {channelNumber}.");
        }
    }
}
