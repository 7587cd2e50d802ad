using NHibernate;

namespace jalneLio.Common.Hibernate.DAL
{
    /// <summary>
    /// Notified after a transaction ends, with separate calls for commit and rollback.
    /// </summary>
    public interface ITransactionNotificationListener
    {
        /// <summary>
        ///     Transaction was commited
        /// </summary>
        /// <param name="session">nhibernate session</param>
        /// <param name="transactionName">transaction name with $ prefix</param>
        void AfterCommit(ISession session, string transactionName);
        /// <summary>
        ///     Transaction was rolled back
        /// </summary>
        /// <param name="session">nhibernate session</param>
        /// <param name="transactionName">transaction name with $ prefix</param>
        void AfterRollback(ISession session, string transactionName);
    }
}
