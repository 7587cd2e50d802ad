using System;
using System.Runtime.Serialization;


namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// Requests a push notification with its text, expiry time and an optional subscription id; the
	/// guest ids it sets are inherited from Transaction.
	/// </summary>
	[DataContract]
	public class SendPushTransaction : Transaction
	{
		public SendPushTransaction(Guid id, Guid? mainServerGuestId, Guid? posGuestId, Guid? subscriptionId, string pushText, DateTimeOffset pushDieTime, DateTimeOffset createdOn) : base(id, createdOn)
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

        /// <summary>
        /// The contract names here start with a capital letter, unlike most names in this
        /// hierarchy, so payloads must match the case exactly.
        /// </summary>
        [DataMember(Name = "SubscriptionId")]
        public Guid? SubscriptionId { get; set; }

        [DataMember(Name = "PushText")]
        public string PushText { get; set; }

        [DataMember(Name = "PushDieTime")]
        public DateTimeOffset PushDieTime { get; protected set; }
    }
}
