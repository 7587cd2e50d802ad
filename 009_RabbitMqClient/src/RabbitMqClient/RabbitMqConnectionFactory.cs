using System;
using System.Configuration;
using System.Security.Authentication;
using daldeZa.RabbitMqClient;
using jalneLio.Common;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;

namespace RabbitMqClient
{
    /// <summary>
    /// Opens auto-recovering broker connections with the configured settings. The properties of
    /// the properties provider are sent to the broker as client properties of each connection.
    /// </summary>
    public class RabbitMqConnectionFactory
    {
        /// <summary>
        /// Optional. When it is null, the connections get no extra client properties.
        /// </summary>
        readonly IPropertiesProvider propertiesProvider;

        public RabbitMqConnectionFactory(RabbitMqConnectionSettings settings, IPropertiesProvider propertiesProvider = null)
        {
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.propertiesProvider = propertiesProvider;
        }

        public RabbitMqConnectionSettings Settings { get; }

        /// <summary>
        /// Connects to <paramref name="uri"/>, or to the configured address when it is null.
        /// Consumers of a connection with <paramref name="useAsyncDispatch"/> must be async ones.
        /// </summary>
        public RabbitMqConnection CreateConnection(Uri uri, bool useAsyncDispatch)
        {
            // An explicit uri wins over the configured one. With neither, a configuration error is
            // thrown before any connection attempt.
            uri = uri ?? Settings.Uri ?? throw new ConfigurationErrorsException("RabbitMqURI is not set.");

            // Recovery is always on, and the backoff below works by changing
            // NetworkRecoveryInterval on this factory.
            var factory = new ConnectionFactory
            {
                Uri = uri,
                AutomaticRecoveryEnabled = true,
                TopologyRecoveryEnabled = true,
                RequestedConnectionTimeout = TimeSpan.FromMilliseconds(Settings.ConnectionTimeoutInMs),
                NetworkRecoveryInterval = Settings.NetworkRecoveryInterval,
                UseBackgroundThreadsForIO = Settings.UseBackgroundThreadsForIo,
                DispatchConsumersAsync = useAsyncDispatch,
                MaxMessageSize = Settings.MaxMessageSize,
            };
            // Zero or negative keeps the library's default continuation timeout.
            if (Settings.ContinuationTimeoutInMs > 0)
            {
                factory.ContinuationTimeout = TimeSpan.FromMilliseconds(Settings.ContinuationTimeoutInMs);
            }

            // TLS is on for any protocol but None. The expected server name is the host of the uri
            // actually used, so an explicit uri is checked against its own host.
            if (Settings.SslProtocol != SslProtocols.None)
            {
                factory.Ssl.Enabled = true;
                factory.Ssl.Version = Settings.SslProtocol;
                factory.Ssl.ServerName = uri.Host;
            }

            // A null provider or a null result adds nothing. A property whose key is already set
            // overwrites it.
            var properties = propertiesProvider?.GetProperties();
            if (properties != null)
            {
                foreach (var property in properties)
                {
                    factory.ClientProperties[property.Key] = property.Value;
                }
            }

            IConnection connection;
            try
            {
                // The filtered catch must stay first, or the general one would also take
                // credential failures. Exceptions other than BrokerUnreachableException pass
                // through unchanged.
                connection = factory.CreateConnection();
            }
            catch (BrokerUnreachableException ex) when (ex.InnerException is AuthenticationFailureException)
            {
                throw RabbitMqConnectionException.CreatePermissionRefusal(
                    $"RabbitMQ at {uri.Host}:{factory.Port} refused the credentials: {ex.InnerException.Message}", ex);
            }
            catch (BrokerUnreachableException ex)
            {
                throw new RabbitMqConnectionException($"RabbitMQ at {uri.Host}:{factory.Port} is unreachable: {ex.Message}", ex, true);
            }

            // The backoff is null when there is no recovery interval to grow from.
            return new RabbitMqConnection(connection, Settings.PersistentChannelsQuantity, Settings.OperationsLoggingEnabled,
                useAsyncDispatch, CreateRecoveryBackoff(connection, factory));
        }

        /// <summary>
        /// Grows the interval between recovery attempts up to the configured ceiling; null when
        /// there is no interval to grow from.
        /// </summary>
        RabbitMqRecoveryIntervalBackoff CreateRecoveryBackoff(IConnection connection, ConnectionFactory factory)
        {
            // Zero or negative: recovery keeps the interval exactly as configured.
            if (Settings.NetworkRecoveryInterval <= TimeSpan.Zero)
            {
                return null;
            }

            // Without a configured ceiling the ceiling equals the start interval, so the interval
            // cannot grow: start 5 s, ceiling 0 gives 5 s every time, apart from jitter.
            var maxInterval = Settings.RecoveryBackoffMaxInterval > TimeSpan.Zero
                ? Settings.RecoveryBackoffMaxInterval
                : Settings.NetworkRecoveryInterval;
            var policy = new RabbitMqRecoveryBackoffPolicy(Settings.NetworkRecoveryInterval, maxInterval, Settings.RecoveryBackoffMaxJitter);
            // The backoff sets each new interval on this factory. The lambda keeps the factory
            // alive as long as the backoff lives.
            var backoff = new RabbitMqRecoveryIntervalBackoff(connection, policy, interval => factory.NetworkRecoveryInterval = interval);
            backoff.Subscribe();
            return backoff;
        }
    }
}
