/*
 * A connection exception for a failed precondition, built with false as the third base argument.
 */
using System;

namespace RabbitMqClient
{
	public class RabbitMqPreconditionFailedException : RabbitMqConnectionException
	{
		public RabbitMqPreconditionFailedException(string message, Exception innerException)
			: base(message, innerException, false)
		{
		}
	}
}
