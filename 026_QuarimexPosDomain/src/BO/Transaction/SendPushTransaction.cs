/*
 * Confirmed push to a guest. SendPushTransactionUnconfirmed.GetConfirmed builds it and passes its
 * PushEndpointId as the subscription id.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакция отправки PUSH на устройство клиента.
	/// </summary>
	public class SendPushTransaction : Transaction
	{
		protected SendPushTransaction() { }

		public SendPushTransaction(Guest guest, Guid? subscriptionId, string pushText, DateTimeOffset pushDieTime, DateTimeOffset createdOn)
			: base(createdOn)
		{
			Guest = guest;
			SubscriptionId = subscriptionId;
			PushText = pushText;
			PushDieTime = pushDieTime;
		}

		public virtual string PushText
		{
			get;
			protected set;
		}

		/// <summary>
		/// Stored as passed, with no check against createdOn.
		/// </summary>
		public virtual DateTimeOffset PushDieTime
		{
			get;
			protected set;
		}

		public virtual Guid? SubscriptionId
		{
			get;
			protected set;
		}
	}
}
