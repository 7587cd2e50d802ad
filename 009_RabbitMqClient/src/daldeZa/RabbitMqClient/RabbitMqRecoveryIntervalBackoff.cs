namespace daldeZa.RabbitMqClient
{
    using System;

    using jalneLio.Common.Logging;

    using RabbitMQ.Client;
    using RabbitMQ.Client.Events;

    /// <summary>
    /// Applies back-off to the RabbitMQ automatic connection recovery interval.
    /// The back-off is reset as soon as the recovery attempt finishes successfully.
    /// </summary>
    internal sealed class RabbitMqRecoveryIntervalBackoff : IDisposable
    {
        private static ILog log;

        private readonly IConnection connection;

        private readonly RabbitMqRecoveryBackoffPolicy policy;

        private readonly Action<TimeSpan> applyInterval;

        private bool isSubscribed;

        private bool isDisposed;

        /// <summary>
        /// The lazy fill is not locked, so two threads may both create a logger; the last
        /// assignment wins.
        /// </summary>
        private static ILog Log => log ?? (log = DaldeZaLogManager.GetLogger(typeof(RabbitMqRecoveryIntervalBackoff), "RabbitMQ"));

        /// <summary>
        /// Initializes a new instance of the <see cref="RabbitMqRecoveryIntervalBackoff"/> class.
        /// </summary>
        /// <param name="connection">The RabbitMQ connection being recovered.</param>
        /// <param name="policy">The back-off policy.</param>
        /// <param name="applyInterval">The delegate which sets the recovery attempt interval.</param>
        public RabbitMqRecoveryIntervalBackoff(IConnection connection, RabbitMqRecoveryBackoffPolicy policy, Action<TimeSpan> applyInterval)
        {
            this.connection = connection ?? throw new ArgumentNullException(nameof(connection));
            this.policy = policy ?? throw new ArgumentNullException(nameof(policy));
            this.applyInterval = applyInterval ?? throw new ArgumentNullException(nameof(applyInterval));
        }

        /// <summary>
        /// Subscribes to the connection recovery events when the back-off is enabled.
        /// </summary>
        /// <returns>A value indicating whether the RabbitMQ automatic connection recovery interval was successfully back-off controlled.</returns>
        public bool Subscribe()
        {
            // When the policy is disabled, nothing is subscribed and the interval is left as it
            // is, so the fixed recovery interval stays in force.
            if (!this.policy.IsEnabled)
            {
                return false;
            }

            // Only auto-recovering connections raise the recovery events; any other connection
            // gets no back-off.
            if (!(this.connection is IAutorecoveringConnection autorecoveringConnection))
            {
                return false;
            }

            autorecoveringConnection.ConnectionRecoveryError += this.OnRecoveryFailed;
            autorecoveringConnection.RecoverySucceeded += this.OnRecoverySucceeded;

            // The flag is set before the interval is applied so Dispose still detaches the
            // handlers if applyInterval throws.
            this.isSubscribed = true;
            // Starts from the standard interval, because growth only begins after the first failed
            // recovery.
            this.applyInterval(this.policy.InitialInterval);
            return true;
        }

        /// <summary>
        /// Unsubscribes from the RabbitMQ connection events.
        /// </summary>
        public void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;
            // Handlers are removed only if Subscribe actually attached them; repeated Dispose
            // calls return early above.
            if (this.isSubscribed && this.connection is IAutorecoveringConnection autorecoveringConnection)
            {
                autorecoveringConnection.ConnectionRecoveryError -= this.OnRecoveryFailed;
                autorecoveringConnection.RecoverySucceeded -= this.OnRecoverySucceeded;
            }

            this.isSubscribed = false;
        }

        private void OnRecoveryFailed(object sender, ConnectionRecoveryErrorEventArgs args)
        {
            // Each failed attempt counts toward growing the delay; the result is applied before
            // the next retry is scheduled.
            var nextInterval = this.policy.GetNextInterval();
            this.applyInterval(nextInterval);

            Log.Debug($"RabbitMQ connection is being restored, the next attempt is in {nextInterval.TotalSeconds:0.###} s.");
        }

        private void OnRecoverySucceeded(object sender, EventArgs args)
        {
            // The counter is reset before the interval is restored, so the next outage starts
            // growing from the initial interval again.
            this.policy.Reset();
            this.applyInterval(this.policy.InitialInterval);

            Log.Info($"RabbitMQ connection was restored, the attempts are back to every {this.policy.InitialInterval.TotalSeconds:0.###} s.");
        }
    }
}
