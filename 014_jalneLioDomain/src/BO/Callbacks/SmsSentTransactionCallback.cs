/*
 * Holds an SMS callback for a message tied to a transaction. It copies the binding type and the
 * transaction id from the sent event, and stores the difference between the parts actually sent
 * and the parts expected.
 */
using System;
using jalneLio.Domain.BO.Sms;

namespace jalneLio.Domain.BO.Callbacks
{
	public class SmsSentTransactionCallback : SmsSentEventCallback
	{
		#region Properties

		private BindingType bindingType;
		public virtual BindingType BindingType
		{
			get => bindingType;
			protected set => bindingType = value;
		}

		private Guid transactionId;
		public virtual Guid TransactionId
		{
			get => transactionId;
			protected set => transactionId = value;
		}

		private int partCountDifferent;
		public virtual int PartCountDifferent
		{
			get => partCountDifferent;
			protected set => partCountDifferent = value;
		}

		#endregion

		#region Constructors

		public SmsSentTransactionCallback(DateTime sentTime) : base(sentTime)
		{
		}

		/// <summary>
		/// The base constructor copies the shared fields first; BindingType is set before the
		/// transaction id check, and that check throws when the event has no transaction.
		/// </summary>
		public SmsSentTransactionCallback(SmsSentEvent sent, int expectedPartCount, bool sentByCustomProviderConfiguration = false) : base(sent)
		{
			bindingType = sent.BindingType;

			if (sent.TransactionId == null)
				throw new ArgumentNullException("TransactionId is not defined.");

			transactionId = sent.TransactionId.Value;
			// Example: the event reports 3 parts and 2 were expected, so the value is 1. When
			// sentByCustomProviderConfiguration is true the event's count is ignored and the value
			// is -2.
			partCountDifferent = sentByCustomProviderConfiguration ? -expectedPartCount : sent.PartCount - expectedPartCount;
		}

		protected SmsSentTransactionCallback() : base()
		{
		}

		#endregion
	}
}
