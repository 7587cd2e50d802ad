/*
 * Links one marketing campaign to one wallet by their two ids. Both ids are required in the
 * DataContract form and stored at MessagePack keys 0 and 1.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings {

    [DataContract]
    [MessagePackObject()]
    public class MarketingCampaignToWalletBinding {
        
        [Key(0)]
        [DataMember(Name = "marketingCampaignId", IsRequired = true)]
        public Guid MarketingCampaignId { get; set; }

        [Key(1)]
        [DataMember(Name = "walletId", IsRequired = true)]
        public Guid WalletId { get; set; }


    }
}
