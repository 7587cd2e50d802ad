/*
 * Holds a read-only cached snapshot of a MarketingCampaign. The static projection selects thirteen
 * campaign columns plus OrganizationOrNetworkId, which comes from the campaign's Company through
 * the join alias cmp. ApplyJoins adds that join, so it must be applied to a query before
 * Projection is used there. Without it, the string path cmp.OrganizationOrNetworkId names an alias
 * the query does not have. Each selected value lands in a private setter whose name equals its
 * projection alias.
 */
namespace jalneLio.Domain.DALV2
{
	#region Usings

	using System;

	using jalneLio.Common.Domain.BO.DB;
	using jalneLio.Common.Hibernate;
	using jalneLio.Domain.BO;
	using jalneLio.Domain.BO.MarketingCampaign;
	using jalneLio.Domain.DAL;

	using NHibernate.Criterion;
	using NHibernate.Transform;

	#endregion

	public class CachedMarketingCampaign : CachedEntity<MarketingCampaign>, IMarketingCampaign, ICompanyIdLinkedEntity
	{
		#region Static

		public static readonly IProjection Projection;

		/// <summary>
		/// Joins Company under the alias cmp. The lambda only supplies the field's name, since cmp
		/// is never assigned and stays null.
		/// </summary>
		public static void ApplyJoins(NHibernate.IQueryOver<MarketingCampaign, MarketingCampaign> query)
		{
			// ReSharper disable once ExpressionIsAlwaysNull
			query.JoinAlias(x => x.Company, () => cmp);

		}
		#endregion

		#region Static constructors

		static CachedMarketingCampaign()
		{
			// Only the OrganizationOrNetworkId entry uses a string path into the joined alias.
			// Every other entry is a typed lambda on the campaign itself.
			Projection = NHibernateExtensions.CachingProjectionList.Create()
				.Add(Projections.Property<MarketingCampaign>(x => x.Id), "Id")
				.Add(Projections.Property<MarketingCampaign>(x => x.CanHoldMoney), "CanHoldMoney")
				.Add(Projections.Property<MarketingCampaign>(x => x.CompanyId), "CompanyId")
				.Add(Projections.Property<MarketingCampaign>(x => x.CorporateNutritionOrganizationId), "CorporateNutritionOrganizationId")
				.Add(Projections.Property<MarketingCampaign>(x => x.Description), "Description")
				.Add(Projections.Property<MarketingCampaign>(x => x.DescriptionForUsers), "DescriptionForUsers")
				.Add(Projections.Property<MarketingCampaign>(x => x.HoldCampaignId), "HoldCampaignId")
				.Add(Projections.Property<MarketingCampaign>(x => x.BraratroWebPromotionType), "BraratroWebPromotionType")
				.Add(Projections.Property<MarketingCampaign>(x => x.IsActive), "IsActive")
				.Add(Projections.Property<MarketingCampaign>(x => x.Name), "Name")
				.Add(Projections.Property<MarketingCampaign>(x => x.NameForUser), "NameForUser")
				.Add(Projections.Property("cmp.OrganizationOrNetworkId"), "OrganizationOrNetworkId")
				.Add(Projections.Property<MarketingCampaign>(x => x.PeriodFrom), "PeriodFrom")
				.Add(Projections.Property<MarketingCampaign>(x => x.PeriodTo), "PeriodTo");
		}

		#region Static

		/// <summary>
		/// Exists only so expressions can name the join alias. Its name must stay cmp to match the
		/// string path in the projection.
		/// </summary>
		private static readonly Company cmp;

		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Нужен для раннего возврата при получении списка объектов из кэша
		/// </summary>
		protected CachedMarketingCampaign() { }

		#endregion

		#region IMarketingCampaign members

		public bool CanHoldMoney { get; private set; }

		public short CompanyId { get; private set; }

		public Guid CorporateNutritionOrganizationId { get; private set; }

		public string Description { get; private set; }

		public string DescriptionForUsers { get; private set; }

		public Guid? HoldCampaignId { get; private set; }

		/// <summary>
		/// Returns the stored value, or throws NullReferenceException when HoldCampaignId is null.
		/// </summary>
		public Guid HoldCampaignIdOrThrow => this.HoldCampaignId ?? throw new NullReferenceException("HoldCampaignId is null.");

		public BraratroWebPromotionType BraratroWebPromotionType { get; private set; }

		public bool IsActive { get; private set; }

		public string Name { get; private set; }

		public string NameForUser { get; private set; }

		/// <summary>
		/// Filled from the joined company's column, not from the campaign row.
		/// </summary>
		public Guid OrganizationOrNetworkId { get; private set; }

		public DateTime PeriodFrom { get; private set; }

		public DateTime? PeriodTo { get; private set; }

		#endregion
	}
}
