/*
 * A persisted SMS send request that links a subscription balance transaction and a guest
 * subscription. The public constructor requires both, and SmsSendRequest.CreateSubscriptionRequest
 * calls it.
 */
using System;
using jalneLio.Domain.BO.Crm;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.BO.Sms
{
	[Serializable]
	public class SmsSendSubscriptionRequest : SmsSendRequest
	{
		#region Properties
		public virtual SubscriptionLegalEntityBalanceTransaction Transaction
		{
			get { return transaction; }
			protected set { transaction = value; }
		}

		public virtual GuestSubscription GuestSubscription
		{
			get { return guestSubscription; }
			protected set { guestSubscription = value; }
		}
		#endregion

		#region Fields
		private GuestSubscription guestSubscription;
		private SubscriptionLegalEntityBalanceTransaction transaction;
		#endregion

		#region .ctor
		protected SmsSendSubscriptionRequest() { }
		/// <summary>
		/// guestSubscription is checked first, so when both arguments are null the exception names
		/// guestSubscription.
		/// </summary>
		public SmsSendSubscriptionRequest(SubscriptionLegalEntityBalanceTransaction transaction, GuestSubscription guestSubscription)
		{
			if(guestSubscription == null)
			{
				throw new ArgumentNullException(nameof(guestSubscription));
			}

			if(transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}

			this.transaction = transaction;
			this.guestSubscription = guestSubscription;
		}
		#endregion
	}
}
