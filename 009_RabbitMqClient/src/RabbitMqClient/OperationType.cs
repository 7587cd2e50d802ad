namespace RabbitMqClient
{
    /// <summary>
    /// Channel operations kept in the operations history.
    /// </summary>
    enum OperationType
    {
        QueueDeclare,
        ExchangeDeclare,
        AssertQueueExists,
        QueueDelete,
        ExchangeDelete,
        QueueBind,
        BasicConsume,
        BasicCancel,
        GetQueueingBasicConsumer,
        BasicAck,
        BasicQos,
        BasicPublish,
        ChannelReturned,
    }
}
