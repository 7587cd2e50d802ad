/*
 * Marks an entity that refers to a login entry by its Guid.
 */
using System;

namespace jalneLio.Domain.BO
{
	public interface ILoginEntryLinkedEntity
	{
		Guid LoginEntryId { get; }
	}
}
