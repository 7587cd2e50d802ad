/*
 * Pairs a wallet and a marketing campaign with the sum to refill; GetRefillSumResponse carries an
 * array of these.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "bonusProgramResult")]
    public class BonusProgramResult
    {
        [DataMember(Name = "walletId")]
        public Guid WalletId { get; set; }

        [DataMember(Name = "marketingCampaignId")]
        public Guid MarketingCampaignId { get; set; }

        [DataMember(Name = "refillSum")]
        public decimal RefillSum { get; set; }
    }
}
