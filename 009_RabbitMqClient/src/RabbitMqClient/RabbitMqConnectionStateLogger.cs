using System;
using System.Threading;
using jalneLio.Common.Logging;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace RabbitMqClient
{
    /// <summary>
    /// Logs the state changes of one broker connection: shutdown, blocking, recovery, and the
    /// first healthy use after a failure.
    /// </summary>
    public sealed class RabbitMqConnectionStateLogger
    {
        readonly ILog log;
        IConnection connection;
        /// <summary>
        /// 0 or 1. It is an int because Interlocked and Volatile are used on it.
        /// </summary>
        int unhealthy;

        public RabbitMqConnectionStateLogger(ILog log)
        {
            this.log = log;
        }

        /// <summary>
        /// Holds one connection at a time, and Unsubscribe detaches from the one stored here.
        /// </summary>
        public void Subscribe(IConnection connection)
        {
            this.connection = connection;
            connection.ConnectionShutdown += OnShutdown;
            connection.ConnectionBlocked += OnBlocked;
            connection.ConnectionUnblocked += OnUnblocked;
            if (connection is IAutorecoveringConnection recovering)
            {
                recovering.RecoverySucceeded += OnRecoverySucceeded;
                recovering.ConnectionRecoveryError += OnRecoveryError;
            }
        }

        public void Unsubscribe()
        {
            // Taking the connection and clearing it in one step makes only one of several
            // concurrent or repeated calls detach the handlers.
            var subscribed = Interlocked.Exchange(ref connection, null);
            if (subscribed == null)
            {
                return;
            }

            subscribed.ConnectionShutdown -= OnShutdown;
            subscribed.ConnectionBlocked -= OnBlocked;
            subscribed.ConnectionUnblocked -= OnUnblocked;
            if (subscribed is IAutorecoveringConnection recovering)
            {
                recovering.RecoverySucceeded -= OnRecoverySucceeded;
                recovering.ConnectionRecoveryError -= OnRecoveryError;
            }
        }

        /// Logs once that the connection works again after a failure was logged.
        public void ReportHealthy()
        {
            // Reading and resetting the flag in one step means only one of several concurrent
            // callers logs the recovery. After Unsubscribe the endpoint prints empty, because the
            // connection is null.
            if (Interlocked.Exchange(ref unhealthy, 0) == 1)
            {
                log.Info($"RabbitMQ connection to {connection?.Endpoint} is healthy again.");
            }
        }

        void OnShutdown(object sender, ShutdownEventArgs reason)
        {
            // Shutdown, blocking and a failed recovery set the flag. Only ReportHealthy clears it,
            // so "healthy again" is logged at the first healthy use.
            Volatile.Write(ref unhealthy, 1);
            log.Warn($"RabbitMQ connection to {connection?.Endpoint} was shut down: {reason}.");
        }

        void OnBlocked(object sender, ConnectionBlockedEventArgs args)
        {
            Volatile.Write(ref unhealthy, 1);
            log.Warn($"RabbitMQ connection to {connection?.Endpoint} is blocked by the broker: {args.Reason}.");
        }

        /// <summary>
        /// Does not clear the flag. ReportHealthy does that on the next healthy use.
        /// </summary>
        void OnUnblocked(object sender, EventArgs args)
        {
            log.Info($"RabbitMQ connection to {connection?.Endpoint} is unblocked.");
        }

        /// <summary>
        /// Does not clear the flag, so a recovered connection is still reported as healthy only by
        /// ReportHealthy.
        /// </summary>
        void OnRecoverySucceeded(object sender, EventArgs args)
        {
            log.Info($"RabbitMQ connection to {connection?.Endpoint} was recovered.");
        }

        void OnRecoveryError(object sender, ConnectionRecoveryErrorEventArgs args)
        {
            Volatile.Write(ref unhealthy, 1);
            log.Warn($"RabbitMQ connection to {connection?.Endpoint} failed to recover: {args.Exception?.Message}");
        }
    }
}
