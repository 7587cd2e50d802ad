namespace RabbitMqClient
{
	/// <summary>
	/// Raised when the broker returned a request (basic.return) because no queue is bound to the
	/// exchange under the supplied routing key.
	/// </summary>
	public sealed class RabbitMqMessageReturnedException : RabbitMqConnectionException
	{
		/// <summary>
		/// The reply text appears only in the message; ReplyCode is kept for callers that branch on
		/// it.
		/// </summary>
		public RabbitMqMessageReturnedException(string exchange, string routingKey, int replyCode, string replyText)
			: base("RabbitMQ returned the request: nothing is bound to the exchange '" + exchange + "' under the routing key "
				+ string.Format("'{0}' ({1} {2}).", routingKey, replyCode, replyText), null, false)
		{
			this.Exchange = exchange;
			this.RoutingKey = routingKey;
			this.ReplyCode = replyCode;
		}

		public string Exchange { get; private set; }
		public string RoutingKey { get; private set; }
		public int ReplyCode { get; private set; }
	}
}
