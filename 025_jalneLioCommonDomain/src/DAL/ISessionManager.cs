/*
 * Declares the transactional gateway over NHibernate. It exposes the session factory, dialect and
 * connection string and runs native SQL. It runs callbacks in a transaction, in a new transaction,
 * or without commit, in void Run forms and result-returning Call forms, both sync and async.
 * Overloads with a TParameter pass that value to the callback beside the session, so the callback
 * need not capture it.
 */
using System;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;
using NHibernate.Dialect;

namespace jalneLio.Common.Domain.DAL
{
	public interface ISessionManager
	{
		ISessionFactory SessionFactory { get; }

		int ExecuteNativeUpdate(string query, params object[] parameters);
        int ExecuteNativeUpdate(string query, Action<ISQLQuery> action);

		T ExecuteNativeGetUniqueResult<T>(string query, Action<ISQLQuery> action = null);

		void RunTransacted(Action<ISession> action);
        Task RunTransactedAsync(Func<ISession, Task> action);
        Task RunTransactedAsync<TParameter>(Func<ISession, TParameter, Task> action, TParameter p);

        void RunInNewTransaction(Action<ISession> action);
		void RunTransactedWithoutCommit(Action<ISession> action);

		long GetMaxRevision<T>() where T : class, IEntity;
		string ConnectionString { get; }

		TResult CallTransacted<TResult>(Func<ISession, TResult> func);
        Task<TResult> CallTransactedAsync<TResult>(Func<ISession, Task<TResult>> action);
        TResult CallTransacted<TParameter, TResult>(Func<ISession, TParameter, TResult> func, TParameter p);
        Task<TResult> CallTransactedAsync<TParameter, TResult>(Func<ISession, TParameter, Task<TResult>> action, TParameter p);

        TResult CallInNewTransaction<TResult>(Func<ISession, TResult> func);
        TResult CallTransactedWithoutCommit<TResult>(Func<ISession, TResult> func);

        TResult CallInNewTransactionWithoutCommit<TResult>(Func<ISession, TResult> func);
        bool TryGetCurrentSession(out ISession currentSession);
        Dialect Dialect { get; }
	}
}
