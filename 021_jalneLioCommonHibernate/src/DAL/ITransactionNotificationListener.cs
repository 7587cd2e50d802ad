namespace jalneLio.Common.Hibernate.DAL {
	using NHibernate;

    /// <summary>
	/// For listening events from both transacted contexts and sessions used by them.
	/// </summary>
	public interface ITransactionNotificationListener {
		/// <summary>
		/// Called after the named transaction commits or rolls back on the given session.
		/// </summary>
		void AfterCommit(ISession session, string transactionName);
		void AfterRollback(ISession session, string transactionName);
	}
}
