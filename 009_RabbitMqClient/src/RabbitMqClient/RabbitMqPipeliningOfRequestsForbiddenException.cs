/*
 * Wraps an inner exception as a NotSupportedException. When no message is given it reuses the
 * inner exception's message, so innerException must be non-null in that case.
 */
using System;

namespace RabbitMqClient
{
	class RabbitMqPipeliningOfRequestsForbiddenException : NotSupportedException
	{
		public RabbitMqPipeliningOfRequestsForbiddenException(string message, Exception innerException)
			: base(message ?? innerException.Message, innerException)
		{
		}

		public RabbitMqPipeliningOfRequestsForbiddenException(Exception innerException)
			: this(null, innerException)
		{
		}
	}
}
