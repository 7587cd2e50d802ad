/*
 * Wraps the inner error in a connection exception with a fixed message and false as the third base
 * argument.
 */
using System;

namespace RabbitMqClient
{
	public class RabbitMqQueueNotFoundException : RabbitMqConnectionException
	{
		public RabbitMqQueueNotFoundException(Exception innerException)
			: base("RabbitMq queue is not found", innerException, false)
		{}
	}
}
