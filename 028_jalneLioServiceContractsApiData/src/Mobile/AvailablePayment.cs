/*
 * Describes one wallet a guest can pay from: its id, display name, spending limit, program type
 * and marketing campaign id, all required on the wire. The constructor sets every member, but the
 * setters stay public.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "availablePayment")]
	public sealed class AvailablePayment
	{
		public AvailablePayment(Guid walletId, string walletName, decimal paymentLimit, int programType, Guid marketingCampaignId)
		{
			WalletId = walletId;
			WalletName = walletName;
			PaymentLimit = paymentLimit;
			ProgramType = programType;
			MarketingCampaignId = marketingCampaignId;
		}

		[DataMember(Name = "walletId", IsRequired = true)]
		public Guid WalletId { get; set; }

		[DataMember(Name = "walletName", IsRequired = true)]
		public string WalletName { get; set; }

		[DataMember(Name = "paymentLimit", IsRequired = true)]
		public decimal PaymentLimit { get; set; }

		[DataMember(Name = "programType", IsRequired = true)]
		public int ProgramType { get; set; }

		[DataMember(Name = "marketingCampaignId", IsRequired = true)]
		public Guid MarketingCampaignId { get; set; }

		/// <summary>
		/// Writes only the id, name and limit, and labels the limit as MaxSum rather than
		/// PaymentLimit.
		/// </summary>
		public override string ToString()
		{
			return String.Format("Id: {0}, WalletName: {1}, MaxSum: {2}", WalletId, WalletName, PaymentLimit);
		}
	}
}
