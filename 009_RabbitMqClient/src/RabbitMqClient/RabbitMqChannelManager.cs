/*
 * Pools channel wrappers for one connection. GetChannel takes an idle channel from the pool, or
 * creates a new one, and counts each case as a hit or a miss. ReleaseChannel puts a healthy
 * channel back into the pool. It disposes the channel instead when the channel is closed or
 * broken, when the manager is disposing, or when the pool already holds maxChannelsQuantity
 * channels. Dispose sets a flag that makes GetChannel throw and disposes only the channels that
 * are idle at that moment.
 */
using System;
using System.Collections.Concurrent;
using daldeZa.RabbitMqClient;
using jalneLio.Common.Logging;

namespace RabbitMqClient
{
    public sealed class RabbitMqChannelManager : IDisposable
    {
        readonly short maxChannelsQuantity;
        const short MaxChannelNumberToNotify = 1500;
        readonly RabbitMqConnection connection;
        readonly bool operationsLoggingEnabled;
        volatile bool isDisposing;
        ILog log;

        ILog Log => log ?? (log = DaldeZaLogManager.GetLogger(RabbitMqConsts.LoggerName, RabbitMqConsts.LoggerArea));

        /// <summary>
        /// Holds idle channels only. A channel handed out by GetChannel is not tracked until it is
        /// released.
        /// </summary>
        readonly ConcurrentBag<RabbitMqChannel> channels = new ConcurrentBag<RabbitMqChannel>();
        readonly object sysObject = new object();

        public RabbitMqChannelManager(RabbitMqConnection connection, bool operationsLoggingEnabled, short maxChannelsQuantity = 500)
        {
            this.maxChannelsQuantity = maxChannelsQuantity;
            this.connection = connection;
            this.operationsLoggingEnabled = operationsLoggingEnabled;
        }

        /// Получает свободный канал. При отсутствии его в пуле создает новый.
        public RabbitMqChannel GetChannel(bool getFromPool = true)
        {
            if (isDisposing)
            {
                throw GetIsDisposingException();
            }

            // When getFromPool is false, the pool is not consulted and a new channel is always
            // created. The bag keeps no order, so any idle channel may be returned.
            if (getFromPool && channels.TryTake(out var rabbitMqChannel))
            {
                RabbitMqChannelPoolMetrics.IncrementHit();
                return rabbitMqChannel;
            }

            var channel = connection.Connection.CreateModel();
            // New channels get the manager's logging setting and the channel's default logger.
            rabbitMqChannel = new RabbitMqChannel(connection.Connection, channel, operationsLoggingEnabled);
            RabbitMqChannelPoolMetrics.IncrementMiss();

            if (channel.ChannelNumber >= MaxChannelNumberToNotify)
            {
                Log.Warn($"Got RMQ channel number higher than {MaxChannelNumberToNotify}: {channel.ChannelNumber}.");
            }

            return rabbitMqChannel;
        }

        /// Освобождает выделенный канал. <see langword="true"/> - освобожден. <see langword="false"/> - удалем (отправлен в мусор).
        public bool ReleaseChannel(RabbitMqChannel channel)
        {
            // The count is read once and used for both the limit check and the warning. For
            // example, with the default limit of 500, a release at a count of 450 or more warns
            // (500 * 0.9 = 450), and a release at 500 disposes the channel.
            var count = channels.Count;
            if (isDisposing || channel.IsClosed || channel.IsBroken || count >= maxChannelsQuantity)
            {
                // Only the pool-full case is logged. Closed, broken or late-released channels are
                // disposed silently.
                if (!isDisposing && !channel.IsClosed && !channel.IsBroken && count >= maxChannelsQuantity)
                {
                    Log.Debug($"Channel pool is full ({count}/{maxChannelsQuantity}), the channel is disposed with " +
                              "the connection it belonged to.");
                }

                channel.Dispose();
                return false;
            }

            if (count >= maxChannelsQuantity * 0.9)
            {
                Log.Warn($"Channel pool approaching limit: {count}/{maxChannelsQuantity} ({(double)count / maxChannelsQuantity:P0}).");
            }

            // The history entry is recorded before the channel becomes visible to other takers.
            channel.ChannelReturned();
            channels.Add(channel);

            return true;
        }

        public void Dispose()
        {
            if (isDisposing)
            {
                return;
            }

            // The check is repeated under the lock, so only one caller sets the flag and drains
            // the pool.
            lock (sysObject)
            {
                if (isDisposing)
                {
                    return;
                }

                isDisposing = true;

                // Освобождаются сохраненные каналы, выделенные каналы освобождаются при возврате.
                while (channels.TryTake(out var rabbitMqChannel))
                {
                    rabbitMqChannel.Dispose();
                }
            }
        }

        /// Исключение при обращении к освобождаемому менеджеру каналов.
        static RabbitMqConnectionException GetIsDisposingException()
        {
            // Thrown by GetChannel once Dispose has begun.
            return new RabbitMqConnectionException("Can't operate with channel, RabbitMqChannelManager is disposing.", null, false);
        }
    }
}
