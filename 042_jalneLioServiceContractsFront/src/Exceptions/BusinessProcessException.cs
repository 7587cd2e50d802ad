/*
 * Serializable domain exception for business-process failures. Along with the technical message
 * and the end-user message inherited from DomainException, it holds an optional custom message
 * meant for the cashier. GetCustomFrontMessage returns the custom message when one is set and
 * otherwise falls back to EndUserMessage. ToString returns that same text, so anything that prints
 * the exception through ToString shows the cashier-facing text instead of the type name and stack
 * trace.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using jalneLio.Common.Exceptions;


namespace jalneLio.Service.Contracts.Front.Exceptions {
	[Serializable]
	public class BusinessProcessException : DomainException {
		public BusinessProcessException() {
		}

		[Obsolete("It is better to use BusinessProcessException with endUserMessage.")]
		public BusinessProcessException(string message) : base(message) {
		}

		[Obsolete("It is better to use BusinessProcessException with endUserMessage.")]
		public BusinessProcessException(string messageFormat, params object[] formatArgs) : base(string.Format(messageFormat, formatArgs)) {
		}

		[Obsolete("It is better to use BusinessProcessException with endUserMessage.")]
		public BusinessProcessException(string message, Exception innerException) : base(message, innerException) {
		}

		public BusinessProcessException(string message, string endUserMessage) : base(message, endUserMessage) {
		}

		public BusinessProcessException(string message, string endUserMessage, Exception innerException) : base(message, endUserMessage, innerException) {
		}

		protected BusinessProcessException(SerializationInfo info, StreamingContext context) : base(info, context) {
		}


		/// <summary>
		/// Получает или задает пользовательское сообщение об ошибке.
		/// </summary>
		public virtual string CustomMessage {
			get { return customMessage; }
			set { customMessage = value; }
		}

		/// <summary>
		/// Возвращает пользовательское сообщение об ошибке, понятное для кассира
		/// </summary>
		/// <returns>
		/// Если CustomMessage == null, тогда возвращается EndUserMessage.
		/// </returns>
		public virtual string GetCustomFrontMessage() {
			// An empty custom message is returned as it is; only a null custom message falls back
			// to EndUserMessage.
			return customMessage ?? EndUserMessage;
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
		}

		public override string ToString() {
			return GetCustomFrontMessage();
		}

		private string customMessage;
	}
}
