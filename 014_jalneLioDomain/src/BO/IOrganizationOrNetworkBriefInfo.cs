/*
 * Minimal shared view of an organization or network: Guid, short company id and name.
 */
using System;

namespace jalneLio.Domain.BO
{
	public interface IOrganizationOrNetworkBriefInfo
	{
		Guid Id { get; }

		short CompanyId { get; }

		string Name { get; }
	}
}
