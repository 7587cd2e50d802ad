namespace RabbitMqClient
{
    /// <summary>
    /// Binds a queue to an exchange under a routing key. The exchange is declared together with
    /// the queue only when <see cref="DeclareExchange"/> is set; otherwise it must exist already.
    /// </summary>
    public class RmqExchangeBinding
    {
        public RmqExchangeBinding(string exchangeName, string exchangeType, string routingKey, bool durable, bool declareExchange = false)
        {
            ExchangeName = exchangeName;
            ExchangeType = exchangeType;
            RoutingKey = routingKey;
            Durable = durable;
            DeclareExchange = declareExchange;
        }

        public string ExchangeName { get; }

        public string ExchangeType { get; }

        public string RoutingKey { get; }

        /// Durability of the exchange when it is declared.
        public bool Durable { get; }

        public bool DeclareExchange { get; }
    }
}
