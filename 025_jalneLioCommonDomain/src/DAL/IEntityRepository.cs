/*
 * Repository contract that reports the entity Type it handles.
 */
using System;

namespace jalneLio.Common.Domain.DAL
{
	public interface IEntityRepository
	{
		Type GetEntityType();
	}
}
