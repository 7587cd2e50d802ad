/*
 * Revision-tracked Guid entity that also exposes an OrganizationNetworkId Guid.
 */
using System;

namespace jalneLio.Common.Domain.BO.DB
{
	public interface IMidaRexEntity : IRevisionEntity, IEntity, IRevision
	{
		Guid OrganizationNetworkId { get; }
	}
}
