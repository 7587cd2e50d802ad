/*
 * Adds a separate end-user text to ApiException and exposes the exception itself through
 * IEndUserException.
 */
using System;
using System.Net;

namespace jalneLio.Common.Exceptions
{
	public class ApiExceptionWithEndUserMessage : ApiException, IEndUserException
	{
		public string EndUserMessage { get; }
		
		public Exception BaseException => this;

		/// <summary>
		/// With no separate text, the internal message doubles as the end-user message.
		/// </summary>
		public ApiExceptionWithEndUserMessage(string message, HttpStatusCode status) : base(message, status)
		{
			EndUserMessage = message;
		}

		public ApiExceptionWithEndUserMessage(string message, HttpStatusCode status, string endUserMessage) : base(message, status)
		{
			EndUserMessage = endUserMessage;
		}

		/// <summary>
		/// Goes through the protected ApiException constructor so the inner exception is kept.
		/// </summary>
		public ApiExceptionWithEndUserMessage(string message, HttpStatusCode status, string endUserMessage, Exception innerException) : base(message, status, innerException)
		{
			EndUserMessage = endUserMessage;
		}
	}
}
