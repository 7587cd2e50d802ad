/*
 * A generic NHibernate repository for any entity class T whose id is a value type TKey; each data
 * method works on an ISession the caller passes in and never opens or closes one. Adds, updates
 * and removes go through protected virtual hooks (SaveEntity, UpdateEntity), and then flush and
 * log only when the session's own flush and logging flags are on. Reads come in two kinds: the
 * GetById kind throws DataAccessException when nothing is found, and the TryGetById kind returns
 * null. Overloads with includeDeleted apply one shared deletion criterion, but only when T
 * implements ILogicallyDeletable. Multi-id reads skip querying for zero ids and use a single
 * lookup for one id. The locking read uses a row lock on PostgreSQL and a named lock elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Hibernate.Helpers;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.SqlCommand;
using NHibernate.Transform;

namespace jalneLio.Common.Hibernate.DAL
{
    public class Repository<T, TKey> : IRepository<T, TKey>
        where T : class, IEntity<TKey>
        where TKey : struct
    {
        /// <summary>
        /// Set in the constructor from GetType(), so a derived repository logs under its own
        /// runtime type rather than under this generic class.
        /// </summary>
        protected readonly ILog Log;

        /// <summary>
        /// Static, so it is built once per closed generic type; it is the left side of every
        /// Restrictions.Eq id filter below.
        /// </summary>
        protected static readonly IProjection IdProperty = Projections.Property<T>(e => e.Id);

        /// <summary>
        /// Protected projection of IRevisionEntity.Revision, shared so derived repositories can
        /// filter or select on it.
        /// </summary>
        protected static readonly IProjection RevisionProperty = Projections.Property<IRevisionEntity>(e => e.Revision);

        /// <summary>
        /// Worked out once per instance; every includeDeleted branch reads this to decide whether
        /// deletionCriterion may be added at all.
        /// </summary>
        private readonly bool entityImplementsIDeletable = typeof(ILogicallyDeletable).IsAssignableFrom(typeof(T));

        /// <summary>
        /// Added to a query only when includeDeleted is false and entityImplementsIDeletable is
        /// true; with includeDeleted set, or for a non-deletable type, queries run without it.
        /// </summary>
        private readonly ICriterion deletionCriterion = HibernateUtil.GetDeletionCriterion(null, false);

        public Repository()
        {
            Log = DaldeZaLogManager.GetLogger(GetType(), "DAL");
        }

        public virtual Type GetEntityType()
        {
            return typeof(T);
        }

        /// <summary>
        /// Returns the same instance, typed as the caller's subclass, so the saved entity can be
        /// used without a cast.
        /// </summary>
        public TSubClass Add<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
        {
            if (session == null) throw new ArgumentNullException("session");

            if (session.GetLogOnAddOrUpdateEnabled())
                Log.Debug($"Entity {entity.GetType().Name}: [{entity}] add requested.");

            // Runs before SaveEntity, so whatever id it leaves on the entity is the id that
            // session.Save receives.
            entity.GenerateIdIfEmpty();
            SaveEntity(session, entity);

            return entity;
        }

        public async Task<TSubClass> AddAsync<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
        {
            if (session == null) throw new ArgumentNullException("session");

            if (session.GetLogOnAddOrUpdateEnabled())
                Log.Debug($"Entity {entity.GetType().Name}: [{entity}] add requested.");

            entity.GenerateIdIfEmpty();
            await SaveEntityAsync(session, entity);

            return entity;
        }

        /// <summary>
        /// Logs the request, then delegates to the virtual UpdateEntity so a subclass can change
        /// how the update is persisted.
        /// </summary>
        public void Update(ISession session, T entity)
        {
            if (session == null) throw new ArgumentNullException("session");

            if (session.GetLogOnAddOrUpdateEnabled())
                Log.Debug($"Entity {entity.GetType().Name}: [{entity}] update requested.");

            UpdateEntity(session, entity);
        }

        public async Task UpdateAsync(ISession session, T entity)
        {
            if (session == null) throw new ArgumentNullException("session");

            if (session.GetLogOnAddOrUpdateEnabled())
                Log.DebugFormat($"Entity {entity.GetType().Name}: [{entity}] update requested.");

            await UpdateEntityAsync(session, entity);
        }

        /// <summary>
        /// With flushing off, session.Update only schedules the change, and the SQL runs at the
        /// caller's next flush or commit.
        /// </summary>
        protected virtual void UpdateEntity(ISession session, T entity)
        {
            if (session == null) throw new ArgumentNullException("session");
            session.Update(entity);

            if (session.GetFlushChangeEnabled())
                session.Flush();

            if (session.GetLogOnAddOrUpdateEnabled())
                Log.Debug($"Updated {entity.GetType().Name} with id {entity.Id}: [{entity}]");
        }

        protected virtual async Task UpdateEntityAsync(ISession session, T entity)
        {
            if (session == null) throw new ArgumentNullException("session");
            await session.UpdateAsync(entity);

            if (session.GetFlushChangeEnabled())
                await session.FlushAsync();

            if (session.GetLogOnAddOrUpdateEnabled())
                Log.Debug($"Updated {entity.GetType().Name} with id {entity.Id}: [{entity}]");
        }

        /// <summary>
        /// OnCreated runs after Save, once the entity is in the session, but before the optional
        /// flush, so any change it makes goes out in that same flush.
        /// </summary>
        protected virtual void SaveEntity(ISession session, T entity)
        {
            if (session == null) throw new ArgumentNullException("session");
            session.Save(entity);
            entity.OnCreated(session);

            if (session.GetFlushChangeEnabled())
                session.Flush();

            if (session.GetLogOnAddOrUpdateEnabled())
                Log.Debug($"Saved {entity.GetType().Name} with id {entity.Id}: [{entity}]");
        }

        /// <summary>
        /// Async twin of SaveEntity with the same order: save, OnCreated hook, optional flush, log.
        /// </summary>
        protected virtual async Task SaveEntityAsync(ISession session, T entity)
        {
            if (session == null) throw new ArgumentNullException("session");

            await session.SaveAsync(entity);
            entity.OnCreated(session);

            if (session.GetFlushChangeEnabled())
                await session.FlushAsync();

            if (session.GetLogOnAddOrUpdateEnabled())
                Log.Debug($"Saved {entity.GetType().Name} with id {entity.Id}: [ {entity} ]");
        }

        /// <summary>
        /// Removes one tracked entity through the session, so NHibernate's own delete handling
        /// applies, unlike RemoveBatch.
        /// </summary>
        public virtual void Remove(ISession session, T entity)
        {
            if (session == null) throw new ArgumentNullException("session");

            if (session.GetLogOnDeleteEnabled())
                Log.Debug($"Repository for {typeof(T).Name} requested to remove entity with id {entity.Id}: [{entity}] in current session.");

            session.Delete(entity);

            if (session.GetFlushChangeEnabled())
                session.Flush();
        }

        public virtual async Task RemoveAsync(ISession session, T entity)
        {
            if (session == null) throw new ArgumentNullException("session");

            Log.Debug($"Repository for {typeof(T).Name} requested to remove entity id {entity.Id}: {entity} in current session.");

            await session.DeleteAsync(entity);

            if (session.GetFlushChangeEnabled())
                await session.FlushAsync();
        }

        /// <summary>
        /// Reduces the entities to their ids and reuses the id-based bulk delete, so these
        /// instances stay in the session after their rows are gone.
        /// </summary>
        public virtual int RemoveBatch(ISession session, T[] entities)
        {
            var ids = entities.Select(e => e.Id).ToArray();
            return RemoveBatch(session, ids);
        }

        public virtual int RemoveBatch(ISession session, ICollection<TKey> ids)
        {
            if (session == null) throw new ArgumentNullException("session");

            if (session.GetLogOnDeleteEnabled())
                Log.Debug($"Repository for {typeof(T).Name} requested to remove {ids.Count} entities in current session.");

            // NHibernate's LINQ Delete() issues a single bulk DELETE in the database and returns
            // the affected row count; it does not go through session.Delete, so entities already
            // loaded stay in the session.
            var result = session.Query<T>().Where(e => ids.Contains(e.Id)).Delete();

            if (session.GetFlushChangeEnabled())
                session.Flush();

            return result;
        }

        /// <summary>
        /// session.Get checks the session cache before the database; a null result makes
        /// ValidateEntityFound throw, with no front message.
        /// </summary>
        public T GetById(ISession session, TKey id)
        {
            if (session == null) throw new ArgumentNullException("session");
            var entity = session.Get<T>(id);
            ValidateEntityFound(entity, "{0} with id {1} not found", null, typeof(T).Name, id);
            return entity;
        }

        /// <summary>
        /// Loads through the TSubType mapping, and the error message names the subtype, not T.
        /// </summary>
        public TSubType GetById<TSubType>(ISession session, TKey id) where TSubType : class, T
        {
            if (session == null) throw new ArgumentNullException("session");
            var entity = session.Get<TSubType>(id);
            ValidateEntityFound(entity, "{0} with id {1} not found", null, typeof(TSubType).Name, id);
            return entity;
        }

        /// <summary>
        /// Plain Get with no deletion filter, so a logically deleted entity is still returned.
        /// </summary>
        public T TryGetById(ISession session, TKey id)
        {
            if (session == null) throw new ArgumentNullException("session");
            return session.Get<T>(id);
        }

        public bool TryGetById(ISession session, TKey id, out T entity)
        {
            entity = TryGetById(session, id);
            return entity != null;
        }

        /// <summary>
        /// Get is used when no filter is needed, so it can be answered from the session cache; the
        /// filtered branch always queries the database and returns null for a logically deleted
        /// row.
        /// </summary>
        public T TryGetById(ISession session, TKey id, bool includeDeleted)
        {
            if (includeDeleted || !entityImplementsIDeletable)
            {
                return session.Get<T>(id);
            }
            return session.QueryOver<T>().Where(deletionCriterion).And(Restrictions.Eq(IdProperty, id)).SingleOrDefault();
        }

        /// <summary>
        /// modifyQuery gets the query object and must change it in place, since its return value is
        /// not used. Results are mapped by AliasToBean, so the aliases in selectProjection must
        /// match TResult's property names.
        /// </summary>
        public TResult TryGetById<TResult>(ISession session, TKey id, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null)
        {
            var queryOver = session.QueryOver<T>().Where(Restrictions.Eq(IdProperty, id));
            if (includeDeleted == false && entityImplementsIDeletable)
            {
                queryOver = queryOver.Where(deletionCriterion);
            }
            if (modifyQuery != null)
            {
                modifyQuery(queryOver);
            }

            return queryOver.Select(selectProjection)
                .TransformUsing(Transformers.AliasToBean<TResult>())
                .SingleOrDefault<TResult>();
        }

        public bool TryGetById(ISession session, TKey id, bool includeDeleted, out T entity)
        {
            entity = TryGetById(session, id, includeDeleted);
            return entity != null;
        }

        /// <summary>
        /// Take(1) has no ordering, so which row comes back is up to the database; on an empty
        /// table the result is null.
        /// </summary>
        public T GetFirstOrDefault(ISession session)
        {
            return session.QueryOver<T>().Take(1).SingleOrDefault();
        }

        /// <summary>
        /// Raw SQL on the mapped table of entityType. The table name is put into the SQL text,
        /// while the id is bound as a parameter. No deletion filter is applied.
        /// </summary>
        public bool Exists(ISession session, Type entityType, TKey id)
        {
            if (session == null) throw new ArgumentNullException(nameof(session));

            string tableName = session.GetTableNameForType(entityType);

            var isPostgreSql = HibernateUtil.IsPostgres(session);
            // PostgreSQL gets a CASE WHEN EXISTS select, and any other database gets the SQL
            // Server style IF EXISTS batch; both return a single int, 1 or 0.
            string sqlStr = string.Format(isPostgreSql
                ? "SELECT CASE WHEN EXISTS(select 1 from {0} where id=:id) THEN 1 ELSE 0 END" 
                : "if exists (select 1 from {0} where id=:id) select 1 else select 0", tableName);

            return session.CreateSQLQuery(sqlStr).SetParameter("id", id).UniqueResult<int>() == 1;
        }

        /// <summary>
        /// Typed form that queries through the mapping of T; like the SQL form, it does not skip
        /// logically deleted rows.
        /// </summary>
        public bool Exists(ISession session, TKey id)
        {
            if (session == null) throw new ArgumentNullException("session");

            return HibernateUtil.AtLeastOneExists(session.QueryOver<T>().Where(Restrictions.Eq(IdProperty, id)));
        }

        /// <summary>
        /// The HashSet removes duplicates and, being an ICollection, binds to the overload below;
        /// for example, ids [3, 3] become a count of 1 and take the single-lookup path.
        /// </summary>
        public virtual IList<T> GetByIds(ISession session, IEnumerable<TKey> ids, bool includeDeleted)
        {
            var idsList = new HashSet<TKey>(ids);
            return GetByIds(session, idsList, includeDeleted);
        }

        /// <summary>
        /// This overload does not remove duplicates, so a list [3, 3] has Count 2 and takes the
        /// multi-id branch. Ids with no row are just missing from the result.
        /// </summary>
        public virtual IList<T> GetByIds(ISession session, ICollection<TKey> ids, bool includeDeleted)
        {
            if (ids == null) { throw new ArgumentNullException("ids"); }
            switch (ids.Count)
            {
                case 0:
                    return new List<T>();
                case 1:
                    // With one id this reuses TryGetById, which may be served from the session
                    // cache when no deletion filter is needed.
                    return TryGetByIdReturnAsList(session, ids.First(), includeDeleted);
                default:
                    {
                        Log.Debug("Entities " + typeof(T).Name + " requested by ids.");
                        var query = session.QueryOver<T>();
                        if (includeDeleted == false && entityImplementsIDeletable)
                        {
                            query = query.Where(deletionCriterion);
                        }
                        // The deletion filter is added before the query is passed on, so
                        // GetEntitiesByIds extends an already filtered query.
                        return query.GetEntitiesByIds<T, TKey>(session, ids, e => e.Id,
                            columnName: nameof(IEntity<TKey>.Id));
                    }
            }
        }

        /// <summary>
        /// modifyQuery is applied on both the single-id and the multi-id paths, but isReadOnly
        /// reaches only the multi-id call.
        /// </summary>
        public virtual IList<TResult> GetByIds<TResult>(ISession session, ICollection<TKey> ids, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null, bool isReadOnly = false)
        {
            if (ids == null) { throw new ArgumentNullException("ids"); }
            switch (ids.Count)
            {
                case 0:
                    return new List<TResult>();
                case 1:
                    return TryGetByIdReturnAsList<TResult>(session, ids.First(), includeDeleted, selectProjection, modifyQuery);
                default:
                    {
                        Log.Debug("Entities " + typeof(T).Name + " requested by ids.");
                        var query = session.QueryOver<T>();
                        if (includeDeleted == false && entityImplementsIDeletable)
                        {
                            query = query.Where(deletionCriterion);
                        }
                        if (modifyQuery != null)
                        {
                            modifyQuery(query);
                        }
                        return query.GetEntitiesByIds<T, TKey, TResult>(session, ids, e => e.Id,
                            nameof(IEntity<TKey>.Id), true, isReadOnly, selectProjection);
                    }
            }
        }

        /// <summary>
        /// Loads every row of T with no deletion filter.
        /// </summary>
        public ICollection<T> GetAll(ISession session)
        {
            return GetAllQuery(session).List();
        }

        /// <summary>
        /// Queries the subtype directly rather than through GetAllQuery, so no session null check
        /// runs here.
        /// </summary>
        public ICollection<TSubType> GetAll<TSubType>(ISession session) where TSubType : class, T
        {
            return session.QueryOver<TSubType>().List();
        }

        /// <summary>
        /// Protected so derived repositories can start from the same base query and add
        /// restrictions.
        /// </summary>
        protected IQueryOver<T, T> GetAllQuery(ISession session)
        {
            if (session == null) throw new ArgumentNullException("session");
            var query = session.QueryOver<T>();
            return query;
        }

        /// <summary>
        /// Loads checkedIds into a temporary table, then right-joins it to the entity table and
        /// keeps the rows with no match. For example, checked {1, 2, 3} against stored rows 1 and 3
        /// gives {2}. Logically deleted rows still count as existing.
        /// </summary>
        public ISet<TKey> GetNotExistsIds(ISession session, ISet<TKey> checkedIds)
        {
            if (session == null) throw new ArgumentNullException("session");

            const string nameOfComparer = "GetNotExistsIds";

            using (var table = new TempTableWrapper<TKey>(session, nameOfComparer, checkedIds))
            {
                string sqlString = $@"
SELECT tmpTable.Id FROM {session.GetTableNameForType(typeof(T))} entityTable
RIGHT JOIN {table.TableName} tmpTable ON tmpTable.id = entityTable.Id
WHERE entityTable.Id IS NULL";

                // Runs inside the using block, because the temporary table is gone once the
                // wrapper is disposed.
                return new HashSet<TKey>(session.CreateSQLQuery(sqlString).List<TKey>());
            }
        }

        /// <summary>
        /// Checks the whole table, including logically deleted rows.
        /// </summary>
        public bool AtLeastOneExists(ISession session)
        {
            return HibernateUtil.AtLeastOneExists(session.QueryOver<T>());
        }

        /// <summary>
        /// Builds both messages from the same parameters through Util.GetMessage and returns the
        /// entity, so callers can validate and use it in one expression.
        /// </summary>
        public static TEntity ValidateEntityFound<TEntity>(TEntity entity, string errorMessage, string frontMessage, params object[] p)
            where TEntity : class, IEntity<TKey>
        {            
            if (entity == null)
            {
                throw new DataAccessException(Util.GetMessage(errorMessage, p), Util.GetMessage(frontMessage, p));
            }
            return entity;
        }

        protected static string EscapeLike(string text)
        {
            // Backslash is escaped first, so the escapes added later are not doubled; "a_b "
            // becomes "a\_b" after the trim, and null stays null. The result only works in a LIKE
            // that uses backslash as its escape character.
            return text?.Replace("\\", "\\\\").Replace("%", "\\%").Replace("[", "\\[").Replace("]", "\\]").Replace("_", "\\_").Trim();
        }

        /// <summary>
        /// Throws through ValidateEntityFound when no row exists, after the lock has been taken.
        /// </summary>
        public T GetByIdWithLock(ISession session, TKey id)
        {
            var entity = TryGetByIdWithLock(session, id);
            ValidateEntityFound(entity, "{0} with id {1} not found", null, typeof(T), id);
            return entity;
        }

        /// <summary>
        /// Counts all rows of T, including logically deleted ones.
        /// </summary>
        public int GetCount(ISession session)
        {
            return session.QueryOver<T>().RowCount();
        }

        protected T TryGetByIdWithLock(ISession session, TKey id)
        {
            // For T named Order and id 42 this gives "Order_42", the key passed to
            // HibernateUtil.Lock on databases other than PostgreSQL.
            string lockName = $"{typeof(T).Name}_{id}";

            var stopwatch = Stopwatch.StartNew();

            T result;
            if (session.IsPostgres())
            {
                // LockMode.Upgrade makes NHibernate load the row with a pessimistic row lock.
                result = session.Get<T>(id, LockMode.Upgrade);
            }
            else
            {
                HibernateUtil.Lock(session, lockName);
                // Refresh reloads the row after the lock is held, since Get may return an instance
                // the session cached before locking.
                result = session.Get<T>(id);
                if (result != null)
                    session.Refresh(result);
            }

            // Measures the lock and the load together; anything over 200 ms is logged as a SLOW
            // warning.
            var aquireLockTime = stopwatch.ElapsedMilliseconds;

            if (aquireLockTime > 200)
            {
                Log.Warn($"SLOW: Acquiring lock for {lockName} took {aquireLockTime} ms");
            }

            return result;
        }

        /// <summary>
        /// Wraps the single lookup so the one-id case of GetByIds returns the same list shape as
        /// the other cases, with an empty list when nothing is found.
        /// </summary>
        private IList<T> TryGetByIdReturnAsList(ISession session, TKey id, bool includeDeleted)
        {
            var entity = TryGetById(session, id, includeDeleted);
            if (entity != null) { return new List<T>(1) { entity }; }
            return new List<T>();
        }

        /// <summary>
        /// Projection version of the wrapper above, forwarding modifyQuery so the one-id case gets
        /// the same query changes as the multi-id case.
        /// </summary>
        private IList<TResult> TryGetByIdReturnAsList<TResult>(ISession session, TKey id, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null)
        {
            var result = TryGetById<TResult>(session, id, includeDeleted, selectProjection, modifyQuery);
            if (result != null) { return new List<TResult>(1) { result }; }
            return new List<TResult>();
        }
    }
}
