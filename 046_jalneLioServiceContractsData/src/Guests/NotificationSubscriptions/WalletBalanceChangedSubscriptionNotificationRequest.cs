/*
 * Notification of a wallet balance change carrying a sum, a balance, the wallet id and an optional
 * order id on top of the base data.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions
{
    [DataContract]
    public class WalletBalanceChangedSubscriptionNotificationRequest : GuestChangedSubscriptionNotificationRequest
    {
        /// <summary>
        /// Parameterless constructor for deserialization; it calls the base parameterless
        /// constructor, so the base Id stays Guid.Empty.
        /// </summary>
        public WalletBalanceChangedSubscriptionNotificationRequest()
        {
        }

		public WalletBalanceChangedSubscriptionNotificationRequest (
			Guid organizationId,
			Guid? uocId,
			GuestSubscriptionTypes notificationType,
			Guid customerId,
			string transactionType,
			string subscriptionPassword,
			string changedOn,
			string url,
			string batchUrl,
			SenderType targetSenderType,
			decimal sum,
			decimal balance,
			Guid? orderId,
			Guid walletId
		) : base(
			organizationId: organizationId,
			uocId: uocId,
			notificationType: notificationType,
			customerId: customerId,
			transactionType: transactionType,
			subscriptionPassword: subscriptionPassword,
			changedOn: changedOn,
			url: url,
			batchUrl: batchUrl,
			targetSenderType: targetSenderType)
		{
			// Sum and Balance are stored independently; nothing here checks that one follows from
			// the other.
			Sum = sum;
			Balance = balance;
			// OrderId is nullable and may be absent, while WalletId is a value type and always
			// holds a Guid.
			OrderId = orderId;
			WalletId = walletId;
		}

        [DataMember]
        [JsonProperty("sum")]
        public decimal Sum { get; set; }

        [DataMember]
        [JsonProperty("balance")]
        public decimal Balance { get; set; }

        [DataMember]
        [JsonProperty("orderId")]
        public Guid? OrderId { get; set; }

        [DataMember]
        [JsonProperty("walletId")]
        public Guid WalletId { get; set; }
    }
}
