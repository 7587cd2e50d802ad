/*
 * Read-only shape of a campaign action condition: id, optional binding id, settings string and
 * type name, linked to a company id.
 */
using JetBrains.Annotations;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.DAL
{
	public interface IMarketingCampaignActionCondition : ICompanyIdLinkedEntity
	{
		[NotNull]
		System.Guid Id { get; }

		System.Guid? BindingId { get; }

		[NotNull]
		string Settings { get; }

		[NotNull]
		string TypeName { get; }
	}
}
