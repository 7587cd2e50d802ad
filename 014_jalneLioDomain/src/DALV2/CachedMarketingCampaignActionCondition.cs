/*
 * Exposes a read-only, flattened copy of a marketing campaign action condition, shaped like the
 * action snapshot: id, binding key, company, settings text and type name. The static constructor
 * fills the shared Projection once, aliasing each selected MarketingCampaignActionCondition value
 * with the name of the property here that carries it.
 */
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO.MarketingCampaign;
using jalneLio.Domain.DAL;
using NHibernate.Criterion;

namespace jalneLio.Domain.DALV2
{
	public class CachedMarketingCampaignActionCondition : CachedEntity< MarketingCampaignActionCondition >, IMarketingCampaignActionCondition, ICompanyIdLinkedEntity
	{
		static CachedMarketingCampaignActionCondition()
		{
			Projection = NHibernateExtensions.CachingProjectionList.Create()
				.Add( Projections.Property< MarketingCampaignActionCondition >( x => x.Id ), "Id" )
				.Add( Projections.Property< MarketingCampaignActionCondition >( x => x.Binding.Id ), "BindingId" )
				.Add( Projections.Property< MarketingCampaignActionCondition >( x => x.CompanyId ), "CompanyId" )
				.Add( Projections.Property< MarketingCampaignActionCondition >( x => x.Settings), "Settings" )
				.Add( Projections.Property< MarketingCampaignActionCondition >( x => x.TypeName ), "TypeName" );
		}

		protected CachedMarketingCampaignActionCondition()
		{
		}

		/// <summary>
		/// Typed as a nullable Guid to hold the Binding.Id value the projection selects; only the
		/// key is fetched, not the binding itself.
		/// </summary>
		public System.Guid? BindingId
		{
			get; private set;
		}

		public short CompanyId
		{
			get; private set;
		}

		public string Settings
		{
			get; private set;
		}

		public string TypeName
		{
			get; private set;
		}

		public static readonly IProjection Projection;
	}
}
