/*
 * Entity referring to a SpecificLoginInfo only by its Guid.
 */
using System;

namespace jalneLio.Domain.BO
{
	public interface ISpecificLoginInfoLinkedEntity
	{
		Guid SpecificLoginInfoId { get; }
	}
}
