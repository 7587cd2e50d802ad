using System;
using System.Threading;
using daldeZa.RabbitMqClient;
using jalneLio.Common.Logging;

namespace RabbitMqClient
{
    /// <summary>
    /// Holds the process's broker connections: one for consumers with synchronous dispatch (or
    /// async, as configured) and one with async dispatch. A connection is opened on first use and
    /// kept until it is reset; every reset starts a new generation.
    /// </summary>
    public class RabbitMqConnectionContainer : IDisposable
    {
        static readonly ILog Log = DaldeZaLogManager.GetLogger(RabbitMqConsts.LoggerName, RabbitMqConsts.LoggerArea);

        readonly RabbitMqConnectionFactory connectionFactory;
        readonly ICustomRmqUriProvider customRmqUriProvider;
        readonly object syncObject = new object();
        RabbitMqConnection connection;
        RabbitMqConnection asyncConnection;
        long generation;

        public RabbitMqConnectionContainer(RabbitMqConnectionFactory connectionFactory, ICustomRmqUriProvider customRmqUriProvider = null)
        {
            this.connectionFactory = connectionFactory;
            this.customRmqUriProvider = customRmqUriProvider;
        }

        /// <summary>
        /// Raised after the connections were dropped; true when a failure made the caller drop
        /// them.
        /// </summary>
        public event Action<bool> ConnectionResetWithCause;

        public bool UseAsyncDispatch => connectionFactory.Settings.UseAsyncDispatch;

        public int MaxQueueDepth => connectionFactory.Settings.MaxQueueDepth;

        public long Generation => Interlocked.Read(ref generation);

        public RabbitMqConnection Connection => GetConnection(Timeout.InfiniteTimeSpan);

        public RabbitMqConnection AsyncConnection
        {
            get
            {
                lock (syncObject)
                {
                    return asyncConnection ?? (asyncConnection = Open(useAsyncDispatch: true));
                }
            }
        }

        /// <summary>
        /// The connection, opened if there is none; TimeoutException when another thread holds
        /// the container longer than <paramref name="timeout"/>.
        /// </summary>
        public RabbitMqConnection GetConnection(TimeSpan timeout)
        {
            if (!Monitor.TryEnter(syncObject, timeout))
            {
                throw new TimeoutException($"RabbitMQ: the connection was not obtained in {timeout.TotalMilliseconds} ms.");
            }

            try
            {
                return connection ?? (connection = Open(UseAsyncDispatch));
            }
            finally
            {
                Monitor.Exit(syncObject);
            }
        }

        /// True while the connection of <paramref name="connectionGeneration"/> is the current one and open.
        public bool HasOpenConnection(long connectionGeneration)
        {
            lock (syncObject)
            {
                return connectionGeneration == generation && connection?.Connection.IsOpen == true;
            }
        }

        /// <summary>
        /// Drops the connections, so the next use opens new ones (with the address and credentials
        /// in force then); with <paramref name="reconnect"/> the new connection is opened at once.
        /// </summary>
        public void ResetConnection(bool reconnect = false)
        {
            ResetConnectionAndGetGeneration(reconnect);
        }

        /// Resets as <see cref="ResetConnection"/> does and returns the generation it started.
        public long ResetConnectionAndGetGeneration(bool reconnect)
        {
            var newGeneration = Reset(afterFailure: false);
            if (reconnect)
            {
                try
                {
                    _ = Connection;
                }
                catch (Exception ex)
                {
                    Log.Warn("RabbitMQ: reconnection after reset failed: " + ex.Message);
                }
            }

            return newGeneration;
        }

        /// Drops the connections after a failure seen on them.
        public void ResetConnectionAfterFailure()
        {
            Reset(afterFailure: true);
        }

        long Reset(bool afterFailure)
        {
            RabbitMqConnection dropped, droppedAsync;
            long newGeneration;
            lock (syncObject)
            {
                dropped = connection;
                droppedAsync = asyncConnection;
                connection = null;
                asyncConnection = null;
                newGeneration = Interlocked.Increment(ref generation);
            }

            Log.Info($"RabbitMQ connection is reset{(afterFailure ? " after a failure" : string.Empty)}, generation {newGeneration}.");
            dropped?.Dispose();
            droppedAsync?.Dispose();
            ConnectionResetWithCause?.Invoke(afterFailure);
            return newGeneration;
        }

        RabbitMqConnection Open(bool useAsyncDispatch)
        {
            return connectionFactory.CreateConnection(customRmqUriProvider?.TryGetCustomUri(), useAsyncDispatch);
        }

        public void Dispose()
        {
            lock (syncObject)
            {
                connection?.Dispose();
                asyncConnection?.Dispose();
                connection = null;
                asyncConnection = null;
            }
        }
    }
}
