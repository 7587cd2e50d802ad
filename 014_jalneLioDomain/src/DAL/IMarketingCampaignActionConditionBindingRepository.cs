/*
 * Revision-tracked repository of action-condition bindings, queried inside an NHibernate session
 * either by the owning campaign id with an optional section filter, or by a campaign id they
 * depend on with an optional company id.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Service.Contracts.Data;
using NHibernate;
using jalneLio.Domain.BO.MarketingCampaign;

namespace jalneLio.Domain.DAL
{
	public interface IMarketingCampaignActionConditionBindingRepository : IRevisionRepository<MarketingCampaignActionConditionBinding>
	{
		[NotNull]
		IList<MarketingCampaignActionConditionBinding> GetByMarketingCampaignId([NotNull] ISession session, Guid marketingCampaignId, ActionConditionBindingSection? sectionFilter = null);

		[NotNull]
		IList<MarketingCampaignActionConditionBinding> GetBindingsDependentOnCertainCampaign([NotNull] ISession session, Guid marketingCampaignId, short? companyId = null);
	}
}
