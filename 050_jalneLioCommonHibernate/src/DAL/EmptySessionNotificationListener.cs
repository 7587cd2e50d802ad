/*
 * Base for session notification listeners in which every callback is an empty virtual method, so a
 * subclass overrides only the notifications it needs.
 */
using System;

using NHibernate;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL
{
	public abstract class EmptySessionNotificationListener : ISessionNotificationListener
	{
		public virtual void OnSaveOrUpdate( ISession session, object entity, Guid id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types )
		{ }

		public virtual void OnRevisionSet( object entity, long revision )
		{
		}

		public virtual void OnDelete( ISession session, object entity, Guid id )
		{
		}

		public virtual void OnPostFlush( object[] entities )
		{
		}

		public virtual void AfterTransactionCompletion( ITransaction tx )
		{ }
	}
}
