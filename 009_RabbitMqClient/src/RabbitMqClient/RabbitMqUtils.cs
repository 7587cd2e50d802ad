using System.Collections.Generic;

namespace RabbitMqClient
{
    public static class RabbitMqUtils
    {
        /// <summary>
        /// Arguments of a reply queue that the broker deletes after it has been unused for
        /// <paramref name="expiresMs"/> milliseconds.
        /// </summary>
        public static IDictionary<string, object> ResponseQueueArgs(long expiresMs)
        {
            return new Dictionary<string, object>
            {
                { RabbitMqConsts.XExpires, expiresMs },
            };
        }
    }
}
