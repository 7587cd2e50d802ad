using System;
using RabbitMQ.Client;

namespace RabbitMqClient
{
    /// Body и свойства RabbitMQ сообщения, закешированные для повтора публикации после переподключения.
    readonly struct MessageItem
    {
        /// <summary>
        /// Holds everything needed to republish one message; EnqueueTimestamp is a Stopwatch tick
        /// count, not wall-clock time.
        /// </summary>
        public MessageItem(IBasicProperties properties, byte[] body, string xUniqueId, Guid correlationId, long enqueueTimestamp)
        {
            Properties = properties;
            Body = body;
            XUniqueId = xUniqueId;
            CorrelationId = correlationId;
            EnqueueTimestamp = enqueueTimestamp;
        }

        public IBasicProperties Properties { get; }
        public byte[] Body { get; }

        /// Значение заголовка X-Unique-Id сообщения.
        public string XUniqueId { get; }

        /// Идентификатор корреляции сообщения.
        public Guid CorrelationId { get; }

        /// Момент постановки в очередь (Stopwatch.GetTimestamp).
        public long EnqueueTimestamp { get; }
    }
}
