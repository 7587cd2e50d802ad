/*
 * Wraps an NHibernate ISession and makes its data operations fail with CommonTimeoutException once
 * a per-session time budget of timeToLiveInSeconds has passed. Loading, saving, deleting, locking,
 * refreshing, flushing and query creation first call CheckExpirationTime and then forward to the
 * wrapped session unchanged. Most state inspection, eviction, filters, cancellation, Dispose and
 * the properties forward without the check, so they still work after expiry. The budget starts in
 * the constructor and restarts on Reconnect and on the first BeginTransaction after construction
 * or after Disconnect, Close, Clear or Reconnect. Times come from SystemTime.NowOffset, and
 * expirationTime and transactionStarted are the only state these steps share.
 */
namespace jalneLio.Common.Domain.DAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;

    using NHibernate;
    using NHibernate.Engine;
    using NHibernate.Stat;
    using NHibernate.Type;

    using jalneLio.Common.Exceptions;

    public sealed class TimeLimitedSession : ISession
    {
        /// <summary>
        /// The wrapped session that every member forwards to; Dispose disposes it, so disposing the
        /// wrapper also ends the wrapped session.
        /// </summary>
        private readonly ISession session;
        /// <summary>
        /// Budget length in seconds, at least 1 after the constructor's check; reused for every
        /// restart of the clock and passed on to the wrapper GetSession creates.
        /// </summary>
        private readonly int timeToLiveInSeconds;

        /// <summary>
        /// Instant after which checked calls throw; written only by OnSessionStarted and
        /// OnTransactionStarted, and never cleared.
        /// </summary>
        private DateTimeOffset expirationTime;
        /// <summary>
        /// Set by the first BeginTransaction and cleared by Disconnect, Close, Clear and Reconnect;
        /// while set, further BeginTransaction calls keep the current expirationTime instead of
        /// granting a new budget. It does not follow commit or rollback of the returned
        /// transaction.
        /// </summary>
        private volatile bool transactionStarted;

        public TimeLimitedSession(ISession session, int timeToLiveInSeconds)
        {
            // Zero and negative budgets are rejected with ArgumentOutOfRangeException, so a budget
            // is always at least one second; for example 0 throws, while 1 gives a session that
            // expires one second after construction.
            if (timeToLiveInSeconds < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(timeToLiveInSeconds), "Parameter value must be greater than zero.");
            }

            this.session = session;
            this.timeToLiveInSeconds = timeToLiveInSeconds;
            // The clock starts here, so time between construction and the first BeginTransaction
            // counts against the budget until that BeginTransaction restarts it, which it does
            // because transactionStarted begins false.
            this.OnSessionStarted();
        }

        /// <summary>
        /// Not checked, so a session whose budget has run out can still be disposed.
        /// </summary>
        public void Dispose() => this.session.Dispose();

        /// <summary>
        /// The check runs once, before the flush task is created; a flush that starts in time is
        /// not interrupted when the budget ends while it runs. The same holds for every checked
        /// async member.
        /// </summary>
        public Task FlushAsync(CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.FlushAsync(cancellationToken);
        }

        /// <summary>
        /// Like EvictAsync below, left unchecked, so pending changes can still be inspected and
        /// objects detached from an expired session.
        /// </summary>
        public Task<bool> IsDirtyAsync(CancellationToken cancellationToken = default) => this.session.IsDirtyAsync(cancellationToken);

        public Task EvictAsync(object obj, CancellationToken cancellationToken = default) => this.session.EvictAsync(obj, cancellationToken);

        /// <summary>
        /// Every Load overload checks first and then forwards. Work done later through the returned
        /// objects does not pass through this wrapper, so it is not checked.
        /// </summary>
        public Task<object> LoadAsync(Type theType, object id, LockMode lockMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.LoadAsync(theType, id, lockMode, cancellationToken);
        }

        public Task<object> LoadAsync(string entityName, object id, LockMode lockMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.LoadAsync(entityName, id, lockMode, cancellationToken);
        }

        public Task<object> LoadAsync(Type theType, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.LoadAsync(theType, id, cancellationToken);
        }

        public Task<T> LoadAsync<T>(object id, LockMode lockMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.LoadAsync<T>(id, lockMode, cancellationToken);
        }

        public Task<T> LoadAsync<T>(object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.LoadAsync<T>(id, cancellationToken);
        }

        public Task<object> LoadAsync(string entityName, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.LoadAsync(entityName, id, cancellationToken);
        }

        public Task LoadAsync(object obj, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.LoadAsync(obj, id, cancellationToken);
        }

        /// <summary>
        /// Replicate, Save, SaveOrUpdate, Update, Merge and Persist, async and sync alike, all
        /// follow this check-then-forward pattern.
        /// </summary>
        public Task ReplicateAsync(object obj, ReplicationMode replicationMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.ReplicateAsync(obj, replicationMode, cancellationToken);
        }

        public Task ReplicateAsync(string entityName, object obj, ReplicationMode replicationMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.ReplicateAsync(entityName, obj, replicationMode, cancellationToken);
        }

        /// <summary>
        /// Returns the wrapped session's task unchanged; a CommonTimeoutException from the check is
        /// thrown directly from this call rather than through the returned task.
        /// </summary>
        public Task<object> SaveAsync(object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.SaveAsync(obj, cancellationToken);
        }

        public Task SaveAsync(object obj, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.SaveAsync(obj, id, cancellationToken);
        }

        public Task<object> SaveAsync(string entityName, object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.SaveAsync(entityName, obj, cancellationToken);
        }

        public Task SaveAsync(string entityName, object obj, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.SaveAsync(entityName, obj, id, cancellationToken);
        }

        public Task SaveOrUpdateAsync(object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.SaveOrUpdateAsync(obj, cancellationToken);
        }

        public Task SaveOrUpdateAsync(string entityName, object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.SaveOrUpdateAsync(entityName, obj, cancellationToken);
        }

        public Task SaveOrUpdateAsync(string entityName, object obj, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.SaveOrUpdateAsync(entityName, obj, id, cancellationToken);
        }

        public Task UpdateAsync(object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.UpdateAsync(obj, cancellationToken);
        }

        public Task UpdateAsync(object obj, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.UpdateAsync(obj, id, cancellationToken);
        }

        public Task UpdateAsync(string entityName, object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.UpdateAsync(entityName, obj, cancellationToken);
        }

        public Task UpdateAsync(string entityName, object obj, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.UpdateAsync(entityName, obj, id, cancellationToken);
        }

        /// <summary>
        /// The check only guards starting the merge; the result is whatever instance the wrapped
        /// session's merge produces.
        /// </summary>
        public Task<object> MergeAsync(object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.MergeAsync(obj, cancellationToken);
        }

        public Task<object> MergeAsync(string entityName, object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.MergeAsync(entityName, obj, cancellationToken);
        }

        public Task<T> MergeAsync<T>(T entity, CancellationToken cancellationToken = default) where T : class
        {
            this.CheckExpirationTime();
            return this.session.MergeAsync(entity, cancellationToken);
        }

        public Task<T> MergeAsync<T>(string entityName, T entity, CancellationToken cancellationToken = default) where T : class
        {
            this.CheckExpirationTime();
            return this.session.MergeAsync(entityName, entity, cancellationToken);
        }

        public Task PersistAsync(object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.PersistAsync(obj, cancellationToken);
        }

        public Task PersistAsync(string entityName, object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.PersistAsync(entityName, obj, cancellationToken);
        }

        public Task DeleteAsync(object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.DeleteAsync(obj, cancellationToken);
        }

        public Task DeleteAsync(string entityName, object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.DeleteAsync(entityName, obj, cancellationToken);
        }

        /// <summary>
        /// Query-string deletes return the count the wrapped session reports and are checked like
        /// entity deletes.
        /// </summary>
        public Task<int> DeleteAsync(string query, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.DeleteAsync(query, cancellationToken);
        }

        public Task<int> DeleteAsync(string query, object value, IType type, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.DeleteAsync(query, value, type, cancellationToken);
        }

        public Task<int> DeleteAsync(string query, object[] values, IType[] types, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.DeleteAsync(query, values, types, cancellationToken);
        }

        /// <summary>
        /// Lock and Refresh go to the database, so they are checked like the other data operations.
        /// </summary>
        public Task LockAsync(object obj, LockMode lockMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.LockAsync(obj, lockMode, cancellationToken);
        }

        public Task LockAsync(string entityName, object obj, LockMode lockMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.LockAsync(entityName, obj, lockMode, cancellationToken);
        }

        public Task RefreshAsync(object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.RefreshAsync(obj, cancellationToken);
        }

        public Task RefreshAsync(object obj, LockMode lockMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.RefreshAsync(obj, lockMode, cancellationToken);
        }

        /// <summary>
        /// Creating the filter query is checked; running the returned IQuery later is not.
        /// </summary>
        public Task<IQuery> CreateFilterAsync(object collection, string queryString, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.CreateFilterAsync(collection, queryString, cancellationToken);
        }

        /// <summary>
        /// Get overloads are checked the same way as Load.
        /// </summary>
        public Task<object> GetAsync(Type clazz, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.GetAsync(clazz, id, cancellationToken);
        }

        public Task<object> GetAsync(Type clazz, object id, LockMode lockMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.GetAsync(clazz, id, lockMode, cancellationToken);
        }

        public Task<object> GetAsync(string entityName, object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.GetAsync(entityName, id, cancellationToken);
        }

        public Task<T> GetAsync<T>(object id, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.GetAsync<T>(id, cancellationToken);
        }

        public Task<T> GetAsync<T>(object id, LockMode lockMode, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.GetAsync<T>(id, lockMode, cancellationToken);
        }

        /// <summary>
        /// Unlike the synchronous GetEntityName, which forwards unchecked, this async form is
        /// checked and throws after expiry.
        /// </summary>
        public Task<string> GetEntityNameAsync(object obj, CancellationToken cancellationToken = default)
        {
            this.CheckExpirationTime();
            return this.session.GetEntityNameAsync(obj, cancellationToken);
        }

        public ISharedSessionBuilder SessionWithOptions()
        {
            this.CheckExpirationTime();
            return this.session.SessionWithOptions();
        }

        /// <summary>
        /// Checked before flushing, so a flush on an expired session throws before the wrapped
        /// session is asked to write anything.
        /// </summary>
        public void Flush()
        {
            this.CheckExpirationTime();
            this.session.Flush();
        }

        /// <summary>
        /// Not checked, so an expired session can still be disconnected. The wrapped call runs
        /// first, so if it throws, transactionStarted stays set; on success the flag is cleared and
        /// the next BeginTransaction restarts the budget.
        /// </summary>
        public DbConnection Disconnect()
        {
            var result = this.session.Disconnect();
            this.OnFinished();
            return result;
        }

        /// <summary>
        /// Reconnecting clears the transaction flag and restarts the budget from now even when it
        /// had already run out; a 30 s session that expired long ago gets 30 s again. A failing
        /// wrapped Reconnect leaves both untouched.
        /// </summary>
        public void Reconnect()
        {
            this.session.Reconnect();
            this.OnFinished();
            this.OnSessionStarted();
        }

        /// <summary>
        /// Same clock handling as the parameterless Reconnect, with a connection supplied by the
        /// caller.
        /// </summary>
        public void Reconnect(DbConnection connection)
        {
            this.session.Reconnect(connection);
            this.OnFinished();
            this.OnSessionStarted();
        }

        /// <summary>
        /// Unchecked so it works after expiry; it only clears the transaction flag and leaves the
        /// expiry where it is.
        /// </summary>
        public DbConnection Close()
        {
            var result = this.session.Close();
            this.OnFinished();
            return result;
        }

        /// <summary>
        /// Unchecked, so a running query can be cancelled even after the budget has ended.
        /// </summary>
        public void CancelQuery() => this.session.CancelQuery();

        /// <summary>
        /// These inspection and detach members forward unchecked, so they keep working on an
        /// expired session.
        /// </summary>
        public bool IsDirty() => this.session.IsDirty();

        public bool IsReadOnly(object entityOrProxy) => this.session.IsReadOnly(entityOrProxy);

        public void SetReadOnly(object entityOrProxy, bool readOnly) => this.session.SetReadOnly(entityOrProxy, readOnly);

        public object GetIdentifier(object obj) => this.session.GetIdentifier(obj);

        public bool Contains(object obj) => this.session.Contains(obj);

        public void Evict(object obj) => this.session.Evict(obj);

        public object Load(Type theType, object id, LockMode lockMode)
        {
            this.CheckExpirationTime();
            return this.session.Load(theType, id, lockMode);
        }

        public object Load(string entityName, object id, LockMode lockMode)
        {
            this.CheckExpirationTime();
            return this.session.Load(entityName, id, lockMode);
        }

        public object Load(Type theType, object id)
        {
            this.CheckExpirationTime();
            return this.session.Load(theType, id);
        }

        public T Load<T>(object id, LockMode lockMode)
        {
            this.CheckExpirationTime();
            return this.session.Load<T>(id, lockMode);
        }

        public T Load<T>(object id)
        {
            this.CheckExpirationTime();
            return this.session.Load<T>(id);
        }

        public object Load(string entityName, object id)
        {
            this.CheckExpirationTime();
            return this.session.Load(entityName, id);
        }

        public void Load(object obj, object id)
        {
            this.CheckExpirationTime();
            this.session.Load(obj, id);
        }

        public void Replicate(object obj, ReplicationMode replicationMode)
        {
            this.CheckExpirationTime();
            this.session.Replicate(obj, replicationMode);
        }

        public void Replicate(string entityName, object obj, ReplicationMode replicationMode)
        {
            this.CheckExpirationTime();
            this.session.Replicate(entityName, obj, replicationMode);
        }

        /// <summary>
        /// The check throws before the wrapped Save runs, so an expired session never hands the
        /// object to the wrapped session.
        /// </summary>
        public object Save(object obj)
        {
            this.CheckExpirationTime();
            return this.session.Save(obj);
        }

        public void Save(object obj, object id)
        {
            this.CheckExpirationTime();
            this.session.Save(obj, id);
        }

        public object Save(string entityName, object obj)
        {
            this.CheckExpirationTime();
            return this.session.Save(entityName, obj);
        }

        public void Save(string entityName, object obj, object id)
        {
            this.CheckExpirationTime();
            this.session.Save(entityName, obj, id);
        }

        public void SaveOrUpdate(object obj)
        {
            this.CheckExpirationTime();
            this.session.SaveOrUpdate(obj);
        }

        public void SaveOrUpdate(string entityName, object obj)
        {
            this.CheckExpirationTime();
            this.session.SaveOrUpdate(entityName, obj);
        }

        public void SaveOrUpdate(string entityName, object obj, object id)
        {
            this.CheckExpirationTime();
            this.session.SaveOrUpdate(entityName, obj, id);
        }

        public void Update(object obj)
        {
            this.CheckExpirationTime();
            this.session.Update(obj);
        }

        public void Update(object obj, object id)
        {
            this.CheckExpirationTime();
            this.session.Update(obj, id);
        }

        public void Update(string entityName, object obj)
        {
            this.CheckExpirationTime();
            this.session.Update(entityName, obj);
        }

        public void Update(string entityName, object obj, object id)
        {
            this.CheckExpirationTime();
            this.session.Update(entityName, obj, id);
        }

        public object Merge(object obj)
        {
            this.CheckExpirationTime();
            return this.session.Merge(obj);
        }

        public object Merge(string entityName, object obj)
        {
            this.CheckExpirationTime();
            return this.session.Merge(entityName, obj);
        }

        public T Merge<T>(T entity) where T : class
        {
            this.CheckExpirationTime();
            return this.session.Merge(entity);
        }

        public T Merge<T>(string entityName, T entity) where T : class
        {
            this.CheckExpirationTime();
            return this.session.Merge(entityName, entity);
        }

        public void Persist(object obj)
        {
            this.CheckExpirationTime();
            this.session.Persist(obj);
        }

        public void Persist(string entityName, object obj)
        {
            this.CheckExpirationTime();
            this.session.Persist(entityName, obj);
        }

        public void Delete(object obj)
        {
            this.CheckExpirationTime();
            this.session.Delete(obj);
        }

        public void Delete(string entityName, object obj)
        {
            this.CheckExpirationTime();
            this.session.Delete(entityName, obj);
        }

        public int Delete(string query)
        {
            this.CheckExpirationTime();
            return this.session.Delete(query);
        }

        public int Delete(string query, object value, IType type)
        {
            this.CheckExpirationTime();
            return this.session.Delete(query, value, type);
        }

        public int Delete(string query, object[] values, IType[] types)
        {
            this.CheckExpirationTime();
            return this.session.Delete(query, values, types);
        }

        public void Lock(object obj, LockMode lockMode)
        {
            this.CheckExpirationTime();
            this.session.Lock(obj, lockMode);
        }

        public void Lock(string entityName, object obj, LockMode lockMode)
        {
            this.CheckExpirationTime();
            this.session.Lock(entityName, obj, lockMode);
        }

        public void Refresh(object obj)
        {
            this.CheckExpirationTime();
            this.session.Refresh(obj);
        }

        public void Refresh(object obj, LockMode lockMode)
        {
            this.CheckExpirationTime();
            this.session.Refresh(obj, lockMode);
        }

        /// <summary>
        /// Reads the current lock mode without a check.
        /// </summary>
        public LockMode GetCurrentLockMode(object obj) => this.session.GetCurrentLockMode(obj);

        /// <summary>
        /// Not checked, so a transaction can be begun after expiry, and when transactionStarted is
        /// false this also grants a fresh budget. The wrapped call runs first, so a failed
        /// BeginTransaction neither sets the flag nor moves the expiry. Example: constructed at
        /// 12:00:00 with 30 s, a first BeginTransaction at 12:00:20 moves the expiry to 12:00:50.
        /// </summary>
        public ITransaction BeginTransaction()
        {
            var result = this.session.BeginTransaction();
            this.OnTransactionStarted();
            return result;
        }

        /// <summary>
        /// Same clock handling as the parameterless overload; only the isolation level is passed
        /// on.
        /// </summary>
        public ITransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            var result = this.session.BeginTransaction(isolationLevel);
            this.OnTransactionStarted();
            return result;
        }

        /// <summary>
        /// Forwards without touching transactionStarted or the expiry, so joining a transaction
        /// does not restart the budget.
        /// </summary>
        public void JoinTransaction() => this.session.JoinTransaction();

        /// <summary>
        /// Criteria, QueryOver, HQL, SQL and named queries are checked only when the query object
        /// is built; listing or executing it later is not checked.
        /// </summary>
        public ICriteria CreateCriteria<T>() where T : class
        {
            this.CheckExpirationTime();
            return this.session.CreateCriteria<T>();
        }

        public ICriteria CreateCriteria<T>(string alias) where T : class
        {
            this.CheckExpirationTime();
            return this.session.CreateCriteria<T>(alias);
        }

        public ICriteria CreateCriteria(Type persistentClass)
        {
            this.CheckExpirationTime();
            return this.session.CreateCriteria(persistentClass);
        }

        public ICriteria CreateCriteria(Type persistentClass, string alias)
        {
            this.CheckExpirationTime();
            return this.session.CreateCriteria(persistentClass, alias);
        }

        public ICriteria CreateCriteria(string entityName)
        {
            this.CheckExpirationTime();
            return this.session.CreateCriteria(entityName);
        }

        public ICriteria CreateCriteria(string entityName, string alias)
        {
            this.CheckExpirationTime();
            return this.session.CreateCriteria(entityName, alias);
        }

        public IQueryOver<T, T> QueryOver<T>() where T : class
        {
            this.CheckExpirationTime();
            return this.session.QueryOver<T>();
        }

        public IQueryOver<T, T> QueryOver<T>(Expression<Func<T>> alias) where T : class
        {
            this.CheckExpirationTime();
            return this.session.QueryOver(alias);
        }

        public IQueryOver<T, T> QueryOver<T>(string entityName) where T : class
        {
            this.CheckExpirationTime();
            return this.session.QueryOver<T>(entityName);
        }

        public IQueryOver<T, T> QueryOver<T>(string entityName, Expression<Func<T>> alias) where T : class
        {
            this.CheckExpirationTime();
            return this.session.QueryOver(entityName, alias);
        }

        public IQuery CreateQuery(string queryString)
        {
            this.CheckExpirationTime();
            return this.session.CreateQuery(queryString);
        }

        public IQuery CreateFilter(object collection, string queryString)
        {
            this.CheckExpirationTime();
            return this.session.CreateFilter(collection, queryString);
        }

        public IQuery GetNamedQuery(string queryName)
        {
            this.CheckExpirationTime();
            return this.session.GetNamedQuery(queryName);
        }

        public ISQLQuery CreateSQLQuery(string queryString)
        {
            this.CheckExpirationTime();
            return this.session.CreateSQLQuery(queryString);
        }

        /// <summary>
        /// Clears the wrapped session unchecked and ends the transaction phase, so the next
        /// BeginTransaction restarts the budget; the expiry itself is not moved here.
        /// </summary>
        public void Clear()
        {
            this.session.Clear();
            this.OnFinished();
        }

        public object Get(Type clazz, object id)
        {
            this.CheckExpirationTime();
            return this.session.Get(clazz, id);
        }

        public object Get(Type clazz, object id, LockMode lockMode)
        {
            this.CheckExpirationTime();
            return this.session.Get(clazz, id, lockMode);
        }

        public object Get(string entityName, object id)
        {
            this.CheckExpirationTime();
            return this.session.Get(entityName, id);
        }

        public T Get<T>(object id)
        {
            this.CheckExpirationTime();
            return this.session.Get<T>(id);
        }

        public T Get<T>(object id, LockMode lockMode)
        {
            this.CheckExpirationTime();
            return this.session.Get<T>(id, lockMode);
        }

        /// <summary>
        /// Entity name lookup and filter management forward unchecked.
        /// </summary>
        public string GetEntityName(object obj) => this.session.GetEntityName(obj);

        public IFilter EnableFilter(string filterName) => this.session.EnableFilter(filterName);

        public IFilter GetEnabledFilter(string filterName) => this.session.GetEnabledFilter(filterName);

        public void DisableFilter(string filterName) => this.session.DisableFilter(filterName);

        /// <summary>
        /// Obsolete members are still checked like the other query creators.
        /// </summary>
        [Obsolete("Use ISession.CreateQueryBatch instead.")]
        public IMultiQuery CreateMultiQuery()
        {
            this.CheckExpirationTime();
            return this.session.CreateMultiQuery();
        }

        public ISession SetBatchSize(int batchSize) => this.session.SetBatchSize(batchSize);

        public ISessionImplementor GetSessionImplementation() => this.session.GetSessionImplementation();

        [Obsolete("Use ISession.CreateQueryBatch instead.")]
        public IMultiCriteria CreateMultiCriteria()
        {
            this.CheckExpirationTime();
            return this.session.CreateMultiCriteria();
        }

        /// <summary>
        /// The child session gets its own wrapper with the same budget length, whose clock starts
        /// at this call; it shares neither this wrapper's expiry nor its transaction flag, and the
        /// call itself is unchecked.
        /// </summary>
        [Obsolete("Please use SessionWithOptions instead. Now requires to be flushed and disposed of.")]
        public ISession GetSession(EntityMode entityMode) => new TimeLimitedSession(this.session.GetSession(entityMode), this.timeToLiveInSeconds);

        /// <summary>
        /// Only creating the IQueryable is checked; the LINQ query executes when enumerated without
        /// passing through this wrapper again, so a query built just before expiry can still run.
        /// </summary>
        public IQueryable<T> Query<T>()
        {
            this.CheckExpirationTime();
            return this.session.Query<T>();
        }

        public IQueryable<T> Query<T>(string entityName)
        {
            this.CheckExpirationTime();
            return this.session.Query<T>(entityName);
        }

        /// <summary>
        /// Properties forward both reads and writes without a check, so modes and connection state
        /// remain usable after expiry.
        /// </summary>
        public FlushMode FlushMode
        {
            get => this.session.FlushMode;
            set => this.session.FlushMode = value;
        }

        public CacheMode CacheMode
        {
            get => this.session.CacheMode;
            set => this.session.CacheMode = value;
        }

        public ISessionFactory SessionFactory => this.session.SessionFactory;

        public DbConnection Connection => this.session.Connection;

        public bool IsOpen => this.session.IsOpen;

        public bool IsConnected => this.session.IsConnected;

        public bool DefaultReadOnly
        {
            get => this.session.DefaultReadOnly;
            set => this.session.DefaultReadOnly = value;
        }

        [Obsolete("Use GetCurrentTransaction extension method instead, and check for null.")]
        public ITransaction Transaction => this.session.Transaction;

        public ISessionStatistics Statistics => this.session.Statistics;

        /// <summary>
        /// Sets the expiry to now plus the budget without any condition; NowOffset 12:00:00 and 30
        /// s give 12:00:30. Used by the constructor and both Reconnect overloads.
        /// </summary>
        private void OnSessionStarted() => this.expirationTime = SystemTime.NowOffset.AddSeconds(this.timeToLiveInSeconds);

        /// <summary>
        /// Restarts the budget only on the first transaction since construction or the last finish;
        /// a second BeginTransaction before Disconnect, Close, Clear or Reconnect returns here
        /// early and keeps the earlier expiry.
        /// </summary>
        private void OnTransactionStarted()
        {
            if (this.transactionStarted)
            {
                return;
            }

            this.transactionStarted = true;
            this.expirationTime = SystemTime.NowOffset.AddSeconds(this.timeToLiveInSeconds);
        }

        /// <summary>
        /// Only clears the flag and never moves the expiry, so a finish alone does not revive an
        /// expired session.
        /// </summary>
        private void OnFinished() => this.transactionStarted = false;

        /// <summary>
        /// Strict comparison, so a call exactly at the expiry instant still passes. With expiry
        /// 12:00:30, a Save at 12:00:30 proceeds and one at 12:00:31 throws CommonTimeoutException,
        /// whose message names the budget in seconds.
        /// </summary>
        private void CheckExpirationTime()
        {
            if (SystemTime.NowOffset > this.expirationTime)
            {
                throw new CommonTimeoutException($"Database session has already expired within the allowed time of {this.timeToLiveInSeconds} sec.");
            }
        }
    }
}
