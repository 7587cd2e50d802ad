/*
 * Exposes a read-only, flattened copy of a marketing campaign action row. The static constructor
 * builds one shared projection that selects five MarketingCampaignAction values, each aliased with
 * the name of the matching property here. Every property has a private setter, so outside code can
 * only read them. ShortTypeName is derived from TypeName rather than stored.
 */
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO.MarketingCampaign;
using jalneLio.Domain.DAL;
using NHibernate.Criterion;

namespace jalneLio.Domain.DALV2
{
	public class CachedMarketingCampaignAction : CachedEntity< MarketingCampaignAction >, IMarketingCampaignAction, ICompanyIdLinkedEntity
	{
		static CachedMarketingCampaignAction()
		{
			Projection = NHibernateExtensions.CachingProjectionList.Create()
				.Add( Projections.Property< MarketingCampaignAction >( x => x.Id ), "Id" )
				.Add( Projections.Property< MarketingCampaignAction >( x => x.Binding.Id), "BindingId" )
				.Add( Projections.Property< MarketingCampaignAction >( x => x.CompanyId ), "CompanyId" )
				.Add( Projections.Property< MarketingCampaignAction >( x => x.Settings ), "Settings" )
				.Add( Projections.Property< MarketingCampaignAction >( x => x.TypeName ), "TypeName" );
		}

		protected CachedMarketingCampaignAction()
		{
		}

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

		public string ShortTypeName
		{
			get
			{
				// Recomputed on every read by passing TypeName to the DAL's GetTypeNameShort;
				// nothing is cached, so it always follows TypeName.
				return DAL.DALs.MarketingCampaignAction.GetTypeNameShort( TypeName );
			}
		}

		public string TypeName
		{
			get; private set;
		}

		public static readonly IProjection Projection;
	}
}
