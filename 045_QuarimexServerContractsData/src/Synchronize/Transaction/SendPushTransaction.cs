/*
 * Requests a push message to a guest, optionally through a subscription, with a die time. The
 * guest ids are stored on the Transaction base.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class SendPushTransaction : Transaction
	{
		public SendPushTransaction(Guid id, Guid? mainServerGuestId, Guid? posGuestId, Guid? subscriptionId, string pushText, DateTimeOffset pushDieTime, DateTimeOffset createdOn, Guid? terminalGroupId) 
			: base(id, createdOn, terminalGroupId)
		{
			SubscriptionId = subscriptionId;
			PushText = pushText;
			MainServerGuestId = mainServerGuestId;
			PosGuestId = posGuestId;
			PushDieTime = pushDieTime;
		}

		public SendPushTransaction()
		{
		}

		[DataMember(Name = "SubscriptionId")]
		public Guid? SubscriptionId { get; set; }

		[DataMember(Name = "PushText")]
		public string PushText { get; set; }

		/// <summary>
		/// Protected setter, so after construction only serializers or subclasses change it; the
		/// wire names in this class start with capitals.
		/// </summary>
		[DataMember(Name = "PushDieTime")]
		public DateTimeOffset PushDieTime { get; protected set; }
    }
}
