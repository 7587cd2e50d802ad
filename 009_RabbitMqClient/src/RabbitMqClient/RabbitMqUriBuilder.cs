using System;

namespace RabbitMqClient
{
    /// <summary>
    /// Builds a broker address such as amqp://login:password@host:5672/ from its parts.
    /// </summary>
    public class RabbitMqUriBuilder
    {
        public RabbitMqUriBuilder(string protocol, string host, string login, string password, int port)
        {
            // UriBuilder escapes the credentials, so a password with '@' or ':' stays one part.
            Uri = new UriBuilder(protocol, host, port)
            {
                UserName = Uri.EscapeDataString(login),
                Password = Uri.EscapeDataString(password),
            }.Uri;
        }

        public Uri Uri { get; }
    }
}
