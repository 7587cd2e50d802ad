/*
 * Revision-tracked repository of campaign actions, fetched per binding id or as action-to-campaign
 * bindings filtered by a collection of type names and a maximum known revision.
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
	public interface IMarketingCampaignActionRepository : IRevisionRepository<MarketingCampaignAction>
	{
		[NotNull]
		IList<ActionToCampaignBinding> GetAllActionToCampaignBindings([NotNull] ISession session, [NotNull] ICollection<string> typeNamesFilter, long maxKnownRevision);

		[NotNull]
		IList<MarketingCampaignAction> GetByBindingId([NotNull] ISession session, Guid bindingId);
	}
}
