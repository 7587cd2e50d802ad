using System;
using System.Configuration;
using System.Security.Authentication;

namespace daldeZa.RabbitMqClient
{
    /// <summary>
    /// Represents configuration settings for RabbitMq connection.
    /// </summary>
    public class RabbitMqConnectionSettings 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RabbitMqConnectionSettings"/> class.
        /// </summary>
        /// <param name="uriString">The URI string for connection to RabbitMq.</param>
        /// <param name="connectionTimeoutInMs">The timeout for connection attempts in ms.</param>
        /// <param name="networkRecoveryIntervalInMs">The interval between connection recovery attempts in ms.</param>
        /// <param name="useBackgroundThreadsForIo">The boolean flag indicating using background threads for IO.</param>
        /// <param name="continuationTimeoutInMs">The timeout for AMQP0-9-1 protocol continuation in ms.</param>
        /// <param name="persistentChannelsQuantity">The quantity of persistent channels for publishing messages.</param>
        /// <param name="operationsLoggingEnabled">Value indicating whether messages should be logged.</param>
        /// <param name="listenerSelfCheckIntervalInMs">The interval of publishing heartbeat requests in ms.</param>
        /// <param name="cloudApiDefaultTtlInMs">TTL for all messages published from the server side.</param>
        /// <param name="sslProtocol"> Security protocol definition.</param>
        /// <exception cref="ConfigurationErrorsException">
        /// The <paramref name="uriString"/> is not valid.
        /// -or-
        /// The <paramref name="connectionTimeoutInMs"/> is not positive.
        /// -or-
        /// The <paramref name="networkRecoveryIntervalInMs"/> is negative.
        /// -or-
        /// The <paramref name="continuationTimeoutInMs"/> is negative.
        /// -or-
        /// The <paramref name="persistentChannelsQuantity"/> is negative.
        /// </exception>
        public RabbitMqConnectionSettings(string uriString,
                                          int connectionTimeoutInMs,
                                          int networkRecoveryIntervalInMs,
                                          bool useBackgroundThreadsForIo,
                                          int continuationTimeoutInMs,
                                          short persistentChannelsQuantity,
                                          bool operationsLoggingEnabled,
                                          int listenerSelfCheckIntervalInMs = 0,
                                          int cloudApiDefaultTtlInMs = 0,
                                          SslProtocols sslProtocol = SslProtocols.None,
                                          int maxMessageSize = 0,
                                          bool useAsyncDispatch = false,
                                          int maxQueueDepth = 0,
                                          int recoveryBackoffMaxIntervalInMs = 0,
                                          int recoveryBackoffMaxJitterInMs = 0)
        {
            // A null, empty or whitespace URI string is allowed and leaves Uri null; only a
            // non-blank string that is not an absolute URI is rejected.
            Uri uri = null;
            if (!String.IsNullOrWhiteSpace(uriString) && !Uri.TryCreate(uriString, UriKind.Absolute, out uri))
            {
                throw new ConfigurationErrorsException($"RabbitMqURI is not valid in the configuration file (actual {uriString}).");
            }

            // Zero is rejected here, unlike the other intervals, which accept zero.
            if (connectionTimeoutInMs <= 0)
            {
                throw new ConfigurationErrorsException($"RabbitMqConnectionTimeout is not positive in the configuration file (actual {connectionTimeoutInMs}).");
            }

            // Zero is accepted, but a policy built from a zero interval rejects it, since the
            // back-off needs a positive initial interval.
            if (networkRecoveryIntervalInMs < 0)
            {
                throw new ConfigurationErrorsException($"RabbitMqNetworkRecoveryInterval is negative in the configuration file (actual {networkRecoveryIntervalInMs}).");
            }

            if (continuationTimeoutInMs < 0)
            {
                throw new ConfigurationErrorsException($"RabbitMqContinuationTimeout is negative in the configuration file (actual {continuationTimeoutInMs}).");
            }

            if (persistentChannelsQuantity < 0)
            {
                throw new ConfigurationErrorsException($"RabbitMqPersistentChannelsQuantity is negative in the configuration file (actual {persistentChannelsQuantity}).");
            }

            if (listenerSelfCheckIntervalInMs < 0)
            {
                throw new ConfigurationErrorsException($"RabbitMqListenerSelfCheckInterval is negative in the configuration file (actual {listenerSelfCheckIntervalInMs}).");
            }

            if (cloudApiDefaultTtlInMs < 0)
            {
                throw new ConfigurationErrorsException($"RabbitMqCloudApiDefaultTtl is negative in the configuration file (actual {cloudApiDefaultTtlInMs}).");
            }

            // Zero means no limit; any other value must be at least 4096, so 1 to 4095 and
            // negatives are rejected.
            if (maxMessageSize < 0 || (maxMessageSize > 0 && maxMessageSize < 4096))
            {
                throw new ConfigurationErrorsException($"RabbitMqMaxMessageSize must be 0 (unlimited) or at least 4096 bytes (actual {maxMessageSize}).");
            }

            if (recoveryBackoffMaxIntervalInMs < 0)
            {
                throw new ConfigurationErrorsException($"RabbitMqRecoveryBackoffMaxInterval is negative in the configuration file (actual {recoveryBackoffMaxIntervalInMs}).");
            }

            if (recoveryBackoffMaxJitterInMs < 0)
            {
                throw new ConfigurationErrorsException($"RabbitMqRecoveryBackoffMaxJitter is negative in the configuration file (actual {recoveryBackoffMaxJitterInMs}).");
            }

            // A zero ceiling turns the back-off growth off, so this comparison only applies when a
            // ceiling is given. For example, 30000 with a 5000 recovery interval passes, and 3000
            // with 5000 fails.
            if (recoveryBackoffMaxIntervalInMs > 0 && recoveryBackoffMaxIntervalInMs < networkRecoveryIntervalInMs)
            {
                throw new ConfigurationErrorsException(
                    $"RabbitMqRecoveryBackoffMaxInterval ({recoveryBackoffMaxIntervalInMs}) must not be less than RabbitMqNetworkRecoveryInterval ({networkRecoveryIntervalInMs}).");
            }

            this.Uri = uri;
            this.ConnectionTimeoutInMs = connectionTimeoutInMs;
            this.NetworkRecoveryInterval = TimeSpan.FromMilliseconds(networkRecoveryIntervalInMs);
            this.UseBackgroundThreadsForIo = useBackgroundThreadsForIo;
            this.ContinuationTimeoutInMs = continuationTimeoutInMs;
            this.PersistentChannelsQuantity = persistentChannelsQuantity;
            this.OperationsLoggingEnabled = operationsLoggingEnabled;
            this.ListenerSelfCheckIntervalInMs = listenerSelfCheckIntervalInMs;
            this.CloudApiDefaultTtlInMs = cloudApiDefaultTtlInMs;
            this.SslProtocol = sslProtocol;
            // The cast cannot wrap, because negative sizes were rejected above.
            this.MaxMessageSize = (uint)maxMessageSize;
            this.UseAsyncDispatch = useAsyncDispatch;
            this.MaxQueueDepth = maxQueueDepth;
            // A zero ceiling gives TimeSpan.Zero, which the property documents as using
            // NetworkRecoveryInterval for every attempt.
            this.RecoveryBackoffMaxInterval = TimeSpan.FromMilliseconds(recoveryBackoffMaxIntervalInMs);
            this.RecoveryBackoffMaxJitter = TimeSpan.FromMilliseconds(recoveryBackoffMaxJitterInMs);
        }

