/*
 * Callbacks for session events: saves and updates with NHibernate's parallel state, property-name
 * and type arrays, deletions, revision assignment, flushed entities and transaction completion.
 */
namespace jalneLio.Common.Hibernate.DAL {
	using NHibernate;
	using NHibernate.Type;

    /// <summary>
	/// For listening events from TransactionalSession's Session.
	/// </summary>
	public interface ISessionNotificationListener {
		void OnSaveOrUpdate(ISession session, object entity, System.Guid id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types);
		void OnRevisionSet(object entity, long revision);
		void OnDelete(ISession session, object entity, System.Guid id);
		void OnPostFlush(object[] entities);
		void AfterTransactionCompletion(ITransaction tx);
	}
}
