using System;
using jalneLio.Common.Enums;
using jalneLio.Common.Http;
using NHibernate;

namespace jalneLio.Domain
{
	public enum CreateOrUpdateGuestResultMode
	{
		/// <summary>
		/// Returns exact results from API requests, no any suppositions (obsolete)
		/// </summary>
		Default = 0,
		/// <summary>
		/// Flushes changes in Session.
		/// </summary>
		FlushBeforeGet,
		/// <summary>
		/// Do not get GuestWithCategoryMasks and returns null instead
		/// </summary>
		DoNotGetUseCreated
	}

	/// <summary>
	/// The id may belong to either an organization or a network. Callers must not assume which.
	/// </summary>
	public interface IOrganizationOrNetworkIdContext
	{
		ISession Session { get; }

		Guid OrganizationOrNetworkId { get; }
	}

	/// <summary>
	/// ToFirst is 0, so a value that was never set means resetting to the first rank.
	/// </summary>
	public enum RankResetMethodType
	{
		ToFirst = 0,
		ToPrevious
	}
}
