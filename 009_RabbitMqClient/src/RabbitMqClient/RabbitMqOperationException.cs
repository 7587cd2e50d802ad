using System;

namespace RabbitMqClient
{
	/// <summary>
	/// Remains a TimeoutException for callers that distinguish delivery timeout from transport failure.
	/// </summary>
	public class RabbitMqOperationException : TimeoutException
	{
		/// <summary>
		/// Catch blocks for TimeoutException also catch this type.
		/// </summary>
		public RabbitMqOperationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
