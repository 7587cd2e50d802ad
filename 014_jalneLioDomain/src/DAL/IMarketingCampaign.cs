/*
 * Read-only shape of a marketing campaign record linked to a company id, carrying its identity,
 * names and descriptions, active flag, validity period and an optional reference to a hold
 * campaign.
 */
using JetBrains.Annotations;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.MarketingCampaign;

using MarketingCampaign = jalneLio.Domain.BO.MarketingCampaign.MarketingCampaign;

namespace jalneLio.Domain.DAL
{
	public interface IMarketingCampaign : ICompanyIdLinkedEntity
	{
		[NotNull]
		System.Guid Id { get; }

		bool CanHoldMoney { get; }

		System.Guid CorporateNutritionOrganizationId { get; }

		[CanBeNull]
		string Description { get; }

		[CanBeNull]
		string DescriptionForUsers { get; }

		/// <summary>
		/// Nullable, so a campaign need not reference a hold campaign; HoldCampaignIdOrThrow
		/// exposes the same link as a non-nullable Guid.
		/// </summary>
		[CanBeNull]
		System.Guid? HoldCampaignId { get; }

		[NotNull]
		System.Guid HoldCampaignIdOrThrow { get; }

		/// <summary>
		/// Тип промоушена в braratroWeb
		/// </summary>
		BraratroWebPromotionType BraratroWebPromotionType { get; }

		bool IsActive { get; }

		[NotNull]
		string Name { get; }

		[CanBeNull]
		string NameForUser { get; }

		System.Guid OrganizationOrNetworkId { get; }

		/// <summary>
		/// DateTime is a value type, so the period start is always present, while PeriodTo may be
		/// null.
		/// </summary>
		[NotNull]
		System.DateTime PeriodFrom { get; }

		[CanBeNull]
		System.DateTime? PeriodTo { get; }
	}
}
