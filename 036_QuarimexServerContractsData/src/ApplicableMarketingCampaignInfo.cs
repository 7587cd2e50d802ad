/*
 * Data contract pairing a campaign identifier with its wallet infos and an integer order, each
 * under a lowercase wire name.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	
	[DataContract(Name = "applicableMarketingCampaignInfo")]
	public sealed class ApplicableMarketingCampaignInfo
	{
		
		[DataMember(Name = "id")]
		public Guid Id { get; set; }

		
		[DataMember(Name = "walletInfos")]
		public WalletInfo[] WalletInfos { get; set; }

		
		[DataMember(Name = "order")]
		public int Order { get; set; }
	}
}
