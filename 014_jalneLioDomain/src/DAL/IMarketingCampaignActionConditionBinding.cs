/*
 * Read-only shape of a binding that groups actions and conditions under one marketing campaign,
 * placed in a section with a priority and a stop-further-execution flag.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.MarketingCampaign;

namespace jalneLio.Domain.DAL
{
	public interface IMarketingCampaignActionConditionBinding : ICompanyIdLinkedEntity
	{
		[NotNull]
		System.Guid Id { get; }

		/// <summary>
		/// Both sequences are annotated not null, so a binding without actions or conditions is
		/// expected to expose an empty sequence.
		/// </summary>
		[NotNull]
		IEnumerable<IMarketingCampaignAction> Actions { get; }

		[NotNull]
		IEnumerable<IMarketingCampaignActionCondition> Conditions { get; }

		[NotNull]
		System.Guid MarketingCampaignId { get; }

		int Priority { [UsedImplicitly] get; }

		[NotNull]
		ActionConditionBindingSection Section { get; }

		bool StopFurtherExecution { [UsedImplicitly] get; }
	}
}
