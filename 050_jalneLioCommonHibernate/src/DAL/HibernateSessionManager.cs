/*
 * Gives each thread one shared NHibernate session and one database transaction for nested work,
 * and commits or rolls back only at the outermost call. CallTransacted is the core. It takes the
 * thread's session from GetOrCreateSession and raises a per-thread depth counter. It begins the
 * transaction at depth one, and once the depth is back at zero it disposes the session and clears
 * it from the thread. CallInNewTransaction instead opens a separate session with its own
 * transaction. Commits and rollbacks are reported to transaction listeners taken from a read-write
 * interceptor, but only after DatabaseInitialized has been set.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Cfg;

namespace jalneLio.Common.Hibernate.DAL
{
    public class HibernateSessionManager : ISessionManager
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(HibernateSessionManager));

        /// <summary>
        /// Starts empty, so commit and rollback notifications do nothing until a read-write
        /// interceptor is assigned.
        /// </summary>
        private ITransactionNotificationListener[] listeners = new ITransactionNotificationListener[0];
        private IInterceptor entitiesInterceptor;

        private bool databaseInitialized;
        private readonly SafeLazy<ISessionFactory> sessionFactoryHolder;

        /// <summary>
        /// Per-thread nesting depth of CallTransacted; a value of 1 marks the outermost call, which
        /// alone begins and ends the transaction.
        /// </summary>
        private readonly ThreadLocal<int> transactionsCount = new ThreadLocal<int>(() => 0);
        /// <summary>
        /// Per-thread session shared by all nested CallTransacted calls on that thread; each thread
        /// holds its own.
        /// </summary>
        private readonly ThreadLocal<ISession> currentSession = new ThreadLocal<ISession>(() => null);

        public readonly Guid Id = Guid.NewGuid();

        public HibernateSessionManager(
            string sessionFactoryConfigPath, 
            IVendorSpecificFactory vendorSpecificFactory, 
            string connectionString, 
            int commandTimeout)
        {
            ConnectionString = connectionString;
            // The configuration is created here, but building the factory from it is deferred to
            // the holder and reached through SessionFactory, so opening the first session pays
            // that cost.
            var cfg = HibernateConfigCreator.Create(sessionFactoryConfigPath, ConnectionString, commandTimeout, vendorSpecificFactory);
            sessionFactoryHolder = new SafeLazy<ISessionFactory>(() => BuildSessionFactory(cfg));
        }

        private static ISessionFactory BuildSessionFactory(Configuration cfg)
        {
            Log.Debug("Building session factory");
            var sessionFactory = cfg.BuildSessionFactory();
            return sessionFactory;
        }

        /// <summary>
        /// The thread id doubles as the transaction name, so on a thread with managed id 12 the
        /// listeners receive "12".
        /// </summary>
        public static string GetTransactionName()
        {
            return Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);
        }
        
        public bool DatabaseInitialized
        {
            get { return databaseInitialized; }
            set
            {
                // One-way switch: false to true is allowed and true back to false throws; setting
                // the current value again is harmless.
                if (databaseInitialized && !value)
                    throw new InvalidOperationException("Database cannot be deinitialized");

                databaseInitialized = value;
            }
        }

        public int TransactionsCount
        {
            get { return transactionsCount.Value; }
        }

        public string ConnectionString { get; }

        public IInterceptor EntitiesInterceptor
        {
            get
            {
                return entitiesInterceptor;
            }
            set
            {
                entitiesInterceptor = value;
                // Setting the interceptor also refreshes the transaction listeners from it.
                OnInterceptorSet(value);
            }
        }

        public ISessionFactory SessionFactory
        {
            get { return sessionFactoryHolder.Value; }
        }

        /// <summary>
        /// A read-write interceptor is copied for each session, as it keeps the session NHibernate
        /// gives it.
        /// </summary>
        private IInterceptor SessionInterceptor
        {
            get
            {
                // The copy reuses the original's Listeners array, which already contains any
                // DAL-generated listeners, so passing null for those neither duplicates nor drops
                // them.
                return EntitiesInterceptor is ReadWriteEntitiesInterceptor readWrite
                    ? new ReadWriteEntitiesInterceptor(readWrite.Listeners, null, this)
                    : EntitiesInterceptor;
            }
        }

        public ISession GetOrCreateSession()
        {
            // A session left on the thread by an enclosing call is reused, so nested operations
            // share one first-level cache and one transaction.
            if (currentSession.Value != null)
            {
                return currentSession.Value;
            }

            var localSession = EntitiesInterceptor != null ?
                SessionFactory.WithOptions().Interceptor(SessionInterceptor).OpenSession() :
                SessionFactory.OpenSession();

            // Commit flush mode means pending changes reach the database when the transaction
            // commits, not before each query.
            localSession.FlushMode = FlushMode.Commit;
            // The session stays on the thread until the outermost CallTransacted ends; a session
            // created outside any CallTransacted stays until a later one finishes.
            currentSession.Value = localSession;
            return localSession;
        }

        [DebuggerNonUserCode]
        public void RunTransacted(Action<ISession> action)
        {
            RunTransacted(action, true);
        }

        [DebuggerNonUserCode]
        public void RunTransactedWithoutCommit(Action<ISession> action)
        {
            RunTransacted(action, false);
        }

        [DebuggerNonUserCode]
        public void RunInNewTransaction(Action<ISession> action)
        {
            // Adapts the action to the function-based call; the 0 result is discarded.
            Func<ISession, int> function = s =>
            {
                action(s);
                return 0;
            };

            CallInNewTransaction(function);
        }

        [DebuggerNonUserCode]
        public TResult CallTransacted<TResult>(Func<ISession, TResult> func)
        {
            return CallTransacted(func, true);
        }
        
        [DebuggerNonUserCode]
        public TResult CallTransacted<TParameter, TResult>(Func<ISession, TParameter, TResult> func, TParameter p)
        {
            return CallTransacted(s => func(s, p), true);
        }

        [DebuggerNonUserCode]
        public TResult CallTransactedWithoutCommit<TResult>(Func<ISession, TResult> func)
        {
            return CallTransacted(func, false);
        }

        /// <summary>
        /// Runs func on the thread's session inside the shared transaction; when commit is false
        /// the outermost call rolls back after func succeeds, so func's changes are visible only
        /// inside the call.
        /// </summary>
        [DebuggerNonUserCode]
        public TResult CallTransacted<TResult>(Func<ISession, TResult> func, bool commit)
        {
            try
            {
                var session = GetOrCreateSession();
                // Incremented before BeginTransaction, so a nested call sees a depth above one and
                // joins the enclosing transaction instead of starting another.
                ++transactionsCount.Value;
                ITransaction transaction = null;
                try
                {
                    if (transactionsCount.Value == 1)
                    {
                        transaction = session.BeginTransaction();
                    }
                    TResult result = func(session);
                    // Only the outermost call decides the outcome; nested calls return their
                    // result and leave the transaction open.
                    if (transactionsCount.Value == 1)
                    {
                        if (commit)
                        {
                            // A nested call that failed has rolled the shared transaction back;
                            // NHibernate then forgets it, so only the begun one can tell.
                            if (transaction.WasRolledBack)
                                throw new InvalidOperationException("Transaction was rolled back and cannot be committed.");
                            CommitTransaction(session);
                        }
                        else
                        {
                            RollbackTransaction(session);
                        }
                    }

                    return result;
                }
                catch (Exception sourceException)
                {
                    // Any failure, nested or not, rolls back the shared transaction at once;
                    // enclosing calls then find it rolled back and refuse to commit.
                    try
                    {
                        RollbackTransaction(session);
                    }
                    catch (Exception)
                    {
                        // If the rollback itself throws, its exception replaces the original one,
                        // so the original is logged here before it is lost.
                        Log.Error("Log source exception before failed rollback.", sourceException);
                        throw;
                    }

                    throw;
                }
                finally
                {
                    // Runs on success and on failure, so the depth returns to its earlier value
                    // even when func throws.
                    --transactionsCount.Value;
                }
            }
            finally
            {
                // Depth zero means the outermost call has finished, or GetOrCreateSession failed
                // before the increment, so the thread's session is disposed and cleared for the
                // next call.
                if (transactionsCount.Value == 0)
                {
                    currentSession.Value?.Dispose();
                    currentSession.Value = null;
                }
            }
        }


        /// <summary>
        /// Opens a session separate from the thread's current one and leaves the depth counter
        /// alone, so this work commits or rolls back on its own even inside CallTransacted; the
        /// session is closed in every case.
        /// </summary>
        [DebuggerNonUserCode]
        public TResult CallInNewTransaction<TResult>(Func<ISession, TResult> func)
        {
            var localSession = EntitiesInterceptor != null ?
                SessionFactory.WithOptions().Interceptor(SessionInterceptor).OpenSession() :
                SessionFactory.OpenSession();

            localSession.BeginTransaction();
            try
            {
                TResult result = func(localSession);
                CommitTransaction(localSession);
                return result;
            }
            catch (Exception sourceException)
            {
                try
                {
                    RollbackTransaction(localSession);
                }
                catch (Exception)
                {
                    Log.Error("Log source exception before failed rollback.", sourceException);
                    throw;
                }

                throw;
            }
            finally
            {
                localSession.Close();
            }
        }

        public virtual int ExecuteNativeUpdate(string query, params object[] parameters)
        {
            // Joins an enclosing transaction when one is open on this thread; otherwise it commits
            // on its own.
            return CallTransacted(session =>
            {
                var sqlQuery = session.CreateSQLQuery(query);

                if (parameters != null)
                {
                    // Values bind by position: parameters[0] to the first positional placeholder,
                    // parameters[1] to the second, and so on.
                    for (int i = 0; i < parameters.Length; i++)
                        sqlQuery.SetParameter(i, parameters[i]);
                }

                return sqlQuery.ExecuteUpdate();
            });
        }
		
		public virtual int ExecuteNativeUpdate(string query, Action<ISQLQuery> action)
        {
            return CallTransacted(session =>
            {
                var sqlQuery = session.CreateSQLQuery(query);
                
                // The caller binds parameters or otherwise prepares the query before it runs.
                action(sqlQuery);

                return sqlQuery.ExecuteUpdate();
            });
        }

        public virtual T ExecuteNativeGetUniqueResult<T>(string query, Action<ISQLQuery> action = null)
        {
            return CallTransacted(session =>
            {
                var sqlQuery = session.CreateSQLQuery(query);
                
                action?.Invoke(sqlQuery);

                return sqlQuery.UniqueResult<T>();
            });
        }

        public long GetMaxRevision<T>() where T : class, IEntity
        {
            long maxRevision = 0;
            RunTransacted(session =>
            {
                // Takes the maximum of the Revision property over all rows of T.
                var result = session.CreateCriteria(typeof(T))
                    .SetProjection(NHibernate.Criterion.Projections.Max("Revision")).List();

                if (result == null || result.Count == 0)
                    return;

                // OfType drops a null maximum, which is what an empty table yields, and the 0 seed
                // keeps the result at 0 or above. An empty table gives a list holding one null, so
                // Max runs over {0} and returns 0. A stored maximum of 17 gives Max over {17, 0},
                // which is 17.
                maxRevision = result.OfType<long>().Concat(new[] { maxRevision }).Max();
            });

            return maxRevision;
        }

        private void RunTransacted(Action<ISession> action, bool commit)
        {
            Func<ISession, int> function = s =>
            {
                action(s);
                return 0;
            };

            CallTransacted(function, commit);
        }

        private void CommitTransaction(ISession session)
        {
            // Only an active transaction is committed, so a session whose transaction has already
            // ended passes through.
            var transaction = session.Transaction;
            if (transaction != null && transaction.IsActive)
                transaction.Commit();

            // Listeners hear of the commit only after it succeeded, and only once the database is
            // initialized.
            if (!databaseInitialized)
                return;

            var transactionName = GetTransactionName();
            foreach (var listener in listeners)
                listener.AfterCommit(session, transactionName);
        }

        private void RollbackTransaction(ISession session)
        {
            var transaction = session.Transaction;
            // Returns without notifying when nothing is active, so a transaction already rolled
            // back by a nested failure is neither rolled back nor reported again.
            if (transaction == null || !transaction.IsActive)
                return;

            try
            {
                transaction.Rollback();
            }
            finally
            {
                // Listeners are told of the rollback even if Rollback throws.
                NotifyAfterRollback(session);
            }
        }

        private void NotifyAfterRollback(ISession session)
        {
            if (!databaseInitialized)
                return;

            var transactionName = GetTransactionName();
            foreach (var listener in listeners)
                listener.AfterRollback(session, transactionName);
        }

        private void OnInterceptorSet(IInterceptor interceptor)
        {
            var rwInterceptor = interceptor as ReadWriteEntitiesInterceptor;
            // Assigning a different kind of interceptor leaves the previous listeners in place.
            if (rwInterceptor == null)
                return;


            // Only session listeners that also implement ITransactionNotificationListener receive
            // commit and rollback calls.
            listeners = rwInterceptor.Listeners
                .Where(l => l is ITransactionNotificationListener).Cast<ITransactionNotificationListener>().ToArray();
        }
    }
}
