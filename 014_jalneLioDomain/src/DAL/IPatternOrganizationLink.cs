/*
 * Read-only shape of a link between a company, an organization and an organization-or-network id.
 */
using System;

namespace jalneLio.Domain.DAL
{
	public interface IPatternOrganizationLink
	{
		Guid Id { get; }
		short CompanyId { get; }
		Guid OrganizationId { get; }
		Guid OrganizationOrNetworkId { get; }
	}
}
