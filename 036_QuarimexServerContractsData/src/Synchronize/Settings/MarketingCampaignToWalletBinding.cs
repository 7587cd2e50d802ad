using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	/// <summary>
	/// Links one marketing campaign to one wallet by their ids; both are required in data-contract
	/// payloads.
	/// </summary>
	[DataContract, MessagePackObject]
	public class MarketingCampaignToWalletBinding
	{
		[Key(0), DataMember(Name = "marketingCampaignId", IsRequired = true)]
		public Guid MarketingCampaignId { get; set; }

		[Key(1), DataMember(Name = "walletId", IsRequired = true)]
		public Guid WalletId { get; set; }
    }
}
