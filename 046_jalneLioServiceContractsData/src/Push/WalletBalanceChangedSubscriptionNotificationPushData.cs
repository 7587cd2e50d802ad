/*
 * Push payload reporting a guest wallet balance change: a sum, the balance, an optional order id
 * and the wallet id, on top of the common transaction fields. The constructor forwards the shared
 * values to CommonTransactionPushDataDto, with the subscription type written as its enum name. The
 * body then replaces the random Id the base assigned with the caller's id and stores the wallet
 * fields.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Guests;
using jalneLio.Service.Contracts.Data.Guests.NotificationSubscriptions;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.Push
{
    [DataContract]
    public class WalletBalanceChangedSubscriptionNotificationPushData : CommonTransactionPushDataDto
    {
        /// <summary>
        /// decimal keeps the amount exact in both the JSON and the DataContract output.
        /// </summary>
        [JsonProperty("sum")]
        [DataMember]
        public decimal Sum { get; set; }

        [JsonProperty("balance")]
        [DataMember]
        public decimal Balance { get; set; }

        /// <summary>
        /// Nullable, so a change with no related order serializes orderId as null.
        /// </summary>
        [JsonProperty("orderId")]
        [DataMember]
        public Guid? OrderId { get; set; }

        [JsonProperty("walletId")]
        [DataMember]
        public Guid WalletId { get; set; }

        /// <summary>
        /// Shared values are passed to the base in its own order (notificationType,
        /// transactionType, changedOn, subscriptionPassword), which differs from the order declared
        /// here.
        /// </summary>
        public WalletBalanceChangedSubscriptionNotificationPushData(Guid id,
                                                                    Guid organizationId,
                                                                    Guid? uocId,
                                                                    GuestSubscriptionTypes notificationType,
                                                                    Guid customerId,
                                                                    string transactionType,
                                                                    string subscriptionPassword,
                                                                    string changedOn,
                                                                    string url,
                                                                    SenderType targetSenderType,
                                                                    decimal sum,
                                                                    decimal balance,
                                                                    Guid? orderId,
                                                                    Guid walletId) : base(organizationId,
                                                                                          uocId,
                                                                                          customerId,
                                                                                          notificationType.ToString(),
                                                                                          transactionType,
                                                                                          changedOn,
                                                                                          subscriptionPassword)
        {
            // Set after the base constructor, overriding the Guid.NewGuid value it stored.
            Id = id;

            Sum = sum;
            Balance = balance;
            OrderId = orderId;
            WalletId = walletId;
        }
    }
}
