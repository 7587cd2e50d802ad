namespace RabbitMqClient
{
    /// <summary>
    /// Where a request awaits its reply.
    /// </summary>
    public enum RmqReplyMode
    {
        /// On a reply queue declared under the name the caller gives.
        NamedQueue,

        /// On the broker's Direct Reply-To pseudo-queue; falls back to a named queue where the
        /// connection cannot use it.
        DirectReplyTo,
    }
}
