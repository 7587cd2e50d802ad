namespace daldeZa.RabbitMqClient
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a client message read by the <see cref="RabbitMqConsumer"/>.
    /// </summary>
    public class ConsumerMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConsumerMessage"/> class.
        /// </summary>
        /// <param name="body">The message body.</param>
        /// <param name="correlationId">The message correlation id.</param>
        /// <param name="replyTo">The message reply party.</param>
        /// <param name="headers">The message optional headers.</param>
        public ConsumerMessage(byte[] body, string correlationId, string replyTo, IDictionary<string, object> headers = null)
        {
            // The array is kept as given rather than copied, so later changes by the caller are
            // visible through Body.
            this.Body = body;
            this.CorrelationId = correlationId;
            this.ReplyTo = replyTo;
            // Headers stay null when none are passed, so readers must check before looking up a
            // key.
            this.Headers = headers;
        }

        /// <summary>
        /// Gets the message body.
        /// </summary>
        public byte[] Body { get; }

        /// <summary>
        /// Gets the message correlation id.
        /// </summary>
        public string CorrelationId { get; }

        /// <summary>
        /// Gets the message reply party.
        /// </summary>
        /// <value>The message reply party.</value>
        public string ReplyTo { get; }

        /// <summary>
        /// Gets the message headers.
        /// </summary>
        /// <value>The message headers.</value>
        public IDictionary<string, object> Headers { get; }
    }
}
