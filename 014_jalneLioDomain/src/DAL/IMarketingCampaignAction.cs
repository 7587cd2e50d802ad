/*
 * Read-only shape of a campaign action linked to a company id, holding its settings as a string
 * plus full and short type names.
 */
using JetBrains.Annotations;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.DAL
{
	public interface IMarketingCampaignAction : ICompanyIdLinkedEntity
	{
		[NotNull]
		System.Guid Id { get; }

		System.Guid? BindingId { get; }

		[NotNull]
		string Settings { get; }

		[NotNull]
		string ShortTypeName { get; }

		[NotNull]
		string TypeName { get; }
	}
}
