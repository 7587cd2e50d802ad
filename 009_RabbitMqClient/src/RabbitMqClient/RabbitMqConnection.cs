/*
 * Owns one RabbitMQ connection and hands out channels through its RabbitMqChannelManager. It also
 * hands out reusable wrappers and a lazily created Direct Reply-To channel pool. Every successful
 * channel or wrapper creation reports the connection as healthy to the state logger. Once Dispose
 * starts, creating channels or reading the reply pool throws InvalidOperationException. Dispose
 * runs once and tears down in this order: recovery backoff, state logger, reply pool, connection
 * close, pooled channels, then the connection object. A failure in any step is logged and the next
 * step still runs.
 */
using System;
using System.Text;
using System.Threading;
using daldeZa.RabbitMqClient;
using jalneLio.Common.Logging;
using RabbitMQ.Client;

namespace RabbitMqClient
{
    public sealed class RabbitMqConnection : IDisposable
    {
        readonly RabbitMqChannelManager channelManager;
        /// <summary>
        /// Null until DirectReplyChannels is first read. Dispose sets it back to null.
        /// </summary>
        RabbitMqDirectReplyChannelPool directReplyChannels;

        /// Direct Reply-To недоступен на этом соединении.
        volatile bool directReplyUnavailable;

        static readonly ILog Log = DaldeZaLogManager.GetLogger(RabbitMqConsts.LoggerName, RabbitMqConsts.LoggerArea);

        /// <summary>
        /// May be null. This class only disposes it.
        /// </summary>
        readonly RabbitMqRecoveryIntervalBackoff recoveryBackoff;
        readonly RabbitMqConnectionStateLogger stateLogger;
        /// <summary>
        /// 0 or 1, swapped atomically in Dispose. isDisposing is the flag that the creation paths
        /// read.
        /// </summary>
        int disposed;

        volatile bool isDisposing;

        internal RabbitMqConnection(IConnection connection, short persistentChannelsQuantity, bool operationsLoggingEnabled, bool useAsyncDispatch = false, RabbitMqRecoveryIntervalBackoff recoveryBackoff = null)
        {
            Connection = connection;
            UseAsyncDispatch = useAsyncDispatch;
            this.recoveryBackoff = recoveryBackoff;
            channelManager = new RabbitMqChannelManager(this, operationsLoggingEnabled, persistentChannelsQuantity);
            RabbitMqLifecycleMetrics.ConnectionOpened();
            stateLogger = new RabbitMqConnectionStateLogger(Log);
            stateLogger.Subscribe(connection);
        }

        public IConnection Connection { get; }

        internal bool UseAsyncDispatch { get; }

        /// Создаёт RMQ-канал.
        /// Канал потребителя (isConsumer) и временный канал (recoverOnShutdownIfNecessary: false) всегда новые, не из пула.
        public RabbitMqChannel CreateChannel(bool getFromPool = true, bool isConsumer = false, bool recoverOnShutdownIfNecessary = true)
        {
            if (isDisposing)
            {
                throw new InvalidOperationException("Connection is being disposed, can't create channel");
            }

            // The pool is used only when all three flags allow it. For example, isConsumer set to
            // true or recoverOnShutdownIfNecessary set to false forces a new channel even when
            // getFromPool is true.
            var channel = channelManager.GetChannel(getFromPool && !isConsumer && recoverOnShutdownIfNecessary);

            // Успешное выделение канала — признак исправности соединения.
            stateLogger.ReportHealthy();

            return channel;
        }

        /// Создаёт обёртку над пулом рмки-каналов.
        public ReusableRabbitMqChannelWrapper CreateReusableChannel()
        {
            if (isDisposing)
            {
                throw new InvalidOperationException("Connection is being disposed, can't create channel");
            }

            // The wrapper receives the channel manager itself, not a channel.
            var wrapper = new ReusableRabbitMqChannelWrapper(channelManager);

            stateLogger.ReportHealthy();

            return wrapper;
        }

        /// Пул каналов Direct Reply-To: создаётся при первом запросе.
        internal RabbitMqDirectReplyChannelPool DirectReplyChannels
        {
            get
            {
                if (isDisposing)
                {
                    throw new InvalidOperationException("Connection is being disposed, can't use Direct Reply-To channels");
                }

                // EnsureInitialized may run the factory on several threads at once, but only one
                // pool is stored and returned to every caller.
                var pool = LazyInitializer.EnsureInitialized(ref directReplyChannels, () => new RabbitMqDirectReplyChannelPool(this));

                // Если соединение начали освобождать во время создания пула, пул освобождается сразу.
                if (isDisposing)
                {
                    pool.Dispose();
                    throw new InvalidOperationException("Connection is being disposed, can't use Direct Reply-To channels");
                }

                return pool;
            }
        }

        internal bool IsDirectReplyUnavailable => directReplyUnavailable;

        /// Освобождает простаивающие каналы Direct Reply-To.
        internal void ReleaseIdleDirectReplyChannels() => Volatile.Read(ref directReplyChannels)?.ReleaseIdle();

        /// <summary>
        /// Set once and never cleared on this connection. Read through IsDirectReplyUnavailable.
        /// </summary>
        internal void MarkDirectReplyUnavailable() => directReplyUnavailable = true;

        public string GetVersion()
        {
            try
            {
                // The server's version property is decoded from bytes as UTF-8. A missing key
                // gives null, and any failure, such as a value that is not a byte array, is logged
                // and also gives null.
                return Connection.ServerProperties.TryGetValue("version", out object version)
                    ? Encoding.UTF8.GetString((byte[])version)
                    : null;
            }
            catch (Exception ex)
            {
                Log.Error("Error while getting RabbitMQ version.", ex);
                return null;
            }
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref disposed, 1) != 0)
            {
                return;
            }

            // Set before any teardown, so concurrent CreateChannel, CreateReusableChannel and
            // DirectReplyChannels calls start failing.
            isDisposing = true;
            RabbitMqLifecycleMetrics.ConnectionClosed();
            Log.Debug("Disposing RabbitMQ connection.");

            try
            {
                recoveryBackoff?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Warn("Exception while disposing the recovery backoff: " + ex.Message);
            }

            stateLogger.Unsubscribe();

            try
            {
                // The field is cleared before disposal, so the pool getter cannot hand out this
                // pool afterwards.
                Interlocked.Exchange(ref directReplyChannels, null)?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Warn("Exception while disposing RabbitMQ Direct Reply-To channels: " + ex.Message);
            }

            try
            {
                // Close is attempted only while the connection is open. Pooled channels are
                // disposed after this close.
                if (Connection?.IsOpen ?? false)
                {
                    Connection.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Exception while closing RabbitMQ connection: " + ex.Message);
            }

            try
            {
                channelManager?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Warn("Exception while disposing RabbitMQ channels: " + ex.Message);
            }

            try
            {
                // An IOException is logged at debug level with its full details. Other exceptions
                // are logged as warnings with only their message.
                Connection?.Dispose();
            }
            catch (System.IO.IOException ex)
            {
                Log.Debug($"Exception while disposing RabbitMQ connection: {ex}");
            }
            catch (Exception ex)
            {
                Log.Warn("Exception while disposing RabbitMQ connection: " + ex.Message);
            }

            Log.Info("RabbitMQ connection is disposed.");
        }
    }
}
