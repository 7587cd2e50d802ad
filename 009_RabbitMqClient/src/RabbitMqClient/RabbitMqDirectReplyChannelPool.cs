using System;
using System.Collections.Concurrent;
using System.Threading;
using daldeZa.RabbitMqClient;
using jalneLio.Common.Logging;
using RabbitMQ.Client;

namespace RabbitMqClient
{
    /// <summary>
    /// Keeps the Direct Reply-To channels of one connection. Each channel carries one request at a time; channels are opened
    /// on demand and up to <see cref="MaxIdleChannels"/> idle ones are kept for the next request.
    /// </summary>
    internal sealed class RabbitMqDirectReplyChannelPool : IDisposable
    {
        private static readonly jalneLio.Common.Logging.ILog Log = jalneLio.Common.Logging.DaldeZaLogManager.GetLogger(
            RabbitMqConsts.LoggerName, RabbitMqConsts.LoggerArea);

        private readonly RabbitMqConnection connection;

        /// <summary>
        /// A stack hands out the most recently returned channel first, so the fewest channels stay
        /// warm.
        /// </summary>
        private readonly ConcurrentStack<RabbitMqDirectReplyChannel> idle = new ConcurrentStack<RabbitMqDirectReplyChannel>();

        /// <summary>
        /// Idle channels kept for the next request.
        /// </summary>
        public const int MaxIdleChannels = 4;

        /// <summary>
        /// A warning is logged when more channels than this are open.
        /// </summary>
        public const int ChannelWarnThreshold = 8;

        /// <summary>
        /// Counted separately because ConcurrentStack.Count walks the whole stack; it may briefly
        /// exceed the stack size while a push is in flight.
        /// </summary>
        private int idleCount;
        private int openChannels;
        private int disposed;

        public RabbitMqDirectReplyChannelPool(RabbitMqConnection connection)
        {
            this.connection = connection;
        }

        public int OpenChannels => Volatile.Read(ref openChannels);

        public ConsumerMessage Request(string correlationId, Action<RabbitMqChannel> publish, TimeSpan timeout)
        {
            return Request(correlationId, publish, () => timeout);
        }

        public ConsumerMessage Request(string correlationId, Action<RabbitMqChannel> publish, Func<TimeSpan> remaining)
        {
            // Each request gets its own channel for its whole life; the finally block always gives
            // it back, broken or not.
            var channel = Take();
            try
            {
                return channel.Request(correlationId, publish, remaining);
            }
            finally
            {
                Return(channel);
            }
        }

        private RabbitMqDirectReplyChannel Take()
        {
            if (Volatile.Read(ref disposed) != 0)
            {
                throw new ObjectDisposedException(nameof(RabbitMqDirectReplyChannelPool));
            }
            while (TryPopIdle(out var idleChannel))
            {
                if (idleChannel.IsUsable)
                {
                    return idleChannel;
                }
                // Unusable idle channels are disposed here so Take keeps looking rather than
                // handing out a dead one.
                Release(idleChannel);
            }
            var channel = new RabbitMqDirectReplyChannel(connection);
            // Counted only after the constructor succeeds; a failed subscription does not raise
            // the count.
            var open = Interlocked.Increment(ref openChannels);
            if (open > ChannelWarnThreshold)
            {
                Log.Warn($"RabbitMQ: {open} Direct Reply-To channels are open on the connection, more than {ChannelWarnThreshold}.");
            }
            return channel;
        }

        private void Return(RabbitMqDirectReplyChannel channel)
        {
            if (Volatile.Read(ref disposed) != 0 || !channel.IsUsable)
            {
                Release(channel);
                return;
            }
            // Reserve a slot first, and give it back if over the cap: with 4 idle channels a fifth
            // return is disposed, not kept.
            if (Interlocked.Increment(ref idleCount) > MaxIdleChannels)
            {
                Interlocked.Decrement(ref idleCount);
                Release(channel);
                return;
            }
            idle.Push(channel);
            // Disposing during the push leaks an open channel with a subscribed consumer nobody will find anymore.
            if (Volatile.Read(ref disposed) != 0)
            {
                ReleaseIdle();
            }
        }

        private bool TryPopIdle(out RabbitMqDirectReplyChannel channel)
        {
            if (!idle.TryPop(out channel))
            {
                return false;
            }
            Interlocked.Decrement(ref idleCount);
            return true;
        }

        public void ReleaseIdle()
        {
            while (TryPopIdle(out var channel))
            {
                Release(channel);
            }
        }

        private void Release(RabbitMqDirectReplyChannel channel)
        {
            // Every released channel lowers the open count, whether it came from Take or from the
            // idle stack.
            Interlocked.Decrement(ref openChannels);
            try
            {
                channel.Dispose();
            }
            catch (Exception e)
            {
                Log.Warn("Failed to release a Direct Reply-To channel.", e);
            }
        }

        public void Dispose()
        {
            // The pool owns the Direct Reply-To channels of its connection.
            if (Interlocked.Exchange(ref disposed, 1) != 0)
            {
                return;
            }
            ReleaseIdle();
        }
    }

    /// <summary>
    /// The client cannot subscribe to the Direct Reply-To pseudoqueue: access to it is refused or it is not found.
    /// </summary>
    internal sealed class RabbitMqDirectReplyUnavailableException : Exception
    {
        public RabbitMqDirectReplyUnavailableException(Exception innerException)
            : base($"RabbitMQ: cannot subscribe to {RabbitMqConsts.DirectReplyTo}: {innerException.Message}", innerException)
        {
        }
    }
}
