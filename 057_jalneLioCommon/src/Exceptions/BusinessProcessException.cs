/*
 * Defines the domain exception for business-rule failures whose text is meant for end users. Every
 * constructor except the serialization one sets the inherited LogLevel to Warn. ToString returns
 * EndUserMessage instead of the standard exception text. Overloads without an end-user message
 * pass null for it.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using jalneLio.Common.Enums.Attributes;

namespace jalneLio.Common.Exceptions
{
	/// <summary>
	/// Inform the user about it.
	/// </summary>
	[Serializable]
	public class BusinessProcessException : DomainException
	{
		protected BusinessProcessException() 
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}
		
		[Obsolete("It is better to use BusinessProcessException with endUserMessage.")]
		public BusinessProcessException(string message) : base(message) 
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}
		
		[Obsolete("It is better to use BusinessProcessException with endUserMessage.")]
		public BusinessProcessException(string messageFormat, params object[] formatArgs) : base(string.Format(messageFormat, formatArgs)) 
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}
		
		[Obsolete("It is better to use BusinessProcessException with endUserMessage.")]
		public BusinessProcessException(string message, Exception innerException) : base(message, innerException) 
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}

		public BusinessProcessException(string message, string endUserMessage) : base(message, endUserMessage)
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}

		public BusinessProcessException(string message, string endUserMessage, Exception innerException)
			: base(message, endUserMessage, innerException)
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}

		public BusinessProcessException(string message, string endUserMessage, Enum errorCode)
			: base(message, endUserMessage, errorCode)
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}

		public BusinessProcessException(string message, string endUserMessage, Enum errorCode, Exception innerException)
			: base(message, endUserMessage, errorCode, innerException)
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}

		public BusinessProcessException(string message, Enum errorCode, Exception innerException)
			: base(message, null, errorCode, innerException)
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}

		public BusinessProcessException(string message, Enum errorCode) : base(message, null, errorCode)
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}
		
		/// <summary>
		/// Uses the error code's description as the message and passes no end-user text.
		/// </summary>
		public BusinessProcessException(Enum errorCode) : base(errorCode.GetDescription(), null, errorCode)
		{
			LogLevel = ApiExceptionLogLevel.Warn;
		}

		/// <summary>
		/// Unlike the other constructors, this one does not set LogLevel to Warn.
		/// </summary>
		protected BusinessProcessException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Loggers and string conversions that call ToString get the end-user text rather than the
		/// type, message and stack trace.
		/// </summary>
		public override string ToString() => EndUserMessage;
	}
}
