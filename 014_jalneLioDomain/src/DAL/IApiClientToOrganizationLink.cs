/*
 * Links an API client to an organization by their Guids, with access right flags, the source of
 * their last change and a licence count.
 */
using System;
using jalneLio.Domain.BO.Api;

namespace jalneLio.Domain.DAL
{
	public interface IApiClientToOrganizationLink
	{
		Guid Id { get; }

		ApiAccessRight AccessRight { get; }

		AccessRightChangeSource AccessRightChangeSource { get; }

		Guid ApiClient { get; }

		int AvailableLicenseCount { get; }

		DateTime? LastUpdateDate { get; }

		Guid Organization { get; }
	}
}
