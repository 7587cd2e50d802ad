using System;
using System.Collections.Generic;
using jalneLio.Common.Logging;

namespace RabbitMqClient.Interfaces
{
    /// <summary>
    /// Sends commands over RabbitMQ: one way, or as a request that waits for its reply.
    /// </summary>
    public interface IRabbitMqSender
    {
        /// <summary>
        /// Sends a request and returns the raw bytes of the reply. The queue, compression, header
        /// and exchange options default here. Reply headers are not returned, and the reply mode is
        /// not selectable.
        /// </summary>
        byte[] RequestCommandAndReceiveResultRaw(
            string queueName, byte[] command, TimeSpan? requestTimeout, long? timeToLive,
            long? responseMessageTimeToLive, string responseQueueName,
            IDictionary<string, object> responseQueueArgs, IRmqLogger logger,
            bool queueDurable = false, bool forceCreateQueue = false,
            bool compressMessage = false, IDictionary<string, object> messageHeaders = null,
            RmqExchangeBinding responseQueueBinding = null, string requestExchangeName = null,
            string legacyResponseCorrelationId = null);

        /// <summary>
        /// Same request as the call above, but every option is explicit, including
        /// checkRequestQueueExistence. The reply headers come back through the out parameter. Only
        /// the legacy correlation id and the reply mode have defaults.
        /// </summary>
        byte[] RequestCommandAndReceiveResultRawWithHeaders(
            string queueName, byte[] command, TimeSpan? requestTimeout, long? timeToLive,
            long? responseMessageTimeToLive, string responseQueueName,
            IDictionary<string, object> responseQueueArgs, IRmqLogger logger,
            bool queueDurable, bool forceCreateQueue, bool compressMessage,
            IDictionary<string, object> messageHeaders, RmqExchangeBinding responseQueueBinding,
            string requestExchangeName, bool checkRequestQueueExistence,
            out IDictionary<string, object> responseHeaders, string legacyResponseCorrelationId = null,
            RmqReplyMode replyMode = RmqReplyMode.NamedQueue);

        /// <summary>
        /// One-way send of a typed command, not raw bytes. It waits for no reply and takes no
        /// request timeout.
        /// </summary>
        void Send<TCommand>(string queueName, TCommand command, long? timeToLive,
            IRmqLogger logger, bool queueDurable = false, bool compressMessage = false,
            string exchangeName = null);
    }
}
