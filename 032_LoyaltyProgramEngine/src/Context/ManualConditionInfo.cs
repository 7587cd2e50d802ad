/*
 * Plain property bag describing a manual condition, its activation state and the campaign it
 * belongs to through MarketingCampaignId.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
	public class ManualConditionInfo
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public bool IsActivated { get; set; }

		public Guid MarketingCampaignId { get; set; }

		public string MarketingCampaignNameShort { get; set; }

		public bool IsDynamicDiscount { get; set; }

		public bool IsApplicableOnCashierScreen { get; set; }
	}
}
