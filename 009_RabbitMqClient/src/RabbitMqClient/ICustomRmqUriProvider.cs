using System;

namespace RabbitMqClient
{
    /// <summary>
    /// Gives the broker address to connect to when it is not the configured one.
    /// </summary>
    public interface ICustomRmqUriProvider
    {
        /// The address, or null to use the configured one.
        Uri TryGetCustomUri();
    }
}
