/*
 * Entity contracts keyed by an id. They are cloneable, have a session creation hook and id
 * generation, and the Guid form adds a clone with a new id.
 */
using System;
using NHibernate;

namespace jalneLio.Common.Domain.BO.DB
{
	public interface IEntity<out T> : IIdEntity<T>, ICloneable
	{
		void OnCreated(ISession session);
		void GenerateIdIfEmpty();
	}

	public interface IEntity : IEntity<Guid>
	{
		IEntity CloneWithNewId();
	}
}
