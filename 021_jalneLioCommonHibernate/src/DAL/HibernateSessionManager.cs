/*
 * Manages NHibernate sessions and transactions: it builds the session factory lazily from a
 * Configuration, and keeps one session and a nesting depth for each async flow in AsyncLocal
 * fields. Transacted calls on the same flow share that session, and only the outermost call begins
 * and then commits or rolls back the transaction; once the depth returns to zero, the session is
 * disposed. Commits and rollbacks notify the transacted-context listeners, and, once
 * DatabaseInitialized is set, the transaction notification listeners taken from a
 * ReadWriteEntitiesInterceptor. Sessions opened with a read-write interceptor get their own copy
 * of it, which stamps revisions and forwards save, update, delete, flush and completion events to
 * its listeners.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Cfg.MappingSchema;
using NHibernate.Collection;
using NHibernate.Criterion;
using NHibernate.Dialect;
using NHibernate.Engine;
using NHibernate.Event;
using NHibernate.Linq;
using NHibernate.Type;
using Brarovo.Framework.Common;
using HibernateException = NHibernate.HibernateException;
using IDbCommand = System.Data.IDbCommand;
using IDbConnection = System.Data.IDbConnection;

// @formatter:off

namespace jalneLio.Common.Hibernate.DAL
{
    // @formatter:off

    /// <summary>
    /// Synchronizes HibernateConfigCreator used over the whole process.
    /// The good practice is to share between the sessions of the same transaction.
    /// </summary>
    public class HibernateSessionManager : ISessionManager
    {
        #region Public Properties

        /// <summary>
        /// Optional; when null, the On* helpers skip every context, commit, rollback and
        /// session-closing notification.
        /// </summary>
        public ITransactedContextListener[] TransactedContextListeners { get; set; }

        #endregion Public Properties

        #region Private Fields

        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(HibernateSessionManager));
        /// <summary>
        /// Null when the three-argument constructors are used; both metric calls use ?. so they are
        /// then skipped.
        /// </summary>
        private readonly IMetricService metricService;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Runs the whole constructor chain first, so the configuration and lazy holders exist
        /// before the metric service is stored.
        /// </summary>
        public HibernateSessionManager(
            string sessionFactoryConfigPath,
            IVendorSpecificFactory vendorSpecificFactory,
            int commandTimeout,
            IMetricService metricService)
            : this(sessionFactoryConfigPath, vendorSpecificFactory, commandTimeout)
        {
            this.metricService = metricService;
        }

        /// <summary>
        /// Takes the connection string from the vendor factory's connection string builder and
        /// passes it on.
        /// </summary>
        public HibernateSessionManager(
            string sessionFactoryConfigPath,
            IVendorSpecificFactory vendorSpecificFactory,
            int commandTimeout)
            : this(
                sessionFactoryConfigPath,
                vendorSpecificFactory,
                vendorSpecificFactory.GetConnectionStringHelper().GetBuilder().ConnectionString,
                commandTimeout)
        {
        }

        /// <summary>
        /// Builds the NHibernate Configuration from the config path, command timeout, vendor
        /// factory and connection string, then hands it to the core constructor.
        /// </summary>
        public HibernateSessionManager(
            string sessionFactoryConfigPath,
            IVendorSpecificFactory vendorSpecificFactory,
            string connectionString,
            int commandTimeout)
            : this(
                HibernateConfigCreator.Create(
                    sessionFactoryConfigPath, commandTimeout, vendorSpecificFactory, connectionString),
                connectionString)
        {
        }

        #endregion Constructors

        #region Private Fields

        /// <summary>
        /// Starts empty so that CommitTransaction and NotifyAfterRollback can loop over it before
        /// any interceptor is set; only assigning a ReadWriteEntitiesInterceptor replaces it.
        /// </summary>
        private ITransactionNotificationListener[] listeners = new ITransactionNotificationListener[0];

        /// <summary>
        /// Nesting depth of transacted calls on this flow; 0 means no transacted call is running.
        /// As an AsyncLocal it follows the ExecutionContext into awaited continuations.
        /// </summary>
        private readonly AsyncLocal<int> transactionsCount = new AsyncLocal<int> { Value = 0 };
        /// <summary>
        /// Session shared by the nested transacted calls of this flow; a null or closed value makes
        /// GetOrCreateSession open a new one.
        /// </summary>
        private readonly AsyncLocal<ISession> currentSession = new AsyncLocal<ISession> { Value = null };

        #endregion Private Fields

        /// <summary>
        /// Set once per instance to a fresh random value.
        /// </summary>
        public readonly Guid Id = Guid.NewGuid();

        #region Constructors

        /// <summary>
        /// Nothing touches the database here: the factory is built on first access to
        /// SessionFactory, and reading Dialect also forces that build.
        /// </summary>
        public HibernateSessionManager(Configuration cfg, string connectionString)
        {
            ConnectionString = connectionString;
            sessionFactoryHolder = new SafeLazy<ISessionFactory>(() => BuildSessionFactory(cfg));
            // The cast works because the factory is the one NHibernate built, which exposes the
            // configured dialect through ISessionFactoryImplementor.
            dialectHolder = new SafeLazy<Dialect>(() => ((ISessionFactoryImplementor)SessionFactory).Dialect);
        }

        #endregion Constructors

        #region Public Methods and Operators

        // @formatter:off

        public static string GetTransactionName()
        {
            // For example, managed thread 12 gives "12". It is read at commit or rollback time, so
            // after an await it names the thread that finishes, not the one that started.
            return Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);
        }
        #endregion Public Methods and Operators

        #region Public Properties

        public bool DatabaseInitialized
        {
            get
            {
                return databaseInitialized;
            }

            set
            {
                // A one-way switch: false to true is allowed, repeating true is harmless, and true
                // to false throws. Until it is true, commit and rollback skip the transaction
                // notification listeners.
                if (databaseInitialized && !value)
                {
                    throw new InvalidOperationException("Database cannot be deinitialized");
                }

                databaseInitialized = value;
            }
        }

        #endregion Public Properties

        #region Implementation of ISessionManager

        /// <summary>
        /// Reads the depth of the current flow only; other flows keep their own count.
        /// </summary>
        public int TransactionsCount => transactionsCount.Value;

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
                // Only a ReadWriteEntitiesInterceptor replaces the transaction listeners;
                // assigning null or another type leaves the previous listeners in place.
                OnInterceptorSet(value);
            }
        }

        /// <summary>
        /// The first access builds the session factory from the stored configuration.
        /// </summary>
        public ISessionFactory SessionFactory => sessionFactoryHolder.Value;

        /// <summary>
        /// Don't forget to close it!
        /// </summary>
        public ISession GetOrCreateSession()
        {
            // A session that is still stored but already closed is not reused; a new one replaces
            // it.
            if (currentSession.Value?.IsOpen == true)
            {
                return currentSession.Value;
            }

            var session = OpenSession();
            // With Commit flush mode, pending changes are written when the transaction commits
            // rather than before queries.
            session.FlushMode = FlushMode.Commit;
            // Storing the session lets nested transacted calls on this flow reuse it; the
            // outermost transacted call disposes it and clears this value when it finishes.
            currentSession.Value = session;
            return session;
        }

        [DebuggerNonUserCode]
        public void RunTransacted(Action<ISession> action) { RunTransacted(action, true); }

        [DebuggerNonUserCode]
        public async Task RunTransactedAsync(Func<ISession, Task> action) { await CallTransactedAsync<int>(async s => { await action(s); return 0; }, true); }
        
        [DebuggerNonUserCode]
        public async Task RunTransactedAsync<TParameter>(Func<ISession, TParameter, Task> action, TParameter p) { await CallTransactedAsync<int>(async s => { await action(s, p); return 0; }, true); }

        [DebuggerNonUserCode]
        public void RunTransactedWithoutCommit(Action<ISession> action) { RunTransacted(action, false); }

        [DebuggerNonUserCode]
        public void RunInNewTransaction(Action<ISession> action)
        {
            // Adapts the action to a function with a dummy result so that it can share
            // CallInNewTransaction.
            Func<ISession, int> func = s => { action(s); return 0; };
            CallInNewTransaction(func);
        }

        [DebuggerNonUserCode]
        public TResult CallTransacted<TResult>(Func<ISession, TResult> func) { return CallTransacted(func, true); }

        /// <summary>
        /// Same as the two-argument overload with commit set to true.
        /// </summary>
        public Task<TResult> CallTransactedAsync<TResult>(Func<ISession, Task<TResult>> action) { return CallTransactedAsync(action, true); }

        [DebuggerNonUserCode]
        public TResult CallTransacted<TParameter, TResult>(Func<ISession, TParameter, TResult> func, TParameter p) { return CallTransacted(s => func(s, p), true); }
        
        public Task<TResult> CallTransactedAsync<TParameter, TResult>(Func<ISession, TParameter, Task<TResult>> func, TParameter p) { return CallTransactedAsync(s => func(s, p), true); }

        [DebuggerNonUserCode]
        public TResult CallTransactedWithoutCommit<TResult>(Func<ISession, TResult> func) { return CallTransacted(func, false); }

        public Dialect Dialect => dialectHolder.Value;

        /// <summary>
        /// Run transacted method and rollback if it's needed.
        /// This method is reentrant safe
        /// </summary>
        TResult CallTransacted<TResult>(Func<ISession, TResult> func, bool commit)
        {
            // The outermost call keeps the depth and session in an execution context of its own. A
            // task started with the flow suppressed (StartLong) runs in whatever context its pool
            // thread holds; under Mono such tasks then saw another one's session and joined its
            // transaction from a second thread.
            var context = transactionsCount.Value == 0 ? ExecutionContext.Capture() : null;
            // A non-null context means this is the outermost call; when nested, the call runs in
            // the current context so that it sees the shared session and depth.
            if (context == null)
            {
                return CallTransactedInContext(func, commit);
            }

            var result = default(TResult);
            using (context)
            {
                // ExecutionContext.Run works on the captured copy, so the depth and session set
                // inside stay there and the caller's AsyncLocal values are unchanged afterwards;
                // the result leaves through the closure.
                ExecutionContext.Run(context, state => result = CallTransactedInContext(func, commit), null);
            }

            return result;
        }

        TResult CallTransactedInContext<TResult>(Func<ISession, TResult> func, bool commit)
        {
            try
            {
                var session = GetOrCreateSession();
                // The second argument is false here and true in the async variant; the listeners
                // receive it unchanged.
                var sessionContext = new SessionContext(session, false, false);
                OnContextStarted(sessionContext);
                try
                {
                    // The increment sits inside the try whose finally decrements, so the depth is
                    // restored even when func throws.
                    transactionsCount.Value++;
                    ITransaction transaction = null;
                    try
                    {
                        // Only depth 1 begins a transaction; nested calls keep transaction null
                        // and run inside the outer one.
                        if (transactionsCount.Value == 1)
                        {
                            transaction = session.BeginTransaction();
                        }

                        var transactedResult = func(session);

                        // For example, an outer call at depth 1 runs an inner call at depth 2: the
                        // inner call returns without committing, and the outer call commits once
                        // its whole func has finished.
                        if (transactionsCount.Value == 1)
                        {
                            if (commit)
                            {
                                // Only the outermost call holds a non-null transaction, so this
                                // check acts only there.
                                ThrowIfRolledBack(transaction);
                                CommitTransaction(session);
                            }
                            else
                            {
                                // In without-commit mode, a successful outermost call still rolls
                                // back, so all the work is discarded.
                                RollbackTransaction(session);
                            }
                        }

                        return transactedResult;
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // On failure the rollback runs at any depth, so an exception in a
                            // nested call rolls back the shared transaction even if the caller
                            // catches it; the outer call then refuses to commit and throws.
                            RollbackTransaction(session);
                        }
                        catch (Exception)
                        {
                            // Logs the original exception because the rethrow below propagates the
                            // rollback failure in its place.
                            Log.Error("Log source exception before failed rollback.", ex);
                            throw;
                        }

                        // Rethrows the original exception with its stack once the rollback has
                        // succeeded.
                        throw;
                    }
                }
                finally
                {
                    // Listeners hear that the context ended while the depth still counts this
                    // call.
                    OnContextEnded(sessionContext);
                    transactionsCount.Value--;
                }
            }
            finally
            {
                // This runs after the decrement, so only the call that brings the depth back to 0
                // closes the session; a failure inside GetOrCreateSession or OnContextStarted at
                // the outer level also ends here.
                if (transactionsCount.Value == 0)
                {
                    // Listeners are told first, and the open-session metric is released before
                    // disposal.
                    OnSessionClosing(currentSession.Value);
                    currentSession.Value?.Dispose();
                    currentSession.Value = null;
                }
            }
        }
        
        /// <summary>
        /// Same steps as the synchronous path, but without capturing an ExecutionContext: the
        /// session and depth reach the awaited work through the AsyncLocal fields.
        /// </summary>
        public async Task<TResult> CallTransactedAsync<TResult>(Func<ISession, Task<TResult>> func, bool commit)
        {
            try
            {
                var session = GetOrCreateSession();
                var sessionContext = new SessionContext(session, true, false);
                OnContextStarted(sessionContext);
                try
                {
                    transactionsCount.Value++;
                    ITransaction transaction = null;
                    try
                    {
                        if (transactionsCount.Value == 1)
                        {
                            transaction = session.BeginTransaction();
                        }

                        // The continuation after the await keeps this flow's AsyncLocal values, so
                        // the depth check below still sees this call's depth.
                        var transactedResult = await func(session);

                        if (transactionsCount.Value == 1)
                        {
                            if (commit)
                            {
                                ThrowIfRolledBack(transaction);
                                CommitTransaction(session);
                            }
                            else
                            {
                                RollbackTransaction(session);
                            }
                        }

                        return transactedResult;
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            RollbackTransaction(session);
                        }
                        catch (Exception)
                        {
                            Log.Error("Log source exception before failed rollback.", ex);
                            throw;
                        }

                        throw;
                    }
                }
                finally
                {
                    OnContextEnded(sessionContext);
                    transactionsCount.Value--;
                }
            }
            finally
            {
                if (transactionsCount.Value == 0)
                {
                    OnSessionClosing(currentSession.Value);
                    currentSession.Value?.Dispose();
                    currentSession.Value = null;
                }
            }
        }

        /// <summary>
        /// 1. Run new session and open new transaction.
        /// 2. Run func.
        /// 3. Commits session and returns the result.
        /// If exception is thrown then rolls back the session.  
        /// </summary>
        [DebuggerNonUserCode]
        public TResult CallInNewTransaction<TResult>(Func<ISession, TResult> func)
        {
            // The session is neither stored in currentSession nor counted in the depth, so it
            // commits on its own even inside another transacted call. Unlike GetOrCreateSession,
            // it does not set FlushMode.Commit.
            var session = OpenSession();
            session.BeginTransaction();
            var sessionContext = new SessionContext(session, false, false);
            OnContextStarted(sessionContext);
            try
            {
                TResult result = func(session);
                // CommitTransaction finds the transaction begun above through
                // session.GetCurrentTransaction.
                CommitTransaction(session);
                return result;
            }
            catch (Exception exception)
            {
                try
                {
                    RollbackTransaction(session);
                }
                catch (Exception)
                {
                    Log.Error("Log source exception before failed rollback.", exception);
                    throw;
                }

                throw;
            }
            finally
            {
                OnContextEnded(sessionContext);
                OnSessionClosing(session);
                // The session is closed on both success and failure, after listeners are told it
                // is closing.
                session.Close();
            }
        }
        /// <summary>
        /// Same as CallInNewTransaction, but the transaction is rolled back instead of committed.
        /// </summary>
        public TResult CallInNewTransactionWithoutCommit<TResult>(Func<ISession, TResult> func)
        {
            var session = OpenSession();
            session.BeginTransaction();
            var sessionContext = new SessionContext(session, false, false);
            OnContextStarted(sessionContext);
            try
            {
                // Rollback runs in the finally on success as well as on failure; the nested
                // finally closes the session even if the rollback throws.
                return func(session);
            }
            finally
            {
                try
                {
                    RollbackTransaction(session);
                }
                finally
                {
                    OnContextEnded(sessionContext);
                    OnSessionClosing(session);
                    session.Close();
                }
            }
        }

        /// <summary>
        /// The open session of the current transacted call on this async flow, if any.
        /// </summary>
        public bool TryGetCurrentSession(out ISession currentSession)
        {
            // A stored session that is closed is reported as no session.
            currentSession = this.currentSession.Value?.IsOpen == true ? this.currentSession.Value : null;
            return currentSession != null;
        }

        #region Native queries executors
        public int ExecuteNativeUpdate(string query, params object[] parameters)
        {
            // Joins the flow's current transaction if there is one; otherwise it runs in its own
            // committed one. Returns the affected row count.
            return CallTransacted(
                session =>
                {
                    var q = session.CreateSQLQuery(query);
                    // A null array binds nothing. Otherwise values bind by 0-based position; for
                    // example, "update t set a=? where id=?" with (5, id) binds 0 to 5 and 1 to
                    // id.
                    if (parameters != null)
                    {
                        for (var i = 0; i < parameters.Length; i++)
                        {
                            q.SetParameter(i, parameters[i]);
                        }
                    }

                    return q.ExecuteUpdate();
                });
        }

        public int ExecuteNativeUpdate(string query, Action<ISQLQuery> action)
        {
            return CallTransacted(
                session =>
                {
                    var q = session.CreateSQLQuery(query);
                    // The caller's action binds parameters or sets options before the update runs.
                    action(q);

                    return q.ExecuteUpdate();
                });
        }

        public T ExecuteNativeGetUniqueResult<T>(string query, Action<ISQLQuery> action = null)
        {
            return CallTransacted(
                session =>
                {
                    var q = session.CreateSQLQuery(query);
                    // The action is optional; without it, the query runs unchanged.
                    action?.Invoke(q);

                    return q.UniqueResult<T>();
                });
        }

        #endregion Native queries executors

        public long GetMaxRevision<T>() where T : class, IEntity
        {
            // Starts at 0; on PostgreSQL the floor is raised to 1 below.
            long maxRevision = 0;

            // Joins an active transacted call if there is one; otherwise it runs and commits its
            // own transaction.
            RunTransacted(
                session =>
                {
                    if(HibernateUtil.IsPostgres(session))
                    {
                        maxRevision = 1;
                    }

                    // select max(rev) from T;
                    var list = session.CreateCriteria(typeof(T)).
                        SetProjection(Projections.Max("Revision")).List();
                    // Returning here leaves the floor value as the result.
                    if (list == null || list.Count == 0)
                    {
                        return;
                    }

                    // A null maximum from an empty table is dropped by OfType<long>. For example,
                    // an empty PostgreSQL table gives max(1) = 1, and a maximum of 42 on another
                    // database gives max(42, 0) = 42.
                    maxRevision = list.OfType<long>().Concat(new[] { maxRevision }).Max();
                });

            return maxRevision;
        }

        #endregion Public Methods and Operators

        #region Methods

        // @formatter:on

        void OnContextStarted(SessionContext sessionContext)
        {
            // When TransactedContextListeners is null, no one is notified.
            TransactedContextListeners?.Foreach(x => x.OnSessionContextStarted(sessionContext));
        }

        void OnCommiting(ISession session)
        {
            TransactedContextListeners?.Foreach(x => x.OnCommiting(session));
        }

        void OnRollback(ISession session)
        {
            TransactedContextListeners?.Foreach(x => x.OnRollback(session));
        }

        void OnContextEnded(SessionContext sessionContext)
        {
            TransactedContextListeners?.Foreach(x => x.OnSessionContextEnded(sessionContext));
        }

        void OnSessionClosing(ISession session)
        {
            TransactedContextListeners?.Foreach(x => x.OnSessionClosing(session));
            // Pairs with MarkOpenSession in OpenSession, so each opened session is unmarked once
            // it closes through this path.
            this.metricService?.UnmarkOpenSession();
        }

        void RunTransacted(Action<ISession> action, bool commit)
        {
            Func<ISession, int> func = s => { action(s); return 0; };
            // The dummy 0 lets the action reuse the generic transacted path; it is discarded.
            CallTransacted(func, commit);
        }

        /// <summary>
        /// A nested call that failed has rolled the shared transaction back, and NHibernate then
        /// forgets it; only the transaction the outermost call began still tells. The later work
        /// ran outside any transaction: what was not flushed would be lost, and the listeners
        /// would still be told it committed.
        /// </summary>
        static void ThrowIfRolledBack(ITransaction transaction)
        {
            if (transaction != null && transaction.WasRolledBack)
            {
                throw new InvalidOperationException("Transaction was rolled back and cannot be committed.");
            }
        }

        void CommitTransaction(ISession session)
        {
            // Reads the session's current transaction rather than taking one from the caller, so
            // the same method serves both the shared-session and new-session paths.
            ITransaction transaction = session.GetCurrentTransaction();
            string transactionName = GetTransactionName();

            // OnCommiting is raised even when there is no active transaction to commit.
            OnCommiting(session);
            if (transaction != null && transaction.IsActive)
            {
                transaction.Commit();
            }

            // Before DatabaseInitialized is set, AfterCommit listeners are skipped, though the
            // commit itself has already happened.
            if (!databaseInitialized)
            {
                return;
            }

            foreach (var listener in listeners)
            {
                listener.AfterCommit(session, transactionName);
            }
        }

        void RollbackTransaction(ISession session)
        {
            ITransaction transaction = session.GetCurrentTransaction();
            // OnRollback is raised before the active check, so listeners hear it even when nothing
            // is rolled back.
            OnRollback(session);
            if (transaction == null || !transaction.IsActive)
            {
                // With no active transaction, neither Rollback nor the AfterRollback listeners
                // run.
                return;
            }

            try
            {
                transaction.Rollback();
            }
            finally
            {
                // The finally runs AfterRollback even when Rollback throws; that exception then
                // propagates.
                NotifyAfterRollback(session);
            }
        }

        void NotifyAfterRollback(ISession session)
        {
            if (!databaseInitialized)
            {
                return;
            }

            string transactionName = GetTransactionName();
            foreach (var listener in listeners)
            {
                listener.AfterRollback(session, transactionName);
            }
        }

        void OnInterceptorSet(IInterceptor interceptor)
        {
            var rwInterceptor = interceptor as ReadWriteEntitiesInterceptor;
            if (rwInterceptor == null)
            {
                return;
            }

            // Keeps only the listeners that also implement ITransactionNotificationListener; for
            // example, three listeners of which one implements it give an array of one.
            this.listeners = rwInterceptor.Listeners.Where(l => l is ITransactionNotificationListener)
                .Cast<ITransactionNotificationListener>().ToArray();
        }

        static ISessionFactory BuildSessionFactory(Configuration cfg)
        {
            Log.Debug("Building session factory");

            return cfg.BuildSessionFactory();
        }

        ISession OpenSession()
        {
            this.metricService?.MarkOpenSession();

            // @formatter:off

            if (EntitiesInterceptor == null)
            {
                // With no interceptor set, a plain session is opened.
                return SessionFactory.OpenSession();
            }

            // The interceptor is read when each session opens, so a new value affects only
            // sessions opened afterwards. A read-write one is copied for each session, as it
            // keeps the session NHibernate gives it.
            var interceptor = EntitiesInterceptor is ReadWriteEntitiesInterceptor readWrite
                ? new ReadWriteEntitiesInterceptor(readWrite.Listeners, null, this)
                : EntitiesInterceptor;
            // NHibernate hands the new session to the interceptor, which is how each copy learns
            // its own session.
            return SessionFactory.WithOptions().Interceptor(interceptor).OpenSession();
        }
        #endregion Methods

        #region Private Fields

        private readonly SafeLazy<ISessionFactory> sessionFactoryHolder;

        private readonly SafeLazy<Dialect> dialectHolder;

        /// <summary>
        /// False until DatabaseInitialized is set; it gates the transaction notification listeners.
        /// </summary>
        private bool databaseInitialized;

        /// <summary>
        /// Null means sessions open without an interceptor.
        /// </summary>
        private IInterceptor entitiesInterceptor;

        #endregion Private Fields
    }

    #region Interceptors

    /// <summary>
    /// Only OnSave is overridden: any insert through a session using this interceptor throws, with
    /// the entity's string form in the message.
    /// </summary>
    internal sealed class ReadonlyEntitiesInterceptor : BaseEntitiesInterceptor
    {
        public override bool OnSave(object entity, object id, object[] state, string[] propertyNames, IType[] types)
        {
            throw new InvalidOperationException(string.Format("Can not save entity in readonly session ({0}).", entity));
        }
    }

    /// <summary>
    /// Forwards save, flush-dirty, delete, post-flush and transaction-completion events to its
    /// listeners with the session it was opened for, and writes a revision, plus LastModifiedHash
    /// unless disabled, into the state of entities that implement IChangeableRevision.
    /// </summary>
    public sealed class ReadWriteEntitiesInterceptor : BaseEntitiesInterceptor
    {
        /// <summary>
        /// Empty by default; the constructor replaces it with the given listeners.
        /// </summary>
        public readonly ISessionNotificationListener[] Listeners = new ISessionNotificationListener[0];

        /// <summary>
        /// The value written into each stamped entity's "LastModifiedHash" property.
        /// </summary>
        public static readonly int LastModifiedHash;

        /// <summary>
        /// Kept per thread, so it affects only flushes that run on the thread that set it.
        /// </summary>
        [ThreadStatic]
        static bool lastModifiedChangeDisabled;

        private HibernateSessionManager SessionManager { get; set; }

        /// <summary>
        /// The session this copy was opened for, which is the one being flushed; a session opened
        /// by CallInNewTransaction is not the current session of the manager.
        /// </summary>
        private ISession session;

        /// <summary>
        /// NHibernate calls this when a session opens with this interceptor; the stored session is
        /// the one handed to listeners and to RevisionGenerator.
        /// </summary>
        public override void SetSession(ISession session)
        {
            this.session = session;
        }

        /// <summary>
        /// Sets the flag for the calling thread only.
        /// </summary>
        public static void SetLastModifiedChangeDisabled(bool value)
        {
            lastModifiedChangeDisabled = value;
        }

        public ReadWriteEntitiesInterceptor()
        {
        }

        /// <summary>
        /// Plain listeners come first, then the DAL-generated ones. Cast throws
        /// InvalidCastException for any element that is not an ISessionNotificationListener.
        /// </summary>
        public ReadWriteEntitiesInterceptor(
            System.Collections.IEnumerable listeners, 
            System.Collections.IEnumerable dalGeneratedListeners, 
            HibernateSessionManager sessionManager)
        {
            if (listeners != null)
            {
                this.Listeners = listeners.Cast<ISessionNotificationListener>().ToArray();
            }

            if (dalGeneratedListeners != null)
            {
                this.Listeners = this.Listeners.Concat(dalGeneratedListeners.Cast<ISessionNotificationListener>()).ToArray();
            }

            this.SessionManager = sessionManager;
        }

        #region Private Methods and Operators

        /// <summary>
        /// Returns true only when the entity implements IChangeableRevision; NHibernate then takes
        /// the state array as modified and persists the written values.
        /// </summary>
        bool SetRevisionAndLastModifiedIfNeeded(object entity, object[] currentState, string[] propertyNames)
        {
            var changeableRevisionEntity = entity as IChangeableRevision;
            if (changeableRevisionEntity == null)
            {
                return false;
            }

            long revision = RevisionGenerator.GetOrInitRevision(this.session, changeableRevisionEntity);
            // Writes into NHibernate's state array, not the entity object, so the stored row gets
            // the revision.
            SetValue(currentState, propertyNames, "Revision", revision);

            foreach (ISessionNotificationListener listener in Listeners)
            {
                listener.OnRevisionSet(changeableRevisionEntity, revision);
            }

            if (!lastModifiedChangeDisabled)
            {
                SetValue(currentState, propertyNames, "LastModifiedHash", LastModifiedHash);
            }

            return true;
        }

        #endregion Private Methods and Operators

        public override bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types)
        {
            // Entities whose id is not a Guid skip the listeners but are still stamped.
            if (TryCastToGuid(id, out Guid entityId))
            {
                foreach (ISessionNotificationListener listener in Listeners)
                {
                    // Listeners get the session being flushed. Only entities with Guid ids are
                    // reported.
                    listener.OnSaveOrUpdate(this.session, entity, entityId, currentState,
                        previousState, propertyNames, types);
                }
            }

            return SetRevisionAndLastModifiedIfNeeded(entity, currentState, propertyNames);
        }

        public override bool OnSave(object entity, object id, object[] state, string[] propertyNames, IType[] types)
        {
            if (TryCastToGuid(id, out Guid entityId))
            {
                foreach (ISessionNotificationListener listener in Listeners)
                {
                    listener.OnSaveOrUpdate(this.session, entity, entityId, state, null, propertyNames,
                        types);
                }
            }

            // The entity's own OnSave hook runs after the listeners and before stamping.
            if (entity is BaseEntity baseEntity)
            {
                baseEntity.OnSave();
            }

            return SetRevisionAndLastModifiedIfNeeded(entity, state, propertyNames);
        }

        public override void OnDelete(object entity, object id, object[] state, string[] propertyNames, IType[] types)
        {
            if (TryCastToGuid(id, out Guid entityId))
            {
                foreach (ISessionNotificationListener listener in Listeners)
                {
                    listener.OnDelete(this.session, entity, entityId);
                }
            }
        }

        static void SetValue(object[] state, string[] propertyNames, string propertyToSet, object value)
        {
            // For example, names ["Name", "Revision"] give index 1, so state[1] is set; a property
            // name that is not mapped gives -1 and nothing is written.
            int valueIndex = Array.IndexOf(propertyNames, propertyToSet);
            if (valueIndex >= 0)
            {
                state[valueIndex] = value;
            }
        }

        public override void PostFlush(System.Collections.ICollection entities)
        {
            base.PostFlush(entities);
            // The collection is copied into one array that every listener receives.
            object[] flushedEntities = entities.Cast<object>().ToArray();
            
            foreach (ISessionNotificationListener listener in this.Listeners)
            {
                listener.OnPostFlush(flushedEntities);
            }
        }

        public override void AfterTransactionCompletion(ITransaction tx)
        {
            // The revision is reset before listeners hear that the transaction completed.
            RevisionGenerator.ResetRevision();

            foreach (var listener in this.Listeners)
            {
                listener.AfterTransactionCompletion(tx);
            }
        }

        /// <summary>
        /// Changing a collection counts as a change of its owner, so the owner gets a revision too.
        /// </summary>
        public override void OnCollectionRecreate(object collection, object key)
        {
            SetOwnerRevision(collection);
        }

        public override void OnCollectionRemove(object collection, object key)
        {
            SetOwnerRevision(collection);
        }

        public override void OnCollectionUpdate(object collection, object key)
        {
            SetOwnerRevision(collection);
        }

        void SetOwnerRevision(object collection)
        {
            // The direct cast throws InvalidCastException for anything that is not an
            // IPersistentCollection; owners that are not IChangeableRevision are left alone.
            var persistentCollection = (IPersistentCollection) collection;
            var owner= persistentCollection.Owner as IChangeableRevision;
            if (owner != null)
            {
                // This sets the owner's property directly rather than a state array.
                owner.Revision = RevisionGenerator.GetOrInitRevision(this.session, owner);
            }
        }

        /// <summary>
        /// Only a boxed Guid matches; a string id such as "abc" is not parsed and gives false with
        /// Guid.Empty.
        /// </summary>
        private static bool TryCastToGuid(object obj, out Guid id)
        {
            if (obj is Guid)
            {
                id = (Guid)obj;
                return true;
            }

            id = Guid.Empty;
            return false;
        }
    }
    #endregion Interceptors
}
