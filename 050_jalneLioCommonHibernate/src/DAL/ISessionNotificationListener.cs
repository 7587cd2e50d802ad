/*
 * Callback contract for NHibernate session events: entity saves, updates and deletes with their
 * Guid ids and property state, revision assignment, the batch of entities after a flush, and
 * transaction completion.
 */
using System;
using NHibernate;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL
{
    public interface ISessionNotificationListener
    {
        void OnSaveOrUpdate(ISession session, object entity, Guid id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types);

        void OnRevisionSet(object entity, long revision);

        void OnDelete(ISession session, object entity, Guid id);

        void OnPostFlush(object[] entities);

        void AfterTransactionCompletion(ITransaction tx);
    }
}
