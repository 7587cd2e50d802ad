/*
 * Notification payload for a wallet balance change. It adds the wallet, the amount, the resulting
 * balance and optional order and terminal data to the base fields. The notification type and
 * sender type come from the caller.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common.Enums;

using static Loyalty.Common.Notifications.Notifications;

using Newtonsoft.Json;

namespace jalneLio.Domain.Data.Guests.NotificationSubscriptions {

	[DataContract]
	public class WalletBalanceChangedSubscriptionNotificationRequest : GuestChangedSubscriptionNotificationRequest {

		public WalletBalanceChangedSubscriptionNotificationRequest() {

		}
		
		/// <summary>
		/// transactionId is a non-nullable Guid here and is widened to Guid? in the base, so
		/// TransactionId always holds a value for this type.
		/// </summary>
		public WalletBalanceChangedSubscriptionNotificationRequest(
			Guid organizationId,
			Guid? uocId,
			GuestSubscriptionNotificationTypes notificationType,
			Guid customerId,
			string phone,
			Guid walletId,
			string transactionType,
			Guid transactionId,
			string subscriptionPassword,
			DateTimeOffset changedOn,
			string url,
			string batchUrl,
			SenderType targetSenderType,
			decimal sum,
			decimal balance,
			Guid? orderId,
			int? orderNumber,
			bool? isDelivery,
			Guid? terminalGroupId,
			NotificationPriority priority) :

			base(organizationId, uocId, notificationType, customerId, transactionType, transactionId, subscriptionPassword,
				 changedOn, url, batchUrl, targetSenderType, phone, priority) {

			// Sum and Balance are stored as passed. Nothing checks that the balance follows from
			// the sum.
			Sum = sum;
			Balance = balance;
			OrderId = orderId;
			OrderNumber = orderNumber;
			IsDelivery = isDelivery;
			TerminalGroupId = terminalGroupId;
			WalletId = walletId;
		}

		[DataMember, JsonProperty("sum")]
		public decimal Sum { get; set; }

		[DataMember, JsonProperty("balance")]
		public decimal Balance { get; set; }

		[DataMember, JsonProperty("orderId")]
		public Guid? OrderId { get; set; }

		[DataMember, JsonProperty("orderNumber")]
		public int? OrderNumber { get; set; }

		[DataMember, JsonProperty("isDelivery")]
		public bool? IsDelivery { get; set; }

		[DataMember, JsonProperty("terminalGroupId")]
		public Guid? TerminalGroupId { get; set; }
		
		[DataMember, JsonProperty("walletId")]
		public Guid WalletId { get; set; }
	}
}
