/*
 * One payment in an order update: the wallet, the sum and the marketing campaign, all three
 * required on the wire.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "paymentRequest")]
	public sealed class PaymentRequest
	{
		[DataMember(Name = "walletId", IsRequired = true)]
		public System.Guid WalletId
		{
			get;
			set;
		}
		
		[DataMember(Name = "sum", IsRequired = true)]
		public decimal Sum
		{
			get;
			set;
		}
		
		[DataMember(Name = "marketingCampaignId", IsRequired = true)]
		public System.Guid MarketingCampaignId
		{
			get;
			set;
		}
	}
}
