/*
 * Describes one payment option: its id, the largest sum it may cover, its position among the
 * options and the wallets it can draw from.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class AvailablePayment
    {
        public AvailablePayment(Guid id, decimal maxSum, int order, WalletInfo[] walletInfos)
        {
            Id = id;
            MaxSum = maxSum;
            Order = order;
            // Stored without a null check, so WalletInfos can be null.
            WalletInfos = walletInfos;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; private set; }

        [DataMember(Name = "maxSum")]
        public decimal MaxSum { get; private set; }

        [DataMember(Name = "order")]
        public int Order { get; private set; }

        [DataMember(Name = "walletInfos")]
        public WalletInfo[] WalletInfos { get; private set; }
    }
}
