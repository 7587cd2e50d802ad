/*
 * Exposes a read-only, flattened copy of a binding that groups a campaign's actions and
 * conditions. The static constructor selects six MarketingCampaignActionConditionBinding values
 * into the shared Projection, reducing MarketingCampaign to its Id. Actions and Conditions are not
 * stored: on each read they use CompanyId to pick the per-company action or condition DAL and call
 * its GetAllByBindingId with this binding's Id. CompanyId and Id must therefore be set before
 * either is read.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO.MarketingCampaign;
using jalneLio.Domain.DAL;
using NHibernate.Criterion;

namespace jalneLio.Domain.DALV2
{
	public class CachedMarketingCampaignActionConditionBinding : CachedEntity< MarketingCampaignActionConditionBinding >, IMarketingCampaignActionConditionBinding, ICompanyIdLinkedEntity
	{
		static CachedMarketingCampaignActionConditionBinding()
		{
			Projection = NHibernateExtensions.CachingProjectionList.Create()
				.Add( Projections.Property< MarketingCampaignActionConditionBinding >( x => x.Id ), "Id" )
				.Add( Projections.Property< MarketingCampaignActionConditionBinding >( x => x.CompanyId ), "CompanyId" )
				.Add( Projections.Property< MarketingCampaignActionConditionBinding >( x => x.MarketingCampaign.Id ), "MarketingCampaignId" )
				.Add( Projections.Property< MarketingCampaignActionConditionBinding >( x => x.Priority ), "Priority" )
				.Add( Projections.Property< MarketingCampaignActionConditionBinding >( x => x.Section ), "Section" )
				.Add( Projections.Property< MarketingCampaignActionConditionBinding >( x => x.StopFurtherExecution), "StopFurtherExecution" );
		}

		protected CachedMarketingCampaignActionConditionBinding()
		{
		}

		public IEnumerable< IMarketingCampaignAction > Actions
		{
			get 
			{
				// Example: with CompanyId 3 this reads MarketingCampaignActionByCompany[3] and
				// fetches the actions for this Id; every read repeats the lookup.
				return DAL.DALs.MarketingCampaignActionByCompany[ CompanyId ].GetAllByBindingId( Id );
			}
		}
		
		public short CompanyId
		{
			get; private set;
		}

		public IEnumerable< IMarketingCampaignActionCondition > Conditions
		{
			get 
			{
				return DAL.DALs.MarketingCampaignActionConditionByCompany[ CompanyId ].GetAllByBindingId( Id );
			}
		}

		public System.Guid MarketingCampaignId
		{
			get; private set;
		}

		public int Priority
		{
			get; private set;
		}

		public ActionConditionBindingSection Section
		{
			get; private set;
		}

		public bool StopFurtherExecution
		{
			get; private set;
		}

		public static readonly IProjection Projection;
	}
}
