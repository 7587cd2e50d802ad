/*
 * Business-process exception for invalid values, passing a technical message and an end-user
 * message to BusinessProcessException. It adds no serialized state of its own. ArgumentNull builds
 * an instance whose two messages are the same null-argument text.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace jalneLio.Common.Exceptions
{
	/// <summary>
	///Исключение при ошибке валидации значений класса
	/// </summary>
	[Serializable]
	public class ValidationException : BusinessProcessException
	{
		protected ValidationException() { }

		public ValidationException(string message, string endUserMessage):base(message, endUserMessage)
		{}

		public ValidationException(string message, string endUserMessage, Exception innerException) : base(message, endUserMessage, innerException)
		{ }

		protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Only delegates, because this class has no fields of its own to write.
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Returns the exception rather than throwing it; the caller throws.
		/// </summary>
		public static ValidationException ArgumentNull(string paramName)
		{
			var message = $"Value cannot be null. Parameter name: {paramName}";
			// Both messages get the same text. For example, paramName "id" gives "Value cannot be
			// null. Parameter name: id" as both the message and the end-user message.
			return new ValidationException(message, message);
		}
	}
}
