/*
 * Carries a push notification that a guest's wallet balance changed. It adds the sum, the
 * resulting balance, the wallet id and optional order, delivery and terminal group details to the
 * common transaction data built by the base constructor. The nullable properties hold null when
 * the caller passes none.
 */
using System;
using JetBrains.Annotations;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data.Guests;
using SenderType = jalneLio.Common.Enums.SenderType;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Push
{
    #pragma warning disable CS1591
    [UsedImplicitly]
    [DataContract]
    public class WalletBalanceChangedSubscriptionNotificationPushData : CommonTransactionPushDataDto
    {
        /// <summary>
        /// Sum and Balance are decimals, which hold money amounts without binary floating-point
        /// rounding.
        /// </summary>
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
        [JsonProperty("orderNumber")]
        public int? OrderNumber { get; set; }

        [DataMember]
        [JsonProperty("isDelivery")]
        public bool? IsDelivery { get; set; }

        [DataMember]
        [JsonProperty("terminalGroupId")]
        public Guid? TerminalGroupId { get; set; }

        [DataMember]
        [JsonProperty("walletId")]
        public Guid WalletId { get; set; }

        /// <summary>
        /// The notification type is passed to the base as its enum name string. Id is assigned in
        /// the body because the base constructor does not take it.
        /// </summary>
        public WalletBalanceChangedSubscriptionNotificationPushData(Guid id, Guid organizationId,
            Guid? uocId, GuestSubscriptionNotificationTypes notificationType, 
            Guid customerId, string transactionType, string subscriptionPassword,
            string changedOn, string url, SenderType targetSenderType,
            decimal sum, decimal balance, Guid? orderId,
            int? orderNumber, bool? isDelivery, Guid? terminalGroupId, Guid walletId)
            : base(organizationId, uocId, customerId, notificationType.ToString(), transactionType, changedOn, subscriptionPassword)
        {
            Id = id;
            Sum = sum;
            Balance = balance;
            OrderId = orderId;
            OrderNumber = orderNumber;
            IsDelivery = isDelivery;
            TerminalGroupId = terminalGroupId;
            WalletId = walletId;
        }
    }
    #pragma warning restore CS1591
}
