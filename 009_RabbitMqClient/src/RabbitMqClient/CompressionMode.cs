namespace RabbitMqClient
{
    /// <summary>
    /// How a message body is compressed before it is published.
    /// </summary>
    public enum CompressionMode
    {
        None,
        Gzip,
        ZStandard,
    }
}