        /// <summary>
        /// Gets the URI for connection to RabbitMq.
        /// </summary>
        public Uri Uri { get; }

        /// <summary>
        /// Gets the timeout for connection attempts in ms.
        /// </summary>
        public int ConnectionTimeoutInMs { get; }

        /// <summary>
        /// Gets the interval between connection recovery attempts.
        /// </summary>
        public TimeSpan NetworkRecoveryInterval { get; }

        /// <summary>
        /// Gets a value indicating whether background threads should be used for IO.
        /// </summary>
        public bool UseBackgroundThreadsForIo { get; }

        /// <summary>
        /// Gets the timeout for AMQP0-9-1 protocol continuation in ms.
        /// </summary>
        public int ContinuationTimeoutInMs { get; }

        /// <summary>
        /// Gets the quantity of persistent channels for publishing messages.
        /// </summary>
        public short PersistentChannelsQuantity { get; }

        /// <summary>
        /// Gets a value indicating whether messages should be logged.
        /// </summary>
        public bool OperationsLoggingEnabled { get; }

        /// <summary>
        /// Gets the interval of publishing heartbeat requests in ms.
        /// </summary>
        public int ListenerSelfCheckIntervalInMs { get; }

        /// <summary>
        /// Gets the TTL for all messages published from the server side.
        /// </summary>
        public int CloudApiDefaultTtlInMs { get; }

        /// <summary>
        /// Gets the upper-bound interval of the RabbitMq connection recovery.
        /// A value of <see cref="TimeSpan.Zero"/> means that the
        /// <see cref="NetworkRecoveryInterval"/> should be used in all cases.
        /// </summary>
        public TimeSpan RecoveryBackoffMaxInterval { get; }

        /// <summary>
        /// Gets the maximum jitter added to the recovery ceiling interval to
        /// randomize the retries from multiple nodes at the same moment.
        /// </summary>
        public TimeSpan RecoveryBackoffMaxJitter { get; }

        /// <summary>
        /// Gets the security protocol definition.
        /// </summary>
        public SslProtocols SslProtocol { get; }
        
        /// <summary>
        /// Gets the maximum message size in bytes (0 = unlimited).
        /// </summary>
        public uint MaxMessageSize { get; }

        /// <summary>
        /// Gets a value indicating whether asynchronous consumer dispatch is used.
        /// </summary>
        public bool UseAsyncDispatch { get; }

        /// <summary>
        /// Gets the maximum queue depth.
        /// </summary>
        public int MaxQueueDepth { get; }
    }
}
