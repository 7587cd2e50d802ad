/*
 * TimeoutException subtype with a single message constructor, so timeout handlers catch it.
 */
using System;

namespace jalneLio.Common.Exceptions
{
    public class RabbitMqTimeoutException : TimeoutException
    {
        public RabbitMqTimeoutException(string message) : base(message)
        {
        }
    }
}
