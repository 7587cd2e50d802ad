/*
 * Company-linked Guid entity that also exposes an AuditableEntityId Guid.
 */
using System;

namespace jalneLio.Common.Domain.BO.DB
{
	public interface ISpecificAuditableEntity : ICompanyIdLinkedEntity, IEntity
	{
		Guid AuditableEntityId { get; }
	}
}
