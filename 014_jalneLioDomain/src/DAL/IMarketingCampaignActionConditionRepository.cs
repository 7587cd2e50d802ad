/*
 * Revision-tracked repository of campaign action conditions; one query lists the conditions of a
 * binding, the other lists a company's campaign-worked conditions, with an optional condition id
 * to exclude.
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
	public interface IMarketingCampaignActionConditionRepository : IRevisionRepository<MarketingCampaignActionCondition>
	{
		[NotNull]
		IList<MarketingCampaignActionCondition> GetByBindingId([NotNull] ISession session, Guid bindingId);

		[NotNull]
		IList<MarketingCampaignActionCondition> GetAllWithMarketingCampaignWorkedCondition([NotNull] ISession session, short companyId, Guid? excludeConditionId = null);
	}
}
