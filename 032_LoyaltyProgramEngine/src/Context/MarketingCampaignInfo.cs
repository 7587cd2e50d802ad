/*
 * Describes a marketing campaign whose identity is its Id. Equals, GetHashCode and the == and !=
 * operators compare only Id, so two instances with the same Id but different names are equal.
 * IsActiveForDate combines the campaign's own flag and period with its program's activity.
 */
using System;
using Brarovo.Framework.Common.Helpers;

namespace LoyaltyProgramEngine
{
	[System.Diagnostics.DebuggerDisplay("{Name} ({Id})")]
	public sealed class MarketingCampaignInfo
	{
		private readonly bool isActive;
		private readonly DateTime campaignPeriodFrom;
		private readonly DateTime? campaignPeriodTo;
		private string toString;

		public MarketingCampaignInfo(Guid id, bool isActive, string name,
			string nameForUser, DateTime campaignPeriodFrom, DateTime? campaignPeriodTo,
			ProgramInfo program, Guid? walletId, bool canHoldMoney, Guid? holdCampaignId, Guid? baseCampaignId = null)
		{
			Id = id;
			this.isActive = isActive;
			Name = name;
			NameForUser = nameForUser;
			this.campaignPeriodFrom = campaignPeriodFrom;
			this.campaignPeriodTo = campaignPeriodTo;
			Program = program;
			WalletId = walletId;
			CanHoldMoney = canHoldMoney;
			HoldCampaignId = holdCampaignId;
			BaseCampaignId = baseCampaignId;
		}

		public Guid Id { get; }

		public string Name { get; }

		public string NameForUser { get; }

		public ProgramInfo Program { get; }

		public Guid? WalletId { get; }

		public bool CanHoldMoney { get; }

		public Guid? HoldCampaignId { get; }

		public Guid? BaseCampaignId { get; }

		public override bool Equals(object obj)
		{
			var other = obj as MarketingCampaignInfo;
			return other != null && other.Id == Id;
		}

		public override int GetHashCode() => Id.GetHashCode();

		public static bool operator ==(MarketingCampaignInfo mc1, MarketingCampaignInfo mc2)
		{
			// A null left operand yields true only when the right operand is also null; otherwise
			// Equals returns false for a null right operand.
			return mc1?.Equals(mc2) ?? ReferenceEquals(mc2, null);
		}

		public static bool operator !=(MarketingCampaignInfo mc1, MarketingCampaignInfo mc2)
		{
			return !(mc1 == mc2);
		}

		/// <summary>
		/// Built on the first call and then cached, which is sound because Name and Id never
		/// change.
		/// </summary>
		public override string ToString() => toString ?? (toString = $"{Name} [{Id}]");

		public bool IsActiveForDate(DateTime date)
		{
			// The period start is cut to its date, so a start of 15:00 is compared as midnight of
			// that day; a null Program leaves the result to the campaign's own flag and period.
			if (isActive && date.IsDateInPeriod(campaignPeriodFrom.Date, campaignPeriodTo))
			{
				return Program == null || Program.IsActiveForDate(date);
			}

			return false;
		}
	}
}
