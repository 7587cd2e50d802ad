namespace jalneLio.Common.Hibernate.DAL {
	using NHibernate;
	using jalneLio.Common.Domain.DAL;

    /// <summary>
	/// For listening events from transacted context such as TransactionalSession.
	/// </summary>
	public interface ITransactedContextListener {
		/// <summary>
		/// Called on a transacted context before the commit, on rollback, when a session context
		/// starts or ends, and when a session closes.
		/// </summary>
		void OnCommiting(ISession session);
		void OnRollback(ISession session);
		void OnSessionContextStarted(SessionContext sessionContext);
		void OnSessionContextEnded(SessionContext sessionContext);
		void OnSessionClosing(ISession session);
	}
}
